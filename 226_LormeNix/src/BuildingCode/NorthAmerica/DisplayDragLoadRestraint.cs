/*
 * Presents one drag load restraint span as editable property-grid rows: two distances, a
 * measure-from side and a chord location, grouped under a numbered category. Distance and side
 * edits go straight into the Dist object passed in, while the chord location is mirrored with the
 * IsRestraintAppliedToTC flag of the parent settings' drag load condition at loadCaseIndex.
 * Reading that row pulls the flag from the condition and writing pushes it back, so restraints
 * built with the same loadCaseIndex show one common chord choice.
 */
namespace LormeNix.BuildingCode.NorthAmerica
{
    using System.ComponentModel;

    using LormeNix.Defaults;

    using DisplayPropertiesTypeBase = LormeNix.DisplayProperties.DisplayPropertiesTypeBase;

    internal class DisplayDragLoadRestraint : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        /// <summary>
        /// Edited in place by the distance and measure-from setters; never replaced after
        /// construction.
        /// </summary>
        internal readonly Dist dist;
        /// <summary>
        /// Zero-based position; the category label shows index + 1.
        /// </summary>
        internal int index;
        internal bool isTopChordRestraint;

        private readonly DisplayDragLoadSettings parent;
        /// <summary>
        /// Index into the parent's DragLoadConditionArray used by the chord-location sync; the
        /// chord row needs it to name an existing element, which the default -1 does not.
        /// </summary>
        private int loadCaseIndex = -1;

        //-----------------------------------------------------------------------//
        //                            C'STORS & D'STORS
        //-----------------------------------------------------------------------//
        public DisplayDragLoadRestraint()
        {
            // Leaves dist and parent unset, so only the category and name properties are usable on
            // an instance built this way.
            this.index = -1;
        }

        /// <summary>
        /// lCIndex picks the drag load condition whose chord flag this restraint follows;
        /// isTopChordRestraint is only a starting value, since the chord row re-reads the
        /// condition's flag before display.
        /// </summary>
        public DisplayDragLoadRestraint(Dist dist, int index, DisplayDragLoadSettings parent, int lCIndex = -1, bool isTopChordRestraint = false)
        {
            this.parent = parent;
            this.index = index;
            this.dist = dist;
            this.loadCaseIndex = lCIndex;
            this.isTopChordRestraint = isTopChordRestraint;
        }

        //-----------------------------------------------------------------------//
        //                              METHODS
        //-----------------------------------------------------------------------//
        public void UpdateIndex(int newIndex)
        {
            // Changing the index renames the category, e.g. moving index from 2 to 1 relabels the
            // group and display name from 3 to 2.
            this.index = newIndex;
        }

        /// <summary>
        /// Pushes this restraint's chord choice into the shared condition; the chord setter calls
        /// it right after updating the local flag.
        /// </summary>
        private void UpdateParentLoadConditionRestraintLocation()
        {
            DragLoadCondition dragLoadCondition = this.parent.DragLoadConditionArray[this.loadCaseIndex];
            if (dragLoadCondition.IsRestraintAppliedToTC != this.isTopChordRestraint)
            {
                dragLoadCondition.IsRestraintAppliedToTC = this.isTopChordRestraint;
            }
        }

        /// <summary>
        /// Opposite direction: the condition's flag overwrites the local one, so a change made
        /// through another restraint sharing the condition shows here on the next read.
        /// </summary>
        private void VerifyThisRestraintLocation()
        {
            DragLoadCondition dragLoadCondition = this.parent.DragLoadConditionArray[this.loadCaseIndex];
            if (this.isTopChordRestraint != dragLoadCondition.IsRestraintAppliedToTC)
            {
                this.isTopChordRestraint = dragLoadCondition.IsRestraintAppliedToTC;
            }
        }

        //-----------------------------------------------------------------------//
        //                              PROPERTIES
        //-----------------------------------------------------------------------//
        [Browsable(false)]
        public string LoadRestraintCategoryString
        {
            get 
            {
                // Fills the resource format with the one-based number, so index 0 gives category
                // number 1.
                return string.Format(LormeNix.BuildingCode.NorthAmerica.Resources.DisplayNameStrings.Text(
                    LormeNix.BuildingCode.NorthAmerica.Resources.DisplayNameStrings.DisplayNameStringID.DragLoadRestraint_LoadRestraintCategory), 
                    (this.index + 1)); 
            }
        }

        [LormeNix.DisplayProperties.DynamicCategory("LoadRestraintCategoryString")]
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.BuildingCode.NorthAmerica.Resources.DisplayNameStrings.DisplayNameStringID.DragLoadRestraint_DragLoadDist1)]
        [LormeNix.DisplayProperties.SortHint(1)]
        public LormeNix.DisplayProperties.UnitDisplayTypes.Distance DragLoadDist1
        {
            get
            {
                // Dist1 is paired with 0 and the current Dist2, tying the first distance to the
                // second; both are narrowed to float for the display type.
                return new LormeNix.DisplayProperties.UnitDisplayTypes.Distance((float)this.dist.Dist1, 0f, (float)this.dist.Dist2);
            }
            set
            {
                this.dist.Dist1 = value.Value;
            }
        }

        [LormeNix.DisplayProperties.DynamicCategory("LoadRestraintCategoryString")]
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.BuildingCode.NorthAmerica.Resources.DisplayNameStrings.DisplayNameStringID.DragLoadRestraint_DragLoadDist2)]
        [LormeNix.DisplayProperties.SortHint(2)]
        public LormeNix.DisplayProperties.UnitDisplayTypes.Distance DragLoadDist2
        {
            get
            {
                // Dist2 is paired with the current Dist1 and the parent's GetMinSpan, which
                // returns UpperEndDragLoadDist.
                return new LormeNix.DisplayProperties.UnitDisplayTypes.Distance((float)this.dist.Dist2, (float)this.dist.Dist1, this.parent.GetMinSpan);
            }
            set
            {
                this.dist.Dist2 = value.Value;
            }
        }

        [LormeNix.DisplayProperties.DynamicCategory("LoadRestraintCategoryString")]
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.BuildingCode.NorthAmerica.Resources.DisplayNameStrings.DisplayNameStringID.DragLoadRestraint_DragLoadMeasureFrom)]
        [LormeNix.DisplayProperties.SortHint(3)]
        public LormeNix.DisplayProperties.EnumPicker DragLoadMeasureFrom
        {
            get
            {
                // FromLeft true maps to enum value 0, false to 1.
                return new LormeNix.DisplayProperties.EnumPicker((MeasureFromEnum)(this.dist.FromLeft ? 0 : 1));
            }
            set
            {
                // Only a Left choice sets FromLeft; any other value clears it.
                this.dist.FromLeft = ((MeasureFromEnum)value.CurrentData == MeasureFromEnum.Left);
            }
        }

        [LormeNix.DisplayProperties.DynamicCategory("LoadRestraintCategoryString")]
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.BuildingCode.NorthAmerica.Resources.DisplayNameStrings.DisplayNameStringID.DragLoadRestraint_DragLoadRestraintChordLocation)]
        [LormeNix.DisplayProperties.SortHint(4)]
        public LormeNix.DisplayProperties.EnumPicker DragLoadChordLocation
        {
            get
            {
                // Sync first so the row reflects the shared condition rather than a stale local
                // flag.
                this.VerifyThisRestraintLocation();
                return new LormeNix.DisplayProperties.EnumPicker((ChordLocEnum)(this.isTopChordRestraint ? 0 : 1));
            }
            set
            {
                // Only Top sets the flag; any other choice means not top chord.
                this.isTopChordRestraint = ((ChordLocEnum)value.CurrentData == ChordLocEnum.Top);

                // Must follow the assignment above, or the condition would keep the old flag and
                // the next read would revert the row.
                this.UpdateParentLoadConditionRestraintLocation();
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return this.LoadRestraintCategoryString;
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return this.LoadRestraintCategoryString;
            }
        }
    }
}
