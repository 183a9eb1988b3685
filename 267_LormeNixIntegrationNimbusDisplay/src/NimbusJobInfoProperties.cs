/*
 * Keeps per-job Nimbus sync state, a revision number and a flag for changes since the last sync,
 * and persists it through SerializeHelper. NimbusJobInfoProperties holds the data.
 * DisplayNimbusJobInfoProperties wraps a private copy of it as job settings and forwards Revision
 * and HasChangesSinceLastSync to that copy. Every member of the wrapper is hidden from the grid,
 * and its Browsable always returns false, so the two values are reached through the forwarding
 * properties in code. GetBaseProperties returns the live copy holding those changes.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Shared.DisplayProperties;
using System.Windows.Forms;
using LormeNix.Application.Data;
using Daldaren.Interfaces;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using System.ComponentModel;
using Daldaren;
using Daldaren.Shared;
using LormeNix.Integration.Nimbus.Resources;

namespace LormeNix.Integration.Nimbus.DisplayProperties
{
	[Serializable]
	public class NimbusJobInfoProperties : PropertiesBase, IPersist, ISerializable
	{
		/// <summary>
		/// Leaves Revision at 0 and HasChangesSinceLastSync false, the field defaults.
		/// InitializeDefaultValues adds nothing to this.
		/// </summary>
		public NimbusJobInfoProperties()
		{
		}
		public NimbusJobInfoProperties( NimbusJobInfoProperties source )
		{
			// Both fields are value types, so the copy is fully independent of source.
			_revision = source._revision;
			_hasChangesSinceLastSync = source._hasChangesSinceLastSync;
		}

		#region ISerializable Members

		private NimbusJobInfoProperties( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.DataIn( this, info, context );
		}

		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.DataOut( this, info, context );
		}

		#endregion
		#region Implement abstract members PropertiesBase

		/// <summary>
		/// Empty because the defaults are already the zero values, 0 and false.
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}

		#endregion Implement abstract members PropertiesBase
		#region Revision

		private long _revision;
		public long Revision
		{
			get { return _revision; }
			set { _revision = value; }
		}

		private bool _hasChangesSinceLastSync;
		public bool HasChangesSinceLastSync
		{
			get { return _hasChangesSinceLastSync; }
			set { _hasChangesSinceLastSync = value; }
		}
		#endregion Revision
	}

	public class DisplayNimbusJobInfoProperties : DisplayPropertiesBase, IJobSettings
	{
		/// <summary>
		/// Owned copy. The forwarding properties below read and write this object, not the instance
		/// given to the constructor.
		/// </summary>
		private NimbusJobInfoProperties _containedProperties;

		public DisplayNimbusJobInfoProperties()
		{
			_containedProperties = new NimbusJobInfoProperties();
		}
		public DisplayNimbusJobInfoProperties( NimbusJobInfoProperties baseProps )
		{
			_containedProperties = new NimbusJobInfoProperties( baseProps );
		}

		#region IDisplayProperties Members
		public override PropertiesBase GetBaseProperties()
		{
			return _containedProperties;
		}
		#endregion IDisplayProperties Members
		#region IDisplayPropertiesDescriber Members
		[Browsable( false )]
		public override bool Browsable
		{
			// Always hidden, unlike the integration settings page, whose visibility depends on the
			// licence.
			get { return false; }
		}
		[Browsable( false )]
		public override string DisplayPropertyTypeName
		{
			get 
			{
				// Uses the runtime type, so a subclass reports its own name. For this class the
				// result is "DisplayNimbusJobInfoProperties", and DisplayPropertyName reuses it.
				return this.GetType().Name;
			}
		}
		[Browsable( false )]
		public override string DisplayPropertyName
		{
			get { return DisplayPropertyTypeName; }
		}
		#endregion IDisplayPropertiesDescriber Members
		#region ICommonSettings Members
		[Browsable( false )]
		public Guid SettingsID
		{
			// Fixed identifier for this job settings type, distinct from the integration settings
			// one.
			get { return new Guid( "ce5b7aa7-6fba-4418-b0dc-cc1b2365a136" ); }
		}
		#endregion ICommonSettings Members

		[Browsable( false )]
		public long Revision
		{
			// Forwards straight to the contained copy. Setting Revision does not touch
			// HasChangesSinceLastSync, so callers set each value themselves.
			get { return _containedProperties.Revision; }
			set { _containedProperties.Revision = value; }
		}
		[Browsable( false )]
		public bool HasChangesSinceLastSync
		{
			get { return _containedProperties.HasChangesSinceLastSync; }
			set { _containedProperties.HasChangesSinceLastSync = value; }
		}
	}
}
