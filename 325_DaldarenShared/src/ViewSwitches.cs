using System;
using System.Collections.Generic;

namespace Daldaren.Shared
{
    /// <summary>
    /// One visibility switch of a view: its name, its state (off, on, or indeterminate where only
    /// some of the switches under it are on: a check box's states, as part 020 reads them), the
    /// switches under it and the mask of the primitives it shows.
    /// </summary>
    [Serializable]
    public class SwitchInfo
    {
        public const int OFF = 0;
        public const int ON = 1;
        public const int INDET = 2;

        public SwitchInfo(string invariantName, string displayName, int state)
        {
            InvariantName = invariantName;
            DisplayName = displayName;
            State = state;
        }

        public string InvariantName { get; set; }

        public string DisplayName { get; set; }

        public int State { get; set; }

        public Mask Mask { get; set; }

        public SwitchInfoCollection SubSwitches { get; set; }
    }

    /// <summary>
    /// The visibility switches of one kind of view.
    /// </summary>
    [Serializable]
    public partial class SwitchInfoCollection : List<SwitchInfo>
    {
        public ViewType ViewType { get; set; }

        /// <summary>
        /// The masks of the switches that are on, and of the switches on under those not off.
        /// </summary>
        public Mask OverallMask
        {
            get
            {
                Mask mask = Mask.Zero;
                foreach (SwitchInfo info in this)
                {
                    if (info.State == SwitchInfo.OFF)
                        continue;
                    if (info.State == SwitchInfo.ON)
                        mask = mask | info.Mask;
                    if (info.SubSwitches != null)
                        mask = mask | info.SubSwitches.OverallMask;
                }
                return mask;
            }
        }
    }

    /// <summary>
    /// The entities a view hides one by one, whatever its switches show.
    /// </summary>
    [Serializable]
    public class EntityVisibilitySwitches
    {
        private readonly HashSet<Guid> _hidden = new HashSet<Guid>();

        public void SetVisibility(Guid entityID, bool visible)
        {
            if (visible)
                _hidden.Remove(entityID);
            else
                _hidden.Add(entityID);
        }

        public bool IsVisible(Guid entityID)
        {
            return !_hidden.Contains(entityID);
        }

        /// <summary>
        /// Whether the entity has a setting of its own here (it is hidden one by one).
        /// </summary>
        public bool Contains(Guid entityID)
        {
            return _hidden.Contains(entityID);
        }
    }
}
