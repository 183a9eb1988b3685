using ActiproSoftware.Windows.Controls.Grids.Hosting;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Shapes;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Class to create line type property model
    /// </summary>
    public class LineTypePropertyModel : DesignItemPropertyModel
    {

        #region Private Variables
        /// <summary>
        /// holds height property model
        /// </summary>
        DesignItemPropertyModel _heightPropertyModel;

        /// <summary>
        /// holds width property model
        /// </summary>
        DesignItemPropertyModel _widthPropertyModel;

        /// <summary>
        /// List of allowed values 
        /// </summary>
        List<NamedSelectFromValue> _allowedValues;
        #endregion Private Variables

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="viewModel">View model.</param>
        /// <param name="parentDataModel">Parent data model.</param>
        /// <param name="propertyDescriptor">Property descriptor.</param>
        /// <param name="designItem">Design item.</param>
        /// <param name="namedStyleItem">Named style item.</param>
        /// <param name="sequence">Sequence</param>
        public LineTypePropertyModel(DesignerMainViewModel viewModel, IDataModel parentDataModel, PropertyDescriptor propertyDescriptor, BaseDesignItem designItem, 
            bool namedStyleItem, int sequence) : base(viewModel, parentDataModel, propertyDescriptor, designItem, namedStyleItem ,sequence)
        {
            // Stays empty unless the item sits in a table cell, and an empty list makes both
            // standard value getters fall back to the base list.
            _allowedValues = new List<NamedSelectFromValue>();

            //If the item is in a table cell, Height or Width can not be selected as line type.
            if (designItem.DesignParent is DesignTableCell)
            {
                //get the standard values
                foreach (NamedSelectFromValue nValue in base.StandardValues)
                {
                    // Entries whose value is not a LineTypeEnum are dropped from the filtered
                    // list.
                    if (nValue.Value is LineTypeEnum)
                    {
                        LineTypeEnum lineType = (LineTypeEnum)nValue.Value;

                        // Height and Width are left out here because they cannot be chosen for a
                        // line in a table cell.
                        if (lineType != LineTypeEnum.Horizontal && lineType != LineTypeEnum.Vertical)
                        {
                            _allowedValues.Add(nValue);
                        }
                    }
                }
            }

        }
        #endregion Constructor
        #region Public Properties

        /// <summary>
        /// Gets or sets the height property model
        /// </summary>
        public DesignItemPropertyModel HeightPropertyModel
        {
            get
            {
                return _heightPropertyModel;
            }

            set
            {
                _heightPropertyModel = value;

                // The model can be attached after the line type is already set, so it is locked
                // here; this setter never unlocks it, only Refresh does.
                if ((LineTypeEnum)ValueCore == LineTypeEnum.Vertical)
                {
                    _heightPropertyModel?.SetReadOnlyMode(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the width property model
        /// </summary>
        public DesignItemPropertyModel WidthPropertyModel
        {
            get
            {
                return _widthPropertyModel;
            }

            set
            {
                _widthPropertyModel = value;

                // Same as the height setter: locks on attach when the type is already Width, and
                // leaves the model unchanged otherwise.
                if ((LineTypeEnum)ValueCore == LineTypeEnum.Horizontal)
                {
                    _widthPropertyModel?.SetReadOnlyMode(true);
                }
            }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Gets the standard values core.
        /// </summary>
        protected override IEnumerable StandardValuesCore
        {
            get
            {
                // A non-empty list means the item is in a table cell, so Height and Width are left
                // out of the offered types.
                if (_allowedValues.Count > 0)
                {
                    return _allowedValues;
                }
                else
                {
                    return base.StandardValuesCore;
                }
            }
        }

        /// <summary>
        /// Gets the standard values.
        /// </summary>
        public override IEnumerable StandardValues
        {
            get
            {
                if (_allowedValues.Count > 0)
                {
                    return _allowedValues;
                }
                else
                {
                    return base.StandardValues;
                }
            }
        }

        /// <summary>
        /// Refreshes the property and updates the read-only mode of the height and width property models.
        /// </summary>
        /// <param name="reason">Reason.</param>
        public override void Refresh(PropertyRefreshReason reason)
        {
            base.Refresh(reason);
            // Read-only states are recomputed only on value changes; other refresh reasons leave
            // them as they are.
            if(reason  == PropertyRefreshReason.ValueChanged)
            {
                // The cast assumes the value is always a LineTypeEnum, and another type throws
                // here.
                LineTypeEnum currentLineType = (LineTypeEnum)ValueCore;

                // Both start unlocked so that switching away from Height or Width releases the
                // setting that was locked before.
                bool readHeight = false;
                bool readWidth = false;    
                switch (currentLineType)
                {
                    case LineTypeEnum.Vertical:
                        readHeight = true;
                        break;

                    case LineTypeEnum.Horizontal:
                        readWidth = true;
                        break;
                    default:
                        break;
                }

                // Height and width models may not be attached yet, and the setters apply the lock
                // when they arrive.
                if(_heightPropertyModel != null)
                {
                    _heightPropertyModel.SetReadOnlyMode(readHeight);
                }
                if (_widthPropertyModel != null)
                {
                    _widthPropertyModel.SetReadOnlyMode(readWidth);
                }

            }
           
        }
        #endregion Protected Methods
    }
}
