namespace Daldaren.Shared
{
    // A visibility favourite takes in the switch the user selected (part 020's window manager adds
    // the selected switch of the switch tree to a favourite): written from that caller.
    public partial class SwitchInfoCollection
    {
        /// <summary>
        /// Takes the switch, with the switches under it, into the collection: a switch of the same
        /// name takes its state and has the switches under it merged in the same way; a switch the
        /// collection lacks is added as a copy.
        /// </summary>
        public void MergeSwitchGraph(SwitchInfo info)
        {
            if (info == null)
                return;
            SwitchInfo existing = Find(candidate => candidate.InvariantName == info.InvariantName);
            if (existing == null)
            {
                SwitchInfo copy = new SwitchInfo(info.InvariantName, info.DisplayName, info.State);
                copy.Mask = info.Mask;
                if (info.SubSwitches != null)
                    copy.SubSwitches = Copy(info.SubSwitches);
                Add(copy);
                return;
            }
            existing.State = info.State;
            existing.Mask = info.Mask;
            if (info.SubSwitches == null)
                return;
            if (existing.SubSwitches == null)
                existing.SubSwitches = new SwitchInfoCollection { ViewType = info.SubSwitches.ViewType };
            foreach (SwitchInfo subSwitch in info.SubSwitches)
                existing.SubSwitches.MergeSwitchGraph(subSwitch);
        }
    }
}
