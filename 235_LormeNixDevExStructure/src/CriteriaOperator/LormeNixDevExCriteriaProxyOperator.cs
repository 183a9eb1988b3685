/*
 * Fallback wrapper for any criteria node the helper has no dedicated wrapper for; it adds nothing
 * to the base.
 */
using DevExpress.Data.Filtering;

namespace LormeNix.DevEx.Structure.CriteriaOperator
{
      public class LormeNixDevExCriteriaProxyOperator : LormeNixDevExCriteriaOperator
      {
            internal LormeNixDevExCriteriaProxyOperator(DevExpress.Data.Filtering.CriteriaOperator filterCriteria) : base(filterCriteria)
            {
            }
      }
}
