/*
 * Collects helpers for truss editing: mapping member types onto entity member types, reading
 * general program settings, rewriting truss files on disk with regular expressions, copying
 * bracing values from a chord onto its panels, choosing a preferred panel length, finding joints
 * by x position, and comparing or relabelling trusses. UpdateEntityMemberTypes calls
 * GetEntityMemberType for each member. RemoveDesignConnection goes through ProcessOneTre, which
 * reads the file, runs applyAllRegex and writes the file back. The three bracing setters share
 * GetPanelBracings, so the chord-level brace info and every panel's bracing get the same value for
 * either the temporary or the permanent set.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
	using LormeNix.Analogs;
	using LormeNix.Analogs.Analysis;
	using LormeNix.Defaults;
	using LormeNix.DisplayProperties;
	using LormeNix.EntityTypes;
	using LormeNix.FabricatedItems;
	using LormeNix.Geometry;
	using LormeNix.Geometry.Utilities;
	using LormeNix.Infrastructure.Entity;
	using LormeNix.JobManSettings;
	using LormeNix.MaterialManagement.BusinessInterfaces;
	using LormeNix.Persistence.Utilities;
	using LormeNix.Pieces;
	using LormeNix.Truss;
	using LormeNix.TrussBase;
	using LormeNix.Utilities;
	using LormeNix.Utilities.Units;

	public partial class TrussHelper : AlmedexTrussHelpers
	{
		/// <summary>
		/// Updates the entity member type of every solid member of the truss.
		/// </summary>
		/// <returns>True if any member was changed.</returns>
		public static bool UpdateEntityMemberTypes(Truss truss, List<Member> members)
		{
			// Set only when a member's stored type differs from the computed one, so a null truss,
			// a null list, an empty list or a list with nothing to change all return false.
			bool changed = false;
			if (truss != null && members != null)
			{
				foreach (Member member in members)
				{
					// Members that are not solid are skipped and keep whatever entity type they
					// already had.
					if (member.IsSolidMember)
					{
						EntityTypeMember entityMemberType = GetEntityMemberType(member);
						if (member.EntityMemberType != entityMemberType)
						{
							member.EntityMemberType = entityMemberType;
							changed = true;
						}
					}
				}
			}
			return changed;
		}

		/// <summary>
		/// Gets the entity member type that matches the member type of the given member.
		/// </summary>
		public static EntityTypeMember GetEntityMemberType(Member mp)
		{
			EntityTypeMember entityMemberType = EntityTypeMember.None;
			// Only read in the default branch: Wedge, Block, Filler, Cleat, Shim, Unknown and None
			// have no case of their own, so they map to EntityTypeMember.None. Any other member
			// type without a case maps to OtherMember.
			bool isNonStructural = mp.MemberType == MemberType.Wedge
				|| mp.MemberType == MemberType.Block
				|| mp.MemberType == MemberType.Filler
				|| mp.MemberType == MemberType.Cleat
				|| mp.MemberType == MemberType.Shim
				|| mp.MemberType == MemberType.Unknown
				|| mp.MemberType == MemberType.None;
			switch (mp.MemberType)
			{
				case MemberType.TopChord:
					entityMemberType = EntityTypeMember.TopChord;
					break;
				case MemberType.BottomChord:
					entityMemberType = EntityTypeMember.BottomChord;
					break;
				case MemberType.Web:
					entityMemberType = EntityTypeMember.Web;
					break;
				case MemberType.Strongback:
					entityMemberType = EntityTypeMember.Strongback;
					break;
				case MemberType.Beam:
					entityMemberType = EntityTypeMember.Beam;
					break;
				case MemberType.Bridging:
					entityMemberType = EntityTypeMember.Bridging;
					break;
				case MemberType.Gusset:
					entityMemberType = EntityTypeMember.Gusset;
					break;
				case MemberType.Purlin:
					entityMemberType = EntityTypeMember.Purlin;
					break;
				// Girt, Nailer and Strut all collapse onto the single Girt entity type.
				case MemberType.Girt:
				case MemberType.Nailer:
				case MemberType.Strut:
					entityMemberType = EntityTypeMember.Girt;
					break;
				case MemberType.VERT:
					entityMemberType = EntityTypeMember.Vertical;
					break;
				case MemberType.Post:
					entityMemberType = EntityTypeMember.Post;
					break;
				case MemberType.Rafter:
					entityMemberType = EntityTypeMember.Rafter;
					break;
				// Sub, SubChord and Overlay share the generic OtherMember entity type.
				case MemberType.Sub:
				case MemberType.SubChord:
				case MemberType.Overlay:
					entityMemberType = EntityTypeMember.OtherMember;
					break;
				// Reinforcement members are reported with the same entity type as scabs.
				case MemberType.Scab:
				case MemberType.Reinforcement:
					entityMemberType = EntityTypeMember.Scab;
					break;
				case MemberType.Stud:
					entityMemberType = EntityTypeMember.Stud;
					break;
				case MemberType.Header:
					entityMemberType = EntityTypeMember.Header;
					break;
				case MemberType.Cantilever:
					entityMemberType = EntityTypeMember.Cantilever;
					break;
				case MemberType.Ledger:
					entityMemberType = EntityTypeMember.Ledger;
					break;
				case MemberType.Ribbon:
					entityMemberType = EntityTypeMember.Ribbon;
					break;
				case MemberType.Brace:
					entityMemberType = EntityTypeMember.Brace;
					break;
				default:
					entityMemberType = isNonStructural ? EntityTypeMember.None : EntityTypeMember.OtherMember;
					break;
			}
			return entityMemberType;
		}

		/// <summary>
		/// Gets the display name of the current user.
		/// </summary>
		public static string GetUserDisplayName()
		{
			return GetGeneralProgramSettings().UserDisplayName;
		}

		/// <summary>
		/// Gets the location of the double cut shapes file.
		/// </summary>
		public static string GetDoubleCutShapeFilePath()
		{
			return GetGeneralProgramSettings().GetDoubleCutShapesFileLocation();
		}

		/// <summary>
		/// Gets the location of the single cut shapes file.
		/// </summary>
		public static string GetSingleCutShapeFilePath()
		{
			return GetGeneralProgramSettings().GetSingleCutShapesFileLocation();
		}

		/// <summary>
		/// Each public getter above looks the settings up again through this call, so nothing is
		/// cached here.
		/// </summary>
		private static IGeneralProgramSettings GetGeneralProgramSettings()
		{
			return (IGeneralProgramSettings)ProgramSettings.GetProgramSettingByInterface(typeof(IGeneralProgramSettings));
		}

		/// <summary>
		/// Applies the regular expression replacements to a truss file and saves it if its contents changed.
		/// </summary>
		/// <returns>True if the file was changed.</returns>
		private bool ProcessOneTre(string fileName, IEnumerable<string> oldTexts, IEnumerable<string> newTexts)
		{
			// The file must already exist; the method rewrites it and never creates one.
			if (!File.Exists(fileName))
			{
				throw new ArgumentException("File: " + fileName + " does not exist");
			}
			// Count() enumerates both sequences. The counts must match because applyAllRegex pairs
			// patterns with replacements by position.
			if (oldTexts.Count() != newTexts.Count())
			{
				throw new ArgumentException("oldTexts and newTexts must be of the same length");
			}

			string originalContents;
			using (StreamReader reader = new StreamReader(fileName))
			{
				originalContents = reader.ReadToEnd();
			}

			string newContents = applyAllRegex(originalContents, oldTexts, newTexts);
			// When no pattern changed anything the file is not rewritten and the caller gets
			// false.
			if (originalContents == newContents)
			{
				return false;
			}

			// Opening the writer on the path replaces the file's whole contents with the rewritten
			// text.
			using (StreamWriter writer = new StreamWriter(fileName))
			{
				writer.Write(newContents);
			}
			return true;
		}

		/// <summary>
		/// Single-pattern convenience overload that wraps each string in a one-element array.
		/// </summary>
		private bool ProcessOneTre(string fileName, string oldText, string newText)
		{
			return ProcessOneTre(fileName, new[] { oldText }, new[] { newText });
		}

		/// <summary>
		/// Runs the replacements in order, each on the output of the previous one, so a later
		/// pattern sees text that earlier replacements produced.
		/// </summary>
		private string applyAllRegex(string treContents, IEnumerable<string> oldTexts, IEnumerable<string> newTexts)
		{
			string result = treContents;
			IEnumerator<string> newTextEnumerator = newTexts.GetEnumerator();
			foreach (string oldText in oldTexts)
			{
				// Advances in step with oldTexts. ProcessOneTre has already checked that both
				// sequences have the same count.
				newTextEnumerator.MoveNext();
				result = Regex.Replace(result, oldText, newTextEnumerator.Current);
			}
			return result;
		}

		/// <summary>
		/// Removes the design connection from the truss file.
		/// </summary>
		public override bool RemoveDesignConnection(string fileName)
		{
			// The first two patterns capture the line break, the section heading line and then
			// nine (roof) or thirteen (floor) space-terminated tokens into group "bef". The single
			// character after those tokens is replaced with 8. For example, "\r\nROOF BASICS\r\na
			// b c d e f g h i 3" ends in "i 8". The third pattern clears everything after "Path="
			// up to the end of its line.
			string[] oldTexts = new[] { "(?<bef>\\r\\nROOF BASICS\\r\\n([^ ]* ){9}).", "(?<bef>\\r\\nFLOOR BASICS\\r\\n([^ ]* ){13}).", "Path=[^\\r\\n]*" };
			string[] newTexts = new[] { "${bef}8", "${bef}8", "Path=" };
			return ProcessOneTre(fileName, oldTexts, newTexts);
		}

		/// <summary>
		/// The projection is lazy, so each caller reads the panels' current bracing objects while
		/// it iterates.
		/// </summary>
		private static IEnumerable<PanelBracing> GetPanelBracings(EngrChord chord, bool modifyTemporary)
		{
			return modifyTemporary
				? chord.panels.Select(panel => panel.BracingTemporary)
				: chord.panels.Select(panel => panel.BracingPermanent);
		}

		/// <summary>
		/// Sets the diagonal brace spacing of the chord and all of its panels.
		/// </summary>
		public void SetDiagonalBraceSpacingAllPanels(EngrChord chord, float value, bool modifyTemporary)
		{
			// The chord-level brace info is set first and then every panel, so both levels hold
			// the same value afterwards.
			var braceInfo = modifyTemporary ? chord.Bracing.BraceInfoTemporary : chord.Bracing.BraceInfoPermanent;
			braceInfo.DiagonalBraceSpacing = value;
			foreach (PanelBracing bracing in GetPanelBracings(chord, modifyTemporary))
			{
				bracing.DiagonalBraceSpacing = value;
			}
		}

		/// <summary>
		/// Sets the lateral bracing material of the chord and all of its panels.
		/// </summary>
		public void SetLatBracingMaterialAllPanels(EngrChord chord, IMaterial value, bool modifyTemporary)
		{
			// Same pattern as the spacing setter: the chosen chord-level info and each panel's
			// bracing get the same material object.
			var braceInfo = modifyTemporary ? chord.Bracing.BraceInfoTemporary : chord.Bracing.BraceInfoPermanent;
			braceInfo.LatBrcMat = value;
			foreach (PanelBracing bracing in GetPanelBracings(chord, modifyTemporary))
			{
				bracing.LatBrcMat = value;
			}
		}

		/// <summary>
		/// Sets the diagonal bracing failed flag of the chord and all of its panels.
		/// </summary>
		public void SetIsDiagonalBracingFailedAllPanels(EngrChord chord, bool value, bool modifyTemporary)
		{
			// The failure flag is copied to each panel's bracing as well, so the panels cannot
			// disagree with the chord.
			var braceInfo = modifyTemporary ? chord.Bracing.BraceInfoTemporary : chord.Bracing.BraceInfoPermanent;
			braceInfo.IsDiagonalBracingFailed = value;
			foreach (PanelBracing bracing in GetPanelBracings(chord, modifyTemporary))
			{
				bracing.IsDiagonalBracingFailed = value;
			}
		}

		/// <summary>
		/// Gets the preferred panel length for a chord from the facility settings.
		/// </summary>
		public float GetPreferredPanelLength(ITruss truss, bool isGirder, bool isJack, float depth, PreferredPanelLoadCategory loadCategory, MemberType memberType, FacilitySettings facilitySettings)
		{
			// The fallback is 120 base distance units converted into the internal unit set. It is
			// returned when there are no facility settings or no matching preferred entry.
			float panelLength = (float)MiUnits.UConvertBaseToBase(120f, UnitTypes.IDU_DISTANCE, 0, MiUnits.UGetInternalUnitSet());
			if (facilitySettings == null)
			{
				return panelLength;
			}

			// Any member type other than TopChord is treated as the bottom chord.
			bool isTopChord = memberType == MemberType.TopChord;
			EntityTypeMember chordType = isTopChord ? EntityTypeMember.TopChord : EntityTypeMember.BottomChord;
			IConsiderList considerList = ((Truss)truss).Defaults.MaterialOptions.GetDefaultConsiderList(chordType);

			PreferredPanelLength preferred = null;
			List<PreferredPanelLength> preferredList = facilitySettings.GeometrySettings.PreferredPanelLengths.GetPrefPanelList();
			for (int index = 0; index < preferredList.Count; index++)
			{
				// The match is by reference: the entry must hold the very consider list object
				// that the truss defaults return for this chord type, not an equal copy.
				if (ReferenceEquals(preferredList[index].ConsiderList, considerList))
				{
					preferred = preferredList[index];
					break;
				}
			}

			// A depth at or above OversizedDepth counts as oversized. This only matters for chords
			// that are neither girder nor jack, where it picks the 2x6 lengths over the 2x4 ones.
			bool isOversized = (float)facilitySettings.GeometrySettings.PreferredPanelLengths.OversizedDepth <= depth;
			if (preferred == null)
			{
				return panelLength;
			}

			// Within each load category, girder wins over jack (a jack girder uses the JackGirder
			// lengths), then jack, then oversized, then the 2x4 lengths. For example, Medium with
			// isJack true on a bottom chord returns BotJack.MediumPanelLength.
			switch (loadCategory)
			{
				case PreferredPanelLoadCategory.Light:
					if (isGirder)
					{
						if (isJack)
							return isTopChord ? preferred.TopJackGirder.LightPanelLength : preferred.BotJackGirder.LightPanelLength;
						return isTopChord ? preferred.TopGirder.LightPanelLength : preferred.BotGirder.LightPanelLength;
					}
					if (isJack)
						return isTopChord ? preferred.TopJack.LightPanelLength : preferred.BotJack.LightPanelLength;
					if (isOversized)
						return isTopChord ? preferred.Top2x6.LightPanelLength : preferred.Bot2x6.LightPanelLength;
					return isTopChord ? preferred.Top2x4.LightPanelLength : preferred.Bot2x4.LightPanelLength;

				case PreferredPanelLoadCategory.Medium:
					if (isGirder)
					{
						if (isJack)
							return isTopChord ? preferred.TopJackGirder.MediumPanelLength : preferred.BotJackGirder.MediumPanelLength;
						return isTopChord ? preferred.TopGirder.MediumPanelLength : preferred.BotGirder.MediumPanelLength;
					}
					if (isJack)
						return isTopChord ? preferred.TopJack.MediumPanelLength : preferred.BotJack.MediumPanelLength;
					if (isOversized)
						return isTopChord ? preferred.Top2x6.MediumPanelLength : preferred.Bot2x6.MediumPanelLength;
					return isTopChord ? preferred.Top2x4.MediumPanelLength : preferred.Bot2x4.MediumPanelLength;

				case PreferredPanelLoadCategory.Heavy:
					if (isGirder)
					{
						if (isJack)
							return isTopChord ? preferred.TopJackGirder.HeavyPanelLength : preferred.BotJackGirder.HeavyPanelLength;
						return isTopChord ? preferred.TopGirder.HeavyPanelLength : preferred.BotGirder.HeavyPanelLength;
					}
					if (isJack)
						return isTopChord ? preferred.TopJack.HeavyPanelLength : preferred.BotJack.HeavyPanelLength;
					if (isOversized)
						return isTopChord ? preferred.Top2x6.HeavyPanelLength : preferred.Bot2x6.HeavyPanelLength;
					return isTopChord ? preferred.Top2x4.HeavyPanelLength : preferred.Bot2x4.HeavyPanelLength;
			}

			// Any other load category value falls back to the 2x4 light length, ignoring the
			// girder, jack and oversized flags.
			return isTopChord ? preferred.Top2x4.LightPanelLength : preferred.Bot2x4.LightPanelLength;
		}

		/// <summary>
		/// Finds the id of the joint at the given x position on the given chord.
		/// </summary>
		/// <returns>The joint id, or -1 if none was found.</returns>
		public int FindJointID(IEnumerable<EngrChord> engChords, float xPosition, ChordType onChord)
		{
			// Positions within half a sixteenth of an inch of xPosition count as a match.
			double tolerance = Tolerance.SixteenthInch / 2f;
			// Only chords of the requested type are searched. The first hit in chord, panel and
			// member order wins, and a member's start joint is checked before its end joint.
			foreach (EngrChord chord in engChords.Where(engChord => engChord.iType == onChord))
			{
				foreach (EngrPanel panel in chord.panels)
				{
					foreach (EngrMember member in panel.engrMbrs)
					{
						// A member missing either joint ends the whole search with -1, even if a
						// later member would have matched.
						if (member.jpStart == null || member.jpEnd == null)
						{
							return -1;
						}
						EngrJoint startJoint = member.jpStart;
						EngrJoint endJoint = member.jpEnd;
						if (Tolerance.IsNearEqual(startJoint.fpt.X, xPosition, tolerance))
						{
							return startJoint.iID;
						}
						if (Tolerance.IsNearEqual(endJoint.fpt.X, xPosition, tolerance))
						{
							return endJoint.iID;
						}
					}
				}
			}
			return -1;
		}

		public bool AreMitresSame(Line lnp1, Line lnp2, float fTol)
		{
			return MitreUtils.AreMitresSame(lnp1, lnp2, fTol);
		}

		/// <summary>
		/// Determines the entity type of the truss and stores the results on the truss.
		/// </summary>
		public void GetEntityTypeResults(Truss truss)
		{
			ITrussTypeData trussTypeData = null;
			// Type data is only built when the truss has a design data builder. Otherwise nothing
			// is computed.
			if (truss.DesignDataBuilder != null)
			{
				trussTypeData = CreateTrussTypeData(truss, truss.DesignDataBuilder.TrussType);
			}
			// Results are stored only when at least one top or bottom chord entry exists.
			// Otherwise the truss keeps its previous EntityTypeResults.
			if (trussTypeData != null && trussTypeData.BottomChordData.Count + trussTypeData.TopChordData.Count > 0)
			{
				EntityTypeManager manager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
				EntityTypeResults results = new EntityTypeResults();
				// The manager fills the results object passed by reference, and that object is
				// then attached to the truss.
				manager.GetEntityType(trussTypeData, ref results);
				truss.EntityTypeResults = results;
			}
		}

		/// <summary>
		/// Determines whether any of the truss settings are unique to the truss.
		/// </summary>
		public override bool TrussContainsUniqueProperties(ITruss truss)
		{
			// The interface is cast to the concrete Truss to reach its defaults. The result is
			// true as soon as any of the eleven option groups below is flagged Unique.
			TrussDefaults defaults = ((Truss)truss).Defaults;
			return defaults.DesignInfo.BearingOptions.Unique
				|| defaults.DesignInfo.BracingOptions.Unique
				|| defaults.FastenerOptions.Unique
				|| defaults.DesignInfo.GeneralPreferences.Unique
				|| defaults.DesignInfo.GussetRepairOptions.Unique
				|| defaults.PlatingOptions.Unique
				|| defaults.DesignInfo.AnalogFixityInfo.Unique
				|| defaults.SpecialQuantities.Unique
				|| defaults.WebOptimisationOptions.TurboWeb.Unique
				|| defaults.BuildingCodeSettings.Unique
				|| defaults.StructuralAssemblyInfo.Unique;
		}

		/// <summary>
		/// Only a concrete Truss is renamed. Any other ITruss implementation is left unchanged
		/// without an error.
		/// </summary>
		public override void ChangeTrussObjectNameFromTrussLibraryApplication(ITruss truss, string updatedLabel)
		{
			Truss trussObject = truss as Truss;
			if (trussObject != null)
			{
				trussObject.Name = updatedLabel;
			}
		}

		public override bool TrussDisplayPropertiesEqual(IDisplayProperties displayProperties, IDisplayProperties displayPropertiesToCompare)
		{
			// Properties of different type names are unequal outright, before the detailed
			// comparison runs.
			if (displayProperties.DisplayPropertyTypeName != displayPropertiesToCompare.DisplayPropertyTypeName)
			{
				return false;
			}
			return GeneralPropertiesComparer.DisplayPropertiesEqual(displayProperties, displayPropertiesToCompare);
		}
	}
}
#pragma warning restore 1591
