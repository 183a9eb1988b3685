using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EngineeringInterfaces;


namespace LormeNix.EngineeringProperties
{
    /// <summary>
    /// Row-level data for one persisted set of design values: the XML, its type name, the design
    /// code and the materials that share it.
    /// </summary>
    public sealed class EngineeringPropertiesData : IEngineeringPropertiesData
    {
        private readonly List<Guid> _materialIds = new List<Guid>();
        private Guid _engineeringPropertyId;
        private DesignStandard _designCode;
        private string _designValuesXml;
        private string _designValuesTypeName;
        private DesignableTypes _designableTypes;

        /// <summary>
        /// The Id of the entity persisted in the DB.
        /// </summary>
        public Guid EngineeringPropertyId
        {
            get { return _engineeringPropertyId; }
            set { _engineeringPropertyId = value; }
        }

        /// <summary>
        /// The material represented in the database
        /// Warning: this method is here for backward compatibility.
        /// We now support one to many.
        /// Every material should use all its associated material ids
        /// </summary>
        public Guid MaterialId
        {
            // Returns Guid.Empty when no material ids are held.
            get { return _materialIds.FirstOrDefault(); }
            set
            {
                // Setting this replaces every existing id with the single value.
                _materialIds.Clear();
                _materialIds.Add(value);
            }
        }

        ///<summary>
        /// The material ids represented by this data set.
        /// The user can submit as many ids as desired.
        /// The result list could be empty if the persisted GUID in the database didn't have a material associated
        ///</summary>
        public List<Guid> MaterialIds
        {
            get
            {
                // The live list is returned, so callers can add or remove ids directly.
                return _materialIds;
            }
        }

        /// <summary>
        /// The design code that's represented by this instance
        /// </summary>
        public DesignStandard DesignCode
        {
            get { return _designCode; }
            set { _designCode = value; }
        }

        /// <summary>
        /// The string xml representation of the object.  This is the value that gets persisted in the backing store.
        /// </summary>
        public string DesignValuesXml
        {
            get { return _designValuesXml; }
            set { _designValuesXml = value; }
        }

        /// <summary>
        /// The assembly qualifid name of the user type that's been serialized into the XML value.  If the user type is null
        /// then the user did not persist a serializable entity, just the raw XMLif anything, xml may be null as well (in which case the other properties values are to 
        /// be assumed).  This is the value that must be used when consuming the XML value.
        /// </summary>
        public string DesignValuesTypeName
        {
            get { return _designValuesTypeName; }
            set { _designValuesTypeName = value; }
        }

        /// <summary>
        /// The options that represent what the XML can be used for
        /// </summary>
        public DesignableTypes DesignableTypes
        {
            get { return _designableTypes; }
            set { _designableTypes = value; }
        }
    }
}
