using System.Drawing;
using ImageOverlay;
using Xunit;

public class ImageOverlayTests
{
    internal static Bitmap Filled(int width, int height, Color colour, Rectangle area)
    {
        Bitmap bitmap = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(bitmap))
        using (Brush brush = new SolidBrush(colour))
            g.FillRectangle(brush, area);
        return bitmap;
    }

    [Fact]
    public void LayersStackByPriorityAndAReplacedLayerShows()
    {
        UserControl1 overlay = new UserControl1();
        overlay.AddOverlay("background", Filled(20, 20, Color.Red, new Rectangle(0, 0, 20, 20)), 0);
        overlay.AddOverlay("top", Filled(20, 20, Color.Blue, new Rectangle(0, 0, 10, 20)), 2);
        overlay.AddOverlay("middle", Filled(20, 20, Color.Lime, new Rectangle(0, 0, 20, 10)), 1);

        Bitmap composite = overlay.GetCurrentBitmap();
        Assert.Equal(Color.Blue.ToArgb(), composite.GetPixel(5, 5).ToArgb());
        Assert.Equal(Color.Lime.ToArgb(), composite.GetPixel(15, 5).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), composite.GetPixel(15, 15).ToArgb());

        overlay.ReplaceOverlay("middle", Filled(20, 20, Color.Yellow, new Rectangle(0, 0, 20, 20)), true);
        composite = overlay.GetCurrentBitmap();
        Assert.Equal(Color.Blue.ToArgb(), composite.GetPixel(5, 15).ToArgb());
        Assert.Equal(Color.Yellow.ToArgb(), composite.GetPixel(15, 15).ToArgb());

        // the base layer replaced by name stays the base, under the others
        overlay.ReplaceOverlay("background", Filled(20, 20, Color.White, new Rectangle(0, 0, 20, 20)), true);
        composite = overlay.GetCurrentBitmap();
        Assert.Equal(Color.Blue.ToArgb(), composite.GetPixel(5, 15).ToArgb());
        Assert.Equal(Color.Yellow.ToArgb(), composite.GetPixel(15, 15).ToArgb());
    }
}
