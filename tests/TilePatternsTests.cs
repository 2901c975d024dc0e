using System;
using System.Drawing;
using System.IO;
using TilePatternsFromData;
using TilePatternsFromData.Tile_Arrangements;
using Xunit;

public class TilePatternsTests
{
    static readonly int Grout = Color.FromArgb(128, 128, 128).ToArgb();
    static readonly int Tile = Color.FromArgb(192, 48, 32).ToArgb();

    // The example's profile folder (copied beside the tests), loaded as a host does.
    static UserParameterSet Load(string profileFolder = "profiles", string texture = "")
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
        parameters.m_szInputDiffuseTexture1 = texture;
        extract.GiveProfilesToUserParameterSet(parameters);
        return parameters;
    }

    static Bitmap Generate(TileArrangement arrangement)
    {
        string output = Path.GetTempFileName() + ".png";
        Assert.True(arrangement.Generate(output));
        using (Bitmap saved = new Bitmap(output))
            return new Bitmap(saved);
    }

    [Fact]
    public void NormalArrangementDrawsTheTileColourInsideItsGrout()
    {
        Bitmap image = Generate(new NormalArrangement(Load()));
        Assert.Equal(new Size(40, 20), image.Size);
        Assert.Equal(Grout, image.GetPixel(1, 1).ToArgb());
        Assert.Equal(Grout, image.GetPixel(38, 18).ToArgb());
        Assert.Equal(Tile, image.GetPixel(2, 2).ToArgb());
        Assert.Equal(Tile, image.GetPixel(37, 17).ToArgb());
    }

    [Fact]
    public void StaggeredArrangementShiftsTheSecondRowByTheStaggerOffset()
    {
        UserParameterSet parameters = Load();
        parameters.m_szBlit1 = "normal";
        Bitmap image = Generate(new StaggeredTileArrangement(parameters));
        Assert.Equal(new Size(42, 44), image.Size);
        Assert.Equal(Grout, image.GetPixel(1, 10).ToArgb());
        Assert.Equal(Tile, image.GetPixel(21, 10).ToArgb());
        // second brick starts at -20 and wraps: its left grout lands at 22, its right grout at 20
        Assert.Equal(Tile, image.GetPixel(1, 32).ToArgb());
        Assert.Equal(Grout, image.GetPixel(20, 32).ToArgb());
        Assert.Equal(Grout, image.GetPixel(23, 32).ToArgb());
        Assert.Equal(Tile, image.GetPixel(24, 32).ToArgb());
    }

    [Fact]
    public void ImageSourceBlitsTheTextureIntoTheBrick()
    {
        string texture = Path.GetTempFileName() + ".png";
        ImageOverlayTests.Filled(100, 60, Color.Blue, new Rectangle(0, 0, 100, 60)).Save(texture);
        Bitmap image = Generate(new StaggeredTileArrangement(Load(texture: texture)));
        Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(10, 10).ToArgb());
        Assert.Equal(Grout, image.GetPixel(41, 10).ToArgb());
    }

    [Fact]
    public void GetPositionAndSizeSnapsToTheStaggeredBrickUnderAPoint()
    {
        foreach (TileArrangement arrangement in new TileArrangement[] { new CalibratedModularArrangement(Load()), new StaggeredCutTileArrangement(Load()) })
        {
            BrickBounds evenRow = arrangement.GetPositionAndSize(5, 5, 0, 0);
            Assert.Equal(new[] { -21, 2, 40, 20 }, new[] { evenRow.nLocationX, evenRow.nLocationY, evenRow.nSizeX, evenRow.nSizeY });
            BrickBounds oddRow = arrangement.GetPositionAndSize(50, 30, 0, 0);
            Assert.Equal(new[] { 43, 24 }, new[] { oddRow.nLocationX, oddRow.nLocationY });
            BrickBounds translated = arrangement.GetPositionAndSize(50, 30, 10, 0);
            Assert.Equal(33, translated.nLocationX);
        }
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
            Generate(arrangement);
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
