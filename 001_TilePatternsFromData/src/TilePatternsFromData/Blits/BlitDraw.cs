/*
 * Abstract base for a named drawing step tied to regions by a tag string. Subclasses evaluate
 * their expressions against a UserParameterSet, then draw into a parent Graphics of a given width
 * and height.
 */
using TilePatternsFromData.ExpressionEvaluator;
using TilePatternsFromData.ImageMaps;
using System.Drawing;

namespace TilePatternsFromData.Blits
{
    public abstract class BlitDraw
    {
        public BlitDraw(string szName, string szTagMatch)
        {
            Name = szName;
            RegionTagMatch = szTagMatch;
        }
        public string RegionTagMatch { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The default does nothing; subclasses override it to pass the dirty notice on to their
        /// own expressions.
        /// </summary>
        public virtual void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
        }

        public abstract void DoBlit(Graphics parentGraphics, UserParameterSet userParameterSet, int nWidth, int nHeight);
        public abstract void EvaluateExpressions(UserParameterSet userParameterSet);
    }
}
