/*
 * Draws one blit as a layer by evaluating a background colour, an optional source map and a
 * destination region. It renders them onto an off-screen bitmap the size of the whole output, then
 * copies that bitmap onto the caller's Graphics. DoBlit reads the values that EvaluateExpressions
 * produced, and EvaluateExpressionIsDirty forwards to the same three parts. Inside DoBlit the
 * source map first determines its source, then the blit-source parameters are rebuilt, and only
 * then does the source draw into the destination rectangle.
 */
using TilePatternsFromData.ExpressionEvaluator;
using TilePatternsFromData.ImageMaps;
using System.Drawing;

namespace TilePatternsFromData.Blits
{
    class BlitDrawRectangle : BlitDraw
    {
        ExpressionEvalRegion mDestRect;
        ExpressionEvalColour mBackgroundColour = null;
        public BlitDrawRectangle(string szBlitName, string szBackgroundColour, BlitSourceMap sourceMap, ExpressionEvalRegion destRect, string rotateAtDestination, string szTagMatch)
            : base(szBlitName, szTagMatch)
        {
            // destination region
            mDestRect = destRect;

            // mapping from region to a source
            this.SourceMap = sourceMap;

            // rotate the destination region
            this.RotationAtDestination = rotateAtDestination;

            // Background colour
            mBackgroundColour = new ExpressionEvalColour(szBackgroundColour, true);
        }
        public string RotationAtDestination { get; set; }
        public int DestWidth
        {
            get
            {
                return mDestRect.Width;
            }
        }
        public int DestHeight
        {
            get
            {
                return mDestRect.Height;
            }
        }
        public BlitSourceMap SourceMap { get; set; }
        /// <summary>
        /// This only clears the blit parameters in the set; it adds none back.
        /// </summary>
        public void AddBlitVariableExpressions(UserParameterSet userParameterSet)
        {
            userParameterSet.ClearBlitParameters();
        }
        /// <summary>
        /// Blit-source parameters are cleared first so values from a previous blit cannot carry
        /// over, then the source map adds its own; with no source map the cleared set stays empty.
        /// </summary>
        public void AddBlitSourceVariableExpressions(UserParameterSet userParameterSet)
        {
            userParameterSet.ClearBlitSourceParameters();
            if (SourceMap != null)
            {
                SourceMap.AddBlitSourceVariableExpressions(userParameterSet);
            }
        }
        Rectangle CreateRectangle(ExpressionEvalRegion regionParameters)
        {
            return new Rectangle(regionParameters.Left, regionParameters.Top, regionParameters.Width, regionParameters.Height);
        }
        /// <summary>
        /// The order is background colour, source map, destination region, and last the blit
        /// parameters are cleared.
        /// </summary>
        public override void EvaluateExpressions(UserParameterSet userParameterSet)
        {
            mBackgroundColour.EvaluateExpression(userParameterSet);
            if (SourceMap != null)
                SourceMap.EvaluateExpression(userParameterSet);
            mDestRect.EvaluateExpression(userParameterSet);
            AddBlitVariableExpressions(userParameterSet);
        }
        public override void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            mBackgroundColour.EvaluateExpressionIsDirty(userParameterSet);
            if (SourceMap != null)
                SourceMap.EvaluateExpressionIsDirty(userParameterSet);
            mDestRect.EvaluateExpressionIsDirty(userParameterSet);
        }
        public override void DoBlit(Graphics parentGraphics, UserParameterSet userParameterSet, int nWidth, int nHeight)
        {
            // The temporary bitmap covers the full nWidth by nHeight output, not just the
            // destination region; the source draws into it at the region's own coordinates.
            using (Bitmap bitmap = userParameterSet.CreateTemporaryBitmap(nWidth, nHeight))
            using (Graphics graphics = Graphics.FromImage(bitmap) )
            {
                Color backgroundColour = mBackgroundColour.ColourValue;
                // A Transparent background skips the fill, leaving the temporary bitmap as
                // CreateTemporaryBitmap returned it.
                if (backgroundColour != Color.Transparent)
                    using (SolidBrush brush = new SolidBrush(backgroundColour))
                        graphics.FillRectangle(brush, new Rectangle(0, 0, nWidth, nHeight));
                if (SourceMap != null)
                    SourceMap.DetermineBlitSource(userParameterSet);
                // This runs between DetermineBlitSource and the source's DoBlit, so the source
                // parameters are rebuilt after the source map has been updated for this call.
                AddBlitSourceVariableExpressions(userParameterSet);
                
                if (SourceMap != null)
                    SourceMap.DoBlit(graphics, CreateRectangle(mDestRect), userParameterSet);

                // The finished layer is copied onto the parent at the origin with the same size,
                // so nothing is scaled.
                parentGraphics.DrawImage(bitmap, new Rectangle(0,0, nWidth, nHeight));
            }
        }
    }
}
