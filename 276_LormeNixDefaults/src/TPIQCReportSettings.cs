/*
 * Holds the TPI QC report options: how joints are picked (manually, all, or above a minimum JSI),
 * a minimum joint count, which plate kinds to include, and whether MDSM results are combined. An
 * object built in code gets the current serialization version. When read from a stream, stored
 * data without a version counts as the initial version and is upgraded, with combining turned on
 * when that flag was never stored.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	[PersistentlySerializable]
	public class TPIQCReportSettings : PropertiesBase, ICloneable, ISerializable
	{
		#region serialization version enumeration
		/// <summary>
		/// Version 1 marks data that carries the combine MDSM flag; version 0 marks data written
		/// before that flag existed.
		/// </summary>
		enum SerializationVersion
		{
			InitialVersion = 0,
			CombineMDSMResultsVersion = 1
		}
		#endregion

		private bool _manuallySelectJoints;
		private bool _includeAllJoints;
		private bool _includeCriticalJointsWithJSIAbove;
		private float _minimumJSIValue;
		/// <summary>
		/// Also set by the field initializer, so the deserialization constructor, which never calls
		/// Initialize, still starts from 3.
		/// </summary>
		private int _minimumSelectedJoints = 3;
		private bool _includePlateswithOffsetDimensions;
		private bool _includeHeelPlates;
		private bool _includeSplicePlates;
		private bool _includePlatesAtPitchbreaks;
		private bool _includePlatesWithNonStandardRotations;
		private bool _combineMDSMResults;
		private SerializationVersion _serializationVersion;
		
		public bool ManuallySelectJoints { get { return _manuallySelectJoints; } set { _manuallySelectJoints = value; } }
		public bool IncludeAllJoints { get { return _includeAllJoints; } set  { _includeAllJoints = value; } }
		public bool IncludeCriticalJointsWithJSIAbove { get  { return _includeCriticalJointsWithJSIAbove; } set { _includeCriticalJointsWithJSIAbove = value; } }
		public float MinimumJSIValue { get { return _minimumJSIValue; } set { _minimumJSIValue = value; } }
		public bool IncludePlateswithOffsetDimensions { get { return _includePlateswithOffsetDimensions; } set { _includePlateswithOffsetDimensions = value; } }
		public bool IncludeHeelPlates { get { return _includeHeelPlates; } set { _includeHeelPlates = value; } }
		public bool IncludeSplicePlates { get { return _includeSplicePlates; } set { _includeSplicePlates = value; } }
		public bool IncludePlatesAtPitchbreaks { get { return _includePlatesAtPitchbreaks; } set { _includePlatesAtPitchbreaks = value; } }
		public bool IncludePlatesWithNonStandardRotations { get { return _includePlatesWithNonStandardRotations; } set { _includePlatesWithNonStandardRotations = value; } }
		/// <summary>
		/// A value below 1 is replaced with 3 and stored on read: 0 or -2 read as 3, while 1 and
		/// above come back unchanged.
		/// </summary>
		public int MinimumSelectedJoints { get { if (_minimumSelectedJoints < 1) _minimumSelectedJoints = 3; return _minimumSelectedJoints; }  set { _minimumSelectedJoints = value; } }
		public bool CombineMDSMResults { get { return _combineMDSMResults; } set { _combineMDSMResults = value; } }
		
		public TPIQCReportSettings()
		{
			Initialize();
			_serializationVersion = SerializationVersion.CombineMDSMResultsVersion;
		}

		/// <summary>
		/// The version field is set by the constructors, not here, so InitializeDefaultValues
		/// leaves the version alone.
		/// </summary>
		public void Initialize()
		{
			_manuallySelectJoints = true;
			_includeAllJoints = true;
			_includeCriticalJointsWithJSIAbove = false;
			_minimumJSIValue = 0.8f;
			_includePlateswithOffsetDimensions = false;
			_includeHeelPlates = false;
			_includeSplicePlates = false;
			_includePlatesAtPitchbreaks = false;
			_includePlatesWithNonStandardRotations = false;
			_minimumSelectedJoints = 3;
			_combineMDSMResults = true;
		}

		public override object Clone()
		{
			return (TPIQCReportSettings)this.MemberwiseClone();
		}

		public override void InitializeDefaultValues()
		{
			Initialize();
		}
			
		/// <summary>
		/// Initialize is not called here, so before SetFields runs, fields hold language defaults
		/// (false, 0) except the minimum joint count.
		/// </summary>
		public TPIQCReportSettings(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);

			// Determine if the serialization information has the serialization version name
			if (SerializationHelper.ContainsName(info, "_serializationVersion"))
			{
				// Any stored number is cast as is; a value other than 1 goes through the upgrade
				// below.
				_serializationVersion = (SerializationVersion)info.GetInt32("_serializationVersion");
			}
			else
			{
				_serializationVersion = SerializationVersion.InitialVersion;
			}

			// Check to see if the serialization version is the combine files.  
			// If it is not, then upgrade to the newer version.
			if (_serializationVersion != SerializationVersion.CombineMDSMResultsVersion)
			{
				// Check to see if the combine MDSM results has been serialized.
				// If it has not, then set it to true (SBA 12405).
				if (!SerializationHelper.ContainsName(info, "_combineMDSMResults"))
				{
					// Since Initialize never ran, a stream without this flag would otherwise leave
					// it false instead of the current default, true.
					_combineMDSMResults = true;
				}

				// Set the serialization version to the newer version.
				_serializationVersion = SerializationVersion.CombineMDSMResultsVersion;
			}
		}
		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

		#endregion
	}
}
