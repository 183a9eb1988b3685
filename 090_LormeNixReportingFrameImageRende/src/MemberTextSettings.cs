/*
 * Holds the text display options for one member type and specialization. Values come either from
 * the defaults or from a MemberTypeTextStyle, and most of them are fixed once the object is built.
 * Label and size visibility, member type, specialization and location keep setters, so an instance
 * or a Clone of it can be changed afterwards. HasSettings reports whether any of the five main
 * show flags is on. The type and specialization make up LogId, and every other field is written by
 * DumpState.
 */
using System;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class MemberTextSettings : ICloneable, ILoggable
    {
        #region Data

        private readonly bool _isInside;
        private readonly MemberTextOrientation _orientation;
        private readonly double _offset;
        private readonly double _verticalOffset;
        private readonly bool _showMemberGrade;
        private readonly bool _showMemberJoints;
        private readonly bool _showMemberLength;
        private readonly bool _showJustDepth;
        private readonly bool _showJustWidth;
        /// <summary>
        /// Only these five fields (label, size, member type, specialization, location) are not
        /// readonly. They are the ones that have setters below.
        /// </summary>
        private bool _showMemberLabel;
        private bool _showMemberSize;
        private CutMemberType _memberType;
        private MemberTypeSpecialization _memberTypeSpecialization;
        private readonly double _textSize;
        private MemberTextLocation _location;
        private readonly bool _hideDuplicateLabels;
        private readonly bool _showOddDepth;
        private readonly bool _showOddWidth;

        #endregion

        #region Constructors

        /// <summary>
        /// With every show flag false, HasSettings returns false for a default instance. The text
        /// size starts at 5 and both offsets at 0.
        /// </summary>
        public MemberTextSettings()
        {
            _showMemberLabel = false;
            _showMemberJoints = false;
            _showMemberGrade = false;
            _showMemberLength = false;
            _showMemberSize = false;
            _showJustDepth = false;
            _showJustWidth = false;
            _memberType = CutMemberType.None;
            _memberTypeSpecialization = MemberTypeSpecialization.None;
            _offset = 0;
            _verticalOffset = 0;
            _location = MemberTextLocation.Default;
            _orientation = MemberTextOrientation.InPlace;
            _isInside = false;
            _textSize = 5;
            _showOddDepth = false;
            _showOddWidth = false;
            _hideDuplicateLabels = false;
        }

        /// <summary>
        /// Every field is copied from the style. Offsets and text size are taken from its
        /// "InPoints" properties, so they are stored in points.
        /// </summary>
        public MemberTextSettings(MemberTypeTextStyle style)
        {
            _showMemberLabel = style.ShowMemberLabel;
            _showMemberJoints = style.ShowMemberJoints;
            _showMemberGrade = style.ShowMemberGrade;
            _showMemberLength = style.ShowMemberLength;
            _showMemberSize = style.ShowMemberSize;
            _showJustDepth = style.ShowJustDepth;
            _showJustWidth = style.ShowJustWidth;
            _memberType = style.MemberType;
            _memberTypeSpecialization = style.MemberTypeSpecialization;
            _offset = style.OffsetInPoints;
            _verticalOffset = style.VerticalOffsetInPoints;
            _location = style.Location;
            _orientation = style.Orientation;
            _isInside = style.IsInside;
            _textSize = style.TextSizeInPoints;
            _showOddDepth = style.ShowOddDepth;
            _showOddWidth = style.ShowOddWidth;
            _hideDuplicateLabels = style.HideDuplicateLabels;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Label and size visibility can be switched after construction. Both feed HasSettings, so
        /// clearing them can leave an instance with nothing to show.
        /// </summary>
        public bool ShowMemberLabel
        {
            get { return _showMemberLabel; }
            set { _showMemberLabel = value; }
        }

        public bool ShowMemberJoints => _showMemberJoints;

        public bool ShowMemberGrade => _showMemberGrade;

        public bool ShowMemberLength => _showMemberLength;

        public bool ShowMemberSize
        {
            get { return _showMemberSize; }
            set { _showMemberSize = value; }
        }

        /// <summary>
        /// HasSettings does not read the depth, width, odd-depth or odd-width flags.
        /// </summary>
        public bool ShowJustDepth => _showJustDepth;

        public bool ShowJustWidth => _showJustWidth;

        public bool ShowOddDepth => _showOddDepth;

        public bool ShowOddWidth => _showOddWidth;

        public CutMemberType MemberType
        {
            get { return _memberType; }
            set { _memberType = value; }
        }

        public MemberTypeSpecialization MemberTypeSpecialization
        {
            get { return _memberTypeSpecialization; }
            set { _memberTypeSpecialization = value; }
        }

        /// <summary>
        /// Offset and VerticalOffset are the point values copied from the style, and DumpState logs
        /// them as paper sizes.
        /// </summary>
        public double Offset => _offset;

        public double VerticalOffset => _verticalOffset;

        public MemberTextLocation Location
        {
            get { return _location; }
            set { _location = value; }
        }

        public MemberTextOrientation Orientation => _orientation;

        public bool IsInside => _isInside;

        public double TextSize => _textSize;

        public bool HideDuplicateLabels => _hideDuplicateLabels;

        #endregion

        #region Public methods

        /// <summary>
        /// Determines whether to display something is required.
        /// </summary>
        /// <returns>True if we should display something, otherwise false.</returns>
        public bool HasSettings() { return _showMemberLabel || _showMemberJoints || _showMemberGrade || _showMemberLength || _showMemberSize; }

        #endregion

        #region Icloneable

        /// <summary>
        /// MemberwiseClone copies every field. The setters on the clone then change only the
        /// clone's fields.
        /// </summary>
        public object Clone() { return MemberwiseClone(); }

        #endregion

        #region ILoggable

        /// <summary>
        /// For a default instance, whose member type and specialization are both None, this gives
        /// "None:None".
        /// </summary>
        public string LogId => $@"{_memberType.ToString()}:{_memberTypeSpecialization.ToString()}";

        public string ObjectType => @"Member Text Settings";

        /// <summary>
        /// Member type and specialization are not written here because LogId already identifies the
        /// settings by them.
        /// </summary>
        public void DumpState(Log output)
        {
            output.WriteBoolField(@"Show Label", _showMemberLabel);
            output.WriteBoolField(@"Hide Duplicate Labels", _hideDuplicateLabels);
            output.WriteBoolField(@"Show Joint IDs", _showMemberJoints);
            output.WriteBoolField(@"Show Grade", _showMemberGrade);
            output.WriteBoolField(@"Show Length", _showMemberLength);
            output.WriteBoolField(@"Show Size", _showMemberSize);
            output.WriteBoolField(@"Show Depth Only", _showJustDepth);
            output.WriteBoolField(@"Show Width Only", _showJustWidth);
            output.WriteBoolField(@"Show Odd Depths Only", _showOddDepth);
            output.WriteBoolField(@"Show Odd Widths Only", _showOddWidth);
            output.WritePaperSizeField(@"Offset", _offset);
            output.WritePaperSizeField(@"VerticalOffset", _verticalOffset);
            output.WriteEnumField(@"Location", _location);
            output.WriteEnumField(@"Orientation", _orientation);
            output.WriteBoolField(@"Is Inside", _isInside);
            output.WritePaperSizeField(@"Text Size", _textSize);
        }

        #endregion
    }
}
