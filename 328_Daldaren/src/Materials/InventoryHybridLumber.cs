/*
 * Models a hybrid lumber inventory material that refers to up to three other materials by ID, on
 * top of the shared fields kept by InventoryMaterial. It can be built from explicit values,
 * copied, restored from binary serialization, or built from a suite HybridHandle. For a handle,
 * the material keys give the referenced IDs, and the first one gives width and depth when it is a
 * timber. Update, the copy constructor, Copy and IsSame each extend the base behaviour by handling
 * the three ID slots. The MaterialID setters fill the slots front to back, and only MaterialID1
 * pulls dimensions and other details from the referenced stored material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Daldaren.Configuration;
using Daldaren.Manufacturing;
using Daldaren.Manufacturing.Json;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.SuiteHelpers;
using MTK = LormeNix.Materials.API.MaterialApi;
using MA = LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    [Serializable]
    internal class InventoryHybridLumber : InventoryMaterial, IInventoryHybridLumber
    {
        private const byte _version = 0;

        /// <summary>
        /// Used by binary deserialization: SerializeHelper.DataIn fills the fields after the
        /// implicit base parameterless constructor has stamped the current serialized version.
        /// </summary>
        private InventoryHybridLumber(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public InventoryHybridLumber(Guid id, string name, float actualWidth, float actualDepth,
            MaterialManufacturer manufacturer, bool inInventory,
            string alternateID, MaterialSource source, bool canBeRotated,
            MaterialApplicationCategoryCollection applicationCategories,
            ProductTags productTags, bool isPerm)
            : base(id, name, actualWidth, actualDepth,
                   manufacturer, inInventory,
                   alternateID, source, canBeRotated,
                   productTags, isPerm)
        {
            // The three slots start empty, and Guid.Empty marks a free slot for the MaterialID2
            // and MaterialID3 setters.
            materialID1 = Guid.Empty;
            materialID2 = Guid.Empty;
            materialID3 = Guid.Empty;
        }

        public InventoryHybridLumber(Guid id, string name, float actualWidth, float actualDepth,
            MaterialManufacturer manufacturer, bool inInventory,
            string alternateID, MaterialSource source, bool canBeRotated,
            ProductTags productTags, bool isPerm,
            Guid firstMaterialID, Guid secondMaterialID, Guid thirdMaterialID)
            : base(id, name, actualWidth, actualDepth,
                   manufacturer, inInventory,
                   alternateID, source, canBeRotated,
                   productTags, isPerm)
        {
            materialID1 = firstMaterialID;
            materialID2 = secondMaterialID;
            materialID3 = thirdMaterialID;
        }

        /// <summary>
        /// src must be an InventoryHybridLumber or the cast throws InvalidCastException;
        /// base.Update has already copied the shared fields and marked this instance modified.
        /// </summary>
        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventoryHybridLumber hybridLumber = (InventoryHybridLumber) src;
            materialID1 = hybridLumber.materialID1;
            materialID2 = hybridLumber.materialID2;
            materialID3 = hybridLumber.materialID3;
        }

        /// <summary>
        /// Keeps the source's ID, so the copy and the original stand for the same material.
        /// </summary>
        public InventoryHybridLumber(InventoryHybridLumber mat)
            : base(mat)
        {
            materialID1 = mat.materialID1;
            materialID2 = mat.materialID2;
            materialID3 = mat.materialID3;
        }

        /// <summary>
        /// Reference IDs come from the handle's material keys in order, and only the first three
        /// are kept. Example: keys A, B give materialID1 = A, materialID2 = B and materialID3 left
        /// at Guid.Empty; keys A, B, C, D drop D.
        /// </summary>
        public InventoryHybridLumber(MA.HybridHandle mat, IEnumerable<MA.MaterialHandle> parentCollection, Manufacturers manufacturers)
            : base(mat)
        {
            // The overridden getters below always report HybridLumber; these assignments only
            // store into the base fields.
            MaterialType = MaterialType.HybridLumber;
            MaterialCategory = MaterialCategory.HybridLumber;
            Manufacturer = manufacturers.NonProprietary;

            var parentMats = mat.MaterialKeys.Select(mk => mk.EntityID).ToArray();
            if (parentMats.Any())
            {
                // Width and depth come only from the first referenced material, and only when it
                // is found in parentCollection and is a TimberHandle; otherwise ActualWidth and
                // ActualDepth keep their initial float.MinValue.
                var parentMat = parentCollection.Where(pmat => pmat.Id == parentMats[0]).FirstOrDefault();
                var m = parentMat;
                if (null != m)
                {
                    var t = m as MA.TimberHandle;
                    if (null != t)
                    {
                        ActualWidth = unitConverter.DistanceFromSuite(t.ActualWidth);
                        ActualDepth = unitConverter.DistanceFromSuite(t.ActualDepth);
                    }
                }

                materialID1 = parentMats[0];
                if (parentMats.Count() > 1)
                    materialID2 = parentMats[1];
                if (parentMats.Count() > 2)
                    materialID3 = parentMats[2];
            }
        }

        private Guid materialID1, materialID2, materialID3;
        /// <summary>
        /// Beyond base.IsSame, all three slots must match exactly and in the same order; the cast
        /// is reached only after base.IsSame, which already requires an equal MaterialType.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material))
                return false;

            InventoryHybridLumber i = (InventoryHybridLumber) material;
            return materialID1 == i.materialID1 && materialID2 == i.materialID2 && materialID3 == i.materialID3;
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryHybridLumber(this);
        }

        public override MaterialCategory MaterialCategory {
            get { return MaterialCategory.HybridLumber; }
        }

        public override MaterialType MaterialType {
            get { return MaterialType.HybridLumber; }
        }

        /// <summary>
        /// Setting this marks the material modified. When Storage.FindMaterial finds the new ID, it
        /// also copies that material's width, depth, rotation, manufacturer and source; an unknown
        /// ID leaves those unchanged.
        /// </summary>
        public Guid MaterialID1 {
            get {
                return materialID1;
            }
            set {
                Modified();
                materialID1 = value;
                var material = Storage.FindMaterial(materialID1);
                if (null != material)
                {
                    ActualDepth = material.ActualDepth;
                    ActualWidth = material.ActualWidth;
                    CanBeRotated = material.CanBeRotated;
                    Manufacturer = material.Manufacturer;
                    MaterialSource = material.MaterialSource;
                }
            }
        }
        /// <summary>
        /// Writes to materialID1 instead when that slot is empty. Example: with materialID1 empty,
        /// setting MaterialID2 = X stores X in slot 1, leaves materialID2 untouched, and skips the
        /// detail copy the MaterialID1 setter does.
        /// </summary>
        public Guid MaterialID2 {
            get { return materialID2; }
            set {
                Modified();
                if (Guid.Empty == materialID1) 
                    materialID1 = value;
                else
                    materialID2 = value;
            }
        }
        /// <summary>
        /// Fills the first empty slot among 1 and 2, otherwise slot 3; a non-empty slot 3 is
        /// overwritten.
        /// </summary>
        public Guid MaterialID3 {
            get { return materialID3; }
            set {
                Modified();
                if (Guid.Empty == materialID1)
                    materialID1 = value;
                else if (Guid.Empty == materialID2)
                    materialID2 = value;
                else
                    materialID3 = value;
            }
        }
    }
}
