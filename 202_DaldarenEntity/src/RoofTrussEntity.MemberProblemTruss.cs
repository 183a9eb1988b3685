using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The drawing members of the truss contract that part 004's outlooker truss implements too
    /// (written from the truss's own state: its line mask, its load and its plan line).
    /// </summary>
    public partial class RoofTrussEntity
    {
        /// <summary>
        /// A roof truss is costed and reported as a roof truss.
        /// </summary>
        public override Daldaren.SuiteHelpers.Costing.MaterialProductType ProductType
        {
            get { return Daldaren.SuiteHelpers.Costing.MaterialProductType.RoofTruss; }
        }

        /// <summary>
        /// The truss's lines are coloured and switched by its own line.
        /// </summary>
        bool IExposesMemberProblemTruss.GetColorMask(ViewType viewType, out Mask colorMask)
        {
            colorMask = Types.MaskDetail(FamilyType.Truss, TrussLineID.TLineA);
            return true;
        }

        bool IExposesMemberProblemTruss.GetSwitchMask(ViewType viewType, out Mask switchMask)
        {
            switchMask = Types.MaskDetail(FamilyType.Truss, TrussLineID.TLineA);
            return true;
        }

        /// <summary>
        /// A passive truss carries no load, so it has no supports to draw.
        /// </summary>
        bool IExposesMemberProblemTruss.ShouldElevationSupportsBeDrawn
        {
            get { return !Passive; }
        }

        /// <summary>
        /// How far the truss's line lies from that of the master truss (0 for another kind of master).
        /// </summary>
        float IExposesMemberProblemTruss.LabelingVariantOffset(IExposesMemberProblemTruss masterTruss)
        {
            ITruss master = masterTruss as ITruss;
            if (master == null || master.tLineA == null || tLineA == null)
                return 0f;
            return new LineEq(master.tLineA).Distance(tLineA.StartPoint);
        }

        bool IExposesMemberProblemTruss.IsStackedRafter => IsStackedRafter;

        bool IExposesMemberProblemTruss.IsValley => IsValley();

        /// <summary>
        /// The roof truss keeps no jack kind of its own: none (0), as the other trusses give.
        /// </summary>
        int IExposesMemberProblemTruss.JackType => 0;

        int IExposesMemberProblemTruss.TrussType => (int)Type;

        int IExposesMemberProblemTruss.LeftHeelType => (int)LeftHeelType;

        int IExposesMemberProblemTruss.RightHeelType => (int)RightHeelType;

        float IExposesMemberProblemTruss.LeftHeelHeight => LeftHeelHeight();

        float IExposesMemberProblemTruss.RightHeelHeight => RightHeelHeight();

        float IExposesMemberProblemTruss.TrussWidth => TcMaterialsWidth;
    }
}
