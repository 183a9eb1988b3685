/*
 * Keeps an observable list of DesignParameterValue wrappers over the RDL ParameterValues items and
 * renders them as one line of label=value pairs.
 */
using System.Text;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    internal class DesignParameterValues :
        ObservableFacadeCollection<DesignParameterValue, ParameterValue>
    {
        private LormeNix.Reporting.ReportEngine.Core.ParameterValues _rdlParameterValues;

        internal DesignParameterValues(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.ParameterValues rdlParameterValues)
            : base("ParameterValues", parent, rdlParameterValues.Items)
        {
            _rdlParameterValues = rdlParameterValues;
        }

        public override string ToString()
        {
            StringBuilder x = new StringBuilder();

            // Pairs are joined with a comma and space; for example, labels a and b with values 1
            // and 2 give a=1, b=2, and an empty list gives an empty string.
            foreach (DesignParameterValue _strDesignPrameter in this)
            {
                if (x.Length > 0)
                {
                    x.Append(", ");
                }
                x.AppendFormat("{0}={1}", _strDesignPrameter.Label.Expression, _strDesignPrameter.Value.Expression);
            }

            return x.ToString();
        }

        protected internal override DesignParameterValue CreateItem(BaseDesignItem parent, ParameterValue rdlItem)
        {
            return new DesignParameterValue(parent, rdlItem);
        }
    }
}
