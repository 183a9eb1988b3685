// Stand-in for DevExpress.Data.Filtering.CriteriaOperator.TryParse and Parse (DevExpress.Data.v22.1).
using System;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.Data.Filtering
{
    public partial class CriteriaOperator
    {
        /// <summary>The criteria the text holds, or null where it is not valid criteria text.</summary>
        public static CriteriaOperator TryParse(string text)
        {
            try
            {
                return CriteriaParser.Parse(text, out _);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>The criteria the text holds (null for blank text); FormatException where it is not valid criteria text.</summary>
        public static CriteriaOperator Parse(string text)
        {
            return CriteriaParser.Parse(text, out _);
        }

        /// <summary>The criteria the text holds, its ? parameters given the values in their order (an extra ? keeps no value).</summary>
        public static CriteriaOperator Parse(string text, params object[] parameters)
        {
            CriteriaOperator result = CriteriaParser.Parse(text, out OperandValue[] unboundParameters);
            for (int i = 0; parameters != null && i < unboundParameters.Length && i < parameters.Length; i++)
            {
                unboundParameters[i].Value = parameters[i];
            }

            return result;
        }
    }
}
