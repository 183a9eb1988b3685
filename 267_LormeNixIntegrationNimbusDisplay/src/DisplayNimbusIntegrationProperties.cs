/*
 * Wraps a private copy of the Nimbus integration settings so a property grid can show and edit the
 * server address, user name and password. Each display property builds a new DisplayString from
 * the contained object when read, and writes the string's Value back when set. Edits therefore
 * land in the contained copy, and GetBaseProperties returns that copy. The page is browsable only
 * when the Nimbus licence check passes, and both its type name and display name come from the same
 * localized string.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using System.Windows.Forms;
using System.Drawing;
using LormeNix.Application.Data;
using Daldaren;
using System.ComponentModel;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Integration.Nimbus.Resources;

namespace LormeNix.Integration.Nimbus.DisplayProperties
{
    public class DisplayNimbusIntegrationProperties : DisplayPropertiesBase, IProgramSettings
	{
		/// <summary>
		/// Owned copy. Both constructors create a new instance, so grid edits change this object
		/// and not one passed in.
		/// </summary>
		private NimbusIntegrationProperties _containedProperties;

		public DisplayNimbusIntegrationProperties()
		{
			_containedProperties = new NimbusIntegrationProperties();
		}
		public DisplayNimbusIntegrationProperties( NimbusIntegrationProperties baseProps )
		{
			// Copies the three string fields of baseProps. A null baseProps throws inside the copy
			// constructor.
			_containedProperties = new NimbusIntegrationProperties( baseProps );
		}

		#region ICommonSettings Members

		[Browsable( false )]
		public Guid SettingsID
		{
			// A new Guid is parsed on each read, but it always has the same value, which
			// identifies this settings type.
			get { return new Guid( "adc23fc2-3ccf-4c6f-b061-470458f2ac2a" ); }
		}

		#endregion ICommonSettings Members

		#region IDisplayProperties Members

		public override PropertiesBase GetBaseProperties()
		{
			// Returns the live contained instance rather than a copy, so later edits through this
			// wrapper show up in it.
			return _containedProperties;
		}

		[Browsable( false )]
		public override bool Browsable
		{
			// Evaluated on every read by delegating to the static licence flag.
			get { return NimbusIntegrationProperties.IsLicensed; }
		}

		[Browsable( false )]
		public override string DisplayPropertyTypeName
		{
			get { return NimbusStrings.NimbusIntegrationProperties.Text(); }
		}

		[Browsable( false )]
		public override string DisplayPropertyName
		{
			get { return NimbusStrings.NimbusIntegrationProperties.Text(); }
		}

		public override Image GetDisplayImage()
		{
            return ImageArchiveCustom.GetCommonImage("CADTool.inputRevisionCloud.ico");
		}

		#endregion IDisplayProperties Members

		#region Display Properties

		[CategorySortHint( NimbusStrings.NimbusIntegrationProperties_Category_General, 1 )]
		[SortHint( 10 )]
		[LocDisplayName( NimbusStrings.NimbusIntegrationProperties_ServerUrl )]
		public DisplayString DisplayServerUrl
		{
			// Wraps the current value in a new DisplayString on every read. A changed value
			// reaches the data only through the setter below.
			get { return new DisplayString( _containedProperties.ServerUrl ); }
			// Stores value.Value, so a null DisplayString here throws.
			set { _containedProperties.ServerUrl = value.Value; }
		}

		[CategorySortHint( NimbusStrings.NimbusIntegrationProperties_Category_General, 1 )]
		[SortHint( 20 )]
		[LocDisplayName( NimbusStrings.NimbusIntegrationProperties_Username )]
		public DisplayString DisplayUsername
		{
			get { return new DisplayString( _containedProperties.Username ); }
			set { _containedProperties.Username = value.Value; }
		}

		[CategorySortHint( NimbusStrings.NimbusIntegrationProperties_Category_General, 1 )]
		[SortHint( 30 )]
		[LocDisplayName( NimbusStrings.NimbusIntegrationProperties_Password )]
		[ PasswordPropertyText( true ) ]
		public DisplayString DisplayPassword
		{
			get { return new DisplayString( _containedProperties.Password ); }
			set { _containedProperties.Password = value.Value; }
		}

		#endregion Display Properties
	}

}
