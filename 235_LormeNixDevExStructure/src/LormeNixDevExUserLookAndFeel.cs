/*
 * Wraps a DevExpress UserLookAndFeel so callers can set the skin and choose whether the default
 * look and feel applies. A wrapper either takes an existing UserLookAndFeel or creates one for an
 * owner control, and its properties forward to that object.
 */
using DevExpress.LookAndFeel;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExUserLookAndFeel
    {
        UserLookAndFeel _wrappedUserLookAndFeel;

        internal DevExpress.LookAndFeel.UserLookAndFeel WrappedLookAndFeel
        {
            get
            {
                return this._wrappedUserLookAndFeel;
            }
        }

        public LormeNixDevExUserLookAndFeel(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel)
        {
            this._wrappedUserLookAndFeel = lookAndFeel;
        }

        /// <summary>
        /// Creates a new UserLookAndFeel for ownerControl and keeps it in the field.
        /// </summary>
        public LormeNixDevExUserLookAndFeel(object ownerControl)
        {
            if (this._wrappedUserLookAndFeel == null)
            {
                this._wrappedUserLookAndFeel = new UserLookAndFeel(ownerControl);
            }
        }

        public string SkinName
        {
            get
            {
                return this._wrappedUserLookAndFeel.SkinName;
            }
            set
            {
                this._wrappedUserLookAndFeel.SkinName = value;
            }
        }

        public bool UseDefaultLookAndFeel 
        {
            get
            {
                return this._wrappedUserLookAndFeel.UseDefaultLookAndFeel;
            }
            set
            {
                this._wrappedUserLookAndFeel.UseDefaultLookAndFeel = value;
            }
        }

        /// <summary>
        /// Each read wraps the shared UserLookAndFeel.Default in a new wrapper. Changes such as
        /// SkinName made through it therefore affect that shared default object.
        /// </summary>
        public static LormeNixDevExUserLookAndFeel Default
        { 
            get
            {
                return new LormeNixDevExUserLookAndFeel(UserLookAndFeel.Default);
            }
        }
    }
}
