using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Serialization;

namespace Daldaren.Shared
{
    ///<summary>
    /// Represents a list of framing materials.
    ///</summary>
    
    [System.ComponentModel.Editor(typeof(Properties.Pickers.ConnectorList_Picker.FramingConnectorList_Picker.FramingConnectorListEditor),
    typeof(UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(Properties.Pickers.ConnectorList_Picker.FramingConnectorList_Picker.FramingConnectorListConverter))]
    [Serializable]
    public class FramingConnectorList : IFramingConnectorList, IEnumerable<Daldaren.Materials.IInventoryMaterial>
    {
        #region Fields

        /// <summary>
        /// Add and AddRange keep this list free of nulls and duplicates, but the constructors copy
        /// their sources as they are and keep whatever nulls or duplicates those hold.
        /// </summary>
        private List<Daldaren.Materials.IInventoryMaterial> internalList;
        private Daldaren.Materials.IInventoryMaterial selectedMaterial;
        
        /// <summary>
        /// This is only set by the constructors and has no setter, so the type of a list never
        /// changes after it is built.
        /// </summary>
        private FramingMaterialListType materialListType;
        private bool isMerged;


        private string label;
        #endregion

        #region Properties

        protected List<Daldaren.Materials.IInventoryMaterial> InternalList
        {
            get
            {
                return this.internalList;
            }
        }
        
        public Daldaren.Materials.IInventoryMaterial SelectedMaterial
        {
            get
            {
                 return this.selectedMaterial;
            }
            set
            {
                this.selectedMaterial = value;
            }
        }
        public FramingMaterialListType Type
        {
            get
            {
                 return this.materialListType;
            }                
        }
        public bool IsMerged
        {
            get
            {
                return this.isMerged;
            }
            set
            {
                this.isMerged = value;
            }
        }
                
        public string Label
        {
            get
            {
                // A null label reads as an empty string, so callers never have to check for null
                // here.
                return this.label ?? string.Empty;
            }
            set
            {
                this.label = value;
            }
        }

        #endregion

        #region Constructors

        public FramingConnectorList()
        {
            this.internalList = new List<Daldaren.Materials.IInventoryMaterial>();
            this.materialListType = FramingMaterialListType.Normal;
        }

        public FramingConnectorList(FramingMaterialListType materialListType)
            : this()
        {
            this.materialListType = materialListType;
        }

        public FramingConnectorList(IFramingConnectorList srcMaterialList  )
            : this()
        {
            if (srcMaterialList != null)
            {
                this.materialListType = srcMaterialList.Type;
                this.selectedMaterial = srcMaterialList.SelectedMaterial;
                // The source is copied with AddRange on the inner list, so nulls and duplicates in
                // it are kept and not filtered as Add would filter them.
                internalList.AddRange((IEnumerable<Daldaren.Materials.IInventoryMaterial>)srcMaterialList);
                // Label is not copied, so a copy built from a labelled list formats through the
                // fallback in ToString.
                this.isMerged = srcMaterialList.IsMerged;
            }
        }

        public FramingConnectorList(IEnumerable<Daldaren.Materials.IInventoryMaterial> materials, FramingMaterialListType type = FramingMaterialListType.Normal)
            : this(type)
        {
            if (materials != null)
            {
                internalList.AddRange(materials);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the number of materials actually contained in this list.
        /// </summary>
        public int Count
        {
            get { return internalList.Count; }
        }

        /// <summary>
        /// Adds a material to this list unless it is null or already contained in it.
        /// </summary>
        /// <param name="material">A material to add to this list.</param>
        public void Add(Daldaren.Materials.IInventoryMaterial material)
        {
            // Contains uses the material's own equality, so two distinct objects that compare
            // equal count as one entry.
            if (material != null && !internalList.Contains(material))
            {
                internalList.Add(material);
            }
        }

        /// <summary>
        /// Adds materials to this list, skipping null materials and those already contained in it.
        /// </summary>
        /// <param name="materials">An enumeration of materials to add to this list.</param>
        public void AddRange(IEnumerable<Daldaren.Materials.IInventoryMaterial> materials)
        {
            if (materials != null)
            {
                foreach (Daldaren.Materials.IInventoryMaterial material in materials)
                {
                    this.Add(material);
                }
            }
        }

        /// <summary>
        /// Removes a material from this list.
        /// </summary>
        /// <param name="material">The material to remove.</param>
        public bool Remove(Daldaren.Materials.IInventoryMaterial material)
        {
            // Returns false when the material is not in the list, so removing an absent or null
            // material is not an error.
            return internalList.Remove(material);
        }

        public void Clear()
        {
            internalList.Clear();
        }

        /// <summary>
        /// Determines whether this list contains a material.
        /// </summary>
        /// <param name="material">A material to search for.</param>
        /// <returns>True if the material exists in this list, false otherwise.</returns>
        public bool Contains(Daldaren.Materials.IInventoryMaterial material)
        {
            return internalList.Contains(material);
        }

        /// <summary>
        /// The result is a lazy query, so it shows later changes to the list and is sorted again
        /// each time it is enumerated.
        /// </summary>
        public IEnumerable<Daldaren.Materials.IInventoryMaterial> GetSortedMaterials()
        {
            return this.internalList.OrderBy(m => m.MaterialCategory).ThenBy(m => m.Name);
        }

        public IEnumerator<Daldaren.Materials.IInventoryMaterial> GetEnumerator()
        {
            return this.internalList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.internalList.GetEnumerator();
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.label))
            {
                return this.label;
            }

            
                // For example a Normal list with 3 items and nothing selected gives: [Normal] (3)
                // - "None".
                return string.Format("[{0}] ({1}) - \"{2}\"",
                                     this.materialListType,
                                     this.internalList.Count,
                                     this.selectedMaterial?.Name ?? "None");
            
        }

        /// <summary>
        /// Two lists count as equal when their selected materials are equal, whatever items, type
        /// or label they hold, so two lists with nothing selected are always equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is FramingConnectorList)
            {
                FramingConnectorList other = (FramingConnectorList)obj;
                return object.Equals(this.selectedMaterial, other.selectedMaterial);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {

            // This must stay consistent with Equals, so it hashes only the selected material. With
            // nothing selected it returns zero, so two equal lists with no
            // selection hash alike.
            return this.selectedMaterial?.GetHashCode() ?? 0;
        }
        #endregion     
    }
}
