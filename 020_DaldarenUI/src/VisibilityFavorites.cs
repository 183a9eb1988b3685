using System;
using System.Collections.Generic;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;

// The user's visibility switch settings kept in the UI settings: the favourites (named sets of
// switches turned on or off together) and the switch tree's per-view state of its categories
// (expanded, sort order) (written from the visibility switches' and window manager's calls; no
// part declares them).
namespace Daldaren.UI
{
    /// <summary>
    /// A named set of switches of a kind of view, turned on and off together from the switch
    /// tree's favourite buttons. Its masks are worked out from its switches when first used.
    /// </summary>
    [Serializable]
    public class VisibilityFavorite
    {
        public VisibilityFavorite()
            : this((ViewType)0, string.Empty)
        {
        }

        public VisibilityFavorite(ViewType viewType, string name)
        {
            ViewType = viewType;
            Name = name;
            FavoriteSwitches = new SwitchInfoCollection();
            FavoriteSwitches.ViewType = viewType;
            ResetMasks();
        }

        public string Name { get; set; }

        public ViewType ViewType { get; set; }

        /// <summary>
        /// The switches of the favourite, with their states.
        /// </summary>
        public SwitchInfoCollection FavoriteSwitches { get; set; }

        /// <summary>
        /// True while the favourite's button is down.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsActive { get; set; }

        /// <summary>
        /// The bits the favourite sets (zero until worked out).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Mask MaskAffected { get; set; }

        /// <summary>
        /// The bits the favourite turns on.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Mask MaskStateOn { get; set; }

        /// <summary>
        /// The bits the favourite turns off.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Mask MaskStateOff { get; set; }

        /// <summary>
        /// The view's mask before the favourite was turned on.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Mask MaskRestore { get; set; }

        /// <summary>
        /// Forgets the worked-out masks (after the switches change).
        /// </summary>
        public void ResetMasks()
        {
            MaskAffected = Mask.Zero;
            MaskStateOn = Mask.Zero;
            MaskStateOff = Mask.Zero;
            MaskRestore = Mask.Zero;
        }

        /// <summary>
        /// Turns the favourite's switches on and off in the mask.
        /// </summary>
        public void ApplyMaskFavorite(ref Mask mask)
        {
            mask = (mask | MaskStateOn) & ~MaskStateOff;
        }

        /// <summary>
        /// Gives the favourite's bits back the states they had when it was turned on.
        /// </summary>
        public void RestoreMaskFavorite(ref Mask mask)
        {
            mask = (mask & ~MaskAffected) | (MaskRestore & MaskAffected);
        }

        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }

    /// <summary>
    /// The switch tree's state of one category: open or closed, and its place in the sort order
    /// (0: the default order).
    /// </summary>
    [Serializable]
    public class VisibilitySwitchNodeState
    {
        public VisibilitySwitchNodeState()
        {
        }

        public VisibilitySwitchNodeState(SwitchCategory category)
        {
            Category = category;
        }

        public SwitchCategory Category { get; set; }

        public bool IsExpanded { get; set; }

        public int SortOrder { get; set; }
    }

    /// <summary>
    /// The switch tree's category states for a kind of view.
    /// </summary>
    [Serializable]
    public class VisibilitySwitchUserState
    {
        public VisibilitySwitchUserState()
        {
        }

        public VisibilitySwitchUserState(ViewType viewType)
        {
            ViewType = viewType;
        }

        public ViewType ViewType { get; set; }

        public List<VisibilitySwitchNodeState> NodeStates { get; set; } = new List<VisibilitySwitchNodeState>();

        /// <summary>
        /// The state of the category, or null when none is kept.
        /// </summary>
        public VisibilitySwitchNodeState Find(SwitchCategory category)
        {
            return NodeStates.Find(n => n.Category == category);
        }

        /// <summary>
        /// Keeps the state (in place of one kept for its category).
        /// </summary>
        public void Add(VisibilitySwitchNodeState state)
        {
            if (state == null)
                return;
            NodeStates.RemoveAll(n => n.Category == state.Category);
            NodeStates.Add(state);
        }
    }
}
