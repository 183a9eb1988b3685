using System;
using System.Collections.Generic;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a floor truss's block bearing end detail (part 006): the truss sits on the
    /// bottom flange of its support with blocks stacked between, the chords held back by a gap and
    /// extended over the support. Lengths in internal units. Interned: change it through the New_…
    /// methods.
    /// </summary>
    [Serializable]
    public class BlockBearingEndDetailProperties : InternedDetailProperties<BlockBearingEndDetailProperties>
    {
        private float chordEndGap;
        private int endVerticals;
        private int numberOfBlocks;
        private float blockHeight;
        private float depthAtTopOfBlock;
        private float blockLength;
        private float chordHoldBack;
        private float topChordExtension;
        private bool isBottomChordExtensionNeeded;
        private float bottomChordExtension;
        private bool hasAlternateDetail;
        private List<DetailIdentifier> availableDetailsList;
        private string detailName;

        protected override object[] Values => new object[] { chordEndGap, endVerticals, numberOfBlocks, blockHeight, depthAtTopOfBlock, blockLength, chordHoldBack, topChordExtension, isBottomChordExtensionNeeded, bottomChordExtension, hasAlternateDetail, availableDetailsList, detailName };

        /// <summary>The gap between the chords' ends and the support.</summary>
        public float ChordEndGap => chordEndGap;

        public int EndVerticals => endVerticals;

        public int NumberOfBlocks => numberOfBlocks;

        /// <summary>The height of the block stack, from the truss's bottom to the support's flange.</summary>
        public float BlockHeight => blockHeight;

        /// <summary>The truss's depth left above the blocks.</summary>
        public float DepthAtTopOfBlock => depthAtTopOfBlock;

        public float BlockLength => blockLength;

        /// <summary>How far the chords stop short of the support's face.</summary>
        public float ChordHoldBack => chordHoldBack;

        public float TopChordExtension => topChordExtension;

        public bool IsBottomChordExtensionNeeded => isBottomChordExtensionNeeded;

        public float BottomChordExtension => bottomChordExtension;

        /// <summary>Whether another detail may be picked in place of this one.</summary>
        public bool HasAlternateDetail => hasAlternateDetail;

        /// <summary>The details that may be picked in place of this one.</summary>
        public List<DetailIdentifier> AvailableDetailsList => availableDetailsList;

        /// <summary>The name of the detail picked.</summary>
        public string DetailName => detailName;

        public override void InitializeDefaultValues()
        {
            endVerticals = 1;
            numberOfBlocks = 1;
            availableDetailsList = new List<DetailIdentifier>();
        }

        public static BlockBearingEndDetailProperties New()
        {
            var properties = new BlockBearingEndDetailProperties();
            properties.InitializeDefaultValues();
            return Intern(properties);
        }

        /// <summary>The same settings (interned: the instance itself, or the defaults for none).</summary>
        public static BlockBearingEndDetailProperties New(BlockBearingEndDetailProperties src)
        {
            return src == null ? New() : Intern(src);
        }

        public static BlockBearingEndDetailProperties New_BlockBearingEndDetailProperties(float chordEndGap, int endVerticals, int numberOfBlocks,
            float blockHeight, float depthAtTopOfBlock, float blockLength, float chordHoldBack, float topChordExtension,
            bool isBottomChordExtensionNeeded, float bottomChordExtension, bool hasAlternateDetail, List<DetailIdentifier> availableDetailsList, string detailName)
        {
            BlockBearingEndDetailProperties copy = New().Copy();
            copy.chordEndGap = chordEndGap;
            copy.endVerticals = endVerticals;
            copy.numberOfBlocks = numberOfBlocks;
            copy.blockHeight = blockHeight;
            copy.depthAtTopOfBlock = depthAtTopOfBlock;
            copy.blockLength = blockLength;
            copy.chordHoldBack = chordHoldBack;
            copy.topChordExtension = topChordExtension;
            copy.isBottomChordExtensionNeeded = isBottomChordExtensionNeeded;
            copy.bottomChordExtension = bottomChordExtension;
            copy.hasAlternateDetail = hasAlternateDetail;
            copy.availableDetailsList = availableDetailsList ?? new List<DetailIdentifier>();
            copy.detailName = detailName;
            return Intern(copy);
        }
    }
}
