/*
 * Resolves a file path. An expression naming an existing file is used as written; otherwise it is
 * evaluated as a string expression through the parameter set. If that throws, a message box is
 * shown and the raw text is used.
 */
using System.IO;
using System.Windows;

namespace TilePatternsFromData.ExpressionEvaluator
{
    class ExpressionEvalPath : ExpressionEval
    {
        public ExpressionEvalPath(string szExpression, bool bEvaluateOnce = false)
            : base(szExpression, bEvaluateOnce)
        {
        }

        public override void EvaluateExpression(UserParameterSet userParameterSet)
        {
            if (OnlyEvaluateOnce && Completed)
                return;
            // Checked first so that literal paths never reach the expression parser.
            if (File.Exists(Expression))
            {
                Value = Expression;
                return;
            }
            try
            {
                Value = userParameterSet.EvaluateStringExpression(Expression);
            }
            catch (System.Exception)
            {
                MessageBox.Show("Could not parse expression " + Expression);
                Value = Expression;
            }
            Completed = true;
        }
    }
}
