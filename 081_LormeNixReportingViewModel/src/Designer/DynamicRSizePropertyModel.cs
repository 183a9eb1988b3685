using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using System.ComponentModel;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// A property model for the component R Size datatypes which can optionally have a shadowed property
    /// which is used to implement the behavior where fixed size units are converted to report units at load
    /// time.
    /// </summary>
    public class DynamicRSizePropertyModel : DesignItemPropertyModel
    {
        #region Cache

        private DesignItemPropertyModel _fixedSizePropertyModel;
        private DesignExpression _expression;

        #endregion


        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        public DynamicRSizePropertyModel(DesignerMainViewModel viewModel, IDataModel parentDataModel, PropertyDescriptor propertyDescriptor, BaseDesignItem designItem, int sequence)
            : base (viewModel, parentDataModel, propertyDescriptor, designItem, false, sequence)
        {
            // The expression is captured at construction and re-read on a value change; if the value is not a
            // DesignExpression, the paired fixed-size model is only ever set read-only on a
            // refresh and never on pairing.
            _expression = ValueCore as DesignExpression;
        }

        /// <summary>
        /// Gets and sets the property model that contains only fixed size units, or null if the instance isn't paired with
        /// another property model.
        /// </summary>
        public DesignItemPropertyModel FixedSizePropertyModel
        {
            get { return _fixedSizePropertyModel; }
            set
            {
                _fixedSizePropertyModel = value;

                // On pairing, the fixed-size model becomes read-only when the expression is
                // constant. An invalid expression leaves its mode unchanged.
                if (_fixedSizePropertyModel != null && _expression != null && _expression.IsValidExpression)
                {
                    _fixedSizePropertyModel.SetReadOnlyMode(_expression.IsConstantExpression());
                }
            }
        }

        /// <summary>
        /// Refreshes the model.
        /// </summary>
        public override void Refresh(PropertyRefreshReason reason)
        {
            // Refresh through the base class first.
            base.Refresh(reason);

            // If the value has changed and there is a fixed size units pairing, update its read-only mode accordingly.
            if (reason == PropertyRefreshReason.PropertyValueChanged && _fixedSizePropertyModel != null)
            {
                // Without a usable expression the fixed-size model is treated as constant and set
                // read-only.
                _expression = ValueCore as DesignExpression;
                bool isConstant = true;
                if (_expression != null && _expression.IsValidExpression)
                {
                    isConstant = _expression.IsConstantExpression();
                }
                _fixedSizePropertyModel.SetReadOnlyMode(isConstant);
            }
        }
    }
}
