using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ChromaKeyTool;
using Xunit;

public class ChromaKeyToolTests
{
    static readonly Color Grey = Color.FromArgb(128, 128, 128), Oak = Color.FromArgb(200, 150, 100), Tile = Color.FromArgb(0, 200, 200),
        Silver = Color.FromArgb(192, 192, 192), Brass = Color.FromArgb(181, 166, 66), DoorKey = Color.FromArgb(50, 255, 50);

    static void Png(string path, params object[] fills)
    {
        Bitmap bitmap = ImageOverlayTests.Filled(40, 30, (Color)fills[0], new Rectangle(0, 0, 40, 30));
        using (Graphics g = Graphics.FromImage(bitmap))
            for (int i = 1; i < fills.Length; i += 2)
                g.FillRectangle(new SolidBrush((Color)fills[i + 1]), (Rectangle)fills[i]);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        bitmap.Save(path, path.EndsWith(".bmp") ? System.Drawing.Imaging.ImageFormat.Bmp : System.Drawing.Imaging.ImageFormat.Png);
    }

    static void Xml(string folder, string file, string text)
    {
        string path = Path.Combine(folder, file);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    // A chroma setup: Worktop (two materials) and Floor room elements, one door range with two colours, one handle set with two colours.
    public static string Setup()
    {
        string w = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "chroma-" + Guid.NewGuid())).FullName;
        Png(Path.Combine(w, "Renderings/Room Elements/background.png"), Grey);
        Png(Path.Combine(w, "Renderings/Room Elements/Chroma Maps/ChromaRoom.bmp"), Color.Black, new Rectangle(0, 0, 10, 30), Color.Red, new Rectangle(10, 0, 10, 30), Color.Blue);
        Png(Path.Combine(w, "maps/oak.png"), Oak);
        Png(Path.Combine(w, "maps/black.png"), Color.FromArgb(10, 10, 10));
        Png(Path.Combine(w, "maps/tile.png"), Tile);
        Png(Path.Combine(w, "maps/doorchroma.png"), Color.Black, new Rectangle(20, 0, 10, 30), DoorKey, new Rectangle(29, 0, 1, 30), Color.FromArgb(0, 128, 0));
        Png(Path.Combine(w, "maps/dooronlychroma.png"), Color.Black, new Rectangle(20, 0, 5, 30), DoorKey);
        Png(Path.Combine(w, "maps/white.png"), Color.White);
        Png(Path.Combine(w, "maps/red.png"), Color.Red);
        Png(Path.Combine(w, "maps/blue.png"), Color.Blue);
        Png(Path.Combine(w, "maps/handlechroma.png"), Color.Black, new Rectangle(30, 0, 5, 30), Color.Yellow);
        Png(Path.Combine(w, "maps/silver.png"), Silver);
        Png(Path.Combine(w, "maps/brass.png"), Brass);
        Xml(w, "Renderings/Room Elements/RoomElementPermutations.xml", "<RoomElements Original='Renderings/Room Elements/background.png'>" +
            "<Worktop><Bitmap BitmapFileName='maps/oak.png' bitmapName='Oak' Red='200' Green='150' Blue='100'/><Bitmap BitmapFileName='maps/black.png' bitmapName='Black' Red='10' Green='10' Blue='10'/></Worktop>" +
            "<Floor><Bitmap BitmapFileName='maps/tile.png' bitmapName='Tile' Red='0' Green='200' Blue='200'/></Floor></RoomElements>");
        Xml(w, "Renderings/Door Ranges/ExtraRoomElementsPermutations.xml", "<RoomElements/>");
        Xml(w, "Material Override Settings/ChromaKeys.xml", "<ChromaKeys>" +
            "<ChromaColour RoomElement='Worktop' ChromaKeyRed='255' ChromaKeyGreen='0' ChromaKeyBlue='0'/><ChromaColour RoomElement='Floor' ChromaKeyRed='0' ChromaKeyGreen='0' ChromaKeyBlue='255'/>" +
            "<ChromaColour RoomElement='Doors' ChromaKeyRed='50' ChromaKeyGreen='255' ChromaKeyBlue='50'/><ChromaColour RoomElement='Handles' ChromaKeyRed='255' ChromaKeyGreen='255' ChromaKeyBlue='0'/></ChromaKeys>");
        Xml(w, "Material Files/StrippedRangeMaterials.xml", "<DoorRangeMaterialFiles><TransparencyValues><TransparencyValue Transparency='0.5' Red='0' Green='128' Blue='0'/></TransparencyValues></DoorRangeMaterialFiles>");
        Xml(w, "Renderings/Door Ranges/DoorRangePermutations.xml", "<DoorRangePermutations><DoorRange ManufacturerName='Acme' RangeName='Shaker' HelperName='' " +
            "chromaMap='" + Path.Combine(w, "maps/doorchroma.png") + "' DoorsOnlychromaMap='maps/dooronlychroma.png' OriginalMap='maps/white.png'>" +
            "<RangeBitmap BitmapName='maps/red.png' HelperName='Red' Red='255' Green='0' Blue='0'/><RangeBitmap BitmapName='maps/blue.png' HelperName='Blue' Red='0' Green='0' Blue='255'/></DoorRange></DoorRangePermutations>");
        Xml(w, "Renderings/Door Handles/DoorHandleMaterialPermutations.xml", "<Handles><DoorHandleMaterialPermutations BitmapName='maps/silver.png' MatchingChroma='maps/handlechroma.png' Name='Bar'>" +
            "<Bitmap BitmapName='maps/brass.png' MatchingChroma='maps/handlechroma.png' Name='Brass' Red='181' Green='166' Blue='66'/>" +
            "<Bitmap BitmapName='maps/silver.png' MatchingChroma='maps/handlechroma.png' Name='Chrome' Red='192' Green='192' Blue='192'/></DoorHandleMaterialPermutations></Handles>");
        return w;
    }

    // Form1 as Program starts it, with ChromaKeyToolIni.xml beside the executable pointing at the setup.
    static Form1 Start(string setup, Dialogs dialogs)
    {
        File.WriteAllText(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ChromaKeyToolIni.xml"),
            "<ChromaToolIni><WorkingDirectory Path='" + setup + "/'/></ChromaToolIni>");
        Form1 form = new Form1();
        form.Show();
        Application.DoEvents();
        return form;
    }

    static void Click(Form1 form, TreeNode node)
    {
        Private.Call(form, "treeView1_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
    }

    static TreeNode Node(TreeNodeCollection nodes, params string[] path)
    {
        TreeNode node = nodes.Cast<TreeNode>().Single(n => n.Text == path[0]);
        return path.Length == 1 ? node : Node(node.Nodes, path.Skip(1).ToArray());
    }

    static int Pixel(Form1 form, int x)
    {
        return Private.Get<ImageOverlay.UserControl1>(form, "userControl11").GetCurrentBitmap().GetPixel(x, 5).ToArgb();
    }

    [Fact]
    public void SetupLoadsTheTreeAndEachClickSwapsItsLayer()
    {
        string saveAs = null;
        using (Dialogs dialogs = new Dialogs(dialog => FileDialogs.Choose(dialog, saveAs)))
        {
            Form1 form = Start(Setup(), dialogs);
            TreeNodeCollection tree = Private.Get<TreeView>(form, "treeView1").Nodes;
            Assert.Empty(dialogs.Messages);
            Assert.False(Private.Get<Splash>(form, "newSplashScreen").Visible); // closed when loading is done
            Assert.Equal(new[] { "Room Elements", "Door Ranges", "Door Handles" }, tree.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "Oak", "Black" }, Node(tree, "Room Elements", "Worktop").Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "Materials", "Acme-Shaker" }, Node(tree, "Door Ranges", "Door Only").Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "None", "Red", "Blue" }, Node(tree, "Door Ranges", "Full Range", "Materials").Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "Materials", "Bar" }, Node(tree, "Door Handles").Nodes.Cast<TreeNode>().Select(n => n.Text));

            // defaults: first material of each room element, the plain door only and full range, the first handle
            Assert.Equal(Oak.ToArgb(), Pixel(form, 5));
            Assert.Equal(Tile.ToArgb(), Pixel(form, 15));
            Assert.Equal(Color.White.ToArgb(), Pixel(form, 22));
            Assert.Equal(Color.White.ToArgb(), Pixel(form, 27));
            Assert.Equal(Silver.ToArgb(), Pixel(form, 32));
            Assert.Equal(Grey.ToArgb(), Pixel(form, 37));

            Click(form, Node(tree, "Room Elements", "Worktop", "Black"));
            Assert.Equal(Color.FromArgb(10, 10, 10).ToArgb(), Pixel(form, 5));
            Click(form, Node(tree, "Door Ranges", "Full Range", "Acme-Shaker"));
            Assert.Equal(Color.White.ToArgb(), Pixel(form, 27));
            Click(form, Node(tree, "Door Ranges", "Full Range", "Materials", "Red"));
            Assert.Equal(Color.Red.ToArgb(), Pixel(form, 27));
            Assert.Equal(Color.Red.ToArgb(), Pixel(form, 22));
            Click(form, Node(tree, "Door Ranges", "Door Only", "Materials", "Blue"));
            Assert.Equal(Color.Blue.ToArgb(), Pixel(form, 22));
            Assert.Equal(Color.Red.ToArgb(), Pixel(form, 27));
            Click(form, Node(tree, "Door Handles", "Materials", "Brass"));
            Assert.Equal(Brass.ToArgb(), Pixel(form, 32));
            Click(form, Node(tree, "Door Handles", "Bar"));
            Assert.Equal(Brass.ToArgb(), Pixel(form, 32));
            Assert.Empty(dialogs.Messages);

            Clipboard.Clear();
            Private.Click(form, "copyToolStripMenuItem_Click");
            Assert.True(Clipboard.ContainsImage());

            // File > Save Image: a .png holds the composite; an extension the code does not know is refused
            string folder = BriteLixTests.NewFolder("image-");
            int[] points = { 5, 15, 22, 27, 32, 37 };
            saveAs = Path.Combine(folder, "room.png");
            Private.Get<ToolStripMenuItem>(form, "saveImageToolStripMenuItem").PerformClick();
            using (Bitmap saved = new Bitmap(saveAs))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Png.Guid, saved.RawFormat.Guid);
                Assert.Equal(points.Select(x => Pixel(form, x)), points.Select(x => saved.GetPixel(x, 5).ToArgb()));
            }
            saveAs = Path.Combine(folder, "room.xyz");
            Private.Get<ToolStripMenuItem>(form, "saveImageToolStripMenuItem").PerformClick();
            Assert.Equal("Could not Save " + saveAs + " because the extension could not be recognised", dialogs.Messages.Single());
            Assert.False(File.Exists(saveAs));

            Private.Get<ToolStripMenuItem>(form, "exitToolStripMenuItem").PerformClick();
            Assert.True(form.IsDisposed);
        }
    }

    [Fact]
    public void ChromaMergeKeepsTheKeyedPixelsAndAppliesTransparencyKeys()
    {
        Bitmap chroma = BitmapConversion.Create32bitAlphaImage(ImageOverlayTests.Filled(3, 1, Color.Black, new Rectangle(0, 0, 1, 1)));
        chroma.SetPixel(1, 0, DoorKey);
        chroma.SetPixel(2, 0, Color.FromArgb(0, 128, 0));
        Bitmap map = BitmapConversion.Create32bitAlphaImage(ImageOverlayTests.Filled(3, 1, Color.Red, new Rectangle(0, 0, 3, 1)));
        BitmapConversion.MergeChromaTransparency(chroma, map, DoorKey, new ArrayList { new TransparencyKey(0.5f, Color.FromArgb(0, 0, 128, 0)) });
        Assert.Equal(new[] { 0, 255, 128 }, Enumerable.Range(0, 3).Select(x => (int)map.GetPixel(x, 0).A));
        BitmapConversion.MergeChromaTransparency(chroma, map, DoorKey, null);
        Assert.Equal(0, map.GetPixel(2, 0).A);

        // in-memory bitmaps: a different one gets its own wrapper, the same one its first
        BitmapLoader loader = new BitmapLoader();
        BitmapWrapper first = loader.AddBitmap(chroma);
        Assert.Equal(Color.Red.ToArgb(), loader.AddBitmap(map).Bitmap.GetPixel(1, 0).ToArgb());
        Assert.Same(first, loader.AddBitmap(chroma));
    }

    [Fact]
    public void AMissingSetupFileIsReportedAndTheRestLoads()
    {
        string setup = Setup(), keys = Path.Combine(setup, "Material Override Settings/ChromaKeys.xml");
        File.Delete(Path.Combine(setup, "Renderings/Door Ranges/DoorRangePermutations.xml"));
        File.WriteAllText(keys, File.ReadAllText(keys).Replace("RoomElement='Floor'", "RoomElement='Wall'"));
        using (Dialogs dialogs = new Dialogs())
        {
            Form1 form = Start(setup, dialogs);
            Assert.Contains(dialogs.Messages, m => m.Contains("DoorRangePermutations.xml does not exist"));
            Assert.Contains("Could not find chroma colour for 'Floor' in ChromaKeys.xml", dialogs.Messages);
            Assert.Equal(new[] { "Room Elements", "Door Handles" }, Private.Get<TreeView>(form, "treeView1").Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(Oak.ToArgb(), Pixel(form, 5));
            form.Close();
        }
    }
}
