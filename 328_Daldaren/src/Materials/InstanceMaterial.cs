/*
 * Wraps a stock inventory material with a per-use rotation flag and exposes the stock material's
 * properties through IMaterial, swapping width and depth when rotated. The stock material is held
 * either as an object reference or as a Guid. Each read through ContainedMaterial or
 * InventoryMaterial first runs _validateContainedMaterial, which resolves the Guid against Storage
 * once and then marks the instance as refreshed. Undo/redo snapshots store only the ID and the
 * rotation flag. NewInstance picks the concrete subclass from the stock material's MaterialType,
 * and GenerateSortID builds a string key from the material kind and its sizes.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Forms;

using LormeNix.Materials.API;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Materials.DAL;

using LormeNix.Persistence.Utilities;

using Daldaren.Shared;


namespace Daldaren.Materials
{
    [Serializable()]
    class InstanceMaterial : IMaterial, IPersist, ISpecializedUndoRedoMemento, IContainedInventoryMaterial
    {
        #region UndoRedoMemento support and Refresh code

        /// <summary>
        /// Not serialized, so a deserialized instance starts false and repeats the lookup on its
        /// first access.
        /// </summary>
        [NonSerialized] private bool _isRefreshed = false;
        private bool isRotated = false;
        private InventoryMaterial containedMaterial = null;
        /// <summary>
        /// Used only while containedMaterial is null; it lets the stock material be resolved later
        /// from Storage.
        /// </summary>
        private Guid containedMaterialID = Guid.Empty;

        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            // The live object's ID is preferred; when no reference can be resolved, the stored ID
            // is kept so the snapshot still names the material. Both entries are value types (Guid
            // and bool), which is why IsAllValueTypes is set.
            UndoRedoMemento m = new UndoRedoMemento(new object[] {
                    ContainedMaterial != null ? containedMaterial.ID : containedMaterialID,
                    isRotated }) {IsAllValueTypes=true};
            return m;
        }

        /// <summary>
        /// A stored ID that differs from the current stock material clears the reference so it is
        /// looked up again; otherwise the current object is kept.
        /// </summary>
        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            object[] o = memento.StateData;
            if (containedMaterial == null || containedMaterial.ID != (Guid)o[0])
            {
                containedMaterial = null;
                _isRefreshed = false;
            }
            this.containedMaterialID = (Guid)o[0];
            this.isRotated = (bool)o[1];
            // The lookup runs right away, so after an undo or redo the reference is already
            // current.
            this._isRefreshed = _validateContainedMaterial(_isRefreshed, containedMaterialID, ref containedMaterial);
        }

        #endregion
        /// <summary>
        /// Reads the field directly without running the lookup, so it depends on containedMaterial
        /// already being resolved.
        /// </summary>
        protected bool IsFresh
        {
            get { return containedMaterial.IsFresh; }
        }

        public bool IsTemporary
        {
            get { return !IsFresh; }
        }

        /// <summary>
        /// MemberwiseClone copies the fields, so the copy points to the same stock material object
        /// and keeps the same _isRefreshed state. The rotation is changed only when a stock
        /// material resolves, and it is forced to false when that material cannot be rotated;
        /// otherwise the copy keeps this instance's rotation.
        /// </summary>
        public virtual IMaterial MakeCopy(bool copyRotated)
        {
            InstanceMaterial im = (InstanceMaterial)MemberwiseClone();
            if (this.ContainedMaterial != null)
                im.IsRotated = (containedMaterial.CanBeRotated ? copyRotated : false);
            return im;
        }
        protected InventoryMaterial ContainedMaterial
        {
            get
            {
                this._isRefreshed = _validateContainedMaterial(_isRefreshed, containedMaterialID, ref containedMaterial);
                return this.containedMaterial;
            }
        }

        // ensures that the material does become fresh once records are pulled
        private static bool _validateContainedMaterial(bool _isRefreshed, Guid containedMaterialID, ref InventoryMaterial containedMaterial)
        {
            if (!_isRefreshed)
            {
                if (containedMaterial == null && containedMaterialID != Guid.Empty
                    && Daldaren.Materials.Storage.AllMaterials.Contains(containedMaterialID))
                {
                    containedMaterial = Daldaren.Materials.Storage.FindMaterial(containedMaterialID);// note that once the material is replaced by a fresh object, this code need never execute again
                    containedMaterialID = Guid.Empty;
                }
                _isRefreshed = true;
            }
            return _isRefreshed;
        }

        /// <summary>
        /// Replaces the reference without changing _isRefreshed or the stored ID.
        /// </summary>
        void IContainedInventoryMaterial.SetContainedInventoryMaterial(InventoryMaterial inventoryMat)
        {
            containedMaterial = inventoryMat;
        }
        InventoryMaterial IContainedInventoryMaterial.GetContainedInventoryMaterial()
        {
            return this.ContainedMaterial;
        }

        #region Constructors
        /// <summary>
        /// The `as` cast leaves the reference null when mat is not an InventoryMaterial. The stored
        /// ID stays empty, so no later lookup can fill it, and the properties return their empty
        /// defaults.
        /// </summary>
        internal InstanceMaterial(IInventoryMaterial mat, bool isRotated)
        {
            InventoryMaterial im = mat as InventoryMaterial;
            this.containedMaterial = im;
            this.isRotated = isRotated;
        }
        #endregion
        protected InstanceMaterial()
        { }
        /// <summary>
        /// Any MaterialType not listed falls through to DimensionLumber, and InsulationUDM gets a
        /// plain InstanceMaterial. CapAndPost and TrussSpacer ignore isRotated. TrussSpacer casts
        /// the input to InventoryTrussSpacer, which throws InvalidCastException for any other type.
        /// </summary>
        internal static InstanceMaterial NewInstance(IInventoryMaterial inventoryMaterial, bool isRotated)
        {
            switch (inventoryMaterial.MaterialType)
            {
                case MaterialType.DimensionLumber:
                    return new DimensionLumber(inventoryMaterial, isRotated);
                case MaterialType.JoistEWP:
                    return new JoistEWP(inventoryMaterial, isRotated);
                case MaterialType.RectangularEWP:
                    return new RectangularEWP(inventoryMaterial, isRotated);
                case MaterialType.TrapezoidalEWP:
                    return new TrapezoidalEWP(inventoryMaterial, isRotated);
                case MaterialType.HybridLumber:
                    return new HybridLumber(inventoryMaterial, isRotated);
                case MaterialType.MetalWeb:
                    return new MetalWeb(inventoryMaterial, isRotated);
                case MaterialType.MetalPlate:
                    return new MetalPlate(inventoryMaterial, isRotated);
                case MaterialType.OddSizeMaterial:
                    return new OddSizeMaterial(inventoryMaterial, isRotated);
                case MaterialType.ShearPanel:
                    return new ShearPanel(inventoryMaterial, isRotated);
                case MaterialType.SheetMaterial:
                    return new SheetMaterial(inventoryMaterial, isRotated);
                case MaterialType.SteelBracing:
                    return new SteelBracing(inventoryMaterial, isRotated);
                case MaterialType.Fastener:
                    return new Fastener(inventoryMaterial, isRotated);
                case MaterialType.GypsumSheetMaterial:
                    return new GypsumSheetMaterial(inventoryMaterial, isRotated);
                case MaterialType.Hanger:
                    return new Hanger(inventoryMaterial, isRotated);
                case MaterialType.FlatUDM:
                    return new UserDefinedFlatMaterial(inventoryMaterial, isRotated);
                case MaterialType.FastenerUDM:
                    return new UserDefinedFastenerMaterial(inventoryMaterial, isRotated);
                case MaterialType.RectangleUDM:
                    return new UserDefinedRectangleMaterial(inventoryMaterial, isRotated);
                case MaterialType.IShapeUDM:
                    return new UserDefinedIShapeMaterial(inventoryMaterial, isRotated);
                case MaterialType.CShapeUDM:
                    return new UserDefinedCShapeMaterial(inventoryMaterial, isRotated);
                case MaterialType.AngleAndStrap:
                    return new AngleAndStrap(inventoryMaterial, isRotated);
                case MaterialType.ColumnCapAndBase:
                    return new ColumnCapAndBase(inventoryMaterial, isRotated);
                case MaterialType.ConcreteAndMasonry:
                    return new ConcreteAndMasonry(inventoryMaterial, isRotated);
                case MaterialType.Holdown:
                    return new Holdown(inventoryMaterial, isRotated);
                case MaterialType.Tiedown:
                    return new Tiedown(inventoryMaterial, isRotated);
                case MaterialType.JoistBox:
                    return new JoistBox(inventoryMaterial, isRotated);
                case MaterialType.EndCap:
                    return new EndCap(inventoryMaterial, isRotated);
                case MaterialType.Eliminator:
                    return new Eliminator(inventoryMaterial, isRotated);
                case MaterialType.SteelMaterial:
                    return new SteelMaterial(inventoryMaterial, isRotated);
                case MaterialType.BottomPlatePacker:
                    return new BottomPlatePackerMaterial(inventoryMaterial, isRotated);
                case MaterialType.InsulationUDM:
                    return new InstanceMaterial(inventoryMaterial, isRotated);
                case MaterialType.GeneralHardware:
                    return new GeneralHardware(inventoryMaterial, isRotated);
                case MaterialType.CapAndPost:
                    return new CapAndPost(inventoryMaterial);
                case MaterialType.TrussSpacer:
                    return new TrussSpacer((InventoryTrussSpacer)inventoryMaterial);
                case MaterialType.ReceptacleUDM:
                    return new UserDefinedReceptacleMaterial(inventoryMaterial, isRotated);
                case MaterialType.NailPlate:
                    return new NailPlate(inventoryMaterial, isRotated);
                case MaterialType.MomentFrame:
                    return new MomentFrame(inventoryMaterial, isRotated);
                case MaterialType.ShearWallWood:
                    return new ShearWallWood(inventoryMaterial, isRotated);
            }
            return new DimensionLumber(inventoryMaterial, isRotated);
        }

        #region IMaterial Members

        public bool IsRotated
        {
            get { return isRotated; }
            set { isRotated = value; }
        }

        /// <summary>
        /// Returns Guid.Empty when no stock material resolves.
        /// </summary>
        [ReadOnly(true)]
        public Guid ContainedID
        {
            get
            {
                if (this.ContainedMaterial == null)
                    return Guid.Empty;
                return containedMaterial.ID;
            }
        }
        /// <summary>
        /// Resolves the reference the same way ContainedMaterial does, but returns it through the
        /// interface type.
        /// </summary>
        public IInventoryMaterial InventoryMaterial
        {
            get
            {
                this._isRefreshed = _validateContainedMaterial(_isRefreshed, containedMaterialID, ref containedMaterial);
                return this.containedMaterial;
            }
        }
        [ReadOnly(true)]
        public string AlternateID
        {
            get
            {
                if (this.ContainedMaterial == null)
                    return "";
                return containedMaterial.AlternateID;
            }
        }

        /// <summary>
        /// This is the stock material's ID, so two instances of the same stock material differ only
        /// by IsRotated, which is the pair the collection uses as its key.
        /// </summary>
        [ReadOnly(true)]
        public Guid ID
        {
            get
            {
                return this.ContainedID;
            }
        }
        [ReadOnly(true)]
        public IMaterialManufacturer Manufacturer
        {
            get
            {
                if (this.ContainedMaterial == null)
                    return Repository.UnknownManufacturer;
                return containedMaterial.Manufacturer;
            }
            set { containedMaterial.Manufacturer = value; }
        }
        [ReadOnly(true)]
        public string ProductName
        {
            get
            {
                if (this.ContainedMaterial == null)
                    return "";
                return containedMaterial.Name;
            }
        }
        /// <summary>
        /// When rotated, this returns the stock depth. For example, stock width 1.5 and depth 3.5
        /// give a width of 3.5 once rotated. The setter writes the stock material's ActualWidth
        /// directly, without the swap.
        /// </summary>
        [ReadOnly(true)]
        public float ActualWidth
        {
            get
            {
                if (this.ContainedMaterial == null)
                    return 0;
                if (IsRotated)
                {
                    return containedMaterial.ActualDepth;
                }
                return containedMaterial.ActualWidth;
            }
            set { containedMaterial.ActualWidth = value; }
        }
        [ReadOnly(true)]
        public float ActualDepth
        {
            get
            {
                if (this.ContainedMaterial == null)
                    return 0;
                if (IsRotated)
                {
                    return containedMaterial.ActualWidth;
                }
                return containedMaterial.ActualDepth;
            }
            set { containedMaterial.ActualDepth = value; }
        }
        public MaterialCategory MaterialCategory
        {
            get
            {
                if (this.ContainedMaterial == null)
                    return MaterialCategory.Unknown;
                else
                    return containedMaterial.MaterialCategory;
            }
        }

        /// <summary>
        /// The prefix is "8" plus species, grade and treatment for dimension lumber, a number for
        /// rectangular EWP, and "9" for all others. Three fixed-offset size fields and a product
        /// name follow. The name is left empty for dimension lumber, so those keys end with the
        /// lengths.
        /// </summary>
        public string GenerateSortID(Daldaren.Shared.Units unitConverter, float roundedLength)
        {
            string id = "9";
            string pn = string.Empty;
            if (this.ContainedMaterial is InventoryDimensionLumber)
            {
                InventoryDimensionLumber idl = (InventoryDimensionLumber)this.ContainedMaterial;
                id = "8" + idl.SpeciesShort + idl.Grade + idl.Treatment;
            }
            else if (this.ContainedMaterial is InventoryRectangularEWP)
            {
                InventoryRectangularEWP ewp = (InventoryRectangularEWP)this.ContainedMaterial;
                long sortID = 0;
                if (ewp.Manufacturer.ID == MaterialManufacturers.BoiseID)
                {
                    int type = (int)(sortID / 1000000);
                    switch (type)
                    {
                        case 0: type = 1; break;
                        case 1: type = 5; break;
                        case 2: type = 4; break;
                        case 3: type = 2; break;
                        case 4: type = 3; break;
                    }
                    sortID = (type + 1) * 100000000 + (sortID % 100000000);
                }
                id = sortID.ToString();
                pn = this.containedMaterial.Name;
            }
            else
                pn = this.ProductName;

            // The rotated width and depth, and the given length, are converted to SxthInch units
            // and rounded to whole numbers.
            int w = (int)Math.Round(unitConverter.InternalToDistance(this.ActualWidth, Daldaren.Shared.Units.LengthUnits.SxthInch));
            int d = (int)Math.Round(unitConverter.InternalToDistance(this.ActualDepth, Daldaren.Shared.Units.LengthUnits.SxthInch));
            int l = (int)Math.Round(unitConverter.InternalToDistance(roundedLength, Daldaren.Shared.Units.LengthUnits.SxthInch));
            // Subtracting from a constant makes larger values sort first in ascending string
            // order, while adding keeps smaller values first. The offsets keep each field at a
            // fixed digit count while the values stay small. For example, d=56, w=24 and l=1920
            // give "19944", "10024" and "1998080".
            int wSort = 20000 - d;
            int dSort = 10000 + w;
            int lSort = 2000000 - l;
            id += wSort.ToString() + dSort.ToString() + lSort.ToString() + pn;

            return id;
        }
        /// <summary>
        /// The base version returns an empty string; subclasses can override it.
        /// </summary>
        public virtual string ExternalSystemID(Guid manufacturer)
        {
            return String.Empty;
        }

        /// <summary>
        /// Uses the field directly, without the lookup, so it needs the stock material to be
        /// resolved already.
        /// </summary>
        public string GetProductID(Guid manufacturerID)
        {
            return this.containedMaterial.GetProductID(manufacturerID);
        }
        public void SetProductID(Guid manufacturerID, string productID)
        {
            this.containedMaterial.SetProductID(manufacturerID, productID);
        }
        #endregion
        #region IPersist Members

        /// <summary>
        /// The fields are filled by SerializeHelper.DataIn, and _isRefreshed keeps its false
        /// initializer, so the first access runs the lookup.
        /// </summary>
        private InstanceMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

    }
}
