/*
 * Keeps a named list of material instances for one application category, together with a lazily
 * built subset holding only the materials licensed for that category. The add methods keep the two
 * collections in step, building the subset first when needed so a new material is not added twice.
 * ResetMaterials and OnDeserialization rebuild the instances, rotating each one according to
 * whether its type is auto-rotated in this category. The licensed subset and the fresh flag are
 * not serialized, so after deserialization the subset is rebuilt on first use and IsFresh reads
 * false.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryConsiderList : IInventoryConsiderList, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.IDeserializationCallback
    {
        /// <summary>
        /// Exposed as IsFresh. It is set true for lists built from a ConsiderList or with isPerm
        /// true, and it reads false after deserialization because the field is not serialized.
        /// </summary>
        [NonSerialized]
        private bool isPerm;

        string name = "";
        /// <summary>
        /// All three non-deserialization constructors replace this value.
        /// </summary>
        Guid id = Guid.NewGuid();
        private MaterialApplicationCategory applicationCategory;
        InstanceMaterialCollection materials = new InstanceMaterialCollection();

        /// <summary>
        /// Cache of the materials licensed for applicationCategory; null means LicensedMaterials
        /// will rebuild it from materials on its next read.
        /// </summary>
        [NonSerialized]
        private InstanceMaterialCollection licensedMaterials;

        private MaterialCategory materialCategory;

        public bool IsFresh
        {
            get { return isPerm; }
        }

        /// <summary>
        /// Wraps materialsArg in a new InstanceMaterialCollection and marks the list as not fresh.
        /// </summary>
        internal InventoryConsiderList(MaterialApplicationCategory appCatArg, string nameArg, InstanceMaterialCollection materialsArg, long regionArg, MaterialCategory matCatArg)
        {
            id = Guid.NewGuid();
            this.applicationCategory = appCatArg;
            this.name = nameArg;
            this.materials = new InstanceMaterialCollection(materialsArg);
            this.materialCategory = matCatArg;
            isPerm = false;
        }
        
        internal InventoryConsiderList(Guid id, string name, MaterialApplicationCategory appCat, bool isDefault, InventorySortOption sortOption, bool isSortCustom, MaterialCategory materialCategory, InventoryMaterial[] materials, bool isPerm)
        {
            this.id = id;
            this.name = name;
            applicationCategory = appCat;
            this.materialCategory = materialCategory;
            this.materials = new InstanceMaterialCollection();
            // Each material becomes a new unrotated instance; the list does not hold the passed
            // objects themselves.
            foreach (InventoryMaterial material in materials)
            {
                this.materials.Add(MaterialsFactory.CreateMaterialInstance (material, false));
            }
            this.isPerm = isPerm;
        }

        internal InventoryConsiderList(ConsiderList considerList)
        {
            id = considerList.ID;
            name = considerList.DisplayName;
            applicationCategory = considerList.ApplicationCategory;
            materialCategory = considerList.MaterialCategory;
            materials = new InstanceMaterialCollection();
            foreach (InventoryMaterial material in considerList.AllMaterials)
            {
                materials.Add(MaterialsFactory.CreateMaterialInstance(material, false));
            }
            // Lists made from a ConsiderList are the only ones this class marks fresh without an
            // explicit flag.
            isPerm = true;
        }

        public string Name
        {
            get
            {
                // A null name reads as "" without the category suffix.
                if (name == null)
                {
                    return "";
                }

                //Remove the final repetitions of the appCategory in parenthesis.
                string appCat = "";
                // A parent category yields a suffix such as "(Floor)"; a child category yields
                // "(Parent/Child)" using its parent's name.
                if (MatCatHelper.IsParentCategory(applicationCategory))
                {
                    appCat = "(" + MatCatHelper.Name(applicationCategory) + ")";
                }
                else
                {
                    appCat = "(" + MatCatHelper.Name(MatCatHelper.FindParentAppCat(applicationCategory)) + "/" + MatCatHelper.Name(applicationCategory) + ")";
                }

                // Replace removes all current occurrences at once; the loop repeats only when a
                // removal forms a new occurrence. For example, "((Floor)Floor)" becomes "(Floor)"
                // and then "".
                while (name.Contains(appCat))
                {
                    // The stored name field is overwritten, so reading Name also strips the suffix
                    // from the saved value.
                    name = name.Replace(appCat, string.Empty);
                }

                // Example: "Joists (Floor)" with parent category Floor becomes "Joists " after
                // removal and is returned as "Joists (Floor)", so the suffix appears exactly once
                // however often it was stored.
                return name.Trim() + " " + appCat;
            }
            set
            {
                name = value;
            }
        }

        public MaterialApplicationCategory ApplicationCategory
        {
            get
            {
                return applicationCategory;
            }
            set
            {
                // Setting a new category leaves an already built licensed cache untouched;
                // ResetLicensedMaterials forces a rebuild against the new category.
                applicationCategory = value;
            }
        }

        public System.Guid ID
        {
            get {
                return id;
            }
            set {
                id = value;
            }
        }

        /// <summary>
        /// Returns the full collection itself, licensed or not, so changes made through it are not
        /// reflected in an already built licensed cache.
        /// </summary>
        internal IInstanceMaterialCollection AllMaterials
        {
            get
            {
                return materials;
            }
        }

        /// <summary>
        /// EngineeringObjects read library materials
        /// as well as local changes.  This function
        /// returns the collection of all materials,
        /// no matter the origin.
        /// </summary>
        [Obsolete("Becomes a compiler error after June 12, 2007: Components only have access to licensed materials (TT21129).  Use the LicensedMaterials property instead.")]
        public IMaterialCollection Materials
        {
            get
            {
               

                // A new collection is built from the licensed subset on every call, so adding to
                // or removing from the result does not change this list.
                InstanceMaterialCollection retVal = new InstanceMaterialCollection();
                foreach (InstanceMaterial mat in this.LicensedMaterials)
                {
                    retVal.Add(mat);
                }
                return retVal;
            }
        }

        /// <summary>
        /// ENGINEERING USAGE ONLY
        /// Returns materials that might need
        /// to be considered in the first place.
        /// </summary>
        public IInstanceMaterialCollection LicensedMaterials
        {
            get
            {
                // Built once from the full collection, filtered by MatCatHelper.IsLicensed for
                // each material's category against this list's category, then reused until
                // ResetLicensedMaterials or ResetMaterials clears it.
                if (licensedMaterials == null)
                {
                    licensedMaterials = new InstanceMaterialCollection();
                    foreach (InstanceMaterial mat in this.materials)
                    {
                        if (MatCatHelper.IsLicensed(mat.MaterialCategory, this.applicationCategory))
                        {
                            licensedMaterials.Add(mat);
                        }
                    }
                }
                return licensedMaterials;
            }
        }

        /// <summary>
        /// Clears the local "licensed materials" collection.  
        /// This should be called when an item is declared dirty in 
        /// the object model that should override what is coming 
        /// from inventory.  Examples are Preferences and roof pitch.
        /// </summary>
        public void ResetLicensedMaterials()
        {
            this.licensedMaterials = null;
        }

        internal IMaterial AddInstance(IInventoryMaterial inventoryMaterial, bool addRotated)
        {
            IMaterial newMaterial = null;

            //Create an instance.
            newMaterial = materials.AddInstance(inventoryMaterial, addRotated);

            //Add it to the licensed materials if applicable.
            if ((newMaterial != null) && MatCatHelper.IsLicensed(newMaterial.MaterialCategory, this.applicationCategory))
            {
                // Reading the property rather than the field builds the cache if it is null, which
                // also makes the field non-null for the Add below. A freshly built cache already
                // holds the new instance, so the Contains check prevents a second copy.
                if (!this.LicensedMaterials.Contains(newMaterial))
                {
                    this.licensedMaterials.Add(newMaterial);
                }
            }
            return newMaterial;
        }

        internal void AddMaterial(IMaterial material)
        {
            //Don't want to create a new instance for this... we want to wrap a material we created
            if (!materials.Contains(material))
            {
                materials.Add(material);
            }

            if (!this.LicensedMaterials.Contains(material))
            {
                //Add it to the licensed materials if applicable.
                if (MatCatHelper.IsLicensed(material.MaterialCategory, this.applicationCategory))
                {
                    this.licensedMaterials.Add(material);
                }
            }
        }

        public bool AddLicensedMaterial(IMaterial material)
        {
            bool addMaterial = false;

            //Add it to the licensed materials if applicable.
            if (!this.LicensedMaterials.Contains(material) && MatCatHelper.IsLicensed(material.MaterialCategory, this.applicationCategory))
            {
                if (!materials.Contains(material)) //Don't want to create a new instance for this... we want to wrap a material we created
                {
                    materials.Add(material);
                }

                // The LicensedMaterials read in the condition built the cache before the material
                // was added to materials, so this Add is the only place it enters the subset.
                this.licensedMaterials.Add(material);
                addMaterial = true;

            }
            return addMaterial;
        }

        /// <summary>
        /// Replaces the whole collection with instances made from mats. IMaterial entries are
        /// rewrapped from their inventory material, IInventoryMaterial entries go through
        /// AddInstance, and entries of any other type are ignored.
        /// </summary>
        public void ResetMaterials(ArrayList mats)
        {
            this.materials.Clear();
            // Clearing the cache makes the next LicensedMaterials read rebuild it from the new
            // instances.
            this.licensedMaterials = null;
            foreach (object mat in mats)
            {
                // Any exception while handling one entry is swallowed, so that entry is left out
                // and the remaining entries are still processed.
                try
                {
                    if (mat is IMaterial)
                    {
                        IMaterial matIM = mat as IMaterial;
                        
                        // Rotation follows the material type and this category, not the incoming
                        // instance: a rotated IMaterial whose type is not auto-rotated comes back
                        // unrotated.
                        if (MatCatHelper.IsAutoRotated(matIM.InventoryMaterial.MaterialType, this.applicationCategory))
                        {
                            materials.Add(MaterialsFactory.CreateMaterialInstance(matIM.InventoryMaterial, true));
                        }
                        else
                        {
                            materials.Add(MaterialsFactory.CreateMaterialInstance(matIM.InventoryMaterial, false));
                        }
                    }
                    else if (mat is IInventoryMaterial)
                    {
                        IInventoryMaterial matInventory = (IInventoryMaterial)mat;
                        bool autoRotate = MatCatHelper.IsAutoRotated(matInventory.MaterialType, this.applicationCategory);
                        materials.AddInstance(matInventory, autoRotate);
                    }
                }
                catch
                {
                }
                
            }
        }

        public MaterialCategory MaterialCategory
        {
            get
            {
                return materialCategory;
            }
            set
            {
                materialCategory = value;
            }
        }


        #region  Persistence
        private InventoryConsiderList(SerializationInfo info, StreamingContext context)
        {
                // Only the serialized fields are restored; isPerm stays false and
                // licensedMaterials stays null.
                SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }


        #endregion

        /// <summary>
        /// Runs after the object graph is deserialized and replaces each stored material with a new
        /// instance whose rotation equals IsAutoRotated for its type in this category. The three
        /// branches reach that result in every case, the last one only when the stored rotation
        /// already matches.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            //Create an array and use the AddInstance method to deserialize.
            InstanceMaterialCollection localMaterials = new InstanceMaterialCollection();

            foreach (IMaterial material in this.materials)
            {
                // Null entries are dropped from the rebuilt collection.
                if (material != null)
                {
                    bool autoRotated = MatCatHelper.IsAutoRotated(material.InventoryMaterial.MaterialType, this.applicationCategory);
                    bool rotated = material.IsRotated;
                    IMaterial instance;
                    // Example: an auto-rotated type saved unrotated is recreated rotated, and a
                    // non-auto-rotated type saved rotated is recreated unrotated.
                    if (autoRotated && !rotated) //We want to add an instance that's rotated and sure 'nuff it's not
                    {
                        instance = MaterialsFactory.CreateMaterialInstance(material.InventoryMaterial, true);
                    }
                    else if (!autoRotated && rotated) //We want to add an instance that's not rotated but it is
                    {
                        instance = MaterialsFactory.CreateMaterialInstance(material.InventoryMaterial, false);
                    }
                    else //We want it to be what it is
                    {
                        instance = MaterialsFactory.CreateMaterialInstance(material.InventoryMaterial, rotated);
                    }

                    localMaterials.Add(instance);
                }
            }

            // The licensed cache is not serialized, so unless something read LicensedMaterials
            // before this callback, its first build uses these new instances.
            this.materials = localMaterials;
        }
    }
}
