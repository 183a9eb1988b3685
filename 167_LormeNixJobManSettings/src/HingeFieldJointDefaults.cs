/*
 * Stores the gap width for each hinge and field joint type, along with a display name and a fixed
 * min/max range for each width. Initialize sets the default widths, and setters can change them,
 * except for the flip-top width, which has no setter and changes only through Initialize or Copy.
 * The ranges sit in static readonly fields exposed through the GetMinMax methods. Setters do not
 * clamp widths to them. For example, the gap joint default of 1.0 sits at its maximum, and the
 * flip-top range of 1.75 to 1.75 allows only its default.
 */
using LormeNix.DisplayProperties;
using System;

namespace LormeNix.JobManSettings
{
    [Serializable]
    public class HingeFieldJointDefaults : ISettingsPluginProperties, ICloneable
    {
        public float GapWidthGapJoint
        {
            get => _gapWidthGapJoint;
            set => _gapWidthGapJoint = value;
        }

        public float GapWidthButtJoint
        {
            get => _gapWidthButtJoint;
            set => _gapWidthButtJoint = value;
        }

        public float GapWidthFieldSpliceJoint
        {
            get => _gapWidthFieldSpliceJoint;
            set => _gapWidthFieldSpliceJoint = value;
        }

        public float GapWidthFieldBreakJoint
        {
            get => _gapWidthFieldBreakJoint;
            set => _gapWidthFieldBreakJoint = value;
        }

        public float GapWidthFieldVerticalBreakJoint
        {
            get => _gapWidthFieldVerticalBreakJoint;
            set => _gapWidthFieldVerticalBreakJoint = value;
        }

        public float GapWidthFieldSingleWebJoint
        {
            get => _gapWidthFieldSingleWebJoint;
            set => _gapWidthFieldSingleWebJoint = value;
        }

        /// <summary>
        /// Initialize and Copy are the only writers of _gapWidthFlipTopJoint.
        /// </summary>
        public float GapWidthFlipTopJoint => _gapWidthFlipTopJoint;

        /// <summary>
        /// Each GetMinMax method returns its static bounds through out parameters. For gap joints
        /// the range is 0.5 to 1.0.
        /// </summary>
        public void GetMinMaxGapJointWidth(out float min, out float max)
        {
            min = _minGapJointWidth;
            max = _maxGapJointWidth;
        }

        /// <summary>
        /// Range is 0.125 to 4.75, which includes the 2.25 default.
        /// </summary>
        public void GetMinMaxButtJointWidth(out float min, out float max)
        {
            min = _minButtJointWidth;
            max = _maxButtJointWidth;
        }

        /// <summary>
        /// Range is 0.125 to 9.0, which includes the 3.0 default.
        /// </summary>
        public void GetMinMaxFieldSpliceJointWidth(out float min, out float max)
        {
            min = _minFieldSpliceJointWidth;
            max = _maxFieldSpliceJointWidth;
        }

        /// <summary>
        /// Range is 0.125 to 6.0, which includes the 3.0 default.
        /// </summary>
        public void GetMinMaxFieldBreakJointWidth(out float min, out float max)
        {
            min = _minFieldBreakJointWidth;
            max = _maxFieldBreakJointWidth;
        }

        public void GetMinMaxFieldVerticalBreakJointWidth(out float min, out float max)
        {
            min = _minFieldVerticalBreakJointWidth;
            max = _maxFieldVerticalBreakJointWidth;
        }

        public void GetMinMaxFieldSingleWebJointWidth(out float min, out float max)
        {
            min = _minFieldSingleWebJointWidth;
            max = _maxFieldSingleWebJointWidth;
        }

        /// <summary>
        /// Both bounds are 1.75, matching the default, so the flip-top width has exactly one
        /// permitted value.
        /// </summary>
        public void GetMinMaxFlipTopJointWidth(out float min, out float max)
        {
            min = _minFlipTopJointWidth;
            max = _maxFlipTopJointWidth;
        }

        /// <summary>
        /// Names are constant strings with no backing field, so they are not serialized and are the
        /// same for every instance.
        /// </summary>
        public string GapJointName
        {
            get
            {
                return "Gap Joint";
            }
        }

        public string ButtJointName
        {
            get
            {
                return "45 Degree Butt Joint";
            }
        }

        public string FieldSpliceJointName
        {
            get
            {
                return "Field Splice Joint";
            }
        }

        public string FieldBreakJointName
        {
            get
            {
                return "Field Break Joint";
            }
        }

        public string FieldVerticalBreakJointName
        {
            get
            {
                return "Field Vertical Break Joint";
            }
        }

        public string FieldSingleWebJointName
        {
            get
            {
                return "Field Single Web Joint";
            }
        }

        public HingeFieldJointDefaults()
        {
            Initialize();
        }

        /// <summary>
        /// Writes the fields directly and leaves SettingFlags and SettingName unchanged.
        /// </summary>
        public virtual void Initialize()
        {
            _gapWidthGapJoint = 1.0f;
            _gapWidthButtJoint = 2.25f;
            _gapWidthFieldSpliceJoint = 3.0f;
            _gapWidthFieldBreakJoint = 3.0f;
            _gapWidthFieldVerticalBreakJoint = 1.5f;
            _gapWidthFieldSingleWebJoint = 1.5f;
            _gapWidthFlipTopJoint = 1.75f;
        }

        /// <summary>
        /// A shallow copy is enough here because every width is a float.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Copies all seven widths through the source's getters, including the read-only flip-top
        /// width. SettingFlags and SettingName stay as they were.
        /// </summary>
        public virtual void Copy(HingeFieldJointDefaults from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;
            _gapWidthGapJoint = from.GapWidthGapJoint;
            _gapWidthButtJoint = from.GapWidthButtJoint;
            _gapWidthFieldSpliceJoint = from.GapWidthFieldSpliceJoint;
            _gapWidthFieldBreakJoint = from.GapWidthFieldBreakJoint;
            _gapWidthFieldVerticalBreakJoint = from.GapWidthFieldVerticalBreakJoint;
            _gapWidthFieldSingleWebJoint = from.GapWidthFieldSingleWebJoint;
            _gapWidthFlipTopJoint = from.GapWidthFlipTopJoint;
        }

        public PersistedPropertiesFlags SettingFlags
        {
            get => _settingFlags;
            set => _settingFlags = value;
        }

        public string SettingName
        {
            get => _settingName;
            set => _settingName = value;
        }

        private float _gapWidthGapJoint;
        private float _gapWidthButtJoint;
        private float _gapWidthFieldSpliceJoint;
        private float _gapWidthFieldBreakJoint;
        private float _gapWidthFieldVerticalBreakJoint;
        private float _gapWidthFieldSingleWebJoint;
        private float _gapWidthFlipTopJoint;
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;

        /// <summary>
        /// Static fields are never part of instance serialization, so these ranges always come from
        /// code and never from saved data.
        /// </summary>
        [NonSerialized]
        private static readonly float _minGapJointWidth = 0.5f;
        [NonSerialized]
        private static readonly float _maxGapJointWidth = 1.0f;

        [NonSerialized]
        private static readonly float _minButtJointWidth = 0.125f;
        [NonSerialized]
        private static readonly float _maxButtJointWidth = 4.75f;

        [NonSerialized]
        private static readonly float _minFieldSpliceJointWidth = 0.125f;
        [NonSerialized]
        private static readonly float _maxFieldSpliceJointWidth = 9.0f;

        [NonSerialized]
        private static readonly float _minFieldBreakJointWidth = 0.125f;
        [NonSerialized]
        private static readonly float _maxFieldBreakJointWidth = 6.0f;

        [NonSerialized]
        private static readonly float _minFieldVerticalBreakJointWidth = 0.125f;
        [NonSerialized]
        private static readonly float _maxFieldVerticalBreakJointWidth = 3.0f;

        [NonSerialized]
        private static readonly float _minFieldSingleWebJointWidth = 0.125f;
        [NonSerialized]
        private static readonly float _maxFieldSingleWebJointWidth = 3.0f;

        [NonSerialized]
        private static readonly float _minFlipTopJointWidth = 1.75f;
        [NonSerialized]
        private static readonly float _maxFlipTopJointWidth = 1.75f;
    }
}
