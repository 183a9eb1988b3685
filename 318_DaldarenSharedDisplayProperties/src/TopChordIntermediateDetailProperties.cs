using System;
using Daldaren.Materials;
using IMaterial = LormeNix.MaterialManagement.BusinessInterfaces.IMaterial;
using LormeNix.ModeledTruss.Details;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The shared settings of a top chord bearing inside the truss: its place and size, the verticals
    /// on each side of the support, the gap and block, the additional top chord, whether the bottom chord
    /// runs through or is cut in the field. Lengths are in display units. Interned: change it through the
    /// New_… methods.
    /// </summary>
    [Serializable]
    public class TopChordIntermediateDetailProperties : InternedDetailProperties<TopChordIntermediateDetailProperties>
    {
        private float? location;
        private float? height;
        private float? width;
        private bool addAdditionalTopChord;
        private int additionalTopChordPly;
        private int verticalsLeftOfSupport;
        private int verticalsRightOfSupport;
        private float bearingGap;
        private bool continuousBottomChord;
        private bool cutInField;
        private bool includeBlock;
        private NonDesignMaterialSelection blockMaterialSelection;
        private bool specifyBlockMaterial;
        private bool disableAdditionalTopChord;
        private bool isNonModeled;

        protected override object[] Values => new object[] { location, height, width, addAdditionalTopChord, additionalTopChordPly, verticalsLeftOfSupport, verticalsRightOfSupport, bearingGap, continuousBottomChord, cutInField, includeBlock, blockMaterialSelection?.SelectedInventoryMaterial, specifyBlockMaterial, disableAdditionalTopChord, isNonModeled };

        public float? Location => location;

        public float? Height => height;

        public float? Width => width;

        public bool AddAdditionalTopChord => addAdditionalTopChord;

        public int AdditionalTopChordPly => additionalTopChordPly;

        public int VerticalsLeftOfSupport => verticalsLeftOfSupport;

        public int VerticalsRightOfSupport => verticalsRightOfSupport;

        public float BearingGap => bearingGap;

        public bool ContinuousBottomChord => continuousBottomChord;

        public bool CutInField => cutInField;

        public bool IncludeBlock => includeBlock;

        public bool SpecifyBlockMaterial => specifyBlockMaterial;

        /// <summary>The additional top chord may not be changed (a strut floor truss takes none).</summary>
        public bool DisableAdditionalTopChord => disableAdditionalTopChord;

        public IMaterial BlockMaterial => blockMaterialSelection == null ? null : Daldaren.SuiteHelpers.Materials.GetMaterial(blockMaterialSelection.SelectedInventoryMaterial);


        public override void InitializeDefaultValues()
        {
            additionalTopChordPly = 1;
            verticalsLeftOfSupport = 1;
            verticalsRightOfSupport = 1;
            continuousBottomChord = true;
        }

        public static TopChordIntermediateDetailProperties New()
        {
            var properties = new TopChordIntermediateDetailProperties();
            properties.InitializeDefaultValues();
            return Intern(properties);
        }

        /// <summary>The same settings (interned: the instance itself, or the defaults for none).</summary>
        public static TopChordIntermediateDetailProperties New(TopChordIntermediateDetailProperties src)
        {
            return src == null ? New() : Intern(src);
        }

        /// <summary>The framing's settings for a described detail (interned: the instance itself, or the defaults for none).</summary>
        public static TopChordIntermediateDetailProperties NewDescriptive(TopChordIntermediateDetailProperties src)
        {
            TopChordIntermediateDetailProperties copy = (src ?? New()).Copy();
            copy.isNonModeled = true;
            return Intern(copy);
        }

        /// <summary>Whether the detail only describes a support (NewDescriptive), and is not modeled in the truss.</summary>
        public bool IsNonModeled => isNonModeled;

        public static TopChordIntermediateDetailProperties New_Location(TopChordIntermediateDetailProperties src, float? value)
        {
            TopChordIntermediateDetailProperties copy = (src ?? New()).Copy();
            copy.location = value;
            return Intern(copy);
        }

        public static TopChordIntermediateDetailProperties New_Height(TopChordIntermediateDetailProperties src, float? value)
        {
            TopChordIntermediateDetailProperties copy = (src ?? New()).Copy();
            copy.height = value;
            return Intern(copy);
        }

        public static TopChordIntermediateDetailProperties New_Width(TopChordIntermediateDetailProperties src, float? value)
        {
            TopChordIntermediateDetailProperties copy = (src ?? New()).Copy();
            copy.width = value;
            return Intern(copy);
        }

        public static TopChordIntermediateDetailProperties New_AddAdditionalTopChord(TopChordIntermediateDetailProperties src, bool value)
        {
            TopChordIntermediateDetailProperties copy = (src ?? New()).Copy();
            copy.addAdditionalTopChord = value;
            return Intern(copy);
        }

        public static TopChordIntermediateDetailProperties New_DisableAdditionalTopChord(TopChordIntermediateDetailProperties src, bool value)
        {
            TopChordIntermediateDetailProperties copy = (src ?? New()).Copy();
            copy.disableAdditionalTopChord = value;
            return Intern(copy);
        }

        /// <summary>The design engine's detail data (lengths in suite units) as settings, the block in the given material (resolved by the caller from the truss).</summary>
        public static TopChordIntermediateDetailProperties New_FromTopChordIntermediateInterface(IDetailTrussTopChordIntermediateData data, NonDesignMaterialSelection blockMaterial)
        {
            var units = UnitsFactory.DefaultInstance;
            TopChordIntermediateDetailProperties copy = New().Copy();
            copy.addAdditionalTopChord = data.AddAdditionalTopChord;
            copy.additionalTopChordPly = data.AdditionalTopChordPly;
            copy.verticalsLeftOfSupport = data.VerticalsLeftOfSupport;
            copy.verticalsRightOfSupport = data.VerticalsRightOfSupport;
            copy.bearingGap = units.DistanceFromSuite(data.BearingGap);
            copy.continuousBottomChord = data.ContinuousBottomChord;
            copy.cutInField = data.CutInField;
            copy.includeBlock = data.IncludeBlock;
            copy.blockMaterialSelection = blockMaterial;
            copy.specifyBlockMaterial = data.SpecifyBlockMaterial;
            return Intern(copy);
        }

    }
}
