/*
 * Stands in for a design context controller by keeping a context-types descriptor that starts with
 * no supported or selected types, plus a primary and a secondary context type. Inside the class,
 * None means "not set", so each property reports None as null, and storing null turns it back into
 * None.
 */
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    public class DummyContextController : IDesignContextController
    {
        private MementoContextTypesDescriptor _contextDescriptor;
        private DataContextType _primaryContextType;
        private DataContextType _secondaryContextType;

        public DummyContextController()
        {
            // The descriptor is created once and kept for the life of the controller;
            // RefreshSupportedContextTypes changes its contents and never replaces it.
            this._contextDescriptor = new MementoContextTypesDescriptor(null, null);
            this._primaryContextType = DataContextType.None;
            this._secondaryContextType = DataContextType.None;
        }

        public MementoContextTypesDescriptor ContextDescriptor
        {
            get
            {
                return this._contextDescriptor;
            }
        }

        /// <summary>
        /// Nullable view of the stored field: for example, after storing Unknown the getter returns
        /// Unknown, and after storing null it returns null.
        /// </summary>
        public DataContextType? PrimaryContextType
        {
            get
            {
                if (this._primaryContextType == DataContextType.None)
                {
                    return null;
                }
                return this._primaryContextType;
            }
            set
            {
                // A null value is stored as None, so setting null and setting None leave the same
                // state.
                DataContextType dataContextType = value.GetValueOrDefault(DataContextType.None);
                if (this._primaryContextType != dataContextType)
                {
                    this._primaryContextType = dataContextType;
                }
            }
        }

        public DataContextType? SecondaryContextType
        {
            get
            {
                if (this._secondaryContextType == DataContextType.None)
                {
                    return null;
                }
                return this._secondaryContextType;
            }
            set
            {
                DataContextType dataContextType = value.GetValueOrDefault(DataContextType.None);
                if (this._secondaryContextType != dataContextType)
                {
                    this._secondaryContextType = dataContextType;
                }
            }
        }

        /// <summary>
        /// Clears the supported types, empties the selection and sets both context types to Unknown.
        /// </summary>
        public void RefreshSupportedContextTypes()
        {
            // The supported list becomes null, while the selection becomes a new empty list rather
            // than null.
            this._contextDescriptor.SupportedContextTypes = null;
            this._contextDescriptor.SelectedContextTypes = new List<DataContextType>();
            // Both types become Unknown, not None, so afterwards both getters return Unknown
            // instead of null.
            this.PrimaryContextType = DataContextType.Unknown;
            this.SecondaryContextType = DataContextType.Unknown;
        }
    }
}
