/*
 * Pairs a name with an expression string, which is evaluated against the parameters a
 * UserParameterSet supplies.
 */
namespace TilePatternsFromData
{
    public class TemplateParameter
    {
        public TemplateParameter(
            string name, 
            string szExpression)
        {
            Name = name;
            Expression = szExpression;
        }
       
        public string Name { get; set; }
        public string Expression { get; set; }

        public object EvaluateExpression(UserParameterSet userParameterSet)
        {
            return userParameterSet.EvaluateExpression(Expression);
        }

        public int EvaluateIntExpression(UserParameterSet userParameterSet)
        {
            // The unboxing cast succeeds only when the result is a boxed int; a double or null
            // result throws.
            return (int)userParameterSet.EvaluateExpression(Expression);
        }
    }
}
