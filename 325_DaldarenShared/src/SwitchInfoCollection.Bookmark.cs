// The visibility switches a view bookmark keeps: taken from a view's switches and copied with the
// bookmark (written from part 020's projection and section cut views).
namespace Daldaren.Shared
{
    public partial class SwitchInfoCollection
    {
        /// <summary>
        /// The switches' names and states, with those under each switch.
        /// </summary>
        public static SwitchInfoCollection FromRuntimeDrawingData(RuntimeDrawingData[] runtimeDrawingData)
        {
            SwitchInfoCollection collection = new SwitchInfoCollection();
            if (runtimeDrawingData == null)
                return collection;
            foreach (RuntimeDrawingData data in runtimeDrawingData)
            {
                SwitchInfo info = new SwitchInfo(data.InvariantName, data.InvariantName, data.CheckedStatus);
                info.Mask = data.Mask;
                if (data.SubTypes != null && data.SubTypes.Length > 0)
                    info.SubSwitches = FromRuntimeDrawingData(data.SubTypes);
                collection.Add(info);
            }
            return collection;
        }

        /// <summary>
        /// A copy down to the switches under each switch, so that changing one leaves the other.
        /// </summary>
        public static SwitchInfoCollection Copy(SwitchInfoCollection source)
        {
            SwitchInfoCollection copy = new SwitchInfoCollection();
            copy.ViewType = source.ViewType;
            foreach (SwitchInfo info in source)
            {
                SwitchInfo infoCopy = new SwitchInfo(info.InvariantName, info.DisplayName, info.State);
                infoCopy.Mask = info.Mask;
                if (info.SubSwitches != null)
                    infoCopy.SubSwitches = Copy(info.SubSwitches);
                copy.Add(infoCopy);
            }
            return copy;
        }
    }
}
