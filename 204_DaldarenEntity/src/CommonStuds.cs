using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wall's common studs: the studs laid at the stud spacing between the wall's other
    /// components, and the cripples under and over its openings. Its layout (spacing, layout and
    /// direction, tall stud material) is the wall's common stud settings unless the component was
    /// given its own. The first and last genuine common studs are the outermost common studs it
    /// holds; a wall aligns its studs to another wall's through them.
    /// </summary>
    [Serializable]
    public partial class CommonStuds : WoodWallComponentEntity
    {
        private CommonStudProperties properties;

        private bool restudAfterWallBreak = true;

        private readonly CommonStudLocation genuineStud = new CommonStudLocation();

        private readonly CommonStudLocation lastGenuineStud = new CommonStudLocation();

        public CommonStuds()
            : base()
        {
        }

        protected CommonStuds(CommonStuds studsToCopy)
            : base(studsToCopy)
        {
            properties = studsToCopy.properties;
            restudAfterWallBreak = studsToCopy.restudAfterWallBreak;
            genuineStud.Position = studsToCopy.genuineStud.Position;
            lastGenuineStud.Position = studsToCopy.lastGenuineStud.Position;
        }

        private CommonStuds(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override string EntityName
        {
            get { return "Common Studs"; }
        }

        public override string EntityTypeName
        {
            get { return "Common Studs"; }
        }

        public override WoodWallComponent ComponentTypeName
        {
            get { return WoodWallComponent.CommonStuds; }
        }

        /// <summary>Laid after the openings, subassemblies and beam pockets, whose cripple material
        /// it takes in (the pitch break regions leave out the cripple material of components up
        /// to 675).</summary>
        public override int SortValue
        {
            get { return 650; }
        }

        public override bool CanBeBroken
        {
            get { return true; }
        }

        public override bool CanBeAutoBroken
        {
            get { return true; }
        }

        /// <summary>The component's own common stud settings where it was given them, else its wall's.</summary>
        public CommonStudProperties Properties
        {
            get { return properties ?? (ParentWall as WoodWall)?.Properties.CommonStudProps ?? new CommonStudProperties(); }
            set { properties = value; }
        }

        public float StudSpacing
        {
            get { return Properties.StudSpacing; }
        }

        public CommonStudProperties.StudLayout Layout
        {
            get { return Properties.Layout; }
        }

        public CommonStudProperties.StudLayoutDirection LayoutDirection
        {
            get { return Properties.LayoutDirection; }
        }

        /// <summary>Whether the studs are laid again on each side of a break in the wall.</summary>
        public bool RestudAfterWallBreak
        {
            get { return restudAfterWallBreak; }
            set { restudAfterWallBreak = value; }
        }

        /// <summary>The first (lowest x) genuine common stud, as its members now stand.</summary>
        public CommonStudLocation GenuineStud
        {
            get
            {
                UpdateGenuineStuds();
                return genuineStud;
            }
        }

        /// <summary>The last (highest x) genuine common stud, as its members now stand.</summary>
        public CommonStudLocation LastGenuineStud
        {
            get
            {
                UpdateGenuineStuds();
                return lastGenuineStud;
            }
        }

        /// <summary>Whether one of the component's common studs is centred at the location along the wall.</summary>
        public bool IsCommonStudLocation(float location)
        {
            return CommonStudCenters().Any(center => Math.Abs(center - location) <= Units.ToleranceDistance);
        }

        /// <summary>The material the component's cripples take: each cripple's extent.</summary>
        public Region2DCollection CrippleMaterialRegions
        {
            get
            {
                Region2DCollection regions = new Region2DCollection();
                foreach (CommonWallMember member in Entities.OfType<CommonWallMember>().Where(member => IsCripple(member.Type)))
                {
                    PolygonN poly = member.Poly;
                    regions.__AddFast(new Region2D(poly.Left(), poly.Bottom(), poly.Top(), poly.Right(), poly.Bottom(), poly.Top()));
                }
                return regions;
            }
        }

        private static bool IsCripple(MemberType type)
        {
            return type == MemberType.TopCripple || type == MemberType.BottomCripple || type == MemberType.FillerCripple
                || type == MemberType.BlockCripple || type == MemberType.BlkgCripple;
        }

        private IEnumerable<float> CommonStudCenters()
        {
            return Entities.OfType<IWallMember>()
                .Where(member => member.Type == MemberType.CommonStud || member.Type == MemberType.CommonSharedStud
                    || member.Type == MemberType.AutomaticCommonStud)
                .Select(member => 0.5f * (member.SmallestX + member.GreatestX));
        }

        // The genuine studs follow the members; with no common stud they keep where they were.
        private void UpdateGenuineStuds()
        {
            List<float> centers = CommonStudCenters().ToList();
            if (centers.Count == 0)
                return;
            genuineStud.Position = centers.Min();
            lastGenuineStud.Position = centers.Max();
        }

        /// <summary>A replaced member material leaves the common studs as laid: they are laid again
        /// from the wall's stud material.</summary>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
        }

        protected override Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
        {
            return DrawingMaskCache.CommonStuds(loadBearing, fieldFramed);
        }

        public override IEntity CreateCopy()
        {
            return new CommonStuds(this);
        }

        public override IModify Copy()
        {
            return new CommonStuds(this);
        }
    }
}
