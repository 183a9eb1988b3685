/*
 * Holds the beam label templates (main, flush, drop, floor and frame), two flags that choose
 * multiple or location-based templates, and the ply label indicator, on top of the shared label
 * settings base. The flush, drop, floor and frame getters fill a null field lazily with a prefix
 * plus the consolidated sequence token. The frame prefix depends on whether the Optimize
 * configuration is current. The default constructor sets defaults through the virtual
 * InitializeDefaultValues, and the copy constructor copies every beam value. After binary
 * deserialization, OnDeserialization upgrades older data by switching an unchanged frame default
 * to the Optimize prefix.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

using Daldaren.LocalizedStrings;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class BeamLabelSettings : LabelSettingsBase, IPersist, ISerializable, IDeserializationCallback
	{
		/// <summary>
		/// Stored version tags compared as bytes: BaseVersion is 1 and Current is 2, so data tagged
		/// 1 is upgraded once in OnDeserialization.
		/// </summary>
		private enum SerializedVersion
		{
			BaseVersion = 1,
			Current
		};

		#region Member Variables
		private string					_flushBeamTemplate;
		private string					_dropBeamTemplate;
		private string					_floorBeamTemplate;
		private string					_frameBeamTemplate;
		private bool					_useMultipleTemplates;

		private bool					_useLocationTemplates;

		private ShowMultiplePlyLabels	plyLabelIndicator;
		#endregion
		#region Properties
		public bool UseMultipleTemplates
		{
			get { return _useMultipleTemplates; }
			set { _useMultipleTemplates = value; }
		}

		public bool UseLocationTemplates
		{
			get { return _useLocationTemplates; }
			set { _useLocationTemplates = value; }
		}

		public string FlushBeamTemplate
		{
			get { return flushBeamTemplate; }
			set { flushBeamTemplate = value; }
		}

		/// <summary>
		/// Lazy default wrapper used by the public property: setting null is allowed, and the next
		/// read stores and returns "FB" plus the consolidated sequence again.
		/// </summary>
		private string flushBeamTemplate
		{
			get
			{
				if (_flushBeamTemplate == null)
				{
					_flushBeamTemplate = "FB" + InternalLabelingConstants.ConsolidatedSequence;
				}

				return _flushBeamTemplate;
			}
			set { _flushBeamTemplate = value; }
		}

		public string DropBeamTemplate
		{
			get { return dropBeamTemplate; }
			set { dropBeamTemplate = value; }
		}

		private string dropBeamTemplate
		{
			get
			{
				if (_dropBeamTemplate == null)
				{
					_dropBeamTemplate = "DB" + InternalLabelingConstants.ConsolidatedSequence;
				}

				return _dropBeamTemplate;
			}
			set { _dropBeamTemplate = value; }
		}

		public string FloorBeamTemplate
		{
			get
			{
				if (_floorBeamTemplate == null)
				{
					_floorBeamTemplate = "BB" + InternalLabelingConstants.ConsolidatedSequence;
				}

				return _floorBeamTemplate;
			}
			set
			{
				_floorBeamTemplate = value;
			}
		}

		/// <summary>
		/// The default is chosen on first read from the configuration current at that moment, and
		/// it is stored through the setter; a later configuration change does not alter a value
		/// already stored.
		/// </summary>
		public string FrameBeamTemplate
		{
			get
			{
				if (_frameBeamTemplate == null)
				{
					if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Optimize))
					{
						FrameBeamTemplate = "WB" + InternalLabelingConstants.ConsolidatedSequence;
					}
					else
					{
						FrameBeamTemplate = "FB" + InternalLabelingConstants.ConsolidatedSequence;
					}
				}

				return _frameBeamTemplate;
			}
			set
			{
				_frameBeamTemplate = value;
			}
		}

		public ShowMultiplePlyLabels PlyLabelIndicator
		{
			get { return plyLabelIndicator; }
			set { plyLabelIndicator = value; }
		}

		#endregion
		#region Construction
		public BeamLabelSettings()
		{
			this.InitializeDefaultValues();
		}

		/// <summary>
		/// Templates are read through the public getters, so a null template in the source becomes
		/// its default in both objects; the two flags are copied field to field.
		/// </summary>
		public BeamLabelSettings(BeamLabelSettings settings)
			: base(settings)
		{
			this.DropBeamTemplate						= settings.DropBeamTemplate;
			this.FlushBeamTemplate						= settings.FlushBeamTemplate;
			this.FloorBeamTemplate						= settings.FloorBeamTemplate;
			this.FrameBeamTemplate						= settings.FrameBeamTemplate;
			this._useMultipleTemplates					= settings._useMultipleTemplates;
			this._useLocationTemplates					= settings._useLocationTemplates;
			this.PlyLabelIndicator						= settings.PlyLabelIndicator;
		}

		private byte _fileSerializedVersion = (byte)SerializedVersion.BaseVersion;

		/// <summary>
		/// Base defaults run first so the beam values below override them; floor and frame are left
		/// to their lazy getters.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();

			this.Template								= "BM" + InternalLabelingConstants.ConsolidatedSequence;
			this.DropBeamTemplate						= "DB" + InternalLabelingConstants.ConsolidatedSequence;
			this.FlushBeamTemplate						= "FB" + InternalLabelingConstants.ConsolidatedSequence;
			this._useMultipleTemplates					= false;
			this._useLocationTemplates					= false;
		}

		/// <summary>
		/// Example under Optimize: a loaded frame template equal to "FB" plus the sequence becomes
		/// "WB" plus the sequence, while an edited value is kept. Raising the version afterwards
		/// makes a second call do nothing.
		/// </summary>
		public void OnDeserialization(Object sender)
		{
			if (this._fileSerializedVersion < (byte)SerializedVersion.Current)
			{
				// See if we need to convert the frame templates to the correct configuration defaults.
				string defaultBeamPrefix = "FB" + InternalLabelingConstants.ConsolidatedSequence;
				// If currently using default (known) settings.
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Optimize) && FrameBeamTemplate == defaultBeamPrefix)
				{
					// Make Optimize version.
					this.FrameBeamTemplate				= "WB" + InternalLabelingConstants.ConsolidatedSequence;
				}

				_fileSerializedVersion = (byte)SerializedVersion.Current;
			}
		}

		public override bool HasDesignTag
		{
			get { return true; }
		}

		#endregion
		#region ISerializable
		protected BeamLabelSettings(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
