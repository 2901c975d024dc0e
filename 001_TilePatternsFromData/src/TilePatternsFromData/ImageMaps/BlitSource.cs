/*
 * Base for weighted image sources that draw into a destination rectangle of a Graphics. Subclasses
 * register and evaluate their expressions, report source dimensions and perform the blit, while
 * the base holds an optional cached Bitmap.
 */
using System.Drawing;

namespace TilePatternsFromData.ImageMaps
{
    public abstract class BlitSource
    {
        public BlitSource(string szName, int nWeighting)
        {
            Name = szName;
            CachedBitmap = null;
            Weighting = nWeighting;
        }
        protected Bitmap CachedBitmap { get; set; }
        public int Weighting { get; set; }

        /// <summary>
        /// Disposes and drops the cached bitmap; the null check makes repeated calls harmless.
        /// </summary>
        public virtual void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            if (CachedBitmap != null)
                CachedBitmap.Dispose();
            CachedBitmap = null;
        }
        public virtual string Name { get; set; }
        public abstract int SourceImageSizeX { get; }
        public abstract int SourceImageSizeY { get; }

        public abstract void AddVariableExpressions(UserParameterSet userParameterSet);
        public abstract void EvaluateExpression(UserParameterSet userParameterSet);
        public abstract void DoBlit(Graphics graphics, Rectangle destinationRect, UserParameterSet userParameterSet);
    }
}
