/*
 * A blit source that draws part of an image file into a destination rectangle, optionally rotated.
 * EvaluateExpression resolves the image path, combined with the parameter set's texture prefix,
 * and loads the file to learn its size. AddVariableExpressions then publishes that size and a
 * random offset into the parameter set. DoBlit evaluates the source region, reloads the image,
 * picks a rotation from the Rotation text and draws. EvaluateExpressionIsDirty resets the cached
 * size so the next evaluation loads the image again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using TilePatternsFromData.ExpressionEvaluator;

namespace TilePatternsFromData.ImageMaps
{
    public class BlitSourceImage : BlitSource
    {
        Bitmap mImageResource = null;
        private ExpressionEvalPath mSourceImagePath = null;
        /// <summary>
        /// A value of -1 marks the size as not yet read; EvaluateExpression loads the image only
        /// while either dimension is -1.
        /// </summary>
        int m_nImageWidth = -1;
        int m_nImageHeight = -1;
        string OriginalImagePath { get; set; }
        /// <summary>
        /// Expected values are random, randomrectangle, randomsquare, fit-destrect-aspect-ratio or
        /// an angle in degrees. DoBlit lowercases the text, so these compare case-insensitively.
        /// </summary>
        string Rotation { get; set; }
        public ExpressionEvalRegion SourceRegion { get; set; }
        public BlitSourceImage(string szName, string path, string type, string szRotation, int nWeighting, ExpressionEvalRegion srcRect)
            : base(szName, nWeighting)
        {
            _debugOriginalPath = path;
            mSourceImagePath = new ExpressionEvalPath(path, true);
            Rotation = szRotation;
            ImageResource = null;
            SourceRegion = srcRect;
        }

        public override int SourceImageSizeX
        {
            get
            {
                return m_nImageWidth;
            }
        }
        public override int SourceImageSizeY
        {
            get
            {
                return m_nImageHeight;
            }
        }
        public string ImagePath
        {
            get
            {
                return mSourceImagePath.Value;
            }
        }
        string _debugOriginalPath = "";
        /// <summary>
        /// Picks an offset so a window of world-brick size stays inside the image. Random.Next
        /// excludes its upper bound, so a 512-pixel-wide image with 64-pixel bricks gives
        /// RandomSourceImageX from 0 to 447. An image no larger than the brick, or one whose size
        /// is still -1, gets offset 0.
        /// </summary>
        public override void AddVariableExpressions(UserParameterSet userParameterSet)
        {
            userParameterSet.ClearBlitSourceParameters();

            // Get a random image from the image file to use to blit into the tile
            int nMaxImageRangeX = this.SourceImageSizeX - userParameterSet.m_nWorldBrickSizeX;
            int nMaxImageRangeY = this.SourceImageSizeY - userParameterSet.m_nWorldBrickSizeY;

            int nImageX = 0; // calculate a random X location in the source image to blit from
            if (nMaxImageRangeX > 0)
                nImageX = userParameterSet.Randomiser.Next(0, nMaxImageRangeX); 

            int nImageY = 0; // calculate a random Y location in the source image to blit from
            if (nMaxImageRangeY > 0)
                nImageY = userParameterSet.Randomiser.Next(0, nMaxImageRangeY); 

            userParameterSet.AddBlitSourceParameter("RandomSourceImageX", nImageX.ToString());
            userParameterSet.AddBlitSourceParameter("RandomSourceImageY", nImageY.ToString());
            userParameterSet.AddBlitSourceParameter("SourceImageSizeX", this.SourceImageSizeX.ToString());
            userParameterSet.AddBlitSourceParameter("SourceImageSizeY", this.SourceImageSizeY.ToString());
        }
        Rectangle SourceRect
        {
            get
            {
                return SourceRegion.SourceRect;
            }
        }
        /// <summary>
        /// Each call evaluates the source region, reloads the bitmap through CreateBitmap and
        /// applies a rotation. If the file is missing, it returns without drawing anything.
        /// </summary>
        public override void DoBlit(Graphics graphics, Rectangle destinationRect, UserParameterSet userParameterSet)
        {
            // The region is evaluated on every draw, so it reflects the parameter values in the
            // set at that moment.
            SourceRegion.EvaluateExpression(userParameterSet);

            string szRelativePath = userParameterSet.m_szPrependTexturePathWith;
            string szFullPath = System.IO.Path.Combine(szRelativePath, ImagePath);
            if (!File.Exists(szFullPath))
                return ;

            ImageResource = userParameterSet.CreateBitmap(szFullPath);

            Rectangle sourceRect = this.SourceRect;

            int nRotationAngle = 0;
            string sourceRotation = this.Rotation.ToLower();
            // Plain random becomes randomrectangle for non-square bricks, where only 0 or 180
            // degrees keeps the brick's proportions. For square bricks it becomes randomsquare,
            // where any quarter turn fits.
            if (sourceRotation == "random")
            {
                if (userParameterSet.m_nWorldBrickSizeX != userParameterSet.m_nWorldBrickSizeY)
                    sourceRotation = "randomrectangle";
                else
                    sourceRotation = "randomsquare";
            }

            if (sourceRotation == "randomrectangle")
            {
                int nOneInTwo = userParameterSet.Randomiser.Next(0, 2);
                if (nOneInTwo == 0)
                    nRotationAngle = 0;
                else
                    nRotationAngle = 180;
            }
            else if (sourceRotation == "random" || sourceRotation == "randomsquare")
            {
                // Next(0, 4) yields 0 to 3, one value per quarter turn.
                switch (userParameterSet.Randomiser.Next(0, 4))
                {
                    case 0: nRotationAngle = 0; break;
                    case 1: nRotationAngle = 90; break;
                    case 2: nRotationAngle = 180; break;
                    case 3: nRotationAngle = 270; break;
                }
            }
            else if (sourceRotation == "fit-destrect-aspect-ratio")
            {
                // If the image is oriented the reverse direction ie. Width is higher than height vs Height is higher than width, then rotate on blit
                float destAspectRatio = (float)destinationRect.Height / destinationRect.Width;
                float srcAspectRatio = (float)sourceRect.Height / sourceRect.Width;
                // Both ratios are height over width. A 200x100 source (0.5) going into a 50x100
                // destination (2.0) rotates 90 degrees; a ratio of exactly 1 on either side gives
                // no rotation.
                if ((srcAspectRatio < 1f && destAspectRatio > 1f) ||
                    (srcAspectRatio > 1f && destAspectRatio < 1f))
                    nRotationAngle = 90;
            }
            else
            {
                // Any other text is read as degrees. Unparsable text leaves 0, and angles other
                // than 90, 180 or 270 fall through to the unrotated default below.
                int.TryParse(sourceRotation, out nRotationAngle);
            }

            switch (nRotationAngle)
            {
            // Copies the source rectangle at its own size, then rotates it a quarter turn, which
            // swaps width and height. The result is scaled into the destination.
            case 90:
                {
                    Bitmap finalImage = userParameterSet.CreateTemporaryBitmap(sourceRect.Width, sourceRect.Height);
                    using (Graphics g = Graphics.FromImage(finalImage))
                    {
                        g.DrawImage(ImageResource, new Rectangle(0, 0, sourceRect.Width, sourceRect.Height), sourceRect, GraphicsUnit.Pixel);
                        finalImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    }
                    graphics.DrawImage(finalImage, destinationRect);
                }
                break;

            // Scales the source to the destination size first, rotates it half a turn, then draws
            // it unscaled at the destination's position.
            case 180:
                {
                    Bitmap finalImage = userParameterSet.CreateTemporaryBitmap(destinationRect.Width, destinationRect.Height);
                    using (Graphics g = Graphics.FromImage(finalImage))
                    {
                        g.DrawImage(ImageResource, new Rectangle(0, 0, destinationRect.Width, destinationRect.Height), sourceRect, GraphicsUnit.Pixel);
                        finalImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    }
                    graphics.DrawImageUnscaled(finalImage, destinationRect);
                }
                break;

            // The temporary bitmap takes the destination's height as its width and its width as
            // its height. After the three-quarter turn it matches the destination and is drawn
            // unscaled.
            case 270:
                {
                    Bitmap finalImage = userParameterSet.CreateTemporaryBitmap(destinationRect.Height, destinationRect.Width);
                    using (Graphics g = Graphics.FromImage(finalImage))
                    {
                        g.DrawImage(ImageResource, new Rectangle(0, 0, destinationRect.Height, destinationRect.Width), sourceRect, GraphicsUnit.Pixel);
                        finalImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    }
                    graphics.DrawImageUnscaled(finalImage, destinationRect);
                }
                break;

            default:
                // The unrotated draw scales the source rectangle directly into the destination.
                if (ImageResource != null)
                {
                    graphics.DrawImage(ImageResource, destinationRect, sourceRect, GraphicsUnit.Pixel);
                }
                break;
            }
        }

        /// <summary>
        /// The path is evaluate-once, and the file is opened only while the cached size is -1. A
        /// load failure shows a message box with the path and error instead of propagating.
        /// </summary>
        public override void EvaluateExpression(UserParameterSet userParameterSet)
        {
            mSourceImagePath.EvaluateExpression(userParameterSet);
            if (m_nImageWidth == -1 || m_nImageHeight == -1)
            {
                try
                {
                    string szRelativePath = userParameterSet.m_szPrependTexturePathWith;
                    string szFullPath = System.IO.Path.Combine(szRelativePath, ImagePath);
                    if (File.Exists(szFullPath))
                    {
                        ImageResource = userParameterSet.CreateBitmap(szFullPath);
                        if (ImageResource != null)
                        {
                            m_nImageWidth = ImageResource.Width;
                            m_nImageHeight = ImageResource.Height;
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Windows.MessageBox.Show("Exception loading: " + ImagePath + " (" + e.Message + ")");
                }
            }
        }
        /// <summary>
        /// Resetting both sizes to -1 makes the next EvaluateExpression reload the image and read
        /// its size again.
        /// </summary>
        public override void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            base.EvaluateExpressionIsDirty(userParameterSet);
            mSourceImagePath.EvaluateExpressionIsDirty(userParameterSet);
            m_nImageWidth = -1;
            m_nImageHeight = -1;
        }
        public Bitmap ImageResource
        {
            get { return this.mImageResource; }
            set { this.mImageResource = value; }
        }
    }

}
