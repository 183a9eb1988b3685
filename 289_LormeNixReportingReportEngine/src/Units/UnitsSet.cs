/*
 * Holds a read-only units set record (id, display name, name key and description) along with a
 * lazily created default shared through a static property.
 */
using System;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Units
{
    public class UnitsSet
    {
        #region Members

        private Guid _id;
        private string _name;
        private string _nameKey;
        private string _description;

        private static UnitsSet _defaultUnitsSet;

        #endregion

        #region Constructors

        public UnitsSet(Guid id, string name, string nameKey, string description)
        {
            _id = id;
            _name = name;
            _nameKey = nameKey;
            _description = description;
        }

        #endregion

        #region Properties

        public Guid Id { get { return _id; } }

        public string DisplayName { get { return _name; } }

        public string NameKey { get { return _nameKey; } }

        public string Description { get { return _description; } }

        /// <summary>
        /// The first read asks the current connector, if there is one, for the set with the default
        /// id. If that returns nothing, a built-in set is created from resource strings. The result
        /// is cached in the static field, so later reads return the same instance, and a connector
        /// that becomes available afterwards is never consulted.
        /// </summary>
        public static UnitsSet DefaultUnitsSet
        {
            get
            {
                if (_defaultUnitsSet == null)
                {
                    _defaultUnitsSet = Connector.Current?.LoadUnitsSet(UnitsConstants.DefaultId);
                    if (_defaultUnitsSet == null)
                    {
                        _defaultUnitsSet = new UnitsSet(UnitsConstants.DefaultId, EngineResourceHelper.GetResourceString("InternalDefaultUnitsSet_DisplayName"), "SelectionLists_Default", EngineResourceHelper.GetResourceString("InternalDefaultUnitsSet_Description"));
                    }
                }
                return _defaultUnitsSet;
            }
        }

        #endregion
    }
}
