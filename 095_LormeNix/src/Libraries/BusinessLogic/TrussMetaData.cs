/*
 * Holds a flat, display-ready summary of one truss and converts it to and from stored library
 * values, one value per field. One constructor fills the fields from a
 * TrussObjectPropertyExtractor and registers the truss with TrussTracker. The other rebuilds them
 * from TrussLibraryValue records, sending each through SetCorrespondingProperty. GetValues walks
 * every PropertyNameType and uses GetTrussPropertyForDB to turn each field back into a string plus
 * a hash. A value only survives a round trip if both switches handle its name. Read-only Display
 * properties turn raw codes into resource text, and the label and its ID are persisted together as
 * one divided string.
 */
using System;
using System.Collections.Generic;
using LormeNix.TrussBase;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Persistence;
using LormeNix.Truss.Helpers;
using LormeNix.Integration.Utilities.Extensions;
using LormeNix.Defaults;
using LormeNix.Foundation.Units;
using LormeNix.Libraries.DataAccess;
using LormeNix.Libraries.Utilities;
using System.ComponentModel;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Libraries.BusinessEntities.Entities;
using System.Runtime.InteropServices;
using System.Data.SqlTypes;

namespace LormeNix.Libraries.BusinessLogic
{
	/// <summary>
	/// Every value lives in a private field. Most public members are read-only views; only
	/// Obsolete, Label, Comments, LastEdit, LastUserEdited and TrussLibraryName can be set after
	/// construction.
	/// </summary>
	[Serializable]
	public class TrussMetaData : INotifyPropertyChanged
	{
		#region Constructors
		/// <summary>
		/// With this initialiser, an instance rebuilt from library values that has no
		/// LastUserEdited entry reads as empty, not null. The extractor constructor also maps a
		/// null value to empty.
		/// </summary>
		private string lastUserEdited = string.Empty;
		/// <summary>
		/// Registers the truss and its stream with TrussTracker under the extractor's ID before
		/// copying anything; TrussObject and ITruss_Stream later read them back through that ID.
		/// List values are copied into new lists, so adding or removing items in the extractor's
		/// collections later does not change this instance. Comments always start empty here.
		/// </summary>
		public TrussMetaData(TrussObjectPropertyExtractor extractor)
		{
			TrussTracker.TrackTruss(extractor.TrussID, extractor.TLPersist.Truss, extractor.TrussStream);

			trussID = extractor.TrussID;
			obsolete = extractor.Obsolete;
			profilePoints = new List<Point2D>(extractor.ProfilePoints);

			string label;
			string labelID;
			// The extractor's label may carry the combined label and ID. Splitting it here means
			// Label shows only the readable part, while GetTrussPropertyForDB joins both parts
			// again when saving.
			GetLabelParts(extractor.Label, out label, out labelID);
			this.label = label;
			this.labelID = labelID;

			trussTypeName = extractor.TrussTypeName;
			isGirder = extractor.IsGirder;
			gableType = extractor.GableType;
			ply = extractor.Ply;
			span = extractor.Span;
			spacing = extractor.Spacing;
			height = extractor.Height;
			overallHeight = extractor.OverallHeight;
			buildingCode = extractor.BuildingCode;
			loadingStandard = extractor.LoadingStandard;
			exposureCategory = extractor.ExposureCategory;
			windSpeed = extractor.WindSpeed;
			topChordLiveLoad = extractor.TopChordLiveLoad;
			topChordDeadLoad = extractor.TopChordDeadLoad;
			topChordSnowLoad = extractor.TopChordSnowLoad;
			bottomChordLiveLoad = extractor.BottomChordLiveLoad;
			bottomChordDeadLoad = extractor.BottomChordDeadLoad;
			liveLoadRatio = extractor.LiveLoadRatio;
			liveLoadAbsolute = extractor.LiveLoadAbsolute;
			liveLoadDurationFactor = extractor.LiveLoadDurationFactor;
			totalLoadRatio = extractor.TotalLoadRatio;
			totalLoadAbsolute = extractor.TotalLoadAbsolute;
			bearingCount = extractor.BearingCount;
			bearingWidths = new List<float>(extractor.BearingWidths);
			bearingLocations = new List<float>(extractor.BearingLocations);
			overhangs = new List<float>(extractor.Overhangs);
			extensions = new List<float>(extractor.Extensions);
			topChordMaterial = extractor.TopChordMaterial;
			bottomChordMaterial = extractor.BottomChordMaterial;
			webMaterial = extractor.WebMaterial;
			// Only the left-side slopes are kept. They are persisted under the LeftTopChordSlope
			// and LeftBottomChordSlope names.
			topChordSlope = extractor.LeftTopChordSlope;
			bottomChordSlope = extractor.LeftBottomChordSlope;
			leftHeelHeight = extractor.LeftHeelHeight;
			rightHeelHeight = extractor.RightHeelHeight;
			// End cuts are held as plain ints so they go through the int converters;
			// GetEndCutDisplay casts them back to BevelType for display.
			leftEndCut = (int) extractor.LeftEndCut;
			rightEndCut = (int) extractor.RightEndCut;
			comments = string.Empty;
			lastEdit = extractor.LastEdit;
			lastUserEdited = extractor.LastUserEdited ?? string.Empty;
			trussLibraryName = extractor.TrussLibraryName ?? string.Empty;
		}

		/// <summary>
		/// Rebuilds the fields from stored records. Any field without a matching record keeps its
		/// default: zero or false for values, null for strings and lists, except lastUserEdited,
		/// which starts empty. Records whose field maps to no known property are skipped, because
		/// the bool returned by SetCorrespondingProperty is ignored.
		/// </summary>
		public TrussMetaData(IEnumerable<TrussLibraryValue> libraryValues, Dictionary<Guid, TrussLibraryField> trussLibraryFieldTable)
		{
			Guid? trussID = null;
			foreach (TrussLibraryValue value in libraryValues)
			{
				// The ID is taken from the first record only; later records' ComponentFilesID
				// values are not compared with it.
				if (trussID == null)
					trussID = value.ComponentFilesID;
				// This uses the dictionary indexer, so a record whose field ID is missing from the
				// table throws KeyNotFoundException instead of being skipped.
				TrussLibraryField field = trussLibraryFieldTable[value.TrussLibraryFieldsID];
				SetCorrespondingProperty(value, field);
			}
			// With an empty sequence no ID is found and trussID stays Guid.Empty.
			if (trussID != null)
				this.trussID = (Guid) trussID;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Both properties query the tracker by TrussID on every read rather than holding a
		/// reference. In this class only the extractor constructor registers with the tracker, so
		/// instances rebuilt from library values get whatever the tracker already holds for that
		/// ID.
		/// </summary>
		public ITruss TrussObject => TrussTracker.GetTrussObject(TrussID);
		public Byte[] ITruss_Stream => TrussTracker.GetTrussStream(TrussID);

		/// <summary>
		/// Set only in the constructors and exposed without a setter, so the ID that GetValues
		/// writes into each record stays fixed for the life of the instance.
		/// </summary>
		private Guid trussID;
		public Guid TrussID
		{
			get { return trussID; }
		}

		private bool obsolete;
		[DisplayName("Prop_Obsolete")]
		[Description("Prop_Obsolete_Desc")]
		public bool Obsolete
		{
			get { return this.obsolete; }
			set { this.obsolete = value; }
		}

		/// <summary>
		/// ProfilePoints returns this list itself, so a caller that changes it changes what is
		/// persisted. DisplayProfilePoints formats it with the same converter GetTrussPropertyForDB
		/// uses.
		/// </summary>
		private List<Point2D> profilePoints;
		public string DisplayProfilePoints => TrussMetaDataAdapter.ConvertToString(profilePoints);
		public List<Point2D> ProfilePoints
		{
			get { return profilePoints; }
		}

		// Stored combined as label + LabelDivider + labelID
		private string label;
		/// <summary>
		/// Has no public accessor and is written out only as the second half of the combined label,
		/// so assigning Label keeps the existing ID.
		/// </summary>
		private string labelID;
		[DisplayName("Prop_Label")]
		[Description("Prop_Label_Desc")]
		public string Label
		{
			get { return this.label; }
			set { this.label = value; }
		}

		private string trussTypeName;
		[DisplayName("Prop_TrussType")]
		[Description("Prop_TrussType_Desc")]
		public string DisplayTrussTypeName => this.trussTypeName;

		private double span;
		/// <summary>
		/// The ExternalUnit attributes pair a measurement kind with a size name for whatever
		/// formats these values; the fields themselves hold the numbers as stored.
		/// </summary>
		[ExternalUnit(MeasurementType.Length, "Medium")]
		[DisplayName("Prop_Span")]
		[Description("Prop_Span_Desc")]
		public double DisplaySpan => span;
		private string buildingCode;
		[DisplayName("Prop_BuildingCode")]
		[Description("Prop_BuildingCode_Desc")]
		public string DisplayBuildingCode => this.buildingCode;
		private double topChordLiveLoad;
		[ExternalUnit(MeasurementType.Pressure, "Small")]
		[DisplayName("Prop_TCLiveLoad")]
		[Description("Prop_TCLiveLoad_Desc")]
		public double DisplayTopChordLiveLoad => topChordLiveLoad;

		private double topChordDeadLoad;
		[ExternalUnit(MeasurementType.Pressure, "Small")]
		[DisplayName("Prop_TCDeadLoad")]
		[Description("Prop_TCDeadLoad_Desc")]
		public double DisplayTopChordDeadLoad => topChordDeadLoad;

		/// <summary>
		/// Has no display property; it is read from and written to the LiveLoadSnow library field.
		/// </summary>
		private double topChordSnowLoad;

		private double bottomChordLiveLoad;
		[ExternalUnit(MeasurementType.Pressure, "Small")]
		[DisplayName("Prop_BCLiveLoad")]
		[Description("Prop_BCLiveLoad_Desc")]
		public double DisplayBottomChordLiveLoad => bottomChordLiveLoad;

		private double bottomChordDeadLoad;
		[ExternalUnit(MeasurementType.Pressure, "Small")]
		[DisplayName("Prop_BCDeadLoad")]
		[Description("Prop_BCDeadLoad_Desc")]
		public double DisplayBottomChordDeadLoad => bottomChordDeadLoad;

		private double liveLoadRatio;
		[DisplayName("Prop_LiveLoadRatio")]
		[Description("Prop_LiveLoadRatio_Desc")]
		public double DisplayLiveLoadRatio => this.liveLoadRatio;

		private double liveLoadAbsolute;
		[ExternalUnit(MeasurementType.Pressure, "Medium")]
		[DisplayName("Prop_LiveLoadAbsolute")]
		[Description("Prop_LiveLoadAbsolute_Desc")]
		public double DisplayLiveLoadAbsolute => this.liveLoadAbsolute;

		private double liveLoadDurationFactor;
		[DisplayName("Prop_LiveLoadDurationFactor")]
		[Description("Prop_LiveLoadDurationFactor_Desc")]
		public double DisplayLiveLoadDurationFactor => this.liveLoadDurationFactor;
		private double totalLoadRatio;
		[DisplayName("Prop_TotalLoadRatio")]
		[Description("Prop_TotalLoadRatio_Desc")]
		public double DisplayTotalLoadRatio => this.totalLoadRatio;

		private double totalLoadAbsolute;
		[ExternalUnit(MeasurementType.Pressure, "Medium")]
		[DisplayName("Prop_TotalLoadAbsolute")]
		[Description("Prop_TotalLoadAbsolute_Desc")]
		public double DisplayTotalLoadAbsolute => this.totalLoadAbsolute;

		private double spacing;
		[ExternalUnit(MeasurementType.Length, "Medium")]
		[DisplayName("Prop_Spacing")]
		[Description("Prop_Spacing_Desc")]
		public double DisplaySpacing => this.spacing;

		/// <summary>
		/// The count is stored on its own; nothing here derives it from, or checks it against, the
		/// lengths of bearingWidths or bearingLocations.
		/// </summary>
		private int bearingCount;
		[DisplayName("Prop_NumBearings")]
		[Description("Prop_NumBearings_Desc")]
		public int DisplayBearingCount => bearingCount;
		public int BearingCount
		{
			get { return this.bearingCount; }
		}

		/// <summary>
		/// DisplayBearingWidths and BearingWidths both return this same list, so edits through
		/// either one reach the persisted value. The same holds for bearingLocations.
		/// </summary>
		private List<float> bearingWidths;
		[ExternalUnit(MeasurementType.Length, "Medium")]
		[DisplayName("Prop_BearingWidths")]
		[Description("Prop_BearingWidths_Desc")]
		public ICollection<float> DisplayBearingWidths => bearingWidths;
		public List<float> BearingWidths
		{
			get { return bearingWidths; }
		}

		private List<float> bearingLocations;
		[ExternalUnit(MeasurementType.Length, "Medium")]
		[DisplayName("Prop_BearingLocations")]
		[Description("Prop_BearingLocations_Desc")]
		public ICollection<float> DisplayBearingLocations => bearingLocations; 
		public List<float> BearingLocations
		{
			get { return bearingLocations; }
		}

		private int loadingStandard;
		[DisplayName("Prop_LoadingStandard")]
		[Description("Prop_LoadingStandard_Desc")]
		public string DisplayLoadingStandard
		{
			get
			{
				// The stored int is cast to LoadingStandardType without a range check. Any value
				// that matches none of the five cases shows as Resource.Unknown.
				switch ((LoadingStandardType)loadingStandard)
				{
					case LoadingStandardType.SNOW_ASCE_98:
						return Resource.LoadingStandardType_SNOW_ASCE_98;
					case LoadingStandardType.SNOW_ASCE_02:
						return Resource.LoadingStandardType_SNOW_ASCE_02;
					case LoadingStandardType.SNOW_ASCE_05:
						return Resource.LoadingStandardType_SNOW_ASCE_05;
					case LoadingStandardType.SNOW_ASCE_10:
						return Resource.LoadingStandardType_SNOW_ASCE_10;
					case LoadingStandardType.SNOW_ASCE_16:
						return Resource.LoadingStandardType_SNOW_ASCE_16;
					default:
						return Resource.Unknown;
				}
			}
		}
		public int LoadingStandard => this.loadingStandard;

		private int exposureCategory;
		[DisplayName("Prop_ExposureCategory")]
		[Description("Prop_ExposureCategory_Desc")]
		public string DisplayExposureCategory
		{
			get
			{
				// Same pattern as the loading standard: six categories get their resource text,
				// and any other code shows as Resource.Unknown.
				switch ((LormeNix.Defaults.ExposureCategory)exposureCategory)
				{
					case LormeNix.Defaults.ExposureCategory.AboveTreeline:
						return Resource.ExposureCategory_AboveTreeline;
					case LormeNix.Defaults.ExposureCategory.AlaskaOpenField:
						return Resource.ExposureCategory_AlaskaOpenField;
					case LormeNix.Defaults.ExposureCategory.FlatOpenTerrain:
						return Resource.ExposureCategory_FlatOpenTerrain;
					case LormeNix.Defaults.ExposureCategory.ScatteredObstructions:
						return Resource.ExposureCategory_ScatteredObstructions;
					case LormeNix.Defaults.ExposureCategory.SnowLoadingOnly:
						return Resource.ExposureCategory_SnowLoadingOnly;
					case LormeNix.Defaults.ExposureCategory.SuburbanAreas:
						return Resource.ExposureCategory_SuburbanAreas;
					default:
						return Resource.Unknown;
				}
			}
		}
		public int ExposureCategory => this.exposureCategory;

		private float windSpeed;
		[ExternalUnit(MeasurementType.Speed, "Large")]
		[DisplayName("Prop_WindSpeed")]
		[Description("Prop_WindSpeed_Desc")]
		public float DisplayWindSpeed => this.windSpeed;

		private List<float> overhangs;
		[ExternalUnit(MeasurementType.Length, "Medium")]
		[DisplayName("Prop_Overhangs")]
		[Description("Prop_Overhangs_Desc")]
		public ICollection<float> DisplayOverhangs => overhangs;

		private List<float> extensions;

		private string topChordMaterial;
		[DisplayName("Prop_TCMaterial")]
		[Description("Prop_TCMaterial_Desc")]
		public string DisplayTopChordMaterial => topChordMaterial;

		private string bottomChordMaterial;
		[DisplayName("Prop_BCMaterial")]
		[Description("Prop_BCMaterial_Desc")]
		public string DisplayBottomChordMaterial => bottomChordMaterial;

		private string webMaterial;
		[DisplayName("Prop_WebMaterial")]
		[Description("Prop_WebMaterial_Desc")]
		public string DisplayWebMaterial => webMaterial;
		/// <summary>
		/// The field is a float that DisplayHeight widens to double, while overallHeight is exposed
		/// as a float.
		/// </summary>
		private float height;
		[ExternalUnit(MeasurementType.Length, "Medium")]
		[DisplayName("Prop_Height")]
		[Description("Prop_Height_Desc")]
		public double DisplayHeight => height;

		private float overallHeight;
		[ExternalUnit(MeasurementType.Length, "Medium")]
		[DisplayName("Prop_OverallHeight")]
		[Description("Prop_OverallHeight_Desc")]
		public float DisplayOverallHeight => this.overallHeight;

		private bool isGirder;
		public bool IsGirder => isGirder;
		[DisplayName("Prop_IsGirder")]
		[Description("Prop_IsGirder_Desc")]
		public string DisplayIsGirder => isGirder ? Resource.Yes : Resource.No;

		private byte gableType;
		public byte GableType => gableType;
		[DisplayName("Prop_GableType")]
		[Description("Prop_GableType_Desc")]
		public string DisplayGableType
		{
			get
			{
				// Unlike the other display properties, these texts are fixed strings, not
				// resources. Zero and every code other than 1 or 2, for example 3, show as
				// Standard.
				switch (gableType)
				{
					case 1:
						return "Supported";
					case 2:
						return "Structural";
					case 0:
					default:
						return "Standard";
				}
			}
		}

		private int ply;
		[DisplayName("Prop_Ply")]
		[Description("Prop_Ply_Desc")]
		public int DisplayPly => this.ply;

		private float topChordSlope;
		[ExternalUnit(MeasurementType.Angle, "AngleSpecial")]
		[DisplayName("Prop_TopChordSlope")]
		[Description("Prop_TopChordSlope_Desc")]
		public float DisplayTopChordSlope => this.topChordSlope;

		private float bottomChordSlope;
		[ExternalUnit(MeasurementType.Angle, "AngleSpecial")]
		[DisplayName("Prop_BottomChordSlope")]
		[Description("Prop_BottomChordSlope_Desc")]
		public float DisplayBottomChordSlope => this.bottomChordSlope;

		private float leftHeelHeight;
		private float rightHeelHeight;
		[ExternalUnit(MeasurementType.Length, "Medium")]
		[DisplayName("Prop_HeelHeights")]
		[Description("Prop_HeelHeights_Desc")]
		public ICollection<float> DisplayHeelHeights => new float[] { leftHeelHeight, rightHeelHeight };

		private int leftEndCut;
		private int rightEndCut;
		/// <summary>
		/// Formats as the left cut, then a comma and a space, then the right cut, each through
		/// GetEndCutDisplay.
		/// </summary>
		[DisplayName("Prop_EndCuts")]
		[Description("Prop_EndCuts_Desc")]
		public string DisplayEndCuts => $"{GetEndCutDisplay(leftEndCut)}, {GetEndCutDisplay(rightEndCut)}";

		/// <summary>
		/// Casts the stored int to BevelType. Only Double and Single get their own text; None and
		/// every unrecognised code return the None text.
		/// </summary>
		private string GetEndCutDisplay(int endCutType)
		{
			switch ((BevelType)endCutType)
			{
				case LormeNix.FabricatedItems.BevelType.Double:
					return Resource.BevelType_Double;
				case LormeNix.FabricatedItems.BevelType.Single:
					return Resource.BevelType_Single;
				case LormeNix.FabricatedItems.BevelType.None:
				default:
					return Resource.BevelType_None;
			}
		}

		/// <summary>
		/// Starts empty when built from an extractor, but is null when built from library values
		/// that have no Comments record.
		/// </summary>
		private string comments;
		[DisplayName("Prop_Comments")]
		[Description("Prop_Comments_Desc")]
		public string Comments
		{
			get { return this.comments; }
			set { this.comments = value; }
		}

		private DateTime lastEdit;
		[DisplayName("Prop_LastEdit")]
		[Description("Prop_LastEdit_Desc")]
		public DateTime LastEdit
		{
			get { return this.lastEdit; }
			set { this.lastEdit = value; }
		}

		[DisplayName("Prop_LastUserEdited")]
		[Description("Prop_LastUserEdited_Desc")]
		public string LastUserEdited
		{
			get { return lastUserEdited; }
			set { lastUserEdited = value; }
		}

		private string trussLibraryName;
		[DisplayName("Prop_TrussLibraryName")]
		[Description("Prop_TrussLibraryName_Desc")]
		public string TrussLibraryName
		{
			get { return trussLibraryName; }
			// This is the only setter in the class that raises PropertyChanged. Changing Label,
			// Comments, Obsolete, LastEdit or LastUserEdited notifies no listener.
			set
			{
				trussLibraryName = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TrussLibraryName)));
			}
		}
		#endregion

		#region Delegates
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Functions
		/// <summary>
		/// Separates the readable label from its ID inside the single persisted label string.
		/// Changing it would stop GetLabelParts from splitting labels already stored with the old
		/// divider.
		/// </summary>
		public static string LabelDivider { get; } = "δδ";
		/// <summary>
		/// Splits on the divider and drops empty pieces. "A1", the divider, then "X9" gives label
		/// "A1" and ID "X9". "A1" alone, or "A1" followed only by the divider, gives "A1" and an
		/// empty ID. A leading divider before "X9" makes "X9" the label. Empty input gives two
		/// empty strings. With three or more pieces neither branch runs, so the whole input stays
		/// the label and the ID is empty. A null fullLabel throws at Split.
		/// </summary>
		public static void GetLabelParts(string fullLabel, out string label, out string guid)
		{
			label = fullLabel;
			guid = string.Empty;
			string[] parts = fullLabel.Split(new[] { LabelDivider }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 2)
			{
				label = parts[0];
				guid = parts[1];
			}
			else if (parts.Length == 1)
			{
				label = parts[0];
				guid = string.Empty;
			}
		}
		/// <summary>
		/// Maps the field's ID to a PropertyNameType and converts the stored string into the
		/// matching field, using the data type the field declares. Returns false when the ID maps
		/// to no name or the name has no case here. TrussLabel, which GetTrussPropertyForDB also
		/// writes, has no case, so the label comes only from the Label record. Conversion errors
		/// from ConvertFromString are not caught here.
		/// </summary>
		private bool SetCorrespondingProperty(TrussLibraryValue libraryValue, TrussLibraryField libraryField)
		{
			bool success = true;
			string stringValue = libraryValue.StringValue;
			PropertyTypes propertyType = libraryField.PropertyDataType;
			PropertyNameType? type = libraryField.TrussLibraryFieldsId.GetPropertyNameType();
			if (type == null)
				success = false;
			else switch (type)
			{
					case PropertyNameType.BearingCount:
						bearingCount = TrussMetaDataAdapter.ConvertFromString<int>(stringValue, propertyType);
						break;
					case PropertyNameType.BearingLocations:
						bearingLocations = TrussMetaDataAdapter.ConvertFromString<List<float>>(stringValue, propertyType);
						break;
					case PropertyNameType.BearingWidths:
						bearingWidths = TrussMetaDataAdapter.ConvertFromString<List<float>>(stringValue, propertyType);
						break;
					case PropertyNameType.WebMaterial:
						webMaterial = TrussMetaDataAdapter.ConvertFromString<string>(stringValue, propertyType);
						break;
					case PropertyNameType.BottomChordMaterial:
						bottomChordMaterial = TrussMetaDataAdapter.ConvertFromString<string>(stringValue, propertyType);
						break;
					case PropertyNameType.BottomChordDeadLoad:
						bottomChordDeadLoad = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					case PropertyNameType.BottomChordLiveLoad:
						bottomChordLiveLoad = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					case PropertyNameType.BuildingCode:
						buildingCode = TrussMetaDataAdapter.ConvertFromString<string>(stringValue, propertyType);
						break;
					case PropertyNameType.ExposureCategory:
						exposureCategory = TrussMetaDataAdapter.ConvertFromString<int>(stringValue, propertyType);
						break;
					// Label records hold the combined form, so a single value sets both label and
					// labelID.
					case PropertyNameType.Label:
						string combinedLabel = TrussMetaDataAdapter.ConvertFromString<string>(stringValue, propertyType);
						GetLabelParts(combinedLabel, out label, out labelID);
						break;
					case PropertyNameType.LiveLoadAbsolute:
						liveLoadAbsolute = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					case PropertyNameType.LiveLoadDurationFactor:
						liveLoadDurationFactor = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					// The LiveLoadTotalAbsolute name feeds totalLoadAbsolute, which matches the
					// name GetTrussPropertyForDB writes it under.
					case PropertyNameType.LiveLoadTotalAbsolute:
						totalLoadAbsolute = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					case PropertyNameType.LiveLoadSnow:
						topChordSnowLoad = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					case PropertyNameType.LiveLoadRatio:
						liveLoadRatio = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					case PropertyNameType.LoadingStandard:
						loadingStandard = TrussMetaDataAdapter.ConvertFromString<int>(stringValue, propertyType);
						break;
					case PropertyNameType.Obsolete:
						obsolete = TrussMetaDataAdapter.ConvertFromString<bool>(stringValue, propertyType);
						break;
					case PropertyNameType.ProfilePoints:
						// Points are stored as a flat list of floats taken in consecutive pairs,
						// and a null result becomes an empty list. The index + 1 bound drops a
						// trailing unpaired value: [0, 0, 120, 48, 240] gives (0, 0) and (120,
						// 48).
						IList<float> profilePointList = TrussMetaDataAdapter.ConvertFromString<IList<float>>(stringValue, propertyType) ?? new List<float>();
						List<Point2D> points = new List<Point2D>();
						for (int index = 0; index + 1 < profilePointList.Count; index += 2)
							points.Add(new Point2D(profilePointList[index], profilePointList[index + 1]));
						profilePoints = points;
						break;
					case PropertyNameType.Spacing:
						spacing = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					case PropertyNameType.Span:
						span = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					case PropertyNameType.TopChordDeadLoad:
						topChordDeadLoad = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					case PropertyNameType.TopChordLiveLoad:
						topChordLiveLoad = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					case PropertyNameType.TopChordMaterial:
						topChordMaterial = TrussMetaDataAdapter.ConvertFromString<string>(stringValue, propertyType);
						break;
					case PropertyNameType.TotalLoadRatio:
						totalLoadRatio = TrussMetaDataAdapter.ConvertFromString<double>(stringValue, propertyType);
						break;
					case PropertyNameType.TrussType:
						trussTypeName = TrussMetaDataAdapter.ConvertFromString<string>(stringValue, propertyType);
						break;
					case PropertyNameType.Height:
						height = TrussMetaDataAdapter.ConvertFromString<float>(stringValue, propertyType);
						break;
					case PropertyNameType.OverallHeight:
						overallHeight = TrussMetaDataAdapter.ConvertFromString<float>(stringValue, propertyType);
						break;
					case PropertyNameType.LeftTopChordSlope:
						topChordSlope = TrussMetaDataAdapter.ConvertFromString<float>(stringValue, propertyType);
						break;
					case PropertyNameType.LeftBottomChordSlope:
						bottomChordSlope = TrussMetaDataAdapter.ConvertFromString<float>(stringValue, propertyType);
						break;
					case PropertyNameType.LeftHeelHeight:
						leftHeelHeight = TrussMetaDataAdapter.ConvertFromString<float>(stringValue, propertyType);
						break;
					case PropertyNameType.RightHeelHeight:
						rightHeelHeight = TrussMetaDataAdapter.ConvertFromString<float>(stringValue, propertyType);
						break;
					case PropertyNameType.IsGirder:
						isGirder = TrussMetaDataAdapter.ConvertFromString<bool>(stringValue, propertyType);
						break;
					case PropertyNameType.Ply:
						ply = TrussMetaDataAdapter.ConvertFromString<int>(stringValue, propertyType);
						break;
					case PropertyNameType.GableType:
						// Read as an int, then narrowed to byte, the type that DisplayGableType
						// and ValidTypeForLibrary test.
						gableType = (byte)TrussMetaDataAdapter.ConvertFromString<int>(stringValue, propertyType);
						break;
					case PropertyNameType.LeftEndCut:
						leftEndCut = TrussMetaDataAdapter.ConvertFromString<int>(stringValue, propertyType);
						break;
					case PropertyNameType.RightEndCut:
						rightEndCut = TrussMetaDataAdapter.ConvertFromString<int>(stringValue, propertyType);
						break;
					case PropertyNameType.WindSpeed:
						windSpeed = TrussMetaDataAdapter.ConvertFromString<float>(stringValue, propertyType);
						break;
					case PropertyNameType.Overhangs:
						overhangs = TrussMetaDataAdapter.ConvertFromString<List<float>>(stringValue, propertyType);
						break;
					case PropertyNameType.Comments:
						comments = TrussMetaDataAdapter.ConvertFromString<string>(stringValue, propertyType);
						break;
					case PropertyNameType.TrussLibraryName:
						trussLibraryName = TrussMetaDataAdapter.ConvertFromString<string>(stringValue, propertyType);
						break;
					case PropertyNameType.LastEdit:
						lastEdit = TrussMetaDataAdapter.ConvertFromString<DateTime>(stringValue, propertyType);
						break;
					case PropertyNameType.LastUserEdited:
						lastUserEdited = TrussMetaDataAdapter.ConvertFromString<string>(stringValue, propertyType);
						break;
					default:
						success = false;
						break;
				}
			return success;
		}

		/// <summary>
		/// Tries every PropertyNameType member and keeps those GetTrussPropertyForDB handles. Each
		/// kept record pairs the member's GetGuid value with this TrussID, the given blocksID, the
		/// text and the hash. Label and TrussLabel both yield a record carrying the same combined
		/// label string.
		/// </summary>
		public IEnumerable<TrussLibraryValue> GetValues(Guid blocksID)
		{
			List<TrussLibraryValue> propList = new List<TrussLibraryValue>();
			string stringValue;
			int hashValue;
			foreach (PropertyNameType propName in Enum.GetValues(typeof(PropertyNameType)))
			{
				if (GetTrussPropertyForDB(propName, out stringValue, out hashValue))
					propList.Add(new TrussLibraryValue(propName.GetGuid(), this.TrussID, blocksID, stringValue,
						hashValue, null));
			}
			return propList;
		}

		/// <summary>
		/// Get a property value for a Truss used to database
		/// </summary>
		public bool GetTrussPropertyForDB(PropertyNameType propName, out string stringValue, out int hashValue)
		{
			// objectValue keeps the raw field for hashing and stringValue holds the text to store,
			// so each case must set both. A name with no case returns false with an empty string,
			// but the hash step below still runs, on a null objectValue.
			bool success = true;
			object objectValue = null;
			stringValue = string.Empty;
			hashValue = 0;
			switch (propName)
			{
				case PropertyNameType.Obsolete:
					objectValue = this.obsolete;
					stringValue = TrussMetaDataAdapter.ConvertToString(obsolete);
					break;
				case PropertyNameType.BearingCount:
					objectValue = this.bearingCount;
					stringValue = TrussMetaDataAdapter.ConvertToString(bearingCount);
					break;
				case PropertyNameType.BearingLocations:
					objectValue = bearingLocations;
					stringValue = TrussMetaDataAdapter.ConvertToString(bearingLocations);
					break;
				case PropertyNameType.BearingWidths:
					objectValue = bearingWidths;
					stringValue = TrussMetaDataAdapter.ConvertToString(bearingWidths);
					break;
				case PropertyNameType.WebMaterial:
					objectValue = webMaterial;
					stringValue = TrussMetaDataAdapter.ConvertToString(webMaterial);
					break;
				case PropertyNameType.BottomChordMaterial:
					objectValue = bottomChordMaterial;
					stringValue = TrussMetaDataAdapter.ConvertToString(bottomChordMaterial);
					break;
				case PropertyNameType.BottomChordDeadLoad:
					objectValue = bottomChordDeadLoad;
					stringValue = TrussMetaDataAdapter.ConvertToString(bottomChordDeadLoad);
					break;
				case PropertyNameType.BottomChordLiveLoad:
					objectValue = bottomChordLiveLoad;
					stringValue = TrussMetaDataAdapter.ConvertToString(bottomChordLiveLoad);
					break;
				case PropertyNameType.BuildingCode:
					objectValue = buildingCode;
					stringValue = TrussMetaDataAdapter.ConvertToString(buildingCode);
					break;
				case PropertyNameType.ExposureCategory:
					objectValue = exposureCategory;
					stringValue = TrussMetaDataAdapter.ConvertToString(exposureCategory);
					break;
				// Writes label, divider and labelID joined together. With an empty ID, "A1" is
				// stored as "A1" followed by the divider, which GetLabelParts reads back as "A1"
				// and an empty ID.
				case PropertyNameType.Label:
				case PropertyNameType.TrussLabel:
					string combinedLabel = label + LabelDivider + labelID;
					objectValue = combinedLabel;
					stringValue = TrussMetaDataAdapter.ConvertToString(combinedLabel);
					break;
				case PropertyNameType.LiveLoadAbsolute:
					objectValue = liveLoadAbsolute;
					stringValue = TrussMetaDataAdapter.ConvertToString(liveLoadAbsolute);
					break;
				case PropertyNameType.LiveLoadDurationFactor:
					objectValue = liveLoadDurationFactor;
					stringValue = TrussMetaDataAdapter.ConvertToString(liveLoadDurationFactor);
					break;
				case PropertyNameType.LiveLoadTotalAbsolute:
					objectValue = totalLoadAbsolute;
					stringValue = TrussMetaDataAdapter.ConvertToString(totalLoadAbsolute);
					break;
				case PropertyNameType.LiveLoadSnow:
					objectValue = topChordSnowLoad;
					stringValue = TrussMetaDataAdapter.ConvertToString(topChordSnowLoad);
					break;
				case PropertyNameType.LiveLoadRatio:
					objectValue = liveLoadRatio;
					stringValue = TrussMetaDataAdapter.ConvertToString(liveLoadRatio);
					break;
				case PropertyNameType.LoadingStandard:
					objectValue = loadingStandard;
					stringValue = TrussMetaDataAdapter.ConvertToString(loadingStandard);
					break;
				// Saved as a list of points, while SetCorrespondingProperty reads it back as flat
				// float pairs. The converter's output for points must therefore parse as that flat
				// float list.
				case PropertyNameType.ProfilePoints:
					objectValue = profilePoints;
					stringValue = TrussMetaDataAdapter.ConvertToString(profilePoints);
					break;
				case PropertyNameType.Spacing:
					objectValue = spacing;
					stringValue = TrussMetaDataAdapter.ConvertToString(spacing);
					break;
				case PropertyNameType.Span:
					objectValue = span;
					stringValue = TrussMetaDataAdapter.ConvertToString(span);
					break;
				case PropertyNameType.TopChordDeadLoad:
					objectValue = topChordDeadLoad;
					stringValue = TrussMetaDataAdapter.ConvertToString(topChordDeadLoad);
					break;
				case PropertyNameType.TopChordLiveLoad:
					objectValue = topChordLiveLoad;
					stringValue = TrussMetaDataAdapter.ConvertToString(topChordLiveLoad);
					break;
				case PropertyNameType.TopChordMaterial:
					objectValue = topChordMaterial;
					stringValue = TrussMetaDataAdapter.ConvertToString(topChordMaterial);
					break;
				case PropertyNameType.TotalLoadRatio:
					objectValue = totalLoadRatio;
					stringValue = TrussMetaDataAdapter.ConvertToString(totalLoadRatio);
					break;
				case PropertyNameType.TrussType:
					objectValue = trussTypeName;
					stringValue = TrussMetaDataAdapter.ConvertToString(trussTypeName);
					break;
				case PropertyNameType.Height:
					objectValue = height;
					stringValue = TrussMetaDataAdapter.ConvertToString(height);
					break;
				case PropertyNameType.OverallHeight:
					objectValue = overallHeight;
					stringValue = TrussMetaDataAdapter.ConvertToString(overallHeight);
					break;
				case PropertyNameType.LeftTopChordSlope:
					objectValue = topChordSlope;
					stringValue = TrussMetaDataAdapter.ConvertToString(topChordSlope);
					break;
				case PropertyNameType.LeftBottomChordSlope:
					objectValue = bottomChordSlope;
					stringValue = TrussMetaDataAdapter.ConvertToString(bottomChordSlope);
					break;
				case PropertyNameType.LeftHeelHeight:
					objectValue = leftHeelHeight;
					stringValue = TrussMetaDataAdapter.ConvertToString(leftHeelHeight);
					break;
				case PropertyNameType.RightHeelHeight:
					objectValue = rightHeelHeight;
					stringValue = TrussMetaDataAdapter.ConvertToString(rightHeelHeight);
					break;
				case PropertyNameType.IsGirder:
					objectValue = isGirder;
					stringValue = TrussMetaDataAdapter.ConvertToString(isGirder);
					break;
				case PropertyNameType.Ply:
					objectValue = ply;
					stringValue = TrussMetaDataAdapter.ConvertToString(ply);
					break;
				case PropertyNameType.GableType:
					objectValue = this.gableType;
					stringValue = TrussMetaDataAdapter.ConvertToString(gableType);
					break;
				case PropertyNameType.LeftEndCut:
					objectValue = leftEndCut;
					stringValue = TrussMetaDataAdapter.ConvertToString(leftEndCut);
					break;
				case PropertyNameType.RightEndCut:
					objectValue = rightEndCut;
					stringValue = TrussMetaDataAdapter.ConvertToString(rightEndCut);
					break;
				case PropertyNameType.WindSpeed:
					objectValue = windSpeed;
					stringValue = TrussMetaDataAdapter.ConvertToString(windSpeed);
					break;
				case PropertyNameType.Overhangs:
					objectValue = overhangs;
					stringValue = TrussMetaDataAdapter.ConvertToString(overhangs);
					break;
				case PropertyNameType.Comments:
					objectValue = comments;
					stringValue = TrussMetaDataAdapter.ConvertToString(comments);
					break;
				case PropertyNameType.TrussLibraryName:
					objectValue = trussLibraryName;
					stringValue = TrussMetaDataAdapter.ConvertToString(trussLibraryName);
					break;
				case PropertyNameType.LastEdit:
					objectValue = lastEdit;
					stringValue = TrussMetaDataAdapter.ConvertToString(lastEdit);
					break;
				case PropertyNameType.LastUserEdited:
					objectValue = lastUserEdited;
					stringValue = TrussMetaDataAdapter.ConvertToString(lastUserEdited);
					break;
				default:
					success = false;
					break;
			}
			// A hash is computed and the text trimmed only when the converted text is non-null;
			// otherwise hashValue stays 0.
			if (stringValue != null)
			{
				// The hash comes from objectValue rather than from the text, so it covers the full
				// value even when the stored text is cut below.
				hashValue = TrussMetaDataAdapter.GenerateHashForValue(objectValue);
				// Text of 1000 characters or more keeps only its first 999, so 1000-character and
				// 1500-character texts both store 999 characters, and reading them back yields
				// only those characters.
				if (stringValue.Length >= 1000)
					stringValue = stringValue.Substring(0, 999);
			}
			return success;
		}

		/// <summary>
		/// Returns only the readable label part, never the ID.
		/// </summary>
		public override string ToString() => Label;

		/// <summary>
		/// A truss qualifies only if it is not a girder, its gableType is outside 1 to 3, and its
		/// type name does not contain ATTIC in any casing; "Attic Scissor" becomes "ATTIC SCISSOR"
		/// and fails. A gableType of 3 fails here even though DisplayGableType shows it as
		/// Standard. A null trussTypeName throws at ToUpper.
		/// </summary>
		public bool ValidTypeForLibrary =>
			!isGirder &&
			!(gableType >= 1 && gableType <= 3) &&
			!trussTypeName.ToUpper().Contains(@"ATTIC");
		#endregion
	}
}
