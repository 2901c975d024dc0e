using System.Drawing;
using System.IO;
using JalneLia;
using Xunit;

public class JalneLiaTests
{
    [Fact]
    public void LoadReadsEveryBlockOfAMatFile()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "Oak\n texture = textures\\oak.jpg\n size = 600\n sizev = 300\n repeats = 2\n PR_transparency = 0.5,0.25,0.125\n OmitFromShadow = yes\n*\n" +
                                "Red Gloss\n colour = 200,10,20\n PR_reflectance = gloss\n*\n");
        MaterialLoader loader = new MaterialLoader();
        loader.Load(path);

        Assert.Equal(2, loader.materialBlockList.Count);
        ZenberelMaterialBlock oak = (ZenberelMaterialBlock)loader.materialBlockList[0];
        Assert.Equal("Oak", oak.Name);
        Assert.Equal("textures\\oak.jpg", oak.TextureName);
        Assert.Equal(600, oak.TextureSize);
        Assert.Equal(300, oak.TextureSizeV);
        Assert.Equal(2, oak.NumRepeats);
        Assert.Equal(0.25f, oak.TransparencyGreen);
        Assert.Equal(0.125f, oak.TransparencyBlue);
        Assert.True(oak.OmitFromShadow);
        ZenberelMaterialBlock red = (ZenberelMaterialBlock)loader.materialBlockList[1];
        Assert.Equal(Color.FromArgb(255, 200, 10, 20).ToArgb(), red.Colour.ToArgb());
        Assert.Equal("gloss", red.ReflectionShader);
        Assert.False(red.OmitFromShadow);
    }
}
