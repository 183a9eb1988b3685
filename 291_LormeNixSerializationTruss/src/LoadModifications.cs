/*
 * Gathers the separate kinds of load added to or changed on a truss into one sealed settable
 * container: quick, girder and moving loads, ManualT2TLoad and ManualT2TTransferBeamLoad entries,
 * wind flags, supporting-girder data and overhang data. Each collection is independent of the
 * others, and any of them may be null.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class LoadModifications
    {
        public LoadModifications()
        {
        }

        /// <summary>
        /// Every list argument is stored by reference with no copy, so edits the caller makes to a
        /// list after construction change this object too.
        /// </summary>
        public LoadModifications(System.Collections.Generic.List<QuickLoad> quickLoads, System.Collections.Generic.List<GirderLoad> girderLoads, System.Collections.Generic.List<MovingLoad> movingLoads, System.Collections.Generic.List<ManualT2TLoad> manualT2TLoads, SupportingGirderInfo supportingGirderInfo, System.Collections.Generic.List<ManualT2TTransferBeamLoad> manualT2TTransferBeamLoads, System.Collections.Generic.List<bool> customWindSettings, OverhangLoad overhangLoad)
        {
            QuickLoads = quickLoads;
            GirderLoads = girderLoads;
            MovingLoads = movingLoads;
            ManualT2TLoads = manualT2TLoads;
            SupportingGirderInfo = supportingGirderInfo;
            ManualT2TTransferBeamLoads = manualT2TTransferBeamLoads;
            CustomWindSettings = customWindSettings;
            OverhangLoad = overhangLoad;
        }

        public System.Collections.Generic.List<QuickLoad> QuickLoads { get; set; }
        public System.Collections.Generic.List<GirderLoad> GirderLoads { get; set; }
        public System.Collections.Generic.List<MovingLoad> MovingLoads { get; set; }
        public System.Collections.Generic.List<ManualT2TLoad> ManualT2TLoads { get; set; }
        /// <summary>
        /// A single object rather than a list, so at most one supporting-girder entry is held at a
        /// time.
        /// </summary>
        public SupportingGirderInfo SupportingGirderInfo { get; set; }
        public System.Collections.Generic.List<ManualT2TTransferBeamLoad> ManualT2TTransferBeamLoads { get; set; }
        /// <summary>
        /// Holds one bool per entry with no names attached, so the meaning of each entry rests only
        /// on its position in the list.
        /// </summary>
        public System.Collections.Generic.List<bool> CustomWindSettings { get; set; }
        public OverhangLoad OverhangLoad { get; set; }
    }
}
