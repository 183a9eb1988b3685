/*
 * Plain data holder: each public property reads and writes one private field directly, with no
 * validation or change tracking, so any value, including a null string or Guid.Empty, is stored
 * and returned exactly as given.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.MaterialManagement.BusinessEntities.DBReplication
{
    /// <summary>
    /// This class is used by the DBReplicationProcess to deserialize the ENGINEERING_PROPERTIES_DATA column from the MATERIALS_CACHE table.
    /// </summary>
    [PersistentlySerializable]
    public sealed class EngineeringPropertiesDataItem
    {
        #region Serialized Fields
        /// <summary>
        /// The version number is only stored and returned; nothing in this class compares or checks
        /// it.
        /// </summary>
        private int _version;
        private Guid _materialsId;
        private int _designStandard;
        private string _designValuesXml;
        private string _designValuesTypeName;
        /// <summary>
        /// A 16-bit short, so larger integer values need an explicit cast before they can be
        /// assigned.
        /// </summary>
        private short _designableTypes;
        #endregion

        #region Properties
        public Guid MaterialsId
        {
            get { return _materialsId; }
            set { _materialsId = value; }
        }

        public int DesignStandard
        {
            get { return _designStandard; }
            set { _designStandard = value; }
        }

        public string DesignValuesXml
        {
            get { return _designValuesXml; }
            set { _designValuesXml = value; }
        }

        public string DesignValuesTypeName
        {
            get { return _designValuesTypeName; }
            set { _designValuesTypeName = value; }
        }

        public short DesignableTypes
        {
            get { return _designableTypes; }
            set { _designableTypes = value; }
        }

        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }
        #endregion
    }
}
