using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using briteLix;
using Xunit;

public class BriteLixTests
{
    internal static string NewFolder(string prefix)
    {
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid())).FullName;
    }

    // MainForm as Program creates it, with File > New "Basic Kitchen" picked.
    internal static MainForm Start(string folder, params string[] more)
    {
        MainForm form = new MainForm(new[] { folder }.Concat(more).ToArray());
        form.Show();
        ToolStripMenuItem newMenu = Private.Get<ToolStripMenuItem>(form, "newToolStripMenuItem");
        newMenu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Basic Kitchen").PerformClick();
        return form;
    }

    // Closing prompts to save when there are changes: answered No.
    internal static void Close(MainForm form)
    {
        using (new Dialogs { Answer = DialogResult.No })
            form.Close();
    }

    internal static void SelectLayer(MainForm form, int row)
    {
        DataGridView layers = Private.Get<DataGridView>(form, "layerViews");
        layers.ClearSelection();
        layers.Rows[row].Selected = true;
    }

    static string[] Rows(MainForm form, string grid, int column)
    {
        return Private.Get<DataGridView>(form, grid).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[column].Value).ToArray();
    }

    // Add Permutation... answered with a name (and a chroma colour), OK pressed.
    internal static void AddPermutation(MainForm form, string name, Action<PermutationForm> fill = null)
    {
        using (new Dialogs(dialog =>
        {
            PermutationForm permutationForm = (PermutationForm)dialog;
            Private.Get<TextBox>(permutationForm, "textBox2").Text = name;
            if (fill != null)
                fill(permutationForm);
            Private.Click(permutationForm, "button5_Click");
        }))
            Private.Click(form, "buttonAddPerm_Click");
    }

    [Fact]
    public void NewPackageGivesItsLayersAndChromaColours()
    {
        MainForm form = Start(NewFolder("britelix-"));
        Assert.Equal(new[] { "Background", "Wall", "Floor", "Worktop", "Doors", "Handles" }, Rows(form, "layerViews", 1));
        Assert.Equal(new[] { "0", "2", "2", "8", "12", "14" }, Rows(form, "layerViews", 3));
        ChromaColour doors = form._appdata.GetChromaColourByName("Doors");
        Assert.Equal(new[] { 50, 255, 50 }, new[] { doors.Red, doors.Green, doors.Blue });
        Assert.Equal(4, form._appdata.GetLayer("Doors")._chromaIndex);
        Close(form);
    }

    [Fact]
    public void LayersAreAddedMovedAndRemoved()
    {
        MainForm form = Start(NewFolder("britelix-"));
        using (new Dialogs(dialog =>
        {
            Private.Get<TextBox>(dialog, "textBoxName").Text = "Cornice";
            Private.Get<ComboBox>(dialog, "dropdownColourList").SelectedIndex = 3;
            Private.Get<NumericUpDown>(dialog, "zIndexUpDown").Value = 9;
            Private.Click(dialog, "buttonOK_Click");
        }))
            Private.Click(form, "buttonAdd_Click");
        Layer cornice = form._appdata.layers.Last();
        Assert.Equal(new object[] { "Cornice", 3, 9 }, new object[] { cornice._layerName, cornice._chromaIndex, cornice._zIndex });
        Assert.Equal("Cornice", Rows(form, "layerViews", 1).Last());

        SelectLayer(form, 6);
        Private.Click(form, "moveUpButton_Click");
        Assert.Equal(new[] { "Doors", "Cornice", "Handles" }, form._appdata.layers.Skip(4).Select(l => l._layerName));
        SelectLayer(form, 0);
        Private.Click(form, "moveDownButton_Click");
        Assert.Equal(new[] { "Wall", "Background" }, form._appdata.layers.Take(2).Select(l => l._layerName));
        SelectLayer(form, 5);
        Private.Click(form, "buttonRemove_Click");
        Assert.Null(form._appdata.GetLayer("Cornice"));
        Assert.Equal(6, Rows(form, "layerViews", 1).Length);
        Close(form);
    }

    [Fact]
    public void PermutationsAreAddedEditedMovedAndRemoved()
    {
        MainForm form = Start(NewFolder("britelix-"));
        SelectLayer(form, 1);
        AddPermutation(form, "Cream", f => Private.Get<ComboBox>(f, "dropdownColourList").SelectedIndex = 1);
        AddPermutation(form, "Default", f => Private.Get<CheckBox>(f, "permEnabled").Checked = false);
        AddPermutation(form, "Blue");
        Layer wall = form._appdata.GetLayer("Wall");
        Permutation cream = wall.permutations[0];
        Assert.Equal(new object[] { "Cream", 1, "", "", "", true }, new object[] { cream.Name, cream.ChromaColourIndex, cream.PermPath, cream.ChromaPath, cream.ThumbnailPath, cream._bEnabled });
        // no default chosen: an enabled "Default" would be taken, else the first enabled permutation
        Assert.Equal(new[] { "Cream (Default)", "Default (Omit from deployment)", "Blue" }, Rows(form, "permutationGridView", 1));

        // the colour choice cleared, as free text in the colour box clears it
        using (PermutationForm colours = new PermutationForm(form, form._appdata, wall))
        {
            Private.Get<ComboBox>(colours, "dropdownColourList").SelectedIndex = 1;
            Private.Get<ComboBox>(colours, "dropdownColourList").SelectedIndex = -1;
        }

        // a second permutation of the same name on the layer is refused
        int tries = 0;
        using (Dialogs dialogs = new Dialogs(dialog =>
        {
            Private.Get<TextBox>(dialog, "textBox2").Text = "Blue";
            Private.Click(dialog, tries++ == 0 ? "button5_Click" : "button4_Click");
        }))
        {
            Private.Click(form, "buttonAddPerm_Click");
            Assert.Contains(dialogs.Messages, m => m.StartsWith("There is already a permutation with this name"));
        }
        Assert.Equal(3, wall.permutations.Count);

        DataGridView permutations = Private.Get<DataGridView>(form, "permutationGridView");
        permutations.ClearSelection();
        permutations.Rows[2].Selected = true;
        using (new Dialogs(dialog =>
        {
            Assert.Equal("Blue", Private.Get<TextBox>(dialog, "textBox2").Text);
            Private.Get<TextBox>(dialog, "textBox2").Text = "Navy";
            Private.Get<CheckBox>(dialog, "defaultPermCheckbox").Checked = true;
            Private.Click(dialog, "button5_Click");
        }))
            Private.Call(form, "permutationGridView_MouseDoubleClick", null, null);
        Assert.Equal(new[] { "Cream", "Default (Omit from deployment)", "Navy (Default)" }, Rows(form, "permutationGridView", 1));

        permutations.ClearSelection();
        permutations.Rows[2].Selected = true;
        Private.Click(form, "movepermUp_Click");
        Assert.Equal(new[] { "Cream", "Navy", "Default" }, wall.permutations.Select(p => p.Name));
        Private.Click(form, "movepermDown_Click");
        Assert.Equal(new[] { "Cream", "Default", "Navy" }, wall.permutations.Select(p => p.Name));

        permutations.ClearSelection();
        permutations.Rows[0].Selected = true;
        using (Dialogs dialogs = new Dialogs())
            Private.Click(form, "buttonRemovePermutation_Click");
        Assert.Equal(new[] { "Default", "Navy" }, wall.permutations.Select(p => p.Name));
        Close(form);
    }

    [Fact]
    public void AddPermutationGoesToTheHighlightedLayerAfterNewAndAfterARename()
    {
        MainForm form = Start(NewFolder("britelix-"));
        AddPermutation(form, "Sky");
        Assert.Equal("Sky", form._appdata.GetLayer("Background").permutations.Single().Name);

        DataGridView layers = Private.Get<DataGridView>(form, "layerViews");
        layers.CurrentCell = layers.Rows[1].Cells[1];
        layers.BeginEdit(true);
        layers.EditingControl.Text = "Walls";
        layers.EndEdit();
        AddPermutation(form, "Brick");
        Assert.Equal("Brick", form._appdata.GetLayer("Walls").permutations.Single().Name);
        Close(form);
    }

    // A mouse click in the middle of a grid cell, as the grid receives it.
    internal static void ClickCell(DataGridView grid, int column, int row)
    {
        Rectangle cell = grid.GetCellDisplayRectangle(column, row, false);
        MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
        foreach (string handler in new[] { "OnMouseDown", "OnMouseClick", "OnMouseUp" })
            Private.Call(grid, handler, click);
    }

    [Fact]
    public void SinglePermutationImportGoesIntoTheLayersItNames()
    {
        string folder = NewFolder("britelix-");
        File.WriteAllText(Path.Combine(folder, "single.xml"), "<SinglePermutation><Meta Name='Oak' PermFilename='oak.png' ChromaFilename='oakchroma.png'>" +
            "<Layer LayerName='Worktop' Name='Oak Top' Thumbnail='oakthumb.png'/><Layer LayerName='Doors' Name='Oak Doors'/><Layer LayerName='Nowhere' Name='Lost'/></Meta></SinglePermutation>");
        MainForm form = Start(folder);
        SelectLayer(form, 3);
        using (Dialogs dialogs = new Dialogs(dialog => FileDialogs.Choose(dialog, Path.Combine(folder, "single.xml"))))
        {
            Private.Click(form, "button1_Click");
            Assert.Contains("Could not find layer Nowhere (ignoring)", dialogs.Messages);
        }
        Permutation top = form._appdata.GetLayer("Worktop").permutations.Single();
        Assert.Equal(new[] { "Oak Top", Path.Combine(folder, "oak.png"), Path.Combine(folder, "oakchroma.png"), Path.Combine(folder, "oakthumb.png") },
            new[] { top.Name, top.PermPath, top.ChromaPath, top.ThumbnailPath });
        Assert.Equal(3, top.ChromaColourIndex);
        Permutation doors = form._appdata.GetLayer("Doors").permutations.Single();
        Assert.Equal(new object[] { "Oak Doors", "", 4 }, new object[] { doors.Name, doors.ThumbnailPath, doors.ChromaColourIndex });
        Assert.Equal("1", Rows(form, "layerViews", 2)[4]);
        Close(form);
    }

    [Fact]
    public void ChromaKeysLoadAndMergeIntoTheProject()
    {
        string folder = NewFolder("britelix-");
        File.WriteAllText(Path.Combine(folder, "ChromaKeys.xml"), "<ChromaKeyDefinitions><ChromaKeys>" +
            "<ChromaColour RoomElement='Wall' ChromaKeyRed='200' ChromaKeyGreen='0' ChromaKeyBlue='0'/>" +
            "<ChromaColour RoomElement='Cornice' ChromaKeyRed='1' ChromaKeyGreen='2' ChromaKeyBlue='3'/></ChromaKeys></ChromaKeyDefinitions>");
        MainForm form = Start(folder);
        MRFData loaded = new MRFData();
        Assert.False(form.LoadChromaKeysXML(loaded, Path.Combine(folder, "missing.xml")));
        Assert.True(form.LoadChromaKeysXML(loaded, Path.Combine(folder, "ChromaKeys.xml")));
        Assert.Equal(new[] { "Wall", "Cornice" }, loaded.chromaColourList.Select(c => c.name));

        form.MergeChromaKeysXML(loaded, form._appdata);
        Assert.Equal(7, form._appdata.chromaColourList.Count);
        Assert.Equal(200, form._appdata.GetChromaColourByName("Wall").Red);
        Assert.Equal(1, form._appdata.GetChromaColourIndexByName("Wall"));
        Assert.Equal(3, form._appdata.GetChromaColourByName("Cornice").Blue);
        Assert.True(form._appdata.m_bChanged);
        Close(form);
    }

    // A small Material editor / batch render export: rendered constants and chromas, one door range, a Worktop
    // element whose second material belongs to the door range, and door handles.
    internal static string WriteExport(string folder)
    {
        File.WriteAllText(Path.Combine(folder, "ChromaKeys.xml"), "<ChromaKeyDefinitions><ChromaKeys>" +
            "<ChromaColour RoomElement='Worktop' ChromaKeyRed='255' ChromaKeyGreen='255' ChromaKeyBlue='0'/>" +
            "<ChromaColour RoomElement='Doors' ChromaKeyRed='50' ChromaKeyGreen='255' ChromaKeyBlue='50'/>" +
            "<ChromaColour RoomElement='Handles' ChromaKeyRed='255' ChromaKeyGreen='0' ChromaKeyBlue='255'/></ChromaKeys></ChromaKeyDefinitions>");
        Directory.CreateDirectory(Path.Combine(folder, "Renderings/DoorHandles"));
        File.WriteAllText(Path.Combine(folder, "Renderings/DoorHandles/DoorHandleMaterialPermutations.xml"), "<DoorHandleChromaToMaterialMapping>" +
            "<DoorHandleMaterialPermutations Name='Bar' BitmapName='bar.png' MatchingChroma='barchroma.png'/>" +
            "<DoorHandleMaterialPermutations Name='Knob' BitmapName='knob.png' MatchingChroma='knobchroma.png'/></DoorHandleChromaToMaterialMapping>");
        string export = Path.Combine(folder, "ChromaKeyMaterials.xml");
        File.WriteAllText(export, "<ChromaMaterialsExport><MaterialsExport Chroma='chroma.png'><Worktop>" +
            "<ConstantMaterials><ConstantEntry Index='0' RenderedConstantIndex='0' RenderedChromaIndex='0' ThumbnailPath='oak.png'/>" +
            "<ConstantEntry Index='1' RenderedConstantIndex='1' ThumbnailPath='granite.png'/></ConstantMaterials>" +
            "<Materials><Material Index='0' Name='Oak' ConstantEntryID='0'/><Material Index='1' Name='Granite' ConstantEntryID='1' DoorRangeIndex='0' BaseUnitID='7'/></Materials>" +
            "</Worktop></MaterialsExport>" +
            "<RenderedConstants><RenderedConstant RenderedImagePath='rc0.png'/><RenderedConstant RenderedImagePath='rc1.png'/></RenderedConstants>" +
            "<RenderedChromas><RenderedChroma RenderedImagePath='ch0.png'/></RenderedChromas>" +
            "<DoorRanges><DoorRange ThumbnailPath='shaker.png' ManufacturerName='Acme' RangeName='Shaker' RenderedChromaIndex='0' RenderedConstantIndex='1'/></DoorRanges>" +
            "</ChromaMaterialsExport>");
        return export;
    }

    [Fact]
    public void ChromaKeyMaterialsImportBuildsLayersDoorsPartnersAndHandles()
    {
        string folder = NewFolder("britelix-");
        string export = WriteExport(folder);
        MainForm form = Start(folder);
        using (new Dialogs(dialog => FileDialogs.Choose(dialog, export)))
            Private.Click(form, "importChromaKeyMaterialsxmlToolStripMenuItem_Click");
        MRFData data = form._appdata;
        Assert.Equal(new[] { "Background", "Wall", "Floor", "Worktop", "Doors", "Handles" }, data.layers.Select(l => l._layerName));
        Assert.Equal(folder + "\\rc0.png", data.GetLayer("Worktop").GetPermutation("Oak").PermPath);
        Permutation granite = data.GetLayer("Worktop").GetPermutation("Acme - Shaker-0");
        Assert.Equal(new object[] { folder + "\\rc1.png", folder + "\\chroma.png", 7 }, new object[] { granite.PermPath, granite.ChromaPath, granite.GenericID });
        Permutation door = data.GetLayer("Doors").permutations.Single();
        Assert.Equal(new[] { "Acme - Shaker-0", folder + "\\ch0.png" }, new[] { door.Name, door.ChromaPath });
        Assert.Same(granite, door._partners.Single()._permutation);
        Assert.Equal(new[] { "Bar", "Knob" }, data.GetLayer("Handles").permutations.Select(p => p.Name));
        Assert.Equal(folder + "\\knobchroma.png", data.GetLayer("Handles").permutations[1].ChromaPath);
        Assert.Equal(new[] { "0", "2", "2", "8", "12", "14" }, Rows(form, "layerViews", 3));
        Assert.Equal(4, data.GetLayer("Doors")._chromaIndex);
        Close(form);

        // into a fresh project the layers take their colours from the imported keys
        MainForm fresh = new MainForm(new[] { folder });
        fresh.Show();
        using (new Dialogs(dialog => FileDialogs.Choose(dialog, export)))
            Private.Click(fresh, "importChromaKeyMaterialsxmlToolStripMenuItem_Click");
        Assert.Equal(new[] { "Doors", "Worktop", "Handles" }, fresh._appdata.layers.Skip(1).Select(l => fresh._appdata.chromaColourList[l._chromaIndex].name));
        Close(fresh);
    }

    [Fact]
    public void ProjectSavesAndLoadsWithSearchAndReplacedPaths()
    {
        string folder = NewFolder("britelix-");
        MainForm form = Start(folder);
        SelectLayer(form, 1);
        AddPermutation(form, "Cream", f =>
        {
            Private.Get<TextBox>(f, "textboxPermPath").Text = "C:\\renders\\cream.png";
            Private.Get<TextBox>(f, "textBoxChromaPath").Text = "C:\\renders\\wallchroma.png";
        });
        SelectLayer(form, 3);
        AddPermutation(form, "Oak", f =>
        {
            Private.Get<ComboBox>(f, "layerBox").SelectedItem = "Wall";
            Private.Get<ComboBox>(f, "permSelectBox").SelectedItem = "Cream";
            Private.Click(f, "addPartnerButton_Click");
        });
        using (new Dialogs(dialog =>
        {
            Private.Get<TextBox>(dialog, "textBoxSearch").Text = "C:\\renders";
            Private.Get<TextBox>(dialog, "textBoxReplace").Text = folder;
            Private.Click(dialog, "buttonReplace_Click");
        }))
            Private.Click(form, "searchReplacePathsToolStripMenuItem_Click");
        Assert.Equal(folder + "\\cream.png", form._appdata.GetLayer("Wall").permutations[0].PermPath);

        string saved = Path.Combine(folder, "kitchen.ars");
        form.SaveBinary(saved);
        MainForm loaded = new MainForm(new[] { folder });
        loaded.LoadFile(saved);
        Permutation oak = loaded._appdata.GetLayer("Worktop").permutations.Single();
        Assert.Equal(folder + "\\wallchroma.png", loaded._appdata.GetLayer("Wall").permutations[0].ChromaPath);
        Assert.Same(loaded._appdata.GetLayer("Wall"), oak._partners.Single()._layer);
        Assert.Equal("Cream", oak._partners.Single()._permutation.Name);
        Assert.Equal(new[] { "Background", "Wall", "Floor", "Worktop", "Doors", "Handles" }, Rows(loaded, "layerViews", 1));

        // a file holding other types is refused through File > Open, and the project and its file name stay
        string foreign = Path.Combine(folder, "foreign.ars");
        using (Stream stream = File.Create(foreign))
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, new System.Collections.Hashtable());
        using (Dialogs dialogs = new Dialogs(dialog => FileDialogs.Choose(dialog, foreign)))
        {
            Private.Click(loaded, "loadToolStripMenuItem_Click");
            Assert.Contains("Error loading file (" + foreign + "):System.Collections.Hashtable is not part of a project file", dialogs.Messages);
            Assert.Contains("Could not load " + foreign, dialogs.Messages);
        }
        Assert.Null(loaded._filename);
        Assert.Same(oak, loaded._appdata.GetLayer("Worktop").permutations.Single());

        // resynchronising with no chroma materials file registered keeps the saved project
        loaded._filename = saved;
        using (Dialogs dialogs = new Dialogs())
        {
            Private.Click(loaded, "resynchronizeToolStripMenuItem_Click");
            Assert.Contains(dialogs.Messages, m => m.StartsWith("There is currently no chroma key materials file name registered"));
        }
        Assert.True(File.Exists(saved));
        Assert.Same(oak, loaded._appdata.GetLayer("Worktop").permutations.Single());
        Close(form);
        Close(loaded);
    }
}
