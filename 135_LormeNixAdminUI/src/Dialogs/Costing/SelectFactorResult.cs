using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.Entity;
using System;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    /// <summary>
    /// Contains the information needed to transfer the result of a successful selection of a factor type and a factor i.e. a Dimension or Percentage factor 
    /// </summary>
    public class SelectFactorResult
    {
        private Nullable<bool> _dialogResult = null;
        private BaseEntity _factor = null;
        private FactorType _factorType;

        /// <summary>
        /// A null dialog result, meaning the dialog was closed without an explicit answer, counts
        /// as not accepted, the same as false.
        /// </summary>
        public bool HasAcceptedChanges
        {
            get
            {
                if (_dialogResult != null)
                {
                    return _dialogResult.Value.Equals(true);
                }

                return false;
            }
        }

        public BaseEntity Factor
        {
            get { return _factor; }
        }

        public FactorType FactorType
        {
            get { return _factorType; }
        }

        /// <summary>
        /// The factor and its type are stored whatever the result, so read them only when
        /// HasAcceptedChanges is true.
        /// </summary>
        public SelectFactorResult(Nullable<bool>  dialogResult, BaseEntity selectedFactor, FactorType selectedFactorType)
        {
            _dialogResult = dialogResult;
            _factor = selectedFactor;
            _factorType = selectedFactorType;
        }
    }
}
