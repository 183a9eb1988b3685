/*
 * Gives a report row typed access to its fields. Each property reads and writes an entry of
 * containedFields whose string key is the same as the property's name. Getters cast the stored
 * Value to the property's declared type, and setters store the incoming value unchanged, so no
 * property here converts, validates or computes anything. The properties share only
 * containedFields, so they can be set and read in any order. A read does expect the entry for its
 * key to exist and to hold a value of the matching type.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public partial class MemberProblemRow : BaseReportingRow
	{
		/// <summary>
		/// The string literal selects the field, not the property name. Renaming the property
		/// leaves the stored data alone, but editing the literal makes the property read and write
		/// a different entry.
		/// </summary>
		public float SupportDesignReactionPosCombinationFloorLiveLoad
		{
			// If Value is typed object, this cast is an unboxing that succeeds only for a boxed
			// float. A value written through the setter, say 12.5f, reads back as 12.5f. A boxed
			// double or int placed in the entry by other code throws instead of converting.
			get { return (float)containedFields["SupportDesignReactionPosCombinationFloorLiveLoad"].Value; }
			set { containedFields["SupportDesignReactionPosCombinationFloorLiveLoad"].Value = value; }
		}

		public float SupportDesignReactionPosCombinationSnowLoad
		{
			get { return (float)containedFields["SupportDesignReactionPosCombinationSnowLoad"].Value; }
			set { containedFields["SupportDesignReactionPosCombinationSnowLoad"].Value = value; }
		}
		public float SupportDesignReactionPosCombinationDeadLoad
		{
			get { return (float)containedFields["SupportDesignReactionPosCombinationDeadLoad"].Value; }
			set { containedFields["SupportDesignReactionPosCombinationDeadLoad"].Value = value; }
		}

		public float SupportDesignReactionNegCombinationFloorLiveLoad
		{
			get { return (float)containedFields["SupportDesignReactionNegCombinationFloorLiveLoad"].Value; }
			set { containedFields["SupportDesignReactionNegCombinationFloorLiveLoad"].Value = value; }
		}

		/// <summary>
		/// The Neg combination group has a RoofLiveLoad entry that the Pos group above does not
		/// have. Code filling both groups cannot assume they share the same set of keys.
		/// </summary>
		public float SupportDesignReactionNegCombinationRoofLiveLoad
		{
			get { return (float)containedFields["SupportDesignReactionNegCombinationRoofLiveLoad"].Value; }
			set { containedFields["SupportDesignReactionNegCombinationRoofLiveLoad"].Value = value; }
		}
		public float SupportDesignReactionNegCombinationSnowLoad
		{
			get { return (float)containedFields["SupportDesignReactionNegCombinationSnowLoad"].Value; }
			set { containedFields["SupportDesignReactionNegCombinationSnowLoad"].Value = value; }
		}
		public float SupportDesignReactionNegCombinationDeadLoad
		{
			get { return (float)containedFields["SupportDesignReactionNegCombinationDeadLoad"].Value; }
			set { containedFields["SupportDesignReactionNegCombinationDeadLoad"].Value = value; }
		}
		public float SupportLocation
		{
			get { return (float)containedFields["SupportLocation"].Value; }
			set { containedFields["SupportLocation"].Value = value; }
		}
		/// <summary>
		/// When Value is an object, a bool getter on a null entry throws under the same unboxing
		/// rule. The string getters instead return null for a null Value.
		/// </summary>
		public bool SupportPass
		{
			get { return (bool)containedFields["SupportPass"].Value; }
			set { containedFields["SupportPass"].Value = value; }
		}
		public float SupportRequiredBearingLengthWithWebStiffener
		{
			get { return (float)containedFields["SupportRequiredBearingLengthWithWebStiffener"].Value; }
			set { containedFields["SupportRequiredBearingLengthWithWebStiffener"].Value = value; }
		}
		public float ProductWeight
		{
			get { return (float)containedFields["ProductWeight"].Value; }
			set { containedFields["ProductWeight"].Value = value; }
		}
		public float FloorContainerLiveLoad
		{
			get { return (float)containedFields["FloorContainerLiveLoad"].Value; }
			set { containedFields["FloorContainerLiveLoad"].Value = value; }
		}
		public float FloorContainerDeadLoad
		{
			get { return (float)containedFields["FloorContainerDeadLoad"].Value; }
			set { containedFields["FloorContainerDeadLoad"].Value = value; }
		}
		public string EntityTypeName
		{
			get { return (string)containedFields["EntityTypeName"].Value; }
			set { containedFields["EntityTypeName"].Value = value; }
		}
		public float CvcControlSpan
		{
			get { return (float)containedFields["CvcControlSpan"].Value; }
			set { containedFields["CvcControlSpan"].Value = value; }
		}
		public float CvcActualSpan
		{
			get { return (float)containedFields["CvcActualSpan"].Value; }
			set { containedFields["CvcActualSpan"].Value = value; }
		}
		public float SpecifiedSnowLoad
		{
			get { return (float)containedFields["SpecifiedSnowLoad"].Value; }
			set { containedFields["SpecifiedSnowLoad"].Value = value; }
		}
		/// <summary>
		/// Several values that read like quantities, such as this one, WindSpeed and
		/// ImportanceFactor, are stored as strings. They reach the report as text already formatted
		/// by whoever set them, and any arithmetic on them needs parsing first.
		/// </summary>
		public string ReferenceVelocityPressure
		{
			get {return  (string)containedFields["ReferenceVelocityPressure"].Value;}
			set { containedFields["ReferenceVelocityPressure"].Value = value; }
		}
		public string OpeningCondition
		{
			get { return (string) containedFields["OpeningCondition"].Value;}
			set { containedFields["OpeningCondition"].Value = value; }
		}
		public string TypeOfTerrain
		{
			get { return (string)containedFields["TypeOfTerrain"].Value; }
			set { containedFields["TypeOfTerrain"].Value = value; }
		}
		public string BuildingCodePartNumber
		{
			get { return (string)containedFields["BuildingCodePartNumber"].Value; }
			set { containedFields["BuildingCodePartNumber"].Value = value; }
		}
		public string ImportanceCategory
		{
			get { return (string)containedFields["ImportanceCategory"].Value; }
			set { containedFields["ImportanceCategory"].Value = value; }
		}
		/// <summary>
		/// HeightOfGround and HeightAboveGround are separate keys, so setting one leaves the other
		/// as it was.
		/// </summary>
		public string HeightOfGround
		{
			get { return (string)containedFields["HeightOfGround"].Value; }
			set { containedFields["HeightOfGround"].Value = value; }
		}
		public string ImportanceFactor
		{
			get { return (string)containedFields["ImportanceFactor"].Value; }
			set { containedFields["ImportanceFactor"].Value = value; }
		}
		public string WindSpeed
		{
			get { return (string)containedFields["WindSpeed"].Value; }
			set { containedFields["WindSpeed"].Value = value; }
		}
		/// <summary>
		/// ExposureCategory and WindDesignExposureCategory are likewise distinct entries and are
		/// not kept in step by this code.
		/// </summary>
		public string ExposureCategory
		{
			get { return (string)containedFields["ExposureCategory"].Value; }
			set { containedFields["ExposureCategory"].Value = value; }
		}
		public string EnclosureClassification
		{
			get { return (string)containedFields["EnclosureClassification"].Value; }
			set { containedFields["EnclosureClassification"].Value = value; }
		}
		/// <summary>
		/// SupportingMemberControlReaction and MaxFactoredReaction are independent floats. Nothing
		/// here derives one from the other or from the support reaction properties above.
		/// </summary>
		public float SupportingMemberControlReaction
		{
			get { return (float)containedFields["SupportingMemberControlReaction"].Value; }
			set { containedFields["SupportingMemberControlReaction"].Value = value; }
		}
		public float MaxFactoredReaction
		{
			get { return (float)containedFields["MaxFactoredReaction"].Value; }
			set { containedFields["MaxFactoredReaction"].Value = value; }
		}
		public string HeightAboveGround
		{
			get { return (string)containedFields["HeightAboveGround"].Value; }
			set { containedFields["HeightAboveGround"].Value = value; }
		}
		public string MaxVibrationLimit
		{
			get { return (string)containedFields["MaxVibrationLimit"].Value; }
			set { containedFields["MaxVibrationLimit"].Value = value; }
		}
		/// <summary>
		/// The four WindLoad start and end values are independent floats. Nothing here ties a start
		/// to its end or checks the sign of any of them.
		/// </summary>
		public float WindLoadPositiveStart
		{
			get { return (float)containedFields["WindLoadPositiveStart"].Value; }
			set { containedFields["WindLoadPositiveStart"].Value = value; }
		}
		public float WindLoadPositiveEnd
		{
			get { return (float)containedFields["WindLoadPositiveEnd"].Value; }
			set { containedFields["WindLoadPositiveEnd"].Value = value; }
		}
		public float WindLoadNegativeStart
		{
			get { return (float)containedFields["WindLoadNegativeStart"].Value; }
			set { containedFields["WindLoadNegativeStart"].Value = value; }
		}
		public float WindLoadNegativeEnd
		{
			get { return (float)containedFields["WindLoadNegativeEnd"].Value; }
			set { containedFields["WindLoadNegativeEnd"].Value = value; }
		}
		/// <summary>
		/// WindLoadTaperingSetting is a separate bool entry. Reading or writing it does not touch
		/// the start and end values above.
		/// </summary>
		public bool WindLoadTaperingSetting
		{
			get { return (bool)containedFields["WindLoadTaperingSetting"].Value; }
			set { containedFields["WindLoadTaperingSetting"].Value = value; }
		}
		public string WindLoadFormatting
		{
			get { return (string)containedFields["WindLoadFormatting"].Value; }
			set { containedFields["WindLoadFormatting"].Value = value; }
		}
		public float WindLoadPositiveReaction
		{
			get { return (float)containedFields["WindLoadPositiveReaction"].Value; }
			set { containedFields["WindLoadPositiveReaction"].Value = value; }
		}
		public float WindLoadNegativeReaction
		{
			get { return (float)containedFields["WindLoadNegativeReaction"].Value; }
			set { containedFields["WindLoadNegativeReaction"].Value = value; }
		}
		/// <summary>
		/// MemberDesignedForWind is stored and read as a float, not a bool, so the entry must hold
		/// a float.
		/// </summary>
		public float MemberDesignedForWind
		{
			get { return (float)containedFields["MemberDesignedForWind"].Value; }
			set { containedFields["MemberDesignedForWind"].Value = value; }
		}
		public string ProductCCMCNumber
		{
			get { return (string)containedFields["ProductCCMCNumber"].Value; }
			set { containedFields["ProductCCMCNumber"].Value = value; }
		}
		public string OriginalMaterialName
		{
			get { return (string)containedFields["OriginalMaterialName"].Value; }
			set { containedFields["OriginalMaterialName"].Value = value; }
		}
		/// <summary>
		/// RowContainsPlyToPlyImageInformation is its own bool entry. Setting PlyToPlyImageString
		/// or the other PlyToPly fields does not change it, so code filling those fields must set
		/// this flag itself.
		/// </summary>
		public bool RowContainsPlyToPlyImageInformation
		{
			get { return (bool)containedFields["RowContainsPlyToPlyImageInformation"].Value; }
			set { containedFields["RowContainsPlyToPlyImageInformation"].Value = value; }
		}
		public string PlyToPlyImageString
		{
			get { return (string)containedFields["PlyToPlyImageString"].Value; }
			set { containedFields["PlyToPlyImageString"].Value = value; }
		}
		public string PlyToPlyLoadDesignType
		{
			get { return (string)containedFields["PlyToPlyLoadDesignType"].Value; }
			set { containedFields["PlyToPlyLoadDesignType"].Value = value; }
		}
		public string PlyToPlyPointLoadNotes
		{
			get { return (string)containedFields["PlyToPlyPointLoadNotes"].Value; }
			set { containedFields["PlyToPlyPointLoadNotes"].Value = value; }
		}
		public string PlyToPlySolutionTypeHeader
		{
			get { return (string)containedFields["PlyToPlySolutionTypeHeader"].Value; }
			set { containedFields["PlyToPlySolutionTypeHeader"].Value = value; }
		}
		public string LoadingStandard
		{
			get { return (string)containedFields["LoadingStandard"].Value; }
			set { containedFields["LoadingStandard"].Value = value; }
		}
		public string WindDesignMethod
		{
			get { return (string)containedFields["WindDesignMethod"].Value; }
			set { containedFields["WindDesignMethod"].Value = value; }
		}
		/// <summary>
		/// OccupancyRiskCategory is a different key from ImportanceCategory above, and each holds
		/// its own text.
		/// </summary>
		public string OccupancyRiskCategory
		{
			get { return (string)containedFields["OccupancyRiskCategory"].Value; }
			set { containedFields["OccupancyRiskCategory"].Value = value; }
		}
		/// <summary>
		/// ConsiderTornadoLoad and TornadoWindSpeed are separate entries. Setting the flag to false
		/// leaves the tornado speed text unchanged.
		/// </summary>
		public bool ConsiderTornadoLoad
		{
			get { return (bool)containedFields["ConsiderTornadoLoad"].Value; }
			set { containedFields["ConsiderTornadoLoad"].Value = value; }
		}
		public string TornadoWindSpeed
		{
			get { return (string)containedFields["TornadoWindSpeed"].Value; }
			set { containedFields["TornadoWindSpeed"].Value = value; }
		}
		public string LoadDurationFactorWind
		{
			get { return (string)containedFields["LoadDurationFactorWind"].Value; }
			set { containedFields["LoadDurationFactorWind"].Value = value; }
		}
		public string WindDesignExposureCategory
		{
			get { return (string)containedFields["WindDesignExposureCategory"].Value; }
			set { containedFields["WindDesignExposureCategory"].Value = value; }
		}
		/// <summary>
		/// As with every setter in this file, assigning replaces whatever Value the entry held, and
		/// no earlier value is kept.
		/// </summary>
		public string UserLoadName
		{
			get { return (string)containedFields["UserLoadName"].Value; }
			set { containedFields["UserLoadName"].Value = value; }
		}
	}
}
