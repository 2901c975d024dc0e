/*
 * Evaluates a numeric expression to text and exposes it rounded to an int. Without a parameter set
 * it evaluates directly with NCalc; otherwise it goes through the set.
 */
using System;

namespace TilePatternsFromData.ExpressionEvaluator
{
    public class ExpressionEvalInteger : ExpressionEval
    {
        public ExpressionEvalInteger(string szExpression, bool bEvaluateOnce = false)
            : base(szExpression, bEvaluateOnce)
        {
        }
        public override void EvaluateExpression(UserParameterSet userParameterSet)
        {
            // An evaluate-once instance returns here after its first pass that reached Completed.
            if (OnlyEvaluateOnce && Completed)
                return;
            if (userParameterSet == null)
            {
                NCalc.Expression e = new NCalc.Expression(Expression);
                Value = e.Evaluate().ToString();
            }
            else
            {
                Value = userParameterSet.EvaluateExpression(Expression).ToString();
            }
            Completed = true;
        }
        /// <summary>
        /// Unparsable or null text gives 0. Math.Round uses banker's rounding, so "2.5" becomes 2
        /// and "3.7" becomes 4.
        /// </summary>
        private int Parse(string value)
        {
            double val = 0;
            double.TryParse(value, out val);
            return (int)Math.Round(val);
        }

        public int IntegerValue
        {
            get
            {
                return Parse(Value);
            }
        }
    }
}
