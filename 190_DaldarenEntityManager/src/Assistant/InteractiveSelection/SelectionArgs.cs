/*
 * Carries everything a selection request needs: style flags, allowed and excluded types, a mask
 * filter, the completion handler, optional level and custom filters, and highlight settings. All
 * constructors chain into the five-argument one, filling in defaults: no exclusions, IEntity as
 * the only valid type, or a mask with every bit set. The boolean properties each test one modifier
 * bit of Mode.
 */
using System;
using LormeNix.Settings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;


namespace Daldaren.EntityManager.Assistant.InteractiveSelection
{
    public class SelectionArgs
    {
        public Type[] ValidTypes;
        public Type[] TypesToExclude;
        public SelectionStyle Mode;
        public Mask DesiredFilter;
        public SelectionComplete Handler;
        LevelSelectionFilter levelFilter = default;
        SelectionFilterCustomDelegate filterCustom = null;

        public HighlightAfterSelection HighlightAfterSelection;

        /// <summary>
        /// Defaults to the primary highlight style unless a caller sets another one.
        /// </summary>
        public HighlightID HighlightType = HighlightID.HighlightPrimary;

        public SelectionArgs(SelectionStyle mode, SelectionComplete handler, Type[] validTypesForSelection, Mask filterID) :
            this(mode, handler, validTypesForSelection, filterID, null)
        {
        }

        public SelectionArgs(SelectionStyle mode, SelectionComplete handler, Type[] validTypesForSelection, Mask filterID, Type[] exclusions)
        {
            this.Mode = mode;
            this.DesiredFilter = filterID;
            this.ValidTypes = validTypesForSelection;
            this.TypesToExclude = exclusions;
            this.Handler = handler;
        }

        /// <summary>
        /// Accepts any IEntity, so the mask is the only thing that narrows the selection.
        /// </summary>
        public SelectionArgs(SelectionStyle mode, SelectionComplete handler, Mask filter) :
            this(mode, handler, new Type[] { typeof(IEntity) }, filter)
        {
        }

        /// <summary>
        /// Casting -1 sets every bit of the mask. A params call with no types passes an empty
        /// array, not null.
        /// </summary>
        public SelectionArgs(SelectionStyle mode, SelectionComplete handler, params Type[] validTypesForSelection) :
            this(mode, handler, validTypesForSelection, (Mask)(-1))
        {
        }
        public LevelSelectionFilter LevelFilter
        {
            get { return levelFilter; }
            set { levelFilter = value; }
        }

        public SelectionFilterCustomDelegate FilterCustom
        {
            get { return filterCustom; }
            set { filterCustom = value; }
        }

        public bool ClosestOnly
        {
            // True only when the whole modifier bit pattern is present in Mode, so any other style
            // bits in Mode do not affect the result.
            get { return ((Mode & SelectionStyle.Mod_ClosestOnly) == SelectionStyle.Mod_ClosestOnly); }
        }

        public bool Snapping
        {
            get { return ((Mode & SelectionStyle.Mod_SnappingDuringSelection) == SelectionStyle.Mod_SnappingDuringSelection); }
        }

        public bool AutoSnapping
        {
            get { return ((Mode & SelectionStyle.Mod_AutoSnap) == SelectionStyle.Mod_AutoSnap); }
        }

        public bool InclusiveRectangleSelection
        {
            get { return ((Mode & SelectionStyle.Mod_InclusiveRectangleSelect) == SelectionStyle.Mod_InclusiveRectangleSelect); }
        }

        public bool ProcessUserInfoSelectedEntityIDs
        {
            get { return ((Mode & SelectionStyle.Mod_MouseButtonAddsUserInfoSelectedEntityIDs) == SelectionStyle.Mod_MouseButtonAddsUserInfoSelectedEntityIDs); }
        }
    }
}
