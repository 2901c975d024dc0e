/*
 * Evaluates a string expression through the parameter set. If evaluation throws, the raw
 * expression text is kept as the value.
 */
namespace TilePatternsFromData.ExpressionEvaluator
{
    public class ExpressionEvalString : ExpressionEval
    {
        public ExpressionEvalString(string szExpression, bool bEvaluateOnce = false)
            : base(szExpression, bEvaluateOnce)
        {
        }
        public override void EvaluateExpression(UserParameterSet userParameterSet)
        {
            if (OnlyEvaluateOnce && Completed)
                return;
            try
            {
                Value = userParameterSet.EvaluateStringExpression(Expression);
            }
            catch
            {
                Value = Expression;
            }
            Completed = true;
        }
    }

}
