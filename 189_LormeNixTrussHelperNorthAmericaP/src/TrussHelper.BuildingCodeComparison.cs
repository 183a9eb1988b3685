/*
 * Decides whether two modeled truss frames count as equal for building code, and provides helpers
 * for a North American truss plugin. When both designs are Truss objects, the comparison rebuilds
 * display settings from each truss's building code defaults. It then compares either those display
 * settings or the raw load values, depending on the Unique flag. Otherwise it falls back to the
 * modeled trusses' floor design parameters or attic loading. Other helpers read a posi.dat overlap
 * value, convert values into unit-aware attributes, gather field-installed wood members, name
 * detail types, and find the widest clear span between bearings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security;
using System.Text;
using LormeNix.BuildingCode;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Common;
using LormeNix.Configuration;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Foundation.Enums;
using LormeNix.Foundation.Utilities;
using LormeNix.Geometry.Objects;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Interface;
using LormeNix.Modifications;
using LormeNix.Parts;
using LormeNix.Pieces;
using LormeNix.TrussBase;
using LormeNix.TrussBase.Analysis;
using LormeNix.Utilities.Configuration;
using LormeNix.Utilities.Units;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.Common.CommonObjects;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
	public partial class TrussHelper : AlmedexTrussHelpers
	{
		public override bool BuildingCodeDisplayPropertiesEqual(IModeledTrussFrame trussFrame1, IModeledTrussFrame trussFrame2)
		{
			// A missing frame on either side is treated as a match rather than a difference.
			if (trussFrame1 == null || trussFrame2 == null)
			{
				return true;
			}
			// This path runs only when both designs are Truss objects; any other pairing drops to
			// the modeled-truss comparison at the end.
			if (trussFrame1.TrussDesign is Truss.Truss truss1)
			{
				if (trussFrame2.TrussDesign is Truss.Truss truss2)
				{
					DisplayBuildingCodeTrussSettings bcTrussSettingsTruss1 = GetBuildingCodeDisplayProperties(truss1);
					DisplayBuildingCodeTrussSettings bcTrussSettingsTruss2 = GetBuildingCodeDisplayProperties(truss2);
					// A unique truss and a non-unique one never match, whatever their load values.
					if (bcTrussSettingsTruss1.Unique != bcTrussSettingsTruss2.Unique)
					{
						return false;
					}
					// Both flags are equal at this point, so testing the second truss's flag
					// decides the branch for both.
					if (bcTrussSettingsTruss2.Unique)
					{
						if (!TrussDisplayPropertiesEqual(bcTrussSettingsTruss1, bcTrussSettingsTruss2))
						{
							return false;
						}
					}
					else if (!CompareNonUniqueBuildingCodeSettings(truss1.Defaults.BuildingCodeSettings, truss2.Defaults.BuildingCodeSettings))
					{
						return false;
					}
					return true;
				}
			}
			return HandleModeledTrussComparisonBeforeTrussObjectCreation(trussFrame1, trussFrame2);
		}

        public float GetPosiWebOverLapLength(ITruss truss, bool isCanadaEng)
		{
			// Outside Canadian engineering there is no overlap, so the configuration file is not
			// read.
			if (!isCanadaEng)
				return 0;

			string str = Configuration.ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.TrussConfiguration, "posi.dat");
            StringBuilder securedResult = new StringBuilder(255);
            // Reads the OSBMetalWebOverlapLength key from section TrimEnd7 of posi.dat into a
            // 255-character buffer, with an empty default; the returned count is kept to tell
            // whether anything was read.
            int num = GetPrivateProfileString("TrimEnd7", "OSBMetalWebOverlapLength", "", securedResult, 255, str);
         
			string[] strArray = securedResult.ToString().Split(' ');
			// Only the first space-separated token is parsed, so "1.5 in" yields 1.5; a zero count
			// yields 0, and a non-numeric first token makes float.Parse throw.
			return num != 0 ? float.Parse(strArray[0]) : 0.0f;
		}

		#region Helper Functions

		private static string[] coreRefLineMembers = new string[] { "V0", "V99", "H0", "SCL", "SCR", "OHL", "OHR", "OH1", "OH2" };

		/// <summary>
		/// Checks if the variables inside the bc settings are equal
		/// </summary>
		/// <param name="bcSettings1">A reference to the first building code settings to check</param>
		/// <param name="bcSettings2">A reference to the second building code settings to check</param>
		/// <returns>True if each of the values are the same. False otherwise</returns>
		private bool CompareNonUniqueBuildingCodeSettings(IBCBuildingCodeSettings bcSettings1, IBCBuildingCodeSettings bcSettings2)
        {
			// Evaluation stops at the first differing value, covering attic floor and wall loads,
			// floor bottom chord loads, and the top and bottom chord dead and live loading
			// options.
			return
				bcSettings1.AtticFloorLiveLoad == bcSettings2.AtticFloorLiveLoad &&
				bcSettings1.AtticFloorDeadLoad == bcSettings2.AtticFloorDeadLoad &&
				bcSettings1.AtticWallDeadLoad == bcSettings2.AtticWallDeadLoad &&
				bcSettings1.AtticFloorDeadLoad == bcSettings2.AtticFloorDeadLoad &&
				bcSettings1.FloorBottomChordDeadLoad == bcSettings2.FloorBottomChordDeadLoad &&
				bcSettings1.FloorBottomChordLiveLoad == bcSettings2.FloorBottomChordLiveLoad &&
				bcSettings1.LoadingOptions.TopDead == bcSettings2.LoadingOptions.TopDead &&
				bcSettings1.LoadingOptions.TopLive == bcSettings2.LoadingOptions.TopLive &&
				bcSettings1.LoadingOptions.BotDead == bcSettings2.LoadingOptions.BotDead &&
				bcSettings1.LoadingOptions.BotLive == bcSettings2.LoadingOptions.BotLive;
		}

		/// <summary>
		/// Returns false only when both frames are modeled trusses and their floor parameters or
		/// attic loading differ; every other combination, including frames that are not modeled
		/// trusses, returns true.
		/// </summary>
		private bool HandleModeledTrussComparisonBeforeTrussObjectCreation(IModeledTrussFrame truss, IModeledTrussFrame trussToCompare)
		{
			if (truss is IModeledTruss modeledTruss && trussToCompare is IModeledTruss modeledTrussToBeCompared)
			{
				//Raised building code changes to the floor design parameters
				if (modeledTruss.FloorData != null && modeledTruss.FloorData.FloorDesignParameters != null && modeledTrussToBeCompared.FloorData != null && modeledTrussToBeCompared.FloorData.FloorDesignParameters != null)
				{
					IFloorDesignParameters floorDesignParameters = modeledTruss.FloorData.FloorDesignParameters;
					IFloorDesignParameters floorDesignParametersOfTheOtherTruss = modeledTrussToBeCompared.FloorData.FloorDesignParameters;
					if (!floorDesignParameters.Equals(floorDesignParametersOfTheOtherTruss))
						return false;
				}
				//Wood Members used in Attics different check
				else if (modeledTruss.AtticsInfo != null && modeledTrussToBeCompared.AtticsInfo != null && modeledTruss.AtticsInfo.Any() && modeledTrussToBeCompared.AtticsInfo.Any())
				{
					var atticsInfo = modeledTruss.AtticsInfo.ToList();
					var atticsInfoToBeCompared = modeledTrussToBeCompared.AtticsInfo.ToList();

					//If the number of attics are the same
					if (atticsInfo.Count == atticsInfoToBeCompared.Count)
					{
						//Loop through the attics information
						for (int index = 0; index < atticsInfo.Count; index++)
						{
							IAtticInfo atticInfo = atticsInfo[index];
							IAtticInfo atticInfoToCompare = atticsInfoToBeCompared[index];

							//Check if they are the same and return false if they are not
							if (!atticInfo.SimpleAtticLoadingInformation.Equals(atticInfoToCompare.SimpleAtticLoadingInformation))
								return false;
						}
					}
					//If they have a different amount of attics then they are not the same
					else if (atticsInfo.Count != atticsInfoToBeCompared.Count)
						return false;
				}
			}

			return true;
		}


		private static DisplayBuildingCodeTrussSettings GetBuildingCodeDisplayProperties(Truss.Truss trussObject)
		{
			// The Unique flag is copied from the truss's own settings into the job settings, which
			// is what the equality check tests first.
			BuildingCodeProperties buildingCodeProperties = BuildingCodeSettingsMapUtil.CreateBuildingCodeProperties(trussObject.Defaults.BuildingCodeSettings);
			return new DisplayBuildingCodeTrussSettings(new BuildingCodeJobSettings(buildingCodeProperties)
            {
                Unique = buildingCodeProperties.Unique
            }, trussObject);
		}

		private void AddAttributeInExternalUnits<TMeasurementUnit>(IList<IEntityItemAttribute> regionalAttributes, Foundation.Units.ExternalUnit<TMeasurementUnit> externalUnit, string attributeKey, double internalValue) where TMeasurementUnit : struct, IComparable
		{
			// The internal value is converted to external-unit text and parsed back; if that text
			// is not a valid double, no attribute is added and no error is raised.
			if (double.TryParse(Foundation.Units.UnitsAPI.ConvertToExternal(internalValue, externalUnit), out double attributeValue))
				regionalAttributes.Add(new EntityItemAttribute<double>(attributeKey, attributeValue));
		}

		/// <summary>
		/// Gets all the members in the truss that are installed in the field.
		/// </summary>
		/// <param name="truss">The truss from which to get all the field installed members</param>
		/// <returns>A list of all the field installed members in the truss</returns>
		private static List<Member> get_field_installed_members(Truss.Truss truss)
		{
			// Walks the member chain from FirstTrussMember through NextMember, keeping the chain's
			// order and skipping anything that is not a field-installed WoodMember.
			var retVal = new List<Member>();
			var member = truss.Pieces.FirstTrussMember;
			while (member != null)
			{
				if (member is WoodMember fieldInstalledMember && fieldInstalledMember.IsFieldInstalled)
					retVal.Add(fieldInstalledMember);
				member = member.NextMember;
			}

			return retVal;
		}

		private static EndDetailAttribute create_detail_attribute(DetailType detailType)
		{
			string attributeName = "";
			// Location defaults to End; only balcony, vertical, duct and beam pocket details
			// switch it to Internal.
			DetailLocation location = DetailLocation.End;
			// A detail type with no case here produces an attribute with an empty name at the End
			// location.
			switch (detailType)
			{
				case DetailType.TOPRIBBON:
					attributeName = "Top Ribbon End Detail";
					break;
				case DetailType.DBLRIBBON:
					attributeName = "Double Ribbon End Detail";
					break;
				case DetailType.NORIBBON:
					attributeName = "No Ribbon End Detail";
					break;
				case DetailType.FIRECUT:
					attributeName = "Fire Cut End Detail";
					break;
				case DetailType.TOPBRG:
					attributeName = "Top Chord Bearing No Block with End Vert";
					break;
				case DetailType.TOPBRGNOEV:
					attributeName = "Top Chord Bearing No Block No End Vert";
					break;
				case DetailType.TOPBRGNOEVBLK:
					attributeName = "Top Chord Bearing With Block No End Vert";
					break;
				case DetailType.TOPBRGBLOCK:
					attributeName = "Top Chord Bearing With Block and End Vert";
					break;
				case DetailType.TRIMMABLEEND:
					attributeName = "Trimmable End Detail";
					break;
				case DetailType.RAFTERCUT:
					attributeName = "Rafter Cut End Detail";
					break;
				case DetailType.BALCONY:
					attributeName = "Balcony Step Detail";
					location = DetailLocation.Internal;
					break;
				case DetailType.VERT:
					attributeName = "Single Vertical";
					location = DetailLocation.Internal;
					break;
				case DetailType.MULTVERTS:
					attributeName = "Multiple Verticals";
					location = DetailLocation.Internal;
					break;
				case DetailType.DUCT:
					attributeName = "Duct Chase";
					location = DetailLocation.Internal;
					break;
				case DetailType.POCKET:
					attributeName = "Beam Pocket";
					location = DetailLocation.Internal;
					break;
				case DetailType.POCKETFILLER:
					attributeName = "Beam Pocket with Fillers";
					location = DetailLocation.Internal;
					break;
			}

			// The enum's integer value is passed along with the name and location.
			return new EndDetailAttribute(attributeName, location, (int)detailType);
		}

		/// <summary>
		/// Checks if a given string matches any of these options: "2x10 Block", "2x12 Block", "2x6 Block",
		/// "2x8 Block", "2x10 Block with Vertical Web", or "2x12 Block with Vertical Web".
		/// </summary>
		/// <param name="endBrand">The string to check</param>
		/// <returns>True if the string matches one of the options. False otherwise.</returns>
		private static bool IsTrimEndBrand2xBlock(string endBrand)
		{
			// Comparisons are exact and case-sensitive, so "2X10 Block" or a trailing space fails,
			// and a null brand returns false.
			return endBrand == "2x10 Block"
				   || endBrand == "2x12 Block"
				   || endBrand == "2x6 Block"
				   || endBrand == "2x8 Block"
				   || endBrand == "2x10 Block with Vertical Web"
				   || endBrand == "2x12 Block with Vertical Web";
		}

		private static bool IsMemberAnEndVertical(Member member)
		{
			// Matches "EV" anywhere in the label, case-sensitively.
			return member.InternalLabel.Contains("EV");
		}

		private static bool IsCanadianEngineering(ITruss truss)
		{
			// Delegates to the North American utilities using the building code stored in the
			// truss defaults.
			return BuildingCodeSettingsUtilsNA.IsCanadianBuildingCode(truss.Defaults.BuildingCodeSettings.BuildingCode);
		}

		/// <summary>
		/// Plain holder for a camber value at an X location, flagged as being at a bearing and/or
		/// on the bottom chord.
		/// </summary>
		private class CamberInfo : ICamberInfo
		{
			private float xlocation;

			private float camber;

			private bool isAtBearing;

			private bool isAtBottomChord;

			public float XLocation
			{
				get
				{
					return xlocation;
				}

				set
				{
					xlocation = value;
				}
			}

			public float Camber
			{
				get
				{
					return camber;
				}

				set
				{
					camber = value;
				}
			}

			public bool IsAtBearing
			{
				get
				{
					return isAtBearing;
				}

				set
				{
					isAtBearing = value;
				}
			}

			public bool IsAtBottomChord
			{
				get
				{
					return isAtBottomChord;
				}

				set
				{
					isAtBottomChord = value;
				}
			}
		}

		/// <summary>
		/// Groups a bearing with its joint numbers and its vertical reaction range.
		/// </summary>
		private class BearingReactionInfo
		{
			public float maxVerticalReaction;

			public float minVerticalReaction;

			public int bearingJntNumber;

			public int reactionJntNumber;

			public LormeNix.Bearings.Bearing bearing;

			public BearingReactionInfo()
			{
				// Starting max at float.MinValue and min at float.MaxValue means any finite
				// reaction is larger than the initial max and smaller than the initial min.
				maxVerticalReaction = float.MinValue;
				minVerticalReaction = float.MaxValue;
				bearingJntNumber = 0;
				reactionJntNumber = 0;
				bearing = null;
			}
		}

		/// <summary>
		/// Bit flags, so values can be combined; OnZeroLayer is the only set bit defined.
		/// </summary>
		[Flags]
		private enum MaterialInclusionFlags
		{
			None = 0,

			OnZeroLayer = 1
		}

		public float GetMaxClearSpan(Truss.Truss truss)
		{
			// Starts at zero, so overlapping bearings, which give negative gaps, never yield a
			// negative span.
			float result = 0f;

			var bearingCollection = truss.Bearings;
			var bearingColList = new Bearings.Bearing[bearingCollection.Count];

			// A single bearing or none has no span between bearings, so the result is 0.
			if (bearingCollection.Count < 2)
			{
				result = 0f;
			}
			else
			{
				for (int i = 0; i < bearingCollection.Count; i++)
				{
					// Bearings are copied into an array so they can be reordered without touching
					// the truss's collection.
					bearingColList[i] = (LormeNix.Bearings.Bearing)bearingCollection[i];
				}
				// Insertion sort by X ascending; bearings with equal X keep their original
				// relative order.
				for (int i = 1; i < bearingCollection.Count; i++)
				{
					int key;
					LormeNix.Bearings.Bearing j = bearingColList[i];
					for (key = i - 1; (key >= 0) && bearingColList[key].Point.X > j.Point.X; key--)
					{
						bearingColList[key + 1] = bearingColList[key];
					}
					bearingColList[key + 1] = j;
				}


				for (int i = 0; i < bearingCollection.Count - 1; i++)
				{
					// The gap runs from the right edge of one bearing's contact to the left edge
					// of the next. For example, X=0 with contact 4 and X=120 with contact 6 gives
					// 120 - 3 - (0 + 2) = 115.
					result = Math.Max(result, bearingColList[i + 1].Point.X - bearingColList[i + 1].ContactLength / 2f - (bearingColList[i].Point.X + bearingColList[i].ContactLength / 2f));
				}
			}

			return result;
		}
		#endregion
	}
}
