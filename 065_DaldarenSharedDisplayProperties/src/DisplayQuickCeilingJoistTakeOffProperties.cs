/*
 * Quick take-off display properties for ceiling joists. Both constructors funnel into the one
 * taking a source, which sets the contained properties to the Bottom plane. A fixed display name,
 * a fixed settings GUID and a joist-scheme visibility rule set it apart from the roof joist
 * variant.
 */
using System;

using LormeNix.Design;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayQuickCeilingJoistTakeOffProperties : DisplayQuickTakeOffProperties
    {
        /// <summary>
        /// Routing a new QuickTakeOffProperties through the other constructor means the Bottom
        /// plane is applied on both paths.
        /// </summary>
        public DisplayQuickCeilingJoistTakeOffProperties()
            : this(new QuickTakeOffProperties())
        {
        }
		public DisplayQuickCeilingJoistTakeOffProperties(QuickTakeOffProperties src)
			: base ( src )
		{
			// The contained copy is set to Bottom; the caller's src keeps its plane.
			ContainedProperties.PlaneInputType = Daldaren.ServiceInterfaces.PlaneType.Bottom ;
		}

        #region Static Display Parts

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text( Strings.ID.DisplayQuickTakeOffProperties_MainMenuDisplayNameCeilingJoist ); }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            // The type name is the same localized text as the display name.
            get { return DisplayPropertyName; }
        }
        #endregion Static Display Parts


        #region IJobSetting interface points

        [System.ComponentModel.Browsable(false)]
        public override Guid SettingsID
        {
            // A new Guid is built on every read, but always from the same string. Guid compares by
            // value, so reads still match each other.
            get { return new Guid( "0e9ccc76-1f5d-44cb-ad68-e4386d8f046b" ); }
        }
        #endregion

        protected override bool IsJoistSchemeBrowsable
        {
            // The joist scheme is hidden whenever IsMiveLor is true.
            get { return !SecurityChecker.IsMiveLor; }
        }
    }
}
