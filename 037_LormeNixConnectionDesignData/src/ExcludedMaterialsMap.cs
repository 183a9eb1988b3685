using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.XmlDatabase;
using LormeNix.MaterialManagement.BusinessEntities;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// Container of Material Type, Application Category and Excluded Materials for this Material Type and Application Category.
    /// </summary>
    public class ExcludedMaterialsMap : XmlDatabaseObject
    {
        private ConnectorUsage _excludedUsage;
        private MATERIAL_TYPE _materialCategoryType;
        private Guid _applicationCategoryId;
        private HashSet<Guid> _excludedMaterials;

        /// <summary>
        /// initializeconstructor for this class
        /// </summary>
        public ExcludedMaterialsMap()
        {
            _excludedUsage = ConnectorUsage.Hanger;
            _materialCategoryType = MATERIAL_TYPE.NONE;
            _applicationCategoryId = Guid.Empty;
            // The set stays null here, unlike in the value constructor. Every member below treats
            // null the same as an empty set.
            _excludedMaterials = null;
        }

        /// <summary>
        /// value constructor
        /// </summary>
        /// <param name="materialCategoryType"></param>
        /// <param name="appCat"></param>
        /// <param name="excludedUsage"></param>
        public ExcludedMaterialsMap(MATERIAL_TYPE materialCategoryType, Guid appCat, ConnectorUsage excludedUsage)
        {
            _excludedUsage = excludedUsage;
            _materialCategoryType = materialCategoryType;
            _applicationCategoryId = appCat;
            _excludedMaterials = new HashSet<Guid>();
        }

        /// <summary>
        /// copy constructor (deep copy)
        /// </summary>
        /// <param name="excludedMaterialsMap"></param>
        public ExcludedMaterialsMap(ExcludedMaterialsMap excludedMaterialsMap)
            : this()
        {
            // A null source gives an object with the default values rather than throwing.
            if (null != excludedMaterialsMap)
            {
                // Node and Id are copied as well, so the copy refers to the same database record
                // as the source.
                Node = excludedMaterialsMap.Node;   //this node is used in error message, if last update to this object fails
                Id = excludedMaterialsMap.Id;
                _excludedUsage = excludedMaterialsMap.ExcludedUsage;
                _materialCategoryType = excludedMaterialsMap.MaterialCategoryType;
                _applicationCategoryId = excludedMaterialsMap.ApplicationCategoryId;

                //the hashset
                if (null != excludedMaterialsMap.ExcludedMaterials)
                {
                    // A fresh set is built, so changes to the copy never show in the source. A
                    // null set in the source stays null.
                    _excludedMaterials = new HashSet<Guid>();
                    foreach (Guid iid in excludedMaterialsMap.ExcludedMaterials)
                    {
                        _excludedMaterials.Add(iid);
                    }
                }
            }
        }

        public ConnectorUsage ExcludedUsage
        {
            get { return _excludedUsage; }
            set { _excludedUsage = value; }
        }

        public MATERIAL_TYPE MaterialCategoryType
        {
            get { return _materialCategoryType; }
            set { _materialCategoryType = value; }
        }

        public Guid ApplicationCategoryId
        {
            get { return _applicationCategoryId; }
            set { _applicationCategoryId = value; }
        }

        public HashSet<Guid> ExcludedMaterials
        {
            get { return _excludedMaterials; }
            set { _excludedMaterials = value; }
        }

        /// <summary>
        /// Gets the number of items in the ExcludedMaterials
        /// </summary>
        [XmlIgnore]
        internal int Count
        {
            get { return (null != _excludedMaterials ? _excludedMaterials.Count: 0); }
        }

        /// <summary>
        /// Copying from null or from itself does nothing; calling Clear before adding would empty
        /// the set when this is the source.
        /// </summary>
        public void Copy(ExcludedMaterialsMap from)
        {
            if ((null == from) || (this == from))
            {
                return;
            }

            Node = from.Node;   //this node is used in error message, if last update to this object fails
            Id = from.Id;
            // ExcludedUsage is copied here, as the copy constructor also copies it.
            _excludedUsage = from.ExcludedUsage;
            _materialCategoryType = from.MaterialCategoryType;
            _applicationCategoryId = from.ApplicationCategoryId;

            //the hashset
            if (null != from.ExcludedMaterials)
            {
                if (null == _excludedMaterials)
                {
                    _excludedMaterials = new HashSet<Guid>();
                }
                else
                {
                    _excludedMaterials.Clear();
                }

                foreach (Guid iid in from.ExcludedMaterials)
                {
                    _excludedMaterials.Add(iid);
                }
            }
            else
            {
                // A null set in the source makes this set null too, not empty.
                _excludedMaterials = null;
            }
        }

        public void Remove(Guid guid)
        {
            // HashSet.Remove already ignores a missing item, so the Contains check only adds the
            // null guard.
            if ((null != _excludedMaterials) && (true == _excludedMaterials.Contains(guid)))
            {
                _excludedMaterials.Remove(guid);
            }
        }

        public bool Contains(Guid guid)
        {
            return (null != _excludedMaterials) && (true == _excludedMaterials.Contains(guid));
        }

        ///<summary>
        /// Checks the Excluded Materials list to see if there are any materials
        ///</summary>
        ///<returns>True or False</returns>
        public bool IsEmpty()
        {
            return (null == _excludedMaterials) || (_excludedMaterials.Count == 0);
        }

        /// <summary>
        /// Clears the ExcludedMaterials collection
        /// </summary>
        public void Clear()
        {
            if (null != _excludedMaterials)
            {
                _excludedMaterials.Clear();
            }
        }
    }
}
