/*
 * Holds the report output choices as two ReportCollectionSettings, one per batch and one per
 * truss, each with a produce flag and a list of EngineeringReportingOutputInfo entries keyed by
 * Guid. The copy constructors build new lists of new entries, so a copy can be edited without
 * touching its source. Deserialization fills fields through SerializationHelper, then reads a
 * version number. Data with an older version or no version is reset to empty collections and
 * rebuilt from four older integer fields. Each of those fields becomes an entry whose Guid comes
 * from static properties that choose their literal by the current application configuration.
 */
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using System;
using LormeNix.Infrastructure.Resources.Strings;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.Settings;

namespace LormeNix.Defaults.ProgramSettings
{
	/// <summary>
	/// Class for storing all properties related to the different types of reports
	/// supported by the program as well as the settings for that report to be viewed, 
	/// printed, or exported.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class ReportCollectionSettings : PropertiesBase, ICloneable
	{
		#region Fields

		/// <summary>
		/// False after the default constructor and after InitializeDefaultValues; the copy
		/// constructor takes the source's value, or keeps false when the source is null.
		/// </summary>
		bool _produceReports;

		/// <summary>
		/// Reports hands out this same list, so entries added through it skip AddReport's ID check,
		/// as the legacy conversion in ReportingOutputSettings does.
		/// </summary>
		List<EngineeringReportingOutputInfo> _reports;
		#endregion

		#region Properties
		/// <summary>
		/// Property indicating whether to produce any reports. If true, a report is produced
		/// according to the DESReportOptions.
		/// </summary>
		public bool ProduceReports
		{
			get
			{
				return _produceReports;
			}
			set
			{
				_produceReports = value;
			}
		}

		/// <summary>
		/// No setter and no copy: callers get the live list, and changes they make to it change
		/// this object.
		/// </summary>
		public List<EngineeringReportingOutputInfo> Reports
		{
			get
			{
				return _reports;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public ReportCollectionSettings()
		{
			_reports = new List<EngineeringReportingOutputInfo>();
			_produceReports = false;
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="propsToCopy">The instance of this object to copy all the values from</param>
		public ReportCollectionSettings(ReportCollectionSettings propsToCopy)
		{
            // The list is created before the null check, so a null source still yields an empty,
            // usable collection with ProduceReports false.
            _reports = new List<EngineeringReportingOutputInfo>();
            if(propsToCopy != null)
			{
				this._produceReports = propsToCopy._produceReports;
			    foreach(var report in propsToCopy.Reports)
				{
					// Each entry is rebuilt through its copy constructor, so the two collections
					// never share entry objects.
					this._reports.Add(new EngineeringReportingOutputInfo(report));
				}
			}
		}

		/// <summary>
		/// SerializationConstructor - used for deserializing the ReportCollectionSettings from 
		/// a stream such as an object stored in a database
		/// </summary>
		/// <param name="info">Serialization Info containing the data</param>
		/// <param name="context">Serialization Context</param>
		public ReportCollectionSettings(SerializationInfo info, StreamingContext context)
		{
			// Unlike ReportingOutputSettings, no version check follows, so the fields stay exactly
			// as SetFields leaves them.
			SerializationHelper.SetFields(this, info, context);
		}
		#endregion

		/// <summary>
		/// Assigns a new list rather than clearing the old one, so a list obtained earlier from
		/// Reports keeps its entries but is no longer this object's list.
		/// </summary>
		public override void InitializeDefaultValues()
		{
            _produceReports = false;
            _reports = new List<EngineeringReportingOutputInfo>();
        }

        /// <summary>
        /// Two entries with the same ID count as duplicates even if their names differ: adding ID X
        /// with name "A" and then ID X with name "B" leaves one entry and throws ArgumentException
        /// on the second call.
        /// </summary>
        public void AddReport(EngineeringReportingOutputInfo addReport)
        {
			if (!_reports.Any(report => report.ID == addReport.ID))
			{
				_reports.Add(addReport);
			}
			else
			{
				throw new ArgumentException("The EngineeringOutput id '{" + addReport.ID + "' could not be found in the EngineeringOutput that were used in the constructor");
			}
		}

        /// <summary>
        /// List.Remove uses the overridden Equals, which compares only ID, so a different instance
        /// with the same ID removes the first matching entry; an ID not in the list throws
        /// ArgumentException.
        /// </summary>
        public void RemoveReport(EngineeringReportingOutputInfo removeReport)
        {
            if (_reports.Any(report => report.ID == removeReport.ID))
            {
                _reports.Remove(removeReport);
            }
            else
            {
                throw new ArgumentException("The EngineeringOutput id '{" + removeReport.ID + "' could not be found in the EngineeringOutput that were used in the constructor");
            }
        }

	}

	/// <summary>
	/// Pairs a report's Guid with the report name chosen for it; identity, for Equals, GetHashCode
	/// and the collection's duplicate checks, is the Guid alone.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class EngineeringReportingOutputInfo : PropertiesBase
	{
		#region Fields
		/// <summary>
		/// Guid.Empty after the default constructor and InitializeDefaultValues.
		/// </summary>
		private Guid _id;
		private string _selectedReportName;

		public Guid ID
		{
			get { return _id; }
			set { _id = value;  }
		}

		public string SelectedReportName
        {
			get { return _selectedReportName; }
			set { _selectedReportName = value;  }
        }
		#endregion

		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public EngineeringReportingOutputInfo()
		{
			// Defaults are Guid.Empty and an empty name.
			_id = Guid.Empty;
			_selectedReportName = "";
		}
		public EngineeringReportingOutputInfo(Guid id, String selectedReportName)
		{
            _id = id;
            _selectedReportName = selectedReportName;
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="commandToCopy">The instance of this object to copy all the values from</param>
		public EngineeringReportingOutputInfo(EngineeringReportingOutputInfo commandToCopy)
		{
			// The source must not be null, since its fields are read directly.
			_id = commandToCopy._id;
			_selectedReportName = commandToCopy._selectedReportName;
		}
		/// <summary>
		/// SerializationConstructor - used for deserializing the EngineeringReportingOutputInfo from 
		/// a stream such as an object stored in a database
		/// </summary>
		/// <param name="info">Serialization Info containing the data</param>
		/// <param name="context">Serialization Context</param>
		public EngineeringReportingOutputInfo(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
		}


		public override void InitializeDefaultValues()
		{
			_id = Guid.Empty;
			_selectedReportName = "";


		}

		/// <summary>
		/// The name is ignored: two entries with the same ID and different names are equal. Null or
		/// any other type gives false, because the is test fails on them.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is EngineeringReportingOutputInfo))
			{
				return false;
			}
			EngineeringReportingOutputInfo other = (EngineeringReportingOutputInfo)obj;
			return this.ID == other.ID;
		}

		/// <summary>
		/// Hashes only the ID, matching Equals, so equal entries always land in the same hash
		/// bucket.
		/// </summary>
		public override int GetHashCode()
		{
			return (EqualityComparer<Guid>.Default.GetHashCode(this.ID));
		}

		#endregion
	}

	/// <summary>
	/// Class for storing all properties related to the different types of reports
	/// supported by the program as well as the settings for that report to be viewed, 
	/// printed, or exported.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class ReportingOutputSettings : PropertiesBase, ISerializable
	{
		#region Fields

        /// <summary>
        /// Both are created by every constructor; the public setters accept null, and the copy
        /// constructor turns a null source collection into an empty one.
        /// </summary>
        ReportCollectionSettings _perBatchReportSettings;
        ReportCollectionSettings _perTrussReportSettings;

        /// <summary>
        /// Each read builds a new Guid from one of two literals, chosen by whether the current
        /// configuration is TenHundred; nothing is cached.
        /// </summary>
        public static Guid EngineeringDrawingID
		{
			get
			{
                return new Guid(ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TenHundred) ? "B2C6BA1F-4017-4B6D-9C53-F94D77F77052" : "BDD492CD-3BF1-4E39-863C-A25298877F13");
			}
		}

        /// <summary>
        /// Under TenHundred this report has no ID and Guid.Empty is returned; otherwise a fixed
        /// Guid is returned.
        /// </summary>
        public static Guid ThreeColumnEngineeringDrawingID
        {
            get
            {
                if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TenHundred))
                {
                    return Guid.Empty;
                }
                else
                {
                    return new Guid("D761D15D-1EDC-4F9F-9057-FAF87848963D");
                }
            }
        }

        /// <summary>
        /// Same pattern as ThreeColumnEngineeringDrawingID: Guid.Empty under TenHundred, a fixed
        /// Guid otherwise.
        /// </summary>
        public static Guid TPIJointQCDetailsDrawingID
        {
            get
            {
                if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TenHundred))
                {
                    return Guid.Empty;
                }
                else
                {
                    return new Guid("0200301F-4C9B-4AB1-8BD4-801FB4C138E9");
                }
            }
        }

        /// <summary>
        /// Like EngineeringDrawingID, one of two literals chosen by configuration on each read; the
        /// legacy _jointBlowupsDrawing conversion uses this ID.
        /// </summary>
        public static Guid JointBlowupsID
        {
            get
            {
                return new Guid(ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TenHundred) ? "B7138EF1-E3C1-4F84-8E60-FC696F616357" : "ACB75D4B-1089-41D7-BD48-F7C84F3177C9");
            }
        }

        /// <summary>
        /// The legacy _estimatingDrawing conversion uses this configuration-dependent ID.
        /// </summary>
        public static Guid EstimateDrawingID
        {
            get
            {
                return new Guid(ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TenHundred) ? "34773B91-8195-4F95-97C5-FD40800E9A19" : "997B8E67-AC5F-4DC4-A046-0710A74283C1");
            }
        }

        /// <summary>
        /// The legacy _shopDrawing conversion uses this configuration-dependent ID.
        /// </summary>
        public static Guid ShopDrawingID
        {
            get
            {
                return new Guid(ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TenHundred) ? "3DE5BFDC-C2D7-47F0-8B85-98F9CA1E9E82" : "BCAD4F86-7B2C-4509-BAFD-8730274D3BBB");
            }
        }

        public static Guid LandscapeShopDrawingID
        {
            get
            {
                return new Guid(ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TenHundred) ? "6F6FE8D4-1C94-44E2-AE72-C4C341ED22DA" : "1300F665-D658-4CDB-86E7-C716B89F38DF");
            }
        }


        #endregion

        #region Properties

        public ReportCollectionSettings PerBatchReportSettings
        {
            get { return _perBatchReportSettings; }
            set { _perBatchReportSettings = value; }
        }

        public ReportCollectionSettings PerTrussReportSettings
        {
            get { return _perTrussReportSettings; }
            set { _perTrussReportSettings = value; }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The older integer fields hold these values, which the deserialization constructor
        /// compares against: None 0, PerTruss 1, PerBatch 2.
        /// </summary>
        [Obsolete]
		public enum ReportOutputOption
		{
			None = 0,
			PerTruss,
			PerBatch
		}

		/// <summary>
		/// Used to store a version number of the serialized version in SerializationVersion 
		/// </summary>
		private enum SerializationVersion : int
		{
			// Represents earliest (unknown version) or the first released version
			// of ReportCollectionSettings's serialization
			InitialVersion = 0,
			// Version when _serializationVersion field was added to aide in differentiating between versions
			DynamicReportSelectionUpdateVersion
		}
		/// <summary>
		/// Every constructor leaves this at DynamicReportSelectionUpdateVersion; it is below that
		/// only while the deserialization constructor is handling older data.
		/// </summary>
		ReportingOutputSettings.SerializationVersion _serializationVersion;

		#endregion

		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public ReportingOutputSettings()
		{
			_perBatchReportSettings = new ReportCollectionSettings();
			_perTrussReportSettings = new ReportCollectionSettings();
		    // New objects are marked current, so nothing here treats them as legacy data.
		    _serializationVersion = SerializationVersion.DynamicReportSelectionUpdateVersion;
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="propsToCopy">The instance of this object to copy all the values from</param>
		public ReportingOutputSettings(ReportingOutputSettings propsToCopy)
		{
			// propsToCopy itself must not be null; each collection is copied deeply, or created
			// empty when the source's collection is null.
			if (propsToCopy.PerBatchReportSettings == null)
			{
				_perBatchReportSettings = new ReportCollectionSettings();
			}
			else
			{
				_perBatchReportSettings = new ReportCollectionSettings(propsToCopy._perBatchReportSettings);
			}

            if (propsToCopy.PerTrussReportSettings == null)
            {
                _perTrussReportSettings = new ReportCollectionSettings();
            }
            else
            {
                _perTrussReportSettings = new ReportCollectionSettings(propsToCopy._perTrussReportSettings);
            }

            // The copy is marked current whatever version the source held.
            _serializationVersion = SerializationVersion.DynamicReportSelectionUpdateVersion;
		}

		/// <summary>
		/// SerializationConstructor - used for deserializing the ReportingOutputSettings from 
		/// a stream such as an object stored in a database
		/// </summary>
		/// <param name="info">Serialization Info containing the data</param>
		/// <param name="context">Serialization Context</param>
		protected ReportingOutputSettings(SerializationInfo info, StreamingContext context)
		{
			// Fields are filled first; the version check below decides whether to keep them or to
			// rebuild the collections.
			SerializationHelper.SetFields(this, info, context);

			// Data without the version entry is taken to be InitialVersion.
			if (SerializationHelper.ContainsName(info, "_serializationVersion"))
			{
				_serializationVersion = (SerializationVersion)info.GetInt32("_serializationVersion");
			}
			else
			{
				// This version present earliest (unknown version) or the first released version
				// of ReportCollectionSettings's serialization
				_serializationVersion = SerializationVersion.InitialVersion;
			}

			// Only older data is converted; data already at the current version keeps the
			// collections SetFields restored.
			if (_serializationVersion != SerializationVersion.DynamicReportSelectionUpdateVersion)
			{

				// Whatever SetFields put into the two collections is discarded, so the conversion
				// starts from two empty collections with ProduceReports false.
				this.InitializeDefaultValues();

#pragma warning disable CS0612 // Type or member is obsolete
				// Example: _shopDrawing = 2 (PerBatch) turns on per-batch output and adds
				// ShopDrawingID with the standard layout name; 1 does the same for per truss; 0 or
				// any other value adds nothing.
				if (SerializationHelper.ContainsName(info, "_shopDrawing"))
				{
                    int value = info.GetInt32("_shopDrawing");

                    if (value == (int)ReportOutputOption.PerBatch)
                    {
                        _perBatchReportSettings.ProduceReports = true;
						// The name comes from the string resources at load time, and the entry
						// goes straight into the list without AddReport's duplicate check.
						_perBatchReportSettings.Reports.Add(new EngineeringReportingOutputInfo(ShopDrawingID, Strings.Text(IntegrationInterfacesString.StandardReportLayout)));
                    }
                    else if (value == (int)ReportOutputOption.PerTruss)
                    {
                        _perTrussReportSettings.ProduceReports = true;
                        _perTrussReportSettings.Reports.Add(new EngineeringReportingOutputInfo(ShopDrawingID, Strings.Text(IntegrationInterfacesString.StandardReportLayout)));
                    }
				}
#pragma warning restore CS0612 // Type or member is obsolete

#pragma warning disable CS0612 // Type or member is obsolete
				// Same conversion for joint blowups, appended after any shop drawing entry.
				if (SerializationHelper.ContainsName(info, "_jointBlowupsDrawing"))
				{
                    int value = info.GetInt32("_jointBlowupsDrawing");

                    if (value == (int)ReportOutputOption.PerBatch)
                    {
                        _perBatchReportSettings.ProduceReports = true;
                        _perBatchReportSettings.Reports.Add(new EngineeringReportingOutputInfo(JointBlowupsID, Strings.Text(IntegrationInterfacesString.JointBlowupsReportLayout)));
                    }
                    else if (value == (int)ReportOutputOption.PerTruss)
                    {
                        _perTrussReportSettings.ProduceReports = true;
                        _perTrussReportSettings.Reports.Add(new EngineeringReportingOutputInfo(JointBlowupsID, Strings.Text(IntegrationInterfacesString.JointBlowupsReportLayout)));
                    }
				}
#pragma warning restore CS0612 // Type or member is obsolete
#pragma warning disable CS0612 // Type or member is obsolete
				// Same conversion for the engineering drawing. Example: old data with _shopDrawing
				// = 2 and _engineeringDrawing = 2 ends with a per-batch list of ShopDrawingID then
				// EngineeringDrawingID.
				if (SerializationHelper.ContainsName(info, "_engineeringDrawing"))
				{
                    int value = info.GetInt32("_engineeringDrawing");

                    if (value == (int)ReportOutputOption.PerBatch)
                    {
                        _perBatchReportSettings.ProduceReports = true;
                        _perBatchReportSettings.Reports.Add(new EngineeringReportingOutputInfo(EngineeringDrawingID, Strings.Text(IntegrationInterfacesString.EngineeringReportLayout)));
                    }
                    else if (value == (int)ReportOutputOption.PerTruss)
                    {
                        _perTrussReportSettings.ProduceReports = true;
                        _perTrussReportSettings.Reports.Add(new EngineeringReportingOutputInfo(EngineeringDrawingID, Strings.Text(IntegrationInterfacesString.EngineeringReportLayout)));
                    }
				}
#pragma warning restore CS0612 // Type or member is obsolete
#pragma warning disable CS0612 // Type or member is obsolete
				// Same conversion for estimating, the last entry added.
				if (SerializationHelper.ContainsName(info, "_estimatingDrawing"))
				{
                    int value = info.GetInt32("_estimatingDrawing");

                    if (value == (int)ReportOutputOption.PerBatch)
                    {
                        _perBatchReportSettings.ProduceReports = true;
                        _perBatchReportSettings.Reports.Add(new EngineeringReportingOutputInfo(EstimateDrawingID, Strings.Text(IntegrationInterfacesString.EstimatingReportLayout)));
                    }
                    else if (value == (int)ReportOutputOption.PerTruss)
                    {
                        _perTrussReportSettings.ProduceReports = true;
                        _perTrussReportSettings.Reports.Add(new EngineeringReportingOutputInfo(EstimateDrawingID, Strings.Text(IntegrationInterfacesString.EstimatingReportLayout)));
                    }
				}
#pragma warning restore CS0612 // Type or member is obsolete

				// After conversion the object is marked current, matching objects built by the
				// other constructors.
				_serializationVersion = SerializationVersion.DynamicReportSelectionUpdateVersion;
			}

		}

		#endregion

		#region Methods
		/// <summary>
		/// Goes through the copy constructor, so the clone has its own collections and entries and
		/// is marked current.
		/// </summary>
		public override object Clone()
		{
			var clone = new ReportingOutputSettings(this);

			return clone;
		}

		/// <summary>
		/// Replaces both collections with new empty ones but leaves _serializationVersion
		/// unchanged.
		/// </summary>
		public override void InitializeDefaultValues()
		{
            _perBatchReportSettings = new ReportCollectionSettings();
            _perTrussReportSettings = new ReportCollectionSettings();
        }

		/// <summary>
		/// Every field is written by SerializationHelper, which the deserialization constructor
		/// reads back.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
#pragma warning disable CS0612 // Type or member is obsolete
			SerializationHelper.GetFieldData(this, info, context);
#pragma warning restore CS0612 // Type or member is obsolete
		}

		#endregion
	}
}
