/*
 * Holds the display options of a dashboard gadget as bindable properties, each written through Set
 * with its property name. The row dropdown flag depends on the display type: the full constructor
 * and the GadgetDisplayType setter both set it to true for ProjectDashboard or Production and
 * false for any other type. It can still be set directly afterwards, but that lasts only until the
 * next type assignment. Clone gives QueryModel a separate instance, so a copied query does not
 * edit the source's gadget options.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    [Serializable]
    [PersistentlySerializable]
    public sealed class GadgetModel : ObservableObject, ICloneable
	{
		#region Constructors

		/// <summary>
		/// The default constructor.
		/// </summary>
		public GadgetModel()
        {
        }

        /// <summary>
        /// The parameters run type, interactive, editable, row count, sortable, open-to type, so
        /// callers passing positional booleans must keep row count before sortable.
        /// </summary>
        public GadgetModel(GadgetType gadgetDisplayType, bool isInteractive, bool isEditable, bool isRowCountShown, bool isSortable, OpenToBusinessObjectType openToBusinessObjectType)
        {
            _gadgetDisplayType = gadgetDisplayType;
            _isInteractive = isInteractive;
            _isEditable = isEditable;
            _isSortable = isSortable;
            _isRowCountShown = isRowCountShown;
            _openToBusinessObjectType = openToBusinessObjectType;
            // This replaces the field's default of true. For example, Production gives true, and
            // any type other than ProjectDashboard or Production gives false.
            _isRowDropdownShown = gadgetDisplayType == GadgetType.ProjectDashboard || gadgetDisplayType == GadgetType.Production;
        }

		#endregion Constructors

        #region Fields

        private bool _isInteractive;
        private bool _isEditable;
        private GadgetType _gadgetDisplayType;
        private OpenToBusinessObjectType _openToBusinessObjectType;
        private bool _isInForeground;
        private bool _isRowCountShown;
        /// <summary>
        /// The true default holds only for the parameterless constructor, and only until
        /// GadgetDisplayType is first assigned.
        /// </summary>
        private bool _isRowDropdownShown = true;
        /// <summary>
        /// Only the parameterless constructor keeps this default; the full constructor takes the
        /// value from its argument.
        /// </summary>
        private bool _isSortable = true;
        #endregion

        #region Properties
        public GadgetType GadgetDisplayType
        {
            get
            {
                return _gadgetDisplayType;
            }
            set
            {
                this.Set(ref _gadgetDisplayType, value, "GadgetDisplayType");
                // The flag is recomputed and its notification raised on every assignment, even
                // when the type is unchanged. Any value set earlier through IsRowDropdownShown is
                // therefore overwritten here.
                _isRowDropdownShown = (_gadgetDisplayType == GadgetType.ProjectDashboard || _gadgetDisplayType == GadgetType.Production);
                OnPropertyChanged("IsRowDropdownShown");
            }
        }

        public bool IsInteractive
        {
            get
            {
                return _isInteractive;
            }
            set
            {
                this.Set(ref _isInteractive, value, "IsInteractive");
            }
        }

        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            set
            {
                this.Set(ref _isEditable, value, "IsEditable");
            }
        }

        public OpenToBusinessObjectType OpenToBusinessObjectType
        {
            get
            {
                return _openToBusinessObjectType;
            }
            set
            {
                this.Set(ref _openToBusinessObjectType, value, "OpenToBusinessObjectType");
            }
        }

        public bool IsInForeground
        {
            get
            {
                return _isInForeground;
            }
            set
            {
                this.Set(ref _isInForeground, value, "IsInForeground");
            }
        }

        /// <summary>
        /// Gets or sets if the rows count is shown
        /// </summary>
        public bool IsRowCountShown
        {
            get
            {
                return _isRowCountShown;
            }
            set
            {
                this.Set(ref _isRowCountShown, value, "IsRowCountShown");
            }
        }

        /// <summary>
        /// Gets or sets if the row dropdown menu is shown
        /// </summary>
        public bool IsRowDropdownShown
        {
            get
            {
                return _isRowDropdownShown;
            }
            set
            {
                // A value set here stands only until GadgetDisplayType is next assigned, because
                // that setter recomputes the flag.
                this.Set(ref _isRowDropdownShown, value, "IsRowDropdownShown");
            }
        }

        public bool IsSortable
        {
            get
            {
                return _isSortable;
            }
            set
            {
                this.Set(ref _isSortable, value, "IsSortable");
            }
        }
        #endregion

        #region MethodsPrivate

        /// <summary>
        /// MemberwiseClone copies every field. Setting a property on the copy then replaces only
        /// the copy's field and leaves the source unchanged.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
