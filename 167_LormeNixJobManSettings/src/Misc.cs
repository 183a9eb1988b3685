/*
 * Collects unrelated job options. These are a lumber-substitution dialog switch, three data-output
 * groups each made of a write flag, a custom-path flag and a path, and a set of export flags,
 * integer print options and a material status. Initialize resets a new instance. The protected
 * constructor rebuilds a serialized one, first mapping entries stored under older names onto the
 * current fields when the stream's version is below Current, and OnDeserialization then marks the
 * object as Current. Clone makes a shallow copy and Copy overwrites the option values from another
 * instance.
 */
using System;
using LormeNix.DisplayProperties;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.JobManSettings
{
	/// <summary>
	/// Miscellaneous variables used by Buildsoft that do not 
	/// belong in any other set of variables.
	/// </summary>
	[Serializable]
	public class Misc : ISerializable, ISettingsPluginProperties, IPersistedProperties, ICloneable, IDeserializationCallback
	{
		private bool _suppressLumberSubstitutionDialog;

		public bool SuppressLumberSubstitutionDialog
		{
			get { return _suppressLumberSubstitutionDialog; }
			set { _suppressLumberSubstitutionDialog = value; }
		}

		private bool _writeToWTCATxtDataOutput;

		public bool WriteToWTCATxtDataOutput
		{
			get { return _writeToWTCATxtDataOutput; }
			set { _writeToWTCATxtDataOutput = value; }
		}

		private string _pathWTCATxtDataOutput;
		private bool _useCustomPathWTCATxtDataOutput;

		public bool UseCustomPathWTCATxtDataOutput
		{
			get { return _useCustomPathWTCATxtDataOutput; }
			set { _useCustomPathWTCATxtDataOutput = value; }
		}
		/// <summary>
		/// The getter returns an empty string whenever UseCustomPathWTCATxtDataOutput is false,
		/// even if a path is stored. The setter stores the value regardless of the flag, so turning
		/// the flag back on returns the earlier path again.
		/// </summary>
		public string PathWTCATxtDataOutput
		{
			get
			{
				if(_useCustomPathWTCATxtDataOutput == false)
					return "";
				return _pathWTCATxtDataOutput;
			}
			set { _pathWTCATxtDataOutput = value; }
		}

		private bool _writeToPPMPolygonDataOutput;

		public bool WriteToPPMPolygonDataOutput
		{
			get { return _writeToPPMPolygonDataOutput; }
			set { _writeToPPMPolygonDataOutput = value; }
		}

		private string _pathPPMPolygonDataOutput;
		private bool _useCustomPathPPMPolygonDataOutput;

		public bool UseCustomPathPPMPolygonDataOutput
		{
			get { return _useCustomPathPPMPolygonDataOutput; }
			set { _useCustomPathPPMPolygonDataOutput = value; }
		}
		/// <summary>
		/// Same rule as the WTCA path: empty unless the custom-path flag is set.
		/// </summary>
		public string PathPPMPolygonDataOutput
		{
			get
			{
				if (_useCustomPathPPMPolygonDataOutput == false)
					return "";
				return _pathPPMPolygonDataOutput;
			}
			set { _pathPPMPolygonDataOutput = value; }
		}

		private bool _writeToSBCAJsonDataOutput;

		public bool WriteToSBCAJsonDataOutput
		{
			get { return _writeToSBCAJsonDataOutput; }
			set { _writeToSBCAJsonDataOutput = value; }
		}

		private string _pathSBCAJsonDataOutput;
		private bool _useCustomPathSBCAJsonDataOutput;

		public bool UseCustomPathSBCAJsonDataOutput
		{
			get { return _useCustomPathSBCAJsonDataOutput; }
			set { _useCustomPathSBCAJsonDataOutput = value; }
		}
		/// <summary>
		/// Same rule: empty unless UseCustomPathSBCAJsonDataOutput is true.
		/// </summary>
		public string PathSBCAJsonDataOutput
		{
			get
			{
				if (_useCustomPathSBCAJsonDataOutput == false)
					return "";
				return _pathSBCAJsonDataOutput;
			}
			set { _pathSBCAJsonDataOutput = value; }
		}

		private bool _teeLok;

		public bool TeeLok
		{
			get { return _teeLok; }
			set { _teeLok = value; }
		}

		private int _omniType;

		public int OmniType
		{
			get { return _omniType; }
			set { _omniType = value; }
		}

		private bool _trussTypeByWebPattern;

		public bool TrussTypeByWebPattern
		{
			get { return _trussTypeByWebPattern; }
			set { _trussTypeByWebPattern = value; }
		}

		private bool _jetset;

		public bool JetSet
		{
			get { return _jetset; }
			set { _jetset = value; }
		}

		private bool _lasalign;
		
		public bool Lasalign
		{
			get { return _lasalign; }
			set { _lasalign = value; }
		}

		private bool _virtek;

		public bool Virtek
		{
			get { return _virtek; }
			set { _virtek = value; }
		}

		private bool _dxf;

		public bool DXF
		{
			get { return _dxf; }
			set { _dxf = value; }
		}

		private bool _alpine;

		public bool Alpine
		{
			get { return _alpine; }
			set { _alpine = value; }
		}

		private int _printToPrimeCAD;

		public int PrintToPrimeCAD
		{
			get { return _printToPrimeCAD; }
			set { _printToPrimeCAD = value; }
		}

		private bool _retainLumbers;

		public bool RetainLumbers
		{
			get { return _retainLumbers; }
			set { _retainLumbers = value; }
		}

		private int _printDrawingNoteToPrimeCAD;

		public int PrintDrawingNoteToPrimeCAD
		{
			get { return _printDrawingNoteToPrimeCAD; }
			set { _printDrawingNoteToPrimeCAD = value; }
		}

		private int _printShopToPrimeCAD;

		public int PrintShopToPrimeCAD
		{
			get { return _printShopToPrimeCAD; }
			set { _printShopToPrimeCAD = value; }
		}

		private int _printMDSMSingleETP;

		public int PrintMDSMSingleETP
		{
			get { return _printMDSMSingleETP; }
			set { _printMDSMSingleETP = value; }
		}

		private bool _saveTrussOutputRptInfo;

		public bool SaveTrussOutputRptInfo
		{
			get { return _saveTrussOutputRptInfo; }
			set { _saveTrussOutputRptInfo = value; }
		}

		private bool _createCSVFile;

		public bool CreateCSVFile
		{
			get { return _createCSVFile; }
			set { _createCSVFile = value; }
		}

		private bool _snapLoadDistanceToNearestJoint;

		public bool SnapLoadDistanceToNearestJoint
		{
			get { return _snapLoadDistanceToNearestJoint; }
			set { _snapLoadDistanceToNearestJoint = value; }
		}

		private bool _useAltMaterialFixityOnReDesign;

		public bool UseAltMaterialFixityOnReDesign
		{
			get { return _useAltMaterialFixityOnReDesign; }
			set { _useAltMaterialFixityOnReDesign = value; }
		}

		private UseExistingMaterialStatus _useExistingMaterial;

		public UseExistingMaterialStatus UseExistingMaterial
		{
			get { return _useExistingMaterial; }
			set { _useExistingMaterial = value; }
		}

		/// <summary>
		/// Deserialization constructor. Field initializers have already run, so serializedVersion
		/// starts at Current, and a stream without a _fileSerializedVersion entry is treated as
		/// current and skips adaptation. Only a stored version below Current, for example 0,
		/// triggers the mapping of older names.
		/// </summary>
		protected Misc(SerializationInfo info, StreamingContext context)
		{
			int serializedVersion = _fileSerializedVersion;
			if (SerializationHelper.ContainsName(info, "_fileSerializedVersion"))
				serializedVersion = info.GetInt32("_fileSerializedVersion");

			if (serializedVersion < (int)SerializedVersion.Current)
				AdaptQCDataOutputVariableNames(info);

			// Adaptation runs before SetFields, so any field that SetFields assigns from info is
			// written after the adapted value.
			SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// Writing is handed entirely to SerializationHelper.GetFieldData; which entries are
		/// written is decided there.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

		/// <summary>
		/// Maps entries saved under older names to the current fields. Each name is checked with
		/// ContainsName first because SerializationInfo's getters throw SerializationException for
		/// a missing name. A name that is absent leaves its field unchanged.
		/// </summary>
		private void AdaptQCDataOutputVariableNames(SerializationInfo info)
		{
			if (SerializationHelper.ContainsName(info, "_writeToWTCADataOutput"))
				_writeToWTCATxtDataOutput = info.GetBoolean("_writeToWTCADataOutput");

			if (SerializationHelper.ContainsName(info, "_dataOutputPath"))
			{
				_pathWTCATxtDataOutput = info.GetString("_dataOutputPath");
				// The custom-path flag is derived from the old path. A non-empty stored path sets
				// it to true so the getter returns that path; a null or empty one leaves it false
				// and the getter returns an empty string.
				_useCustomPathWTCATxtDataOutput = !string.IsNullOrEmpty(_pathWTCATxtDataOutput);
			}

			if (SerializationHelper.ContainsName(info, "_writeToQCJSONFile"))
				_writeToSBCAJsonDataOutput = info.GetBoolean("_writeToQCJSONFile");

			if (SerializationHelper.ContainsName(info, "_qcJSONFilePath"))
			{
				_pathSBCAJsonDataOutput = info.GetString("_qcJSONFilePath");
				_useCustomPathSBCAJsonDataOutput = !string.IsNullOrEmpty(_pathSBCAJsonDataOutput);
			}

			if (SerializationHelper.ContainsName(info, "_createPPMPolygonFile"))
				_writeToPPMPolygonDataOutput = info.GetBoolean("_createPPMPolygonFile");

			if (SerializationHelper.ContainsName(info, "_ppmOutputPath"))
			{
				_pathPPMPolygonDataOutput = info.GetString("_ppmOutputPath");
				_useCustomPathPPMPolygonDataOutput = !string.IsNullOrEmpty(_pathPPMPolygonDataOutput);
			}
		}

		/// <summary>
		/// Runs after the whole object graph has been deserialized and sets the version field to
		/// Current, whatever version the stream held.
		/// </summary>
		public void OnDeserialization(object sender)
		{
			_fileSerializedVersion = (int) SerializedVersion.Current;
		}

        #region Constructors
		public Misc()
		{
			Initialize();
		}
		#endregion

		#region public methods
		/// <summary>
		/// The first groups go through property setters and the rest write backing fields directly;
		/// the setters are plain assignments, so both have the same effect.
		/// </summary>
		public void Initialize()
		{
			SuppressLumberSubstitutionDialog = false;

			WriteToWTCATxtDataOutput = false;
			UseCustomPathWTCATxtDataOutput = false;
			PathWTCATxtDataOutput = "";

			WriteToPPMPolygonDataOutput = false;
			UseCustomPathPPMPolygonDataOutput = false;
			PathPPMPolygonDataOutput = "";

			WriteToSBCAJsonDataOutput = false;
			UseCustomPathSBCAJsonDataOutput = false;
			PathSBCAJsonDataOutput = "";

			TeeLok = false;
			OmniType = 0;
			TrussTypeByWebPattern = true;
			_jetset = false;
			_lasalign = false;
			_virtek = false;
			_dxf = false;
			_alpine = false;
			_printToPrimeCAD = 0;
			_retainLumbers = false;
			_printDrawingNoteToPrimeCAD = 0;
			_printShopToPrimeCAD = 0;
			_printMDSMSingleETP = 0;
			_saveTrussOutputRptInfo = false;
			_createCSVFile = false;
			_snapLoadDistanceToNearestJoint = false;
			_useAltMaterialFixityOnReDesign = false;
			_useExistingMaterial = UseExistingMaterialStatus.DoNotUse;
		}

		public virtual object Clone()
		{
			// A shallow copy is enough because every field is a value type, an enum or an
			// immutable string.
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Copies every option but not SettingFlags, SettingName or the serialized-version field; a
		/// null source or this same instance returns without any change.
		/// </summary>
		public virtual void Copy(Misc from)
		{
			if (from == null)
				return;
			if (this == from)
				return;

			SuppressLumberSubstitutionDialog	= from.SuppressLumberSubstitutionDialog;

			WriteToWTCATxtDataOutput			= from.WriteToWTCATxtDataOutput;
			UseCustomPathWTCATxtDataOutput		= from.UseCustomPathWTCATxtDataOutput;
			// Reads through the getter, so when the source's custom-path flag is false this
			// instance receives an empty string rather than the source's stored path. For example,
			// a source with the flag false and a stored path copies over as flag false, path
			// empty.
			PathWTCATxtDataOutput				= from.PathWTCATxtDataOutput;

			WriteToPPMPolygonDataOutput			= from.WriteToPPMPolygonDataOutput;
			UseCustomPathPPMPolygonDataOutput	= from.UseCustomPathPPMPolygonDataOutput;
			// The PPM and SBCA paths follow the same getter rule.
			PathPPMPolygonDataOutput			= from.PathPPMPolygonDataOutput;

			WriteToSBCAJsonDataOutput			= from.WriteToSBCAJsonDataOutput;
			UseCustomPathSBCAJsonDataOutput		= from.UseCustomPathSBCAJsonDataOutput;
			PathSBCAJsonDataOutput				= from.PathSBCAJsonDataOutput;

			TeeLok = from.TeeLok;
			OmniType = from.OmniType;
			TrussTypeByWebPattern = from.TrussTypeByWebPattern;
			_jetset = from.JetSet;
			_lasalign = from.Lasalign;
			_virtek = from.Virtek;
			_dxf = from.DXF;
			_alpine = from.Alpine;
			_printToPrimeCAD = from.PrintToPrimeCAD;
			_retainLumbers = from.RetainLumbers;
			_printDrawingNoteToPrimeCAD = from.PrintDrawingNoteToPrimeCAD;
			_printShopToPrimeCAD = from.PrintShopToPrimeCAD;
			_printMDSMSingleETP = from.PrintMDSMSingleETP;
			_saveTrussOutputRptInfo = from.SaveTrussOutputRptInfo;
			_createCSVFile = from.CreateCSVFile;
			_snapLoadDistanceToNearestJoint = from.SnapLoadDistanceToNearestJoint;
			_useAltMaterialFixityOnReDesign = from.UseAltMaterialFixityOnReDesign;
			_useExistingMaterial = from.UseExistingMaterial;
		}
		#endregion

		#region ISettingsPluginProperties Members

		/// <summary>
		/// Starts as None for new and deserialized instances alike, because field initializers run
		/// before either constructor body.
		/// </summary>
		private PersistedPropertiesFlags _settingFlags = PersistedPropertiesFlags.None;
		public PersistedPropertiesFlags SettingFlags
		{
			get { return _settingFlags; }
			set { _settingFlags = value; }
		}

		private string _settingName;
		public string SettingName
		{
			get { return _settingName; }
			set { _settingName = value; }
		}

		#endregion

		#region Serialization 
		/// <summary>
		/// Version marker for the stream layout; Current is 1, and the deserialization constructor
		/// compares the stored version against it.
		/// </summary>
		private enum SerializedVersion
		{
			Current = 1,
		}
		/// <summary>
		/// This initializer value is also the default read at the start of the deserialization
		/// constructor.
		/// </summary>
		private int _fileSerializedVersion = (int)SerializedVersion.Current;
		#endregion
	}
}
