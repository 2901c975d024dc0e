using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using TilePatternsFromData;
using TilePatternsFromData.Tile_Arrangements;
using Xunit;

public class TilePatternsTests
{
    static readonly int Grout = Color.FromArgb(128, 128, 128).ToArgb();
    static readonly int Tile = Color.FromArgb(192, 48, 32).ToArgb();

    // The example's profile folder (copied beside the tests), loaded as a host does.
    static UserParameterSet Load(string profileFolder = "profiles")
    {
        string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, profileFolder);
        ExtractBlitProfiles extract = new ExtractBlitProfiles(folder, folder);
        Assert.True(extract.Extract());
        UserParameterSet parameters = new UserParameterSet();
        parameters.m_nWorldBrickSizeX = 40;
        parameters.m_nWorldBrickSizeY = 20;
        parameters.m_nGroutThickness = 2;
        parameters.m_nStaggerOffset = 20;
        parameters.m_nGroutColour = System.Windows.Media.Color.FromRgb(128, 128, 128);
        parameters.m_nTileColour = System.Windows.Media.Color.FromRgb(192, 48, 32);
        parameters.RandomSeed = 3;
        parameters.m_szPrependTexturePathWith = folder;
        extract.GiveProfilesToUserParameterSet(parameters);
        return parameters;
    }

    // The example host run as the README runs it: its profiles, bricks 40x20, grout 2 (#808080), tile #C03020.
    static int RunExample(params string[] args)
    {
        string[] common = { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profiles"), args[0], "40", "20", "2", "#808080", "#C03020", "7" };
        string[] all = new string[common.Length + args.Length - 1];
        common.CopyTo(all, 0);
        Array.Copy(args, 1, all, common.Length, args.Length - 1);
        return (int)Assembly.Load("TilePatternsExample").EntryPoint.Invoke(null, new object[] { all });
    }

    [Theory]
    [InlineData("Normal", "", 40, 20, 2, 2, 1, 1, 37, 17)]
    [InlineData("SingleTile", "normal", 200, 200, 2, 2, 1, 1, 37, 17)]
    [InlineData("Staggered", "", 42, 44, 10, 10, 20, 32, 24, 32)]           // second row shifted by the stagger offset, wrapped
    [InlineData("StaggeredCut", "", 1260, 1232, 10, 10, 60, 30, 45, 30)]
    [InlineData("StaggeredSolidColour", "", 42, 44, 10, 10, 20, 32, 24, 32)]
    [InlineData("HerringBone", "herringbone", 1200, 1200, 30, 10, 39, 10, 45, 95)] // a horizontal and a vertical brick
    [InlineData("CalibratedModular", "modular", 42, 64, 5, 5, 20, 5, 30, 55)] // row 1 and row 4
    public void ExampleDrawsEachArrangementFromItsProfiles(string arrangement, string blit, int width, int height, int tileX, int tileY, int groutX, int groutY, int tile2X, int tile2Y)
    {
        string output = Path.GetTempFileName() + ".png";
        string texture = Path.GetTempFileName() + ".png";
        ImageOverlayTests.Filled(100, 60, Color.FromArgb(Tile), new Rectangle(0, 0, 100, 60)).Save(texture);
        Assert.Equal(0, RunExample(arrangement, output, blit, texture));
        using (Bitmap image = new Bitmap(output))
        {
            Assert.Equal(new Size(width, height), image.Size);
            Assert.Equal(Tile, image.GetPixel(tileX, tileY).ToArgb());
            Assert.Equal(Grout, image.GetPixel(groutX, groutY).ToArgb());
            Assert.Equal(Tile, image.GetPixel(tile2X, tile2Y).ToArgb());
        }
    }

    [Fact]
    public void ExampleRefusesAnArrangementItDoesNotKnow()
    {
        string output = Path.GetTempFileName() + ".png";
        Assert.Equal(1, RunExample("Herringbone", output));
        Assert.False(File.Exists(output));
    }

    [Fact]
    public void GetPositionAndSizeSnapsToTheStaggeredBrickUnderAPoint()
    {
        // CalibratedModular draws its first row staggered, StaggeredCut its second (odd) row
        foreach ((TileArrangement arrangement, int row0X, int row1X) in new (TileArrangement, int, int)[] { (new CalibratedModularArrangement(Load()), -21, 43), (new StaggeredCutTileArrangement(Load()), 1, 21) })
        {
            BrickBounds evenRow = arrangement.GetPositionAndSize(5, 5, 0, 0);
            Assert.Equal(new[] { row0X, 2, 40, 20 }, new[] { evenRow.nLocationX, evenRow.nLocationY, evenRow.nSizeX, evenRow.nSizeY });
            BrickBounds oddRow = arrangement.GetPositionAndSize(50, 30, 0, 0);
            Assert.Equal(new[] { row1X, 24 }, new[] { oddRow.nLocationX, oddRow.nLocationY });
            BrickBounds translated = arrangement.GetPositionAndSize(50, 30, 10, 0);
            Assert.Equal(row1X - 10, translated.nLocationX);
        }
    }

    [Fact]
    public void ARotatedImageSourceDrawsItsSourceRegion()
    {
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        ImageOverlayTests.Filled(40, 40, Color.Blue, new Rectangle(20, 0, 20, 40)).Save(Path.Combine(folder, "half.png"));
        File.WriteAllText(Path.Combine(folder, "p.xml"), "<blits><blit name='normal'><rectangle><dest_rect><top>0</top><left>0</left><width>DestinationRegionWidth</width>" +
            "<height>DestinationRegionHeight</height></dest_rect><sourcemap><blitsourceimage name='half' rotation='90'><path>'half.png'</path>" +
            "<src_rect><top>0</top><left>20</left><width>20</width><height>40</height></src_rect></blitsourceimage></sourcemap></rectangle></blit></blits>");
        string output = Path.Combine(folder, "out.png");
        Assert.True(new NormalArrangement(Load(folder)).Generate(output));
        using (Bitmap image = new Bitmap(output))
            Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(5, 5).ToArgb());
    }

    [Fact]
    public void ExpressionsSeeUserTemplateAndStringValuedRegionParameters()
    {
        UserParameterSet parameters = Load();
        Assert.Equal(7, parameters.EvaluateIntegerExpression("BrickInset * 3 + 1"));
        Assert.Equal("#FF808080", parameters.EvaluateStringExpression("GroutColour"));
        parameters.ClearDestinationRegionParameters();
        parameters.AddDestinationRegionParameter("DestinationRegionWidth", "42");
        Assert.Equal(38, parameters.EvaluateIntegerExpression("DestinationRegionWidth - 2 * BrickInset"));

        // sets whose textures are unset compare; a prepend path unset on one side differs
        UserParameterSet other = Load();
        Assert.True(parameters.ParameterSetIsEquivalent(other));
        other.m_szPrependTexturePathWith = null;
        Assert.False(parameters.ParameterSetIsEquivalent(other));
    }

    [Fact]
    public void WeightedSourceMapChoosesByWeight()
    {
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        File.WriteAllText(Path.Combine(folder, "p.xml"), "<blits><blit name='normal'><rectangle><sourcemap name='m'>" +
            "<blitsourcecolour name='never' weighting='0' sourceimagesizex='1' sourceimagesizey='1'>'#000000'</blitsourcecolour>" +
            "<blitsourcecolour name='often' weighting='3' sourceimagesizex='1' sourceimagesizey='1'>'#FFFFFF'</blitsourcecolour>" +
            "<blitsourcecolour name='sometimes' weighting='1' sourceimagesizex='1' sourceimagesizey='1'>'#FF0000'</blitsourcecolour>" +
            "</sourcemap></rectangle></blit></blits>");
        ExtractBlitProfiles extract = new ExtractBlitProfiles(folder, folder);
        Assert.True(extract.Extract());
        BlitSourceMap map = extract.SourceMaps["m"];
        Assert.Equal(4, map.TotalWeighting);
        UserParameterSet parameters = new UserParameterSet();
        parameters.RandomSeed = 1;
        int often = 0, sometimes = 0;
        for (int i = 0; i < 400; i++)
        {
            Assert.True(map.DetermineBlitSource(parameters));
            Assert.NotEqual("never", map.DeterminedBlitSource.Name);
            if (map.DeterminedBlitSource.Name == "often") often++; else sometimes++;
        }
        Assert.InRange(often, 250, 350);
        Assert.Equal(400 - often, sometimes);
    }

    [Fact]
    public void BadProfilesAndExpressionsReachTheMessageBoxWithoutThrowing()
    {
        TextWriter error = Console.Error;
        StringWriter messages = new StringWriter();
        Console.SetError(messages);
        try
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            File.WriteAllText(Path.Combine(folder, "p.xml"), "<blits><blit name='normal'><rectangle><dest_rect><width>DestinationRegionWidth - (</width></dest_rect></rectangle></blit></blits>");
            NormalArrangement arrangement = new NormalArrangement(Load(folder));
            Assert.False(arrangement.Generate(Path.GetTempFileName() + ".png"));
            Assert.Contains("EvaluateDestinationRegionExpressions", messages.ToString());
            Assert.NotNull(arrangement.ErrorMessage);

            File.WriteAllText(Path.Combine(folder, "p.xml"), "<blits><blit");
            Assert.False(new ExtractBlitProfiles(folder, folder).Extract());
            Assert.Contains("Error Loading Blit Profiles", messages.ToString());
        }
        finally
        {
            Console.SetError(error);
        }
    }
}
