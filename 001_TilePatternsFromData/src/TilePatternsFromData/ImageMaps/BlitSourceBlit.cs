/*
 * Draws part of another named Blit's rendered output, optionally rotated, into a destination
 * rectangle, so one blit can feed another. EvaluateExpression looks up the target blit by name and
 * evaluates it along with the source-size expression. AddVariableExpressions publishes that size
 * and random offsets within it as blit-source parameters. DoBlit then evaluates SourceRegion,
 * renders the target blit into a swatch the size of the destination, and copies SourceRect out of
 * the swatch with the chosen rotation. SourceBlit starts null, so EvaluateExpression has to run
 * before DoBlit.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using TilePatternsFromData.ExpressionEvaluator;

namespace TilePatternsFromData.ImageMaps
{
    /// <summary>
    /// A BlitSourceBlit uses another Blit! Allows for deep horizontal level of indirection. Incredibly useful to group together patterns of bitmaps before inserting them into the source map(s).
    /// </summary>
    class BlitSourceBlit : BlitSource
    {

        /// <summary>
        /// The blit is resolved by name later in EvaluateExpression. The size expression is built
        /// from the two strings now and only gets a value when it is evaluated.
        /// </summary>
        public BlitSourceBlit(string szName, string szTargetName, string szRotation, int nWeighting, ExpressionEvalRegion srcRect, string szSourceImageX, string szSourceImageY) :
            base(szName, nWeighting)
        {
            SourceBlit = null;
            Rotation = szRotation;
            TargetName = szTargetName;
            SourceRegion = srcRect;
            SourceImageSizeExpression = new ExpressionEvalPoint(szSourceImageX, szSourceImageY, true);
        }

        /// <summary>
        /// Filled by EvaluateExpression from TargetName, and looked up again on every call.
        /// </summary>
        private Blit SourceBlit // Targetname points to a static Blit Bitmap Image.
        {
            set;
            get;
        }
        private string TargetName
        {
            set; get;
        }
        private string Rotation
        {
            set; get;
        }
        public ExpressionEvalRegion SourceRegion //Where in the destination OR source bitmap we're copying out of.
        {
            set; get;
        }

        /// <summary>
        /// Reads whatever rectangle SourceRegion held after its last evaluation, so DoBlit
        /// evaluates SourceRegion before reading it.
        /// </summary>
        private System.Drawing.Rectangle SourceRect
        {
            get { return SourceRegion.SourceRect; }
        }

        /// <summary>
        /// PointValue only reflects the most recent EvaluateExpression call.
        /// </summary>
        private ExpressionEvalPoint SourceImageSizeExpression {
            set;
            get;
        } //X and Y Size of the source - if a source image, then it's the size of the source image. If a blit image its the size of the system?

        public override int SourceImageSizeX
        {
            get { return this.SourceImageSizeExpression.PointValue.X; }
        }

        public override int SourceImageSizeY
        {
            get { return this.SourceImageSizeExpression.PointValue.Y; }
        }

        /// <summary>
        /// Replaces the previous blit-source parameters with this source's size and random offsets
        /// into it.
        /// </summary>
        public override void AddVariableExpressions(UserParameterSet userParameterSet)
        {
            userParameterSet.ClearBlitSourceParameters();
            // Overlap is how far the source size exceeds one world brick. For example, a source
            // 512 wide and a brick 200 wide give 312.
            int nSourceOverlapX = SourceImageSizeX - (int)(userParameterSet.m_nWorldBrickSizeX);
            int nSourceOverlapY = SourceImageSizeY - (int)(userParameterSet.m_nWorldBrickSizeY);
            int nRandomSourceImageX = 0;
            // The Randomiser is only called when there is positive overlap. A source no larger
            // than the brick keeps offset 0 and uses no random draw.
            if (nSourceOverlapX > 0)
            {
                nRandomSourceImageX = userParameterSet.Randomiser.Next(0, nSourceOverlapX);
            }
            int nRandomSourceImageY = 0;
            if (nSourceOverlapY > 0)
            {
                nRandomSourceImageY = userParameterSet.Randomiser.Next(0, nSourceOverlapY);
            }

            // Values are published as strings so SourceRegion expressions can refer to them by
            // these names.
            userParameterSet.AddBlitSourceParameter("RandomSourceImageX", nRandomSourceImageX.ToString());
            userParameterSet.AddBlitSourceParameter("RandomSourceImageY", nRandomSourceImageY.ToString());
            userParameterSet.AddBlitSourceParameter("SourceImageSizeX", this.SourceImageSizeX.ToString());
            userParameterSet.AddBlitSourceParameter("SourceImageSizeY", this.SourceImageSizeY.ToString());
        }

        /// <summary>
        /// Renders the nested blit at destination size, cuts SourceRect out of it, and draws that
        /// piece into destinationRect with a fixed, random or zero rotation.
        /// </summary>
        public override void DoBlit(Graphics graphics, Rectangle destinationRect, UserParameterSet userParameterSet)
        {

            // SourceRect must be current before the swatch is cut below.
            SourceRegion.EvaluateExpression(userParameterSet);

            Bitmap swatch = null;
            {
                // The swatch is sized to the destination, not the source, so the nested blit draws
                // at the size it will finally fill. It is disposed when this block ends.
                using (swatch = new Bitmap(destinationRect.Width, destinationRect.Height))
                {
                    using (Graphics swatchgraphics = Graphics.FromImage(swatch) )
                    {
                        // SourceBlit is null here unless EvaluateExpression has run.
                        SourceBlit.DoBlit(swatchgraphics, userParameterSet, destinationRect.Width, destinationRect.Height);
                    }
                    Rectangle rSource = SourceRect;
                    int rotation = 0;

                    // Rotation is compared in lower case, so "Random" and "RANDOM" behave the
                    // same.
                    string rotationString = Rotation.ToLower();
                    // "random" becomes a square or rectangle variant, depending on whether the
                    // world brick's two sides are equal.
                    if (rotationString == "random")
                    {
                        if (userParameterSet.m_nWorldBrickSizeX != userParameterSet.m_nWorldBrickSizeY)
                        {
                            rotationString = "randomrectangle";
                        } else
                        {
                            rotationString = "randomsquare";
                        }
                    }
                    // For a non-square brick only 0 or 180 are picked, since a half turn keeps the
                    // width and height unchanged.
                    if (rotationString == "randomrectangle")
                    {
                        int rotationSelect = userParameterSet.Randomiser.Next(0, 2);
                        switch (rotationSelect)
                        {
                            case 0:
                                rotation = 0;
                                break;
                            case 1:
                                rotation = 180;
                                break;
                            default:
                                break;
                        }
                    }
                    else if (rotationString == "random" || rotationString == "randomsquare")
                    {
                        // A square brick may take any of the four quarter turns, each equally
                        // likely from Next(0, 4).
                        int rotationSelect = userParameterSet.Randomiser.Next(0, 4);
                        switch (rotationSelect)
                        {
                            case 0:
                                rotation = 0;
                                break;
                            case 1:
                                rotation = 90;
                                break;
                            case 2:
                                rotation = 180;
                                break;
                            case 3:
                                rotation = 270;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // Any other text is read as a number. If TryParse fails, rotation is 0,
                        // and values other than 90, 180 and 270 take the unrotated default path.
                        Int32.TryParse(rotationString, out rotation);
                    }

                    // Each rotated case draws into a temporary bitmap from userParameterSet, which
                    // is not disposed here, and then places that bitmap unscaled at
                    // destinationRect.
                    switch (rotation)
                    {
                        case 90:
                            Bitmap resourceImage = userParameterSet.CreateTemporaryBitmap(destinationRect.Width,destinationRect.Height);
                            using (Graphics resourceGraphics = Graphics.FromImage(resourceImage))
                            {
                                // The translate after the rotate brings the turned image back into
                                // positive coordinates. At 90 degrees a drawn point (x, y) lands
                                // at (Width − y, x).
                                resourceGraphics.TranslateTransform(destinationRect.Width, 0);
                                resourceGraphics.RotateTransform(90);

                                resourceGraphics.DrawImage(swatch, new Rectangle(0, 0, destinationRect.Width, destinationRect.Height), rSource, System.Drawing.GraphicsUnit.Pixel);
                            }
                            graphics.DrawImageUnscaled(resourceImage, destinationRect);
                            break;

                        case 180:
                            Bitmap resourceImage180 = userParameterSet.CreateTemporaryBitmap(destinationRect.Width, destinationRect.Height);
                            using (Graphics resourceGraphics180 = Graphics.FromImage(resourceImage180))
                            {
                                // At 180 degrees a point (x, y) lands at (Width − x, Height − y).
                                resourceGraphics180.TranslateTransform(destinationRect.Width, destinationRect.Height);
                                resourceGraphics180.RotateTransform(180);
                                resourceGraphics180.DrawImage(swatch, new Rectangle(0, 0, destinationRect.Width, destinationRect.Height), rSource, System.Drawing.GraphicsUnit.Pixel);
                            }
                            graphics.DrawImageUnscaled(resourceImage180, destinationRect);
                            break;

                        case 270:
                            Bitmap resourceImage270 = userParameterSet.CreateTemporaryBitmap(destinationRect.Width, destinationRect.Height);
                            using (Graphics resourceGraphics270 = Graphics.FromImage(resourceImage270))
                            {
                                // At 270 degrees a point (x, y) lands at (y, Height − x).
                                resourceGraphics270.TranslateTransform(0, destinationRect.Height);
                                resourceGraphics270.RotateTransform(270);
                                resourceGraphics270.DrawImage(swatch, new Rectangle(0, 0, destinationRect.Width, destinationRect.Height), rSource, System.Drawing.GraphicsUnit.Pixel);
                            }
                            graphics.DrawImageUnscaled(resourceImage270, destinationRect);
                            break;

                        default:
                            // With no rotation, SourceRect is scaled straight into destinationRect
                            // without a temporary bitmap.
                            graphics.DrawImage(swatch, destinationRect, rSource, System.Drawing.GraphicsUnit.Pixel);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The target blit is evaluated here so that its own expressions are current before DoBlit
        /// draws it.
        /// </summary>
        public override void EvaluateExpression(UserParameterSet userParameterSet)
        {
            this.SourceBlit = userParameterSet.GetBlitByName(TargetName);
            // Make sure the blit evaluates itself.
            this.SourceBlit.EvaluateExpressions(userParameterSet);

            SourceImageSizeExpression.EvaluateExpression(userParameterSet);
        }

        /// <summary>
        /// Passes the dirty check on to the nested blit and size expression. Null checks cover a
        /// SourceBlit that has not yet been looked up.
        /// </summary>
        public override void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            base.EvaluateExpressionIsDirty(userParameterSet);
            if(SourceBlit != null)
            {
                SourceBlit.EvaluateExpressionIsDirty(userParameterSet);
            }
            if(SourceImageSizeExpression != null)
            {
                SourceImageSizeExpression.EvaluateExpressionIsDirty(userParameterSet);
            }

        }
	}
}
