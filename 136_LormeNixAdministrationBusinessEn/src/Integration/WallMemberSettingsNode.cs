using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Administration.BusinessEntities.Integration
{
    /// <summary>
    /// Settings node class for Wall Members.
    /// </summary>
    public class WallMemberSettingsNode : EntityTypeSettingsNode
    {
        #region private fields

        /// <summary>
        /// Field that indicates if Headers are to be included.
        /// </summary>
        private bool _includeHeaders;
        
        /// <summary>
        /// Gets or sets material categories used to define Header Materials for Structural Studs.
        /// </summary>
        private List<WallHeaderCategory> _headerCategoryCollection = new List<WallHeaderCategory>();
        #endregion

        #region constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public WallMemberSettingsNode()
        {
        }

        /// <summary>
        /// A convenience constructor to initialize settings.
        /// </summary>
        /// <param name="id">The settings unique identifier.</param>
        /// <param name="name">The name of the settings.</param>
        /// <param name="isSelected">If the settings is the default settings to be applied. </param>
        public WallMemberSettingsNode(Guid id, string name, bool isSelected)
            : base(id, name, isSelected)
        {
        }
        #endregion

        #region public properties
        /// <summary>
        /// Gets or sets whether Headers should be included.
        /// </summary>
        [XmlAttribute]
        public bool IncludeHeaders
        {
            get
            {
                return _includeHeaders;
            }
            set
            {
                // Raises the change notification only on an actual change, so assigning the same
                // value fires nothing.
                if (_includeHeaders != value)
                {
                    _includeHeaders = value;
                    OnPropertyChanged("IncludeHeaders");
                }
            }
        }

        /// <summary>
        /// Gets or sets Headers collection.
        /// </summary>
        [XmlArray]
        public List<WallHeaderCategory> HeaderCategoryCollection
        {
            get
            {
                return _headerCategoryCollection;
            }
            set
            {
                // Assigning null is accepted here and would make GetHeaderCategoryCollection throw
                // when it copies the list.
                if (_headerCategoryCollection != value)
                {
                    _headerCategoryCollection = value;
                }
            }
        }

        /// <summary>
        /// Gets the material header categories that are currently available based on the materials with the application topic "Structural Stud" assigned.  
        /// These categories are then compared against the deserialized setting to determine what will be removed and what will be added to the settings file.
        /// </summary>
        /// <param name="node">The deserialized node from the settings file. </param>
        public static void GetHeaderCategoryCollection(WallMemberSettingsNode node)
        {
            // The snapshot is taken before any removal, so the "to add" query below compares
            // against what was read from the file, not against the list being edited.
            List<WallHeaderCategory> deserializedMaterialCategories = new List<WallHeaderCategory>(node.HeaderCategoryCollection);

            List<WallHeaderCategory> currentMaterialCategories = new List<WallHeaderCategory>();

            // Get all material categories defined within the software. 
            foreach (var matCategory in MaterialApi.Instance.DataHandle.MaterialCategoryCollection.Where(mc => !mc.IsObsolete))
            {
                // Only Get those categories that has the Application Topic "Structural Stud"
                if (matCategory.ApplicationGroup.Contains(MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.StructuralStud)) ||
                    (!matCategory.IsPredefined && ApplicationCategoryLookupByShape.IsApplicable(matCategory.ShapeItem, MaterialApi.MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.StructuralStud))))
                {
                    // Deduplicates by Id because a category can match both the application-group
                    // test and the shape test, or appear twice in the catalogue.
                    if (currentMaterialCategories.Where(x => x.HeaderMaterialID == matCategory.Id).FirstOrDefault() == null)
                    {
                        // New categories start checked, so a category that first appears in the
                        // catalogue is included by default.
                        currentMaterialCategories.Add(new WallHeaderCategory(matCategory.Name, true, matCategory.Id));
                    }
                }
            }

            // Get list of categories to remove.  These lists are categories that exist in the node that do not exist in the current list of availabe categories from the software.  
            IEnumerable<WallHeaderCategory> categoriesToRemove = deserializedMaterialCategories.Where(n1 => !currentMaterialCategories.Any(n2 => n2.HeaderMaterialID == n1.HeaderMaterialID));

            // If there are categories to remove then remove them.  
            if (categoriesToRemove.Any())
            {
                // The removal is matched on HeaderMaterialID only, so a saved entry whose id is
                // still current keeps its own name and checked state even if the catalogue renamed
                // it.
                node.HeaderCategoryCollection.RemoveAll(n => categoriesToRemove.ToList().Exists(r => r.HeaderMaterialID == n.HeaderMaterialID));
            }

            // Get list of categories to add.  These lists are categories that exist in the current software that do not exist in the node. 
            IEnumerable<WallHeaderCategory> newList = currentMaterialCategories.Where(n1 => !deserializedMaterialCategories.Any(n2 => n2.HeaderMaterialID == n1.HeaderMaterialID));

            // If there are new materials then add them.  
            if (newList.Any())
            {
                // Appends after the kept entries, so saved order is preserved and new categories
                // go at the end; an empty catalogue result empties the node.
                node.HeaderCategoryCollection.AddRange(newList);
            }
        }

        #endregion

        #region public class - WallHeaderCategory
        /// <summary>
        /// Represents a Wall Header Category. 
        /// </summary>
        public class WallHeaderCategory
        {
            #region private fields
            private string _categoryName;
            private bool _isChecked;
            private Guid _headerMaterialID;
            #endregion

            #region constructors
            /// <summary>
            /// The category name is stored as given; matching against the catalogue uses only
            /// materialID.
            /// </summary>
            public WallHeaderCategory(string name, bool isChecked, Guid materialID)
            {
                _categoryName = name;
                _isChecked = isChecked;
                _headerMaterialID = materialID;
            }

            /// <summary>
            /// The parameterless constructor is needed for XML deserialization; all fields stay at
            /// their defaults.
            /// </summary>
            public WallHeaderCategory()
            {                
            }
            #endregion

            #region public properties
            /// <summary>
            /// Represents the name.
            /// </summary>
            [XmlAttribute]
            public string CategoryName
            {
                get { return _categoryName; }
                set { _categoryName = value; }
            }

            /// <summary>
            /// Represents the checked data.
            /// </summary>
            [XmlAttribute]
            public bool IsChecked
            {
                get { return _isChecked; }
                set { _isChecked = value; }
            }

            /// <summary>
            /// Gets or sets header material associated with this collection.
            /// </summary>
            public Guid HeaderMaterialID
            {
                get { return _headerMaterialID; }
                set { _headerMaterialID = value;}
            }
            #endregion
        }
        #endregion
    }
}
