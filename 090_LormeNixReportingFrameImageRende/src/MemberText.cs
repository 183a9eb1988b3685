/*
 * Records which member a piece of image text belongs to and whether it is drawn opaque, and adds
 * both to the state logged by the base image text.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class MemberText : ImageText
    {
        #region Data

        private Member _memberPolygon;
        private bool _isOpaque;

        #endregion

        #region Constructor

        public MemberText()
        {
        }

        public bool IsOpaque
        {
            get { return _isOpaque; }
            set { _isOpaque = value; }
        }

        #endregion

        #region Public Methods

        public void UpdatePolygon(Member member) { _memberPolygon = member; }

        #endregion

        #region ILoggable

        public override string ObjectType => @"Member Text";

        public override void DumpState(Log output)
        {
            base.DumpState(output);

            // An unset member logs as "(unset)" instead of its id, so DumpState also works before
            // UpdatePolygon has been called.
            output.WriteStringField(@"Member", _memberPolygon == null ? @"(unset)" : _memberPolygon.Id);
            output.WriteBoolField(@"IsOpaque", _isOpaque);
        }

        #endregion
    }
}
