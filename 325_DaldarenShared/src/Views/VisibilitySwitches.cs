// The visibility switches of the program's views as their drawing reads them (parts 020, 186 and
// 332's macro step that changes visibility); written from their callers, no part declares them.
namespace Daldaren.Shared
{
    public partial struct Mask
    {
        /// <summary>
        /// The switches the mask does not have.
        /// </summary>
        public static Mask operator ~(Mask a)
        {
            return Combine(a, a, (x, y) => ~x);
        }
    }

    public partial class RuntimeDrawingData
    {
        /// <summary>
        /// The state of the visibility switch this entry is (SwitchInfo.OFF, ON or INDET).
        /// </summary>
        public int CheckedStatus { get; set; } = SwitchInfo.ON;

        /// <summary>
        /// The switches under this one.
        /// </summary>
        public RuntimeDrawingData[] SubTypes { get; set; } = new RuntimeDrawingData[0];

        /// <summary>
        /// Takes out of the mask the primitives the switch hides: all of its own when it is off,
        /// else those that the switches under it hide.
        /// </summary>
        public void FilterDrawingMask(ref Mask mask)
        {
            if (CheckedStatus == SwitchInfo.OFF)
            {
                mask = mask & ~Mask;
                return;
            }

            foreach (RuntimeDrawingData subType in SubTypes ?? new RuntimeDrawingData[0])
                subType.FilterDrawingMask(ref mask);
        }
    }

    /// <summary>
    /// The visibility switches of each kind of view: those of the lines the entity kinds registered.
    /// </summary>
    public class VisibilitySwitchesCollection
    {
        /// <summary>
        /// The switches of the kind of view (none when no registered line shows in it).
        /// </summary>
        public RuntimeDrawingData[] Lookup(ViewType viewType)
        {
            return Daldaren.ServiceInterfaces.Types.SwitchRuntimeDrawingData(viewType);
        }
    }

    public static partial class RuntimeDrawingDataManager
    {
        /// <summary>
        /// The visibility switches of the program's views.
        /// </summary>
        public static VisibilitySwitchesCollection SwitchRuntimeDrawingData { get; } = new VisibilitySwitchesCollection();
    }

    public partial class SwitchInfoCollection
    {
        /// <summary>
        /// Gives each switch entry the state of the switch of its name, and the entries under it
        /// the states of the switches under that one; entries with no switch keep theirs.
        /// </summary>
        public void UpdateRuntimeDrawingData(RuntimeDrawingData[] runtimeDrawingData)
        {
            foreach (RuntimeDrawingData data in runtimeDrawingData)
            {
                SwitchInfo info = Find(candidate => candidate.InvariantName == data.InvariantName);
                if (info == null)
                    continue;
                data.CheckedStatus = info.State;
                if (info.SubSwitches != null && data.SubTypes != null)
                    info.SubSwitches.UpdateRuntimeDrawingData(data.SubTypes);
            }
        }
    }
}

namespace Daldaren.Interfaces
{
    using Daldaren.Shared;

    public partial interface IViewRouter
    {
        /// <summary>
        /// The view's own copy of the switches of the kind of view, with the states the view shows.
        /// </summary>
        RuntimeDrawingData[] GetLookupData(VisibilitySwitchesCollection switches, ViewType viewType);
    }
}
