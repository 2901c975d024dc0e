/*
 * A blit source that fills the destination with one evaluated colour. The colour and a source
 * image size are both evaluate-once expressions. AddVariableExpressions publishes the size to the
 * parameter set as SourceImageSizeX and SourceImageSizeY, but the fill itself does not use it.
 */
using System.Drawing;
using TilePatternsFromData.ExpressionEvaluator;

namespace TilePatternsFromData.ImageMaps
{
    class BlitSourceColour : BlitSource
    {
        ExpressionEvalPoint mSourceImageSize = null;
        ExpressionEvalColour mTileColour = null;
        public BlitSourceColour(string name, string szExpression, string szSourceImageX, string szSourceImageY, int nWeighting)
            : base(name, nWeighting)
        {
            mTileColour = new ExpressionEvalColour(szExpression, true);
            mSourceImageSize = new ExpressionEvalPoint(szSourceImageX, szSourceImageY, true);
        }
        public override void EvaluateExpression(UserParameterSet userParameterSet)
        {
            mTileColour.EvaluateExpression(userParameterSet);
            mSourceImageSize.EvaluateExpression(userParameterSet);
        }
        public override void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            base.EvaluateExpressionIsDirty(userParameterSet);
            mTileColour.EvaluateExpressionIsDirty(userParameterSet);
            mSourceImageSize.EvaluateExpressionIsDirty(userParameterSet);
        }
        /// <summary>
        /// The blit-source parameters are cleared before adding, so only these two names remain.
        /// EvaluateExpression must run first for the sizes to come from the point expressions.
        /// </summary>
        public override void AddVariableExpressions(UserParameterSet userParameterSet)
        {
            userParameterSet.ClearBlitSourceParameters();
            userParameterSet.AddBlitSourceParameter("SourceImageSizeX", this.SourceImageSizeX.ToString());
            userParameterSet.AddBlitSourceParameter("SourceImageSizeY", this.SourceImageSizeY.ToString());
        }
        /// <summary>
        /// Fills the whole destination rectangle with the evaluated colour; the parameter set is
        /// not consulted.
        /// </summary>
        public override void DoBlit(Graphics graphics, Rectangle destinationRect, UserParameterSet userParameterSet)
        {
            using (SolidBrush brush = new SolidBrush(mTileColour.ColourValue))
                graphics.FillRectangle(brush, destinationRect);
        }

        public override int SourceImageSizeX
        {
            get
            {
                return mSourceImageSize.PointValue.X;
            }
        }
        public override int SourceImageSizeY
        {
            get
            {
                return mSourceImageSize.PointValue.Y;
            }
        }
    }


}
