/*
 * Carries the steel-specific dimensions, shape and weight of an inventory material on top of
 * InventoryMaterial, and adds extension methods that sort steel shapes into I, C and hollow
 * families. An instance is built from a SteelBeamHandle, whose values the inherited unitConverter
 * converts from suite units, or is restored through SerializeHelper. IsSame and Update extend the
 * base versions with the steel fields, running the base step first.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Materials;
using LormeNix.Materials.ModelAccess;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Materials
{
    /// <summary>
    /// Summary description for SteselMaterialInventory.
    /// </summary>
    [Serializable]
    internal class InventorySteelMaterial : InventoryMaterial, IInventorySteelMaterial
    {
        #region Fields

        /// <summary>
        /// Lengths are held in the units DistanceFromSuite returns; all of them stay 0 when the
        /// object is built from a null handle.
        /// </summary>
        private float flangeDepth;
        private float webThickness;
        private float outsideDiameter;
        private float insideDiameter;
        private float thickness;
        private SteelMaterialShape shape;

        private float productWeight;
        #endregion
        #region Properties

        public float FlangeDepth
        {
            get { return flangeDepth; }
        }

        public float WebThickness
        {
            get { return webThickness; }
        }

        public float OutsideDiameter
        {
            get { return outsideDiameter; }
        }

        public float InsideDiameter
        {
            get { return insideDiameter; }
        }

        public float Thickness
        {
            get { return thickness; }
        }

        public SteelMaterialShape Shape
        {
            get { return shape; }
        }

        public float ProductWeight
        {
            get { return productWeight; }
        }

        #endregion
        /// <summary>
        /// Parameterless constructor for derived types; it leaves every steel field at 0 and the
        /// shape at its default.
        /// </summary>
        protected InventorySteelMaterial()
        {
        }

        /// <summary>
        /// The base constructor runs first with the same handle; SetFromExternal then assigns
        /// ActualWidth, ActualDepth, type, category and manufacturer, so its values replace any the
        /// base constructor set.
        /// </summary>
        public InventorySteelMaterial(SteelBeamHandle mat, Manufacturers manufacturers)
            : base((MaterialHandle)mat)
        {
            SetFromExternal(mat, manufacturers);
        }

        /// <summary>
        /// False for anything that is not steel or that fails the base comparison; after that,
        /// lengths must agree within Units.ToleranceDistance, the shape exactly, and the weight
        /// within Units.ToleranceDensity.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            var rhs = material as InventorySteelMaterial;
            if (rhs == null)
                return false;
            if (!base.IsSame(material))
                return false;

            return flangeDepth.IsEqual(rhs.FlangeDepth, Units.ToleranceDistance)
                && webThickness.IsEqual(rhs.WebThickness, Units.ToleranceDistance)
                && outsideDiameter.IsEqual(rhs.OutsideDiameter, Units.ToleranceDistance)
                && insideDiameter.IsEqual(rhs.InsideDiameter, Units.ToleranceDistance)
                && thickness.IsEqual(rhs.Thickness, Units.ToleranceDistance)
                && shape == rhs.Shape
                && productWeight.IsEqual(rhs.ProductWeight, Units.ToleranceDensity);
        }

        /// <summary>
        /// Base fields are always taken from src; the steel fields are copied only when src is
        /// steel too, and otherwise keep their current values.
        /// </summary>
        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventorySteelMaterial rhs = src as InventorySteelMaterial;
            if (rhs != null)
            {
                flangeDepth = rhs.flangeDepth;
                webThickness = rhs.webThickness;
                outsideDiameter = rhs.outsideDiameter;
                insideDiameter = rhs.insideDiameter;
                thickness = rhs.thickness;
                shape = rhs.shape;
                productWeight = rhs.ProductWeight;
            }
        }

        private void SetFromExternal(SteelBeamHandle steelMat, Manufacturers manufacturers)
        {
            // A null handle leaves the object as the base constructor left it.
            if (steelMat != null)
            {
                this.flangeDepth = this.unitConverter.DistanceFromSuite(steelMat.FlangeDepth);
                this.webThickness = this.unitConverter.DistanceFromSuite(steelMat.WebThickness);
                this.outsideDiameter = this.unitConverter.DistanceFromSuite(steelMat.OutsideDiameter);
                this.insideDiameter = this.unitConverter.DistanceFromSuite(steelMat.InsideDiameter);
                this.thickness = this.unitConverter.DistanceFromSuite(steelMat.SteelThickness);
                // A direct numeric cast, so the handle's shape values must line up with the
                // SteelMaterialShape values.
                this.shape = (SteelMaterialShape)steelMat.SteelShape;
                // MassPerLength is converted as a line load, not as a distance.
                this.productWeight = this.unitConverter.LineLoadFromSuiteMassPerLength(steelMat.MassPerLength);
                this.ActualWidth = this.unitConverter.DistanceFromSuite(steelMat.Width);
                this.ActualDepth = this.unitConverter.DistanceFromSuite(steelMat.Depth);

                this.MaterialType = MaterialType.SteelMaterial;
                this.MaterialCategory = MaterialCategory.SteelMaterial;
                // Matches the handle's manufacturer ID against the supplied manufacturers through
                // the inherited FindMatchingManufacturer.
                this.Manufacturer = FindMatchingManufacturer(manufacturers, steelMat.ManufacturerId);
            }
        }

        private InventorySteelMaterial(SerializationInfo info, StreamingContext context)
        {
            // On deserialization, SerializeHelper.DataIn fills the fields, and no handle is read.
            SerializeHelper.DataIn(this, info, context);
        }

    }

    /// <summary>
    /// The three shape families share no member, so at most one of these methods is true for any
    /// shape, and a shape outside all three lists gives false from each.
    /// </summary>
    public static class SteelMaterialShapeExtensions
    {
        /// <summary>
        /// Is it an U/S/W/HP/M shape?
        /// </summary>
        /// <param name="shape">the shape we're checking</param>
        /// <returns></returns>
        public static bool IsIShape(this SteelMaterialShape shape)
        {
            return shape == SteelMaterialShape.UBShape
                    || shape == SteelMaterialShape.UCShape
                    || shape == SteelMaterialShape.WShape
                    || shape == SteelMaterialShape.HPShape
                    || shape == SteelMaterialShape.MShape
                    || shape == SteelMaterialShape.SShape;
        }

        /// <summary>
        /// Is it an C/PFC/MC shape?
        /// </summary>
        /// <param name="shape">the shape we're checking</param>
        /// <returns></returns>
        public static bool IsCShape(this SteelMaterialShape shape)
        {
            return shape == SteelMaterialShape.CShape
                || shape == SteelMaterialShape.PFCShape
                || shape == SteelMaterialShape.MCShape;
        }

        /// <summary>
        /// Is it either PIPE/HSS or Round Shape?
        /// </summary>
        /// <param name="shape">the shape we're checking</param>
        /// <returns></returns>
        public static bool IsHollow(this SteelMaterialShape shape)
        {
            return shape == SteelMaterialShape.HSSShape
                || shape == SteelMaterialShape.PipeShape
                || shape == SteelMaterialShape.RoundShape;
        }
    } 
}
