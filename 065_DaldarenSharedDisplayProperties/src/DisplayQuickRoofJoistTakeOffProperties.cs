/*
 * Quick take-off display properties for roof joists. Every construction passes through the source
 * constructor, which sets the contained properties to the Top plane. Unlike the ceiling variant,
 * it does not override IsJoistSchemeBrowsable, so that rule comes from the base class.
 */
using System;


using LormeNix.Design;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
	public class DisplayQuickRoofJoistTakeOffProperties : DisplayQuickTakeOffProperties
    {
		/// <summary>
		/// Delegating with a new QuickTakeOffProperties means the Top plane is set on this path as
		/// well.
		/// </summary>
		public DisplayQuickRoofJoistTakeOffProperties()
            : this(new QuickTakeOffProperties())
        {
        }
		public DisplayQuickRoofJoistTakeOffProperties(QuickTakeOffProperties src)
			: base ( src )
		{
			// The contained copy is set to the Top plane; the caller's src keeps its plane.
			ContainedProperties.PlaneInputType = Daldaren.ServiceInterfaces.PlaneType.Top;
		}

        #region Static Display Parts

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text( Strings.ID.DisplayQuickTakeOffProperties_MainMenuDisplayNameRoofJoist ); }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            // The type name mirrors the localized display name.
            get { return DisplayPropertyName; }
        }
        #endregion Static Display Parts


        #region IJobSetting interface points

        [System.ComponentModel.Browsable(false)]
        public override Guid SettingsID
        {
            // The fixed GUID string differs from the ceiling joist variant, so the two settings
            // sets stay distinct.
            get { return new Guid("0afa7bc9-abad-42f2-b5cc-5fa8c0a2e37b"); }
        }
        #endregion
    }
}
