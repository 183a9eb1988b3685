using System;

// What the switch tree's favourites (part 020's visibility switches and window manager) work
// out from switches: the program's switches of a kind of view, the chain of switches down to one
// the user picked, merging such chains into a favourite, and the bits a favourite turns on and off.
// Written from their callers; no part declares them.
namespace Daldaren.Shared
{
    public static class GlobalDrawingDataUtils
    {
        /// <summary>
        /// The program's visibility switches of the kind of view (none when it has none).
        /// </summary>
        public static RuntimeDrawingData[] GetSwitchRuntimeDrawingData(ViewType viewType)
        {
            return RuntimeDrawingDataManager.SwitchRuntimeDrawingData.Lookup(viewType);
        }
    }

    public static class VisibilityUtilities
    {
        /// <summary>
        /// Adds to the masks the bits of the switches given: each switch with switches under it
        /// is gone through, a switch without (a leaf) affects the bits of the program's switch of
        /// its name (with those under it), on when its state is on, off when it is off. Switches the
        /// program does not have add nothing.
        /// </summary>
        public static void AggregateSwitchInfoMasks(SwitchInfoCollection switches, RuntimeDrawingData[] rootSwitches, ref Mask maskAffected, ref Mask maskOn, ref Mask maskOff)
        {
            if (switches == null || rootSwitches == null)
                return;
            foreach (SwitchInfo info in switches)
            {
                RuntimeDrawingData data = Array.Find(rootSwitches, candidate => candidate.InvariantName == info.InvariantName);
                if (data == null)
                    continue;
                if (info.SubSwitches != null && info.SubSwitches.Count > 0)
                {
                    AggregateSwitchInfoMasks(info.SubSwitches, data.SubTypes, ref maskAffected, ref maskOn, ref maskOff);
                    continue;
                }
                Mask bits = WholeMask(data);
                if (info.State == SwitchInfo.ON)
                {
                    maskAffected = maskAffected | bits;
                    maskOn = maskOn | bits;
                }
                else if (info.State == SwitchInfo.OFF)
                {
                    maskAffected = maskAffected | bits;
                    maskOff = maskOff | bits;
                }
            }
        }

        // The switch's bits with those of the switches under it.
        private static Mask WholeMask(RuntimeDrawingData data)
        {
            Mask mask = data.Mask;
            foreach (RuntimeDrawingData subType in data.SubTypes ?? new RuntimeDrawingData[0])
                mask = mask | WholeMask(subType);
            return mask;
        }
    }

    public partial class SwitchInfoCollection
    {
        /// <summary>
        /// The chain of switches down to the switch of the path (the names of the switches from
        /// the top one down, joined by the separator; a switch is found by its display name, else
        /// its invariant name): a copy of the top switch holding only the next one on the path, and
        /// so on down to a copy of the switch itself with all under it. Null when no switch has the
        /// path.
        /// </summary>
        public SwitchInfo GetLeafGraph(string path, string separator)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            string[] names = path.Split(new[] { separator }, StringSplitOptions.None);
            return GetLeafGraph(names, 0);
        }

        private SwitchInfo GetLeafGraph(string[] names, int index)
        {
            SwitchInfo info = Find(candidate => candidate.DisplayName == names[index])
                ?? Find(candidate => candidate.InvariantName == names[index]);
            if (info == null)
                return null;
            SwitchInfo copy = new SwitchInfo(info.InvariantName, info.DisplayName, info.State) { Mask = info.Mask };
            if (index == names.Length - 1)
            {
                if (info.SubSwitches != null)
                    copy.SubSwitches = Copy(info.SubSwitches);
                return copy;
            }
            if (info.SubSwitches == null)
                return null;
            SwitchInfo next = info.SubSwitches.GetLeafGraph(names, index + 1);
            if (next == null)
                return null;
            copy.SubSwitches = new SwitchInfoCollection { ViewType = info.SubSwitches.ViewType };
            copy.SubSwitches.Add(next);
            return copy;
        }

        /// <summary>
        /// Takes a chain of switches (see GetLeafGraph) in: each switch on it joins the switch of
        /// its name here (added where there is none); the last one replaces the one here, with all
        /// under it.
        /// </summary>
        public void MergeSwitchGraph(SwitchInfo graph)
        {
            if (graph == null)
                return;
            int index = FindIndex(candidate => candidate.InvariantName == graph.InvariantName);
            if (index < 0)
            {
                Add(graph);
                return;
            }
            SwitchInfo existing = this[index];
            if (graph.SubSwitches == null || graph.SubSwitches.Count != 1 || existing.SubSwitches == null)
            {
                this[index] = graph;
                return;
            }
            existing.SubSwitches.MergeSwitchGraph(graph.SubSwitches[0]);
        }
    }
}
