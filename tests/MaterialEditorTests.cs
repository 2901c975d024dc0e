using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Material_Editor;
using Xunit;

public class MaterialEditorTests
{
    // Form1 as Program starts it: the ini in the current directory, the choices folder as argument 1
    // (under the test host that argument is whatever it was given, so it is made inside the current directory).
    static Form1 Start(string folder, Dialogs dialogs, string extraCategory = "")
    {
        Directory.SetCurrentDirectory(folder);
        string[] args = Environment.GetCommandLineArgs();
        Directory.CreateDirectory(args.Length > 1 ? args[1] : args[0]);
        Setup(folder, extraCategory);
        Form1 form = new Form1();
        form.Show();
        Application.DoEvents();
        return form;
    }

    // Textures, the material file and the ini, in the folder the editor starts in.
    static void Setup(string folder, string extraCategory = "")
    {
        Directory.CreateDirectory(Path.Combine(folder, "Textures/Stone"));
        ImageOverlayTests.Filled(8, 8, Color.Peru, new Rectangle(0, 0, 8, 8)).Save(Path.Combine(folder, "Textures/oak.png"));
        ImageOverlayTests.Filled(8, 8, Color.Sienna, new Rectangle(0, 0, 8, 8)).Save(Path.Combine(folder, "Textures/walnut.png"));
        ImageOverlayTests.Filled(8, 8, Color.Gray, new Rectangle(0, 0, 8, 8)).Save(Path.Combine(folder, "Textures/Stone/granite.png"));
        File.WriteAllText(Path.Combine(folder, "Textures/notes.txt"), "not an image");
        File.WriteAllText(Path.Combine(folder, "Materials.mat"), "Worktop\n PR_reflectance = low gloss\n size = 600\n sizev = 300\n repeats = 2\n*\nWall\n PR_reflectance = matte\n*\n");
        File.WriteAllText(Path.Combine(folder, "MaterialEditorIni.xml"), "<MaterialEditorIni><ReflectorChoiceSection>" +
            "<ReflectorChoice lightworksshader='matte' displayname='Matte'/><ReflectorChoice lightworksshader='high gloss' displayname='High Gloss'/></ReflectorChoiceSection>" +
            "<InitialDirectory Path='" + folder + "/Textures'/><MaterialFileOutputPath Path='" + folder + "/Material Files'/><MaterialsFile Path='" + folder + "/Materials.mat'/>" +
            "<DefaultMaterialCategories><AttributeAssignCategory MaterialName='Worktop' DisplayName='Worktops' WriteXml='yes'/>" +
            "<AttributeAssignCategory DisplayName='Walls' WriteXml='no'><MaterialName Name='Wall'/><MaterialName Name='Splashback'/></AttributeAssignCategory>" +
            extraCategory + "</DefaultMaterialCategories></MaterialEditorIni>");
    }

    static string NewFolder()
    {
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "materials-" + Guid.NewGuid())).FullName;
    }

    static MaterialsCollection Category(Form1 form, int index)
    {
        return (MaterialsCollection)Private.Get<ArrayList>(form, "_roomElementList")[index];
    }

    // Selects explorer rows and picks "Add To <category>" from the explorer's context menu.
    static void AddTextures(Form1 form, int category, params int[] rows)
    {
        DataGridView explorer = Private.Get<ManagedExplorerComponent.UserControl1>(form, "userControl11").dataGridView1;
        explorer.ClearSelection();
        foreach (int row in rows)
            explorer.Rows[row].Selected = true;
        Private.Call(form, "ContextMenu_AddTo", new ToolStripMenuItem { Tag = category.ToString() }, EventArgs.Empty);
    }

    // "Add Colour..." on the selected category row, the colour dialog answered with OK.
    static void AddColour(Form1 form, int category, Color colour)
    {
        DataGridView categories = Private.Get<DataGridView>(form, "dataGridView1");
        categories.ClearSelection();
        categories.Rows[category].Selected = true;
        Private.Get<ColorDialog>(form, "colorDialog1").Color = colour;
        using (new Dialogs(dialog => dialog.DialogResult = DialogResult.OK))
            Private.Call(form, "ContextMenu_AddColour", null, EventArgs.Empty);
    }

    [Fact]
    public void CategoriesComeFromTheIniAndTheMaterialFile()
    {
        using (Dialogs dialogs = new Dialogs())
        {
            Form1 form = Start(NewFolder(), dialogs, "<AttributeAssignCategory MaterialName='Plinth' DisplayName='Plinths'/>");
            DataGridView categories = Private.Get<DataGridView>(form, "dataGridView1");
            Assert.Equal(new[] { "Worktops", "Walls" }, categories.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
            Assert.Contains(dialogs.Messages, m => m.Contains("'Plinth' does not exist"));
            Assert.Equal(new[] { "Wall", "Splashback" }, Category(form, 1).MaterialNameList.Cast<string>());
            Assert.Equal("Worktop", Category(form, 0).MaterialName);
            Assert.Equal(new[] { "matte", "high gloss" }, form._reflectorChoicesList.Cast<ReflectorChoice>().Select(r => r.ShaderName));
            form.Dispose();
        }
    }

    [Fact]
    public void TexturesAndColoursAreAddedAndExportedAsMaterialFiles()
    {
        string folder = NewFolder();
        using (Dialogs dialogs = new Dialogs())
        {
            Form1 form = Start(folder, dialogs);
            AddTextures(form, 0, 0);
            AddColour(form, 1, Color.FromArgb(10, 20, 30));
            AddColour(form, 1, Color.FromArgb(10, 20, 30));
            Assert.Equal(1, Category(form, 0).Count);
            Assert.Equal(Path.Combine(folder, "Textures/oak.png"), Category(form, 0)[0].FullPath);
            Assert.Equal(600, Category(form, 0)[0].TextureSize);
            Assert.Equal(2, Category(form, 1).Count);
            Assert.Equal("matte", Category(form, 1)[1].SurfaceReflectivity);

            Private.Click(form, "exportMaterialsToolStripMenuItem_Click");
            string output = Path.Combine(folder, "Material Files");
            Assert.Equal(new[] { "Worktop", "  PR_reflectance = low gloss", "  texture = " + Path.Combine(folder, "Textures/oak"), "  repeats = 2", "  size = 600", "  sizev = 300", "  *" },
                File.ReadAllLines(Path.Combine(output, "Worktop/Worktop0.mat")));
            Assert.Contains("  PR_reflectance = constant", File.ReadAllLines(Path.Combine(output, "Worktop/constant-Worktop0.mat")));
            Assert.Contains("  colour = 255 255 255", File.ReadAllLines(Path.Combine(output, "Worktop/lightmasked-Worktop0.mat")));
            string[] wall = File.ReadAllLines(Path.Combine(output, "Wall/Wall1.mat"));
            Assert.Equal(new[] { "Wall", "Splashback" }, wall.Where(l => !l.StartsWith(" ")));
            Assert.Contains("  colour = 10 20 30", wall);

            XmlDocument export = new XmlDocument();
            export.Load(Path.Combine(output, "ChromaKeyMaterials.xml"));
            XmlNode walls = export.SelectSingleNode("/ChromaMaterialsExport/MaterialsExport/Walls");
            Assert.Equal(1, walls.SelectNodes("ConstantMaterials/ConstantEntry").Count);
            Assert.Equal("10", walls.SelectSingleNode("ConstantMaterials/ConstantEntry/@Red").Value);
            Assert.Equal(1, walls.SelectNodes("LightMasks/LightMaskEntry").Count);
            Assert.Equal(new[] { "0", "0" }, walls.SelectNodes("Materials/Material/@ConstantEntryID").Cast<XmlNode>().Select(n => n.Value));
            Assert.Equal(Path.Combine(folder, "Textures/oak.png"), export.SelectSingleNode("//Worktops/ConstantMaterials/ConstantEntry/@ThumbnailPath").Value);
            Assert.Equal(Path.Combine(output, "Worktop/constant-Worktop0.mat"), export.SelectSingleNode("//Worktops/ConstantMaterials/ConstantEntry/@MaterialFilePath").Value);
            Assert.Equal("oak", export.SelectSingleNode("//Worktops/Materials/Material/@Name").Value);
            form.Dispose();
        }
    }

    [Fact]
    public void TheMaterialListSetsReflectorAndCustomNameAndRemovesMaterials()
    {
        string folder = NewFolder();
        // the list of a category, as its double-click opens it: oak gets a reflector and a custom name, walnut is removed
        using (Dialogs dialogs = new Dialogs(dialog =>
        {
            DataGridView list = Private.Get<DataGridView>(dialog, "dataGridView1");
            DataGridViewRow oak = list.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "oak");
            oak.Cells[2].Value = "High Gloss";
            oak.Cells[3].Value = "Oak Special";
            list.ClearSelection();
            list.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "walnut").Selected = true;
            Private.Get<Button>(dialog, "removeButton").PerformClick();
            Private.Get<Button>(dialog, "closeButton").PerformClick();
        }))
        {
            Form1 form = Start(folder, dialogs);
            AddTextures(form, 0, 0, 1);
            Private.Call(Private.Get<DataGridView>(form, "dataGridView1"), "OnCellMouseDoubleClick", new DataGridViewCellMouseEventArgs(0, 0, 5, 5, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0)));
            Assert.Equal(new object[] { "Worktops", 1 }, new[] { Private.Get<DataGridView>(form, "dataGridView1").Rows[0].Cells[0].Value, Private.Get<DataGridView>(form, "dataGridView1").Rows[0].Cells[1].Value });

            Private.Click(form, "exportMaterialsToolStripMenuItem_Click");
            string output = Path.Combine(folder, "Material Files");
            Assert.Contains("  PR_reflectance = high gloss", File.ReadAllLines(Path.Combine(output, "Worktop/Worktop0.mat")));
            Assert.False(File.Exists(Path.Combine(output, "Worktop/Worktop1.mat")));
            XmlDocument export = new XmlDocument();
            export.Load(Path.Combine(output, "ChromaKeyMaterials.xml"));
            XmlNode material = export.SelectNodes("//Worktops/Materials/Material").Cast<XmlNode>().Single();
            Assert.Equal(new[] { "oak", "Oak Special" }, new[] { material.Attributes["Name"].Value, material.Attributes["CustomName"].Value });
            form.Dispose();
        }
    }

    [Fact]
    public void SavedChoicesComeBackAfterClearing()
    {
        using (Dialogs dialogs = new Dialogs())
        {
            Form1 form = Start(NewFolder(), dialogs);
            AddTextures(form, 0, 0, 1);
            AddColour(form, 1, Color.Navy);
            Private.Click(form, "saveSetupToolStripMenuItem_Click");
            string saved = Private.Get<string>(form, "_savedPath");

            form.Modified();
            Private.Click(form, "newToolStripMenuItem_Click");
            Assert.Contains(dialogs.Messages, m => m.Contains("Are you sure you want to clear"));
            Assert.Equal(0, Category(form, 0).Count + Category(form, 1).Count);

            using (new Dialogs(dialog => FileDialogs.Choose(dialog, Path.GetFullPath(saved))))
                Private.Click(form, "loadSetupToolStripMenuItem_Click");
            Assert.Equal(new[] { "oak.png", "walnut.png" }, Enumerable.Range(0, 2).Select(i => Path.GetFileName(Category(form, 0)[i].FullPath)).OrderBy(n => n));
            Assert.Equal(Color.Navy.ToArgb(), Category(form, 1)[0].MyColor.ToArgb());
            Assert.Equal(new object[] { "Worktops", 2 }, new[] { Private.Get<DataGridView>(form, "dataGridView1").Rows[0].Cells[0].Value, Private.Get<DataGridView>(form, "dataGridView1").Rows[0].Cells[1].Value });

            // a file holding other types is refused and the choices stay
            string foreign = Path.Combine(Path.GetDirectoryName(saved), "foreign.chs");
            using (Stream stream = File.Create(foreign))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, new ArrayList { new Hashtable() });
            using (new Dialogs(dialog => FileDialogs.Choose(dialog, Path.GetFullPath(foreign))))
                Private.Click(form, "loadSetupToolStripMenuItem_Click");
            Assert.Contains("System.Collections.Hashtable is not part of a choices set", dialogs.Messages);
            Assert.Equal(2, Category(form, 0).Count);
            form.Dispose();
        }
    }

    [Fact]
    public void StartedWithoutAnArgumentTheChoicesGoBesideTheProgram()
    {
        string folder = NewFolder(), saved = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "choicesset.chs");
        Setup(folder);
        File.Delete(saved);
        ProcessStartInfo start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Material_Editor.exe") + "\"");
        start.WorkingDirectory = folder;
        start.UseShellExecute = false;
        using (Process editor = Process.Start(start))
        {
            try
            {
                for (int i = 0; i < 150 && !File.Exists(saved); i++)
                    Thread.Sleep(100);
                Assert.True(File.Exists(saved));
            }
            finally
            {
                editor.Kill();
                File.Delete(saved);
            }
        }
    }

    [Fact]
    public void ExplorerListsTheImagesOfAFolderAndReturnsTheirPaths()
    {
        string folder = NewFolder();
        using (Dialogs dialogs = new Dialogs())
            Start(folder, dialogs).Dispose();
        ManagedExplorerComponent.UserControl1 explorer = new ManagedExplorerComponent.UserControl1();
        explorer.SetRootFilePath(Path.Combine(folder, "Textures"));
        explorer.PopulateTreeView();
        Assert.Equal(new[] { "oak.png", "walnut.png" }, explorer.dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).OrderBy(n => n));
        Assert.Equal(Path.Combine(folder, "Textures/walnut.png"), explorer.GetBitmapPath(explorer.dataGridView1.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "walnut.png").Index));
        TreeView tree = Private.Get<TreeView>(explorer, "treeView1");
        tree.SelectedNode = tree.Nodes[0].Nodes[0];
        Assert.Equal(new[] { "granite.png" }, explorer.dataGridView1.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));
        Assert.Equal(Path.Combine(folder, "Textures/Stone/granite.png"), explorer.GetBitmapPath(0));
    }
}
