/*
 * Holds default jig settings: start and base points, rotation angle, horizontal and vertical step
 * sizes, and enum choices for unit type, read location, origin, point location and jig method. The
 * constructor sets zeros and fixed enum defaults through Initialize. Clone makes a MemberwiseClone
 * copy, and Copy assigns all ten values from another instance, doing nothing for null or self.
 */
using LormeNix.DisplayProperties;
using LormeNix.Information;
using System;

namespace LormeNix.JobManSettings
{
    [Serializable]
    public class JigInfo : ISettingsPluginProperties, ICloneable
    {
        public float StartPt_Df
        {
            get => _startPt_Df;
            set => _startPt_Df = value;
        }

        public float BasePt_Df
        {
            get => _basePt_Df;
            set => _basePt_Df = value;
        }

        public float RotAngle_Df
        {
            get => _rotAngle_Df;
            set => _rotAngle_Df = value;
        }

        public float StepHBy_Df
        {
            get => _stepHBy_Df;
            set => _stepHBy_Df = value;
        }

        public float StepVBy_Df
        {
            get => _stepVBy_Df;
            set => _stepVBy_Df = value;
        }

        public JigUnitType UnitType_Df
        {
            get => _unitType_Df;
            set => _unitType_Df = value;
        }

        public JigReadLocation ReadWhere_Df
        {
            get => _readWhere_Df;
            set => _readWhere_Df = value;
        }

        public JigOrigin Orig_Is_Df
        {
            get => _orig_Is_Df;
            set => _orig_Is_Df = value;
        }

        public JigLocation Pt_Where_Df
        {
            get => _pt_Where_Df;
            set => _pt_Where_Df = value;
        }

        public JigMethod JigMethod_Df
        {
            get => _jigMethod_Df;
            set => _jigMethod_Df = value;
        }


        public JigInfo()
        {
            Initialize();
        }

        /// <summary>
        /// All five float values start at 0.0. The enums take the defaults below, such as
        /// FractionalInches units and the JG_FILE method. SettingFlags and SettingName are not
        /// reset here.
        /// </summary>
        public virtual void Initialize()
        {
            StartPt_Df = 0.0f;
            BasePt_Df = 0.0f;
            RotAngle_Df = 0.0f;
            StepHBy_Df = 0.0f;
            StepVBy_Df = 0.0f;
            UnitType_Df = JigUnitType.FractionalInches;
            ReadWhere_Df = JigReadLocation.In;
            Orig_Is_Df = JigOrigin.ORIG_LFH;
            Pt_Where_Df = JigLocation.PT_EXTERNAL;
            JigMethod_Df = JigMethod.JG_FILE;
        }

        /// <summary>
        /// A shallow copy is enough for the float and enum values. The SettingName string reference
        /// is shared with the source.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Assigns through the property setters and leaves SettingFlags and SettingName with their
        /// current values.
        /// </summary>
        public virtual void Copy(JigInfo from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;
            StartPt_Df = from.StartPt_Df;
            BasePt_Df = from.BasePt_Df;
            RotAngle_Df = from.RotAngle_Df;
            StepHBy_Df = from.StepHBy_Df;
            StepVBy_Df = from.StepVBy_Df;
            UnitType_Df = from.UnitType_Df;
            ReadWhere_Df = from.ReadWhere_Df;
            Orig_Is_Df = from.Orig_Is_Df;
            Pt_Where_Df = from.Pt_Where_Df;
            JigMethod_Df = from.JigMethod_Df;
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

        private float _startPt_Df;
        private float _basePt_Df;
        private float _rotAngle_Df;
        private float _stepHBy_Df;
        private float _stepVBy_Df;
        private JigUnitType _unitType_Df;
        private JigReadLocation _readWhere_Df;
        private JigOrigin _orig_Is_Df;
        private JigLocation _pt_Where_Df;
        private JigMethod _jigMethod_Df;
        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;
    }
}
