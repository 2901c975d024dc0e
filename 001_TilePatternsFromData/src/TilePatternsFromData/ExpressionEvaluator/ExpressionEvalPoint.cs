/*
 * Evaluates a pair of integer expressions as X and Y and returns them as a System.Drawing.Point.
 * The two children are created without the evaluate-once flag, so whenever the point itself
 * evaluates, both are evaluated again. Only the point's own flag and Completed state can skip
 * that.
 */
namespace TilePatternsFromData.ExpressionEvaluator
{
    public class ExpressionEvalPoint : ExpressionEval
    {
        ExpressionEvalInteger mExpressionX = null;
        ExpressionEvalInteger mExpressionY = null;
        public ExpressionEvalPoint(string szExpressionX, string szExpressionY, bool bEvaluateOnce = false)
            : base(bEvaluateOnce)
        {
            mExpressionX = new ExpressionEvalInteger(szExpressionX, false);
            mExpressionY = new ExpressionEvalInteger(szExpressionY, false);
        }
        public override void EvaluateExpression(UserParameterSet userParameterSet)
        {
            if (OnlyEvaluateOnce && Completed)
                return;
            mExpressionX.EvaluateExpression(userParameterSet);
            mExpressionY.EvaluateExpression(userParameterSet);
            Completed = true;
        }
        public override void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            // Forwards the dirty notice to the base state and to both coordinate expressions.
            base.EvaluateExpressionIsDirty(userParameterSet);
            mExpressionX.EvaluateExpressionIsDirty(userParameterSet);
            mExpressionY.EvaluateExpressionIsDirty(userParameterSet);
        }

        /// <summary>
        /// A new Point is built on each read from the children's rounded IntegerValue.
        /// </summary>
        public System.Drawing.Point PointValue
        {
            get
            {
                return new System.Drawing.Point(mExpressionX.IntegerValue, mExpressionY.IntegerValue);
            }
        }
    }
}
