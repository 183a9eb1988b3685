/*
 * Presents a steel beam or section as a read-only handle whose values are copied once from the
 * provider's typed model. Besides the stored dimensions, it derives IsCircularSteel from the shape
 * and outside diameter. It derives InsideDiameter from those values plus the steel thickness.
 * MaterialType reports Steel, and MassPerLength serves the mass-per-unit-length interface.
 * CreateConsiderMaterial returns a private item that adds the beam's width, depth and grade.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;
using SteelBeam = LormeNix.Materials.Model.SteelBeam;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class SteelBeamHandle : TypedMaterialHandle<SteelBeam>, ISteel ,IHasMassPerUnitLength
    {

        private readonly Guid _manufacturerId;
        private readonly float _crossSectionArea;
        private readonly float _depth;
        private readonly float _flangeDepth;
        private readonly string _grade;
        private readonly float _massPerLength;
        private readonly float _outsideDiameter;
        private readonly string _series;
        private readonly SteelShapeType _steelShape;
        private readonly float _steelThickness;
        private readonly float _webThickness;
        private readonly float _width;

        internal SteelBeamHandle(Model.ITypedMaterialProvider<SteelBeam> materialProvider) : base(materialProvider)
        {
            SteelBeam steelBeam = materialProvider.TypedMaterial;

            _manufacturerId = steelBeam.ManufacturerId;
            _crossSectionArea = steelBeam.CrossSectionArea;
            _depth = steelBeam.Depth;
            _flangeDepth = steelBeam.FlangeDepth;
            _grade = steelBeam.Grade;
            _massPerLength = steelBeam.MassPerLength;
            _outsideDiameter = steelBeam.OutsideDiameter;
            _series = steelBeam.Series;
            _steelShape = steelBeam.SteelShape;
            _steelThickness = steelBeam.SteelThickness;
            _webThickness = steelBeam.WebThickness;
            _width = steelBeam.Width;
        }

        public override MaterialType MaterialType
        {
            get => MaterialType.Steel;
        }

        public Guid ManufacturerId => _manufacturerId;

        public float CrossSectionArea => _crossSectionArea;

        public float Depth => _depth;

        public float FlangeDepth => _flangeDepth;

        public string Grade => _grade;

        public float InsideDiameter
        {
            get
            {
                // Non-circular shapes give 0 rather than a computed value. For a circular shape
                // with outside diameter 100 and steel thickness 5, the result is 100 − 2 × 5 = 90.
                // Nothing clamps the result, so a thickness above half the diameter yields a
                // negative number.
                if (!IsCircularSteel)
                    return 0;

                return OutsideDiameter - 2 * SteelThickness;
            }
        }

        /// <summary>
        /// CHSShape and SHSShape always count as circular. RHSShape counts only when an outside
        /// diameter above zero is stored, so an RHSShape with diameter 0 makes InsideDiameter
        /// return 0.
        /// </summary>
        public bool IsCircularSteel => SteelShape == SteelShapeType.CHSShape || SteelShape == SteelShapeType.SHSShape ||
                                       (SteelShape == SteelShapeType.RHSShape && OutsideDiameter > 0);

        public float MassPerLength => _massPerLength;

        public float OutsideDiameter => _outsideDiameter;

        public string Series => _series;

        public SteelShapeType SteelShape => _steelShape;

        public float SteelThickness => _steelThickness;

        public float WebThickness => _webThickness;

        public float Width => _width;

        float IHasMassPerUnitLength.MassPerUnitLength => MassPerLength;

        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
            => new ConsiderMaterialItem(considerListId, this);

        /// <summary>
        /// Supplies width, depth and grade to the consider list from Material. The float values are
        /// widened to float?, so they are never null here.
        /// </summary>
        private class ConsiderMaterialItem : ConsiderMaterialHandle<SteelBeamHandle>
        {
            public ConsiderMaterialItem(Guid considerListId, SteelBeamHandle materialHandle) : base(considerListId, materialHandle)
            {
            }

            public override float? ActualWidth => Material.Width;

            public override float? ActualDepth => Material.Depth;

            public override string Grade => Material.Grade;
        }
    }
}
