/*
 * Subclasses compute Value from Expression against a UserParameterSet. When OnlyEvaluateOnce is
 * set, they skip that work until EvaluateExpressionIsDirty clears Completed. The colour variant
 * hands the same expression to an inner string evaluator, copies its result and parses it as an
 * HTML colour when asked.
 */
namespace TilePatternsFromData.ExpressionEvaluator
{
    public abstract class ExpressionEval
    {
        protected ExpressionEval(bool bEvaluateOnce)
        {
            OnlyEvaluateOnce = bEvaluateOnce;
            Completed = false;
        }
        protected ExpressionEval(string szExpression, bool bEvaluateOnce)
        {
            Expression = szExpression;
            OnlyEvaluateOnce = bEvaluateOnce;
            Completed = false;
        }
        /// <summary>
        /// When true, the subclasses shown return early from EvaluateExpression once Completed is
        /// set.
        /// </summary>
        protected bool OnlyEvaluateOnce { get; set; }
        protected bool Completed { get; set; }
        protected string Expression { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Clears Completed so the next EvaluateExpression call recomputes, even for evaluate-once
        /// instances; Value keeps its old content until then.
        /// </summary>
        public virtual void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            this.Completed = false;
        }
        public abstract void EvaluateExpression(UserParameterSet userParameterSet);
    }

    class ExpressionEvalColour : ExpressionEval
    {
        ExpressionEvalString mColour = null;
        public ExpressionEvalColour(string szExpression, bool bEvaluateOnce = false)
            : base(szExpression, bEvaluateOnce)
        {
            mColour = new ExpressionEvalString(szExpression);
        }
        public override void EvaluateExpression(UserParameterSet userParameterSet)
        {
            if (OnlyEvaluateOnce && Completed)
                return;
            mColour.EvaluateExpression(userParameterSet);
            Value = mColour.Value;
            Completed = true;
        }
        public override void EvaluateExpressionIsDirty(UserParameterSet userParameterSet)
        {
            base.EvaluateExpressionIsDirty(userParameterSet);
            // The inner evaluator is reset as well, so both levels recompute on the next call.
            mColour.EvaluateExpressionIsDirty(userParameterSet);
        }

        public System.Drawing.Color ColourValue
        {
            get
            {
                // Parsed on every access from the current Value, for example "#FF0000" gives red;
                // the Color is not cached.
                return System.Drawing.ColorTranslator.FromHtml(Value);
            }
        }
    }
}
