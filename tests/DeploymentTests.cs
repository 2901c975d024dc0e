using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using briteLix;
using Xunit;

public class DeploymentTests
{
    static readonly Color Cream = Color.FromArgb(240, 230, 200), WallKey = Color.FromArgb(255, 0, 0);

    static string Png(string folder, string name, Color fill, params Point[] keyed)
    {
        Bitmap bitmap = ImageOverlayTests.Filled(4, 2, fill, new Rectangle(0, 0, 4, 2));
        foreach (Point point in keyed)
            bitmap.SetPixel(point.X, point.Y, WallKey);
        string path = Path.Combine(folder, name);
        bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
        return path;
    }

    static Permutation Add(Layer layer, string name, string perm, string chroma, string thumbnail)
    {
        Permutation permutation = new Permutation(layer, name) { PermPath = perm, ChromaPath = chroma, ThumbnailPath = thumbnail, ChromaColourIndex = layer._chromaIndex };
        layer.AddPermutation(permutation);
        return permutation;
    }

    // Background and Wall of Basic Kitchen: the wall's chroma map keys pixels (0,0) (1,0) (1,1) (2,1).
    static MainForm Project(string folder)
    {
        MainForm form = BriteLixTests.Start(folder, "guid-42", "http://example.invalid/thanks", "me@example.invalid");
        string chroma = Png(folder, "wallchroma.png", Color.Black, new Point(0, 0), new Point(1, 0), new Point(1, 1), new Point(2, 1));
        Permutation background = Add(form._appdata.GetLayer("Background"), "Background", Png(folder, "background.png", Color.Gray), "", "");
        Layer wall = form._appdata.GetLayer("Wall");
        Add(wall, "Cream", Png(folder, "cream.png", Cream), chroma, Png(folder, "creamthumb.png", Cream));
        Permutation blue = Add(wall, "Blue", Png(folder, "blue.png", Color.Blue), chroma, Path.Combine(folder, "nothumb.png"));
        blue._partners.Add(new PartnerPermutation { _layer = form._appdata.GetLayer("Background"), _permutation = background });
        Add(wall, "Old", Path.Combine(folder, "cream.png"), chroma, "")._bEnabled = false;
        return form;
    }

    static void CreateDeployment(MainForm form, Dialogs dialogs)
    {
        using (new Dialogs(dialog =>
        {
            Private.Get<TextBox>(dialog, "textBoxName").Text = "show";
            Private.Click(dialog, "buttonOK_Click");
        }))
            Private.Click(form, "createDeploymentToolStripMenuItem_Click");
        Assert.False(form.Enabled); // no edits while the deployment reads the project
        DateTime until = DateTime.Now.AddSeconds(60);
        while (!(form.Enabled && dialogs.Messages.Any(m => m.StartsWith("Deployment Created") || m.Contains("non-existing permutation bitmap"))) && DateTime.Now < until)
            Application.DoEvents();
        Assert.True(form.Enabled);
    }

    [Fact]
    public void DeploymentWritesImagesMasksLayersAndHtml()
    {
        string folder = BriteLixTests.NewFolder("deployment-");
        MainForm form = Project(folder);
        using (new Dialogs(dialog =>
        {
            Private.Get<NumericUpDown>(dialog, "widthUpDown").Value = 8;
            Private.Click(dialog, "buttonOK_Click");
        }))
            Private.Click(form, "smallDeploymentToolStripMenuItem_Click");
        // Visible of Background clicked off, then Floor's off and on again
        DataGridView layers = Private.Get<DataGridView>(form, "layerViews");
        foreach (int row in new[] { 0, 2, 2 })
            BriteLixTests.ClickCell(layers, 0, row);
        Assert.Equal(new[] { false, true }, new[] { form._appdata.GetLayer("Background").bEnabled, form._appdata.GetLayer("Floor").bEnabled });
        using (Dialogs dialogs = new Dialogs())
        {
            CreateDeployment(form, dialogs);
            Assert.Contains(dialogs.Messages, m => m.StartsWith("Deployment Created at"));
        }
        string show = Path.Combine(folder, "deployments", "show");
        string data = Path.Combine(show, "mrfdata");
        using (Bitmap cream = new Bitmap(Path.Combine(data, "1/0/perm_0.png")))
        {
            Assert.Equal(Cream.ToArgb(), cream.GetPixel(1, 1).ToArgb());
            Assert.Equal(0, cream.GetPixel(3, 0).A);
        }
        Assert.True(File.Exists(Path.Combine(data, "1/0/creamthumb.png")));
        Assert.True(File.Exists(Path.Combine(data, "0/0/perm_0.png")));
        Assert.False(Directory.Exists(Path.Combine(data, "1/2")));
        Assert.True(File.Exists(Path.Combine(data, "ovengroups.JSON")));

        Dictionary<string, object>[] layerData = ((object[])((Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(File.ReadAllText(Path.Combine(data, "layers.json"))))["layers"])
            .Cast<Dictionary<string, object>>().ToArray();
        Assert.Equal(new object[] { 0, 1 }, layerData.Take(2).Select(l => l["enabled"]));
        Dictionary<string, object> wall = layerData.Single(l => (string)l["layername"] == "Wall");
        Dictionary<string, object> mask = (Dictionary<string, object>)((object[])wall["maskdata"])[0];
        Assert.Equal(new object[] { 0, 2, 1, 3, 0, 2, 1, "X" }, (object[])mask["data"]);
        Assert.Equal(2, ((object[])wall["maskdata"]).Length);
        Dictionary<string, object>[] permutations = ((object[])wall["permutations"]).Cast<Dictionary<string, object>>().ToArray();
        Assert.Equal(new[] { "Cream", "Blue" }, permutations.Select(p => (string)p["name"]));
        Assert.Equal(new[] { "1/0/perm_0.png", "1/1/perm_1.png" }, permutations.Select(p => (string)p["image"]));
        Assert.Equal("True", permutations[0]["defaultperm"]);
        Dictionary<string, object> partner = (Dictionary<string, object>)((object[])permutations[1]["partners"]).Single();
        Assert.Equal(new[] { "Background", "Background" }, new[] { partner["layername"], partner["permname"] });

        using (Bitmap small = new Bitmap(Path.Combine(show, "mrfdata_small/1/0/perm_0.png")))
            Assert.Equal(new Size(8, 4), small.Size);
        string html = File.ReadAllText(Path.Combine(show, "mrf.html"));
        Assert.Contains("data-mrsguid=\"guid-42\"", html);
        Assert.DoesNotContain("{redirecturl}", html);
        Assert.True(File.Exists(Path.Combine(show, "mrf.js")) && File.Exists(Path.Combine(show, "mrf.css")));
        BriteLixTests.Close(form);
    }

    [Fact]
    public void APermutationWithoutItsImageStopsTheDeployment()
    {
        string folder = BriteLixTests.NewFolder("deployment-");
        MainForm form = Project(folder);
        File.Delete(Path.Combine(folder, "blue.png"));
        using (Dialogs dialogs = new Dialogs())
        {
            CreateDeployment(form, dialogs);
            Assert.Contains(dialogs.Messages, m => m.StartsWith("Layer Wall has got a permutation Blue that links to a non-existing permutation bitmap"));
        }
        Assert.False(Directory.Exists(Path.Combine(folder, "deployments", "show")));
        BriteLixTests.Close(form);
    }
}
