/*
 * Stores an external selection list's identifier, display name and value type as plain settable
 * state, filled either by the three-argument constructor or later through the virtual properties.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    public class BaseExternalSelectionList : IExternalSelectionList
    {
        private Guid _id = Guid.Empty;
        private string _displayName;
        private ExternalListValueType _valueType;

        /// <summary>
        /// Leaves Id as Guid.Empty, DisplayName null and ValueType at its enum default until the
        /// properties are assigned.
        /// </summary>
        public BaseExternalSelectionList( )
        {
        }

        public BaseExternalSelectionList( Guid id, string displayName, ExternalListValueType valueType)
        {
            _id = id;
            _displayName = displayName;
            _valueType = valueType;
        }

        #region IExternalSelectionList Members

        public virtual Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public virtual ExternalListValueType ValueType
        {
            get { return _valueType; }
            set { _valueType = value; }
        }

        #endregion
    }
}
