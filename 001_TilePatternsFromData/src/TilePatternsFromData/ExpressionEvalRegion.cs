using System.Drawing;

using TilePatternsFromData.ExpressionEvaluator;

namespace TilePatternsFromData
{
    public class ExpressionEvalRegion : ExpressionEval
    {
        private ExpressionEvalInteger mTop;
        private ExpressionEvalInteger mLeft;
        private ExpressionEvalInteger mWidth;
        private ExpressionEvalInteger mHeight;

        private string m_szTag;


        public ExpressionEvalRegion(int nTop, int nLeft, int nWidth, int nHeight)
            : base(true)
        {
            mTop = new ExpressionEvalInteger(nTop.ToString(), true);
            mLeft = new ExpressionEvalInteger(nLeft.ToString(), true);
            mWidth = new ExpressionEvalInteger(nWidth.ToString(), true);
            mHeight = new ExpressionEvalInteger(nHeight.ToString(), true);
            EvaluateExpression(null);
        }
        public ExpressionEvalRegion(string szTopExpression, string szLeftExpression, string szWidthExpression, string szHeightExpression, bool bEvaluatePositionOnce, bool bEvaluateSizeOnce, string regiontag)
            : base(false)
        {
            this.mTop = new ExpressionEvalInteger(szTopExpression, bEvaluatePositionOnce);
            this.mLeft = new ExpressionEvalInteger(szLeftExpression, bEvaluatePositionOnce);
            this.mWidth = new ExpressionEvalInteger(szWidthExpression, bEvaluateSizeOnce);
            this.mHeight = new ExpressionEvalInteger(szHeightExpression, bEvaluateSizeOnce);
            this.m_szTag = regiontag;
        }
        public override void EvaluateExpression(UserParameterSet userParameterSet)
        {
            this.mTop.EvaluateExpression(userParameterSet);
            this.mLeft.EvaluateExpression(userParameterSet);
            this.mWidth.EvaluateExpression(userParameterSet);
            this.mHeight.EvaluateExpression(userParameterSet);
        }
        public override void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            base.EvaluateExpressionIsDirty(userParameterSet);
            this.mTop.EvaluateExpressionIsDirty(userParameterSet);
            this.mLeft.EvaluateExpressionIsDirty(userParameterSet);
            this.mWidth.EvaluateExpressionIsDirty(userParameterSet);
            this.mHeight.EvaluateExpressionIsDirty(userParameterSet);
        }
        public Rectangle SourceRect 
        {
            get
            {
                return new Rectangle(Left, Top, Width, Height);
            }
        }
        public string Tag
        {
            get
            {
                return this.m_szTag;
            }
        }
        public int Top 
        { 
            get
            {
                return this.mTop.IntegerValue;
            }
        }
        public int Left
        {
            get
            {
                return this.mLeft.IntegerValue;
            }
        }
        public int Width
        {
            get
            {
                return this.mWidth.IntegerValue;
            }
        }
        public int Height
        {
            get
            {
                return this.mHeight.IntegerValue;
            }
        }

    }
}
