/*
 * Holds default splice settings under a setting name and flags. These cover splice lengths, snap
 * and inventory options, several switches, and two SpliceControl sets, SpliceControl and
 * SpliceControlCAN, each carrying the full per-situation splice options. Nothing is computed, and
 * the two SpliceControl objects are stored as given rather than copied.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class SpliceDefaults
    {
        #region constructors
        public SpliceDefaults() { }

        /// <summary>
        /// Takes fourteen positional parameters. spliceControl and spliceControlCAN share a type,
        /// so swapping them compiles and quietly exchanges the two sets.
        /// </summary>
        public SpliceDefaults(
            float? spliceLength,
            float? spliceLengthOnFlat,
            float? snapAdjustChord,
            int? snapMethod,
            bool? isAutoSplice,
            bool? isPlumbSplices,
            float? maxInventoryLength,
            bool? isChkInventory,
            bool? isRespliceByUpgrade,
            bool? isNewLoad,
            SpliceControl spliceControl,
            SpliceControl spliceControlCAN,
            PersistedPropertiesFlags? settingFlags,
            string settingName)
        {
            this.SpliceLength = spliceLength;
            this.SpliceLengthOnFlat = spliceLengthOnFlat;
            this.SnapAdjustChord = snapAdjustChord;
            this.SnapMethod = snapMethod;
            this.IsAutoSplice = isAutoSplice;
            this.IsPlumbSplices = isPlumbSplices;
            this.MaxInventoryLength = maxInventoryLength;
            this.IsChkInventory = isChkInventory;
            this.IsRespliceByUpgrade = isRespliceByUpgrade;
            this.IsNewLoad = isNewLoad;
            this.SpliceControl = spliceControl;
            this.SpliceControlCAN = spliceControlCAN;
            this.SettingFlags = settingFlags;
            this.SettingName = settingName;
        }
        #endregion

        #region properties
        public float? SpliceLength { get; set; }
        public float? SpliceLengthOnFlat { get; set; }
        public float? SnapAdjustChord { get; set; }
        public int? SnapMethod { get; set; }
        public bool? IsAutoSplice { get; set; }
        public bool? IsPlumbSplices { get; set; }
        public float? MaxInventoryLength { get; set; }
        public bool? IsChkInventory { get; set; }
        public bool? IsRespliceByUpgrade { get; set; }
        public bool? IsNewLoad { get; set; }
        /// <summary>
        /// The property shares the name SpliceControl with its type, which C# allows. Both
        /// SpliceControl properties are null after the parameterless constructor.
        /// </summary>
        public SpliceControl SpliceControl { get; set; }
        public SpliceControl SpliceControlCAN { get; set; }
        public PersistedPropertiesFlags? SettingFlags { get; set; }
        public string SettingName { get; set; }
        #endregion

    }
}
