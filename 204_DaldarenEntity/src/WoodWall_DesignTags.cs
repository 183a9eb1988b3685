/*
 * Rebuilds a wood wall's elevation material list, its labels and the per-member design tags.
 * GenerateElevationViewIdentifiers is the entry point. It first builds a collection from
 * MaterialListItems and then clears them. It gathers cut-list entries from child entities and
 * external items, merging equal entries, and sorts them. Each entry is then run through
 * GetLabelText three times, with separate sequence counters for member labels, callout labels and
 * design tags. When drawing data is initialised, GenerateDesignTags gives each member a tag,
 * reusing pinned labels found in the earlier collection. Unpinned material labels are then moved
 * to vacant spots. The whole rebuild runs only while ElevationIdentifiersNeedToBeUpdated is set,
 * and it clears that flag at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Utilities;
using Daldaren.Commonwall.Utilities;
using Daldaren.ComponentFramework;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.Problem;
using Daldaren.Properties;
using Daldaren.Proxy;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.ProductNumber;
using Daldaren.ServiceManager;
using Daldaren.ServiceProvider;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.UIUpdate;
using Daldaren.Utilities;
using Daldaren.Vertical;
using Daldaren.WallDetails;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
	using Configuration = LormeNix.Settings.Configuration;
	internal partial class WoodWall : CommonWall, ICommonWallShared, IWoodWall, IWoodWallShared
	{
		/// <summary>
		/// Returns the X where restudding resumes past an opening. Studding left starts from the
		/// hole's right edge: it takes the left edge of the first king stud, sorted by left X,
		/// whose right edge lies past the hole. Failing that, it takes the right edge of the last
		/// such header. Studding right mirrors this on the hole's left edge. With neither, the hole
		/// edge itself is returned. Example: hole right edge 48, kings spanning 46–47.5 and
		/// 48–49.5, gives 48.
		/// </summary>
		private float GetRestudAfterTrimStudPosition(IOpeningAssembly openingAssembly, CommonStudProperties.StudLayoutDirection studdingDir)
		{
			Daldaren.Geometry.Polygon4 polygon = openingAssembly.ContainedRoughOpening.CalcAbsoluteOpeningHoleExtents(this);
			float holeSide = ((studdingDir == CommonStudProperties.StudLayoutDirection.Left) ? polygon.Right() : polygon.Left());
			float result = holeSide;
			List<IWoodWallMember> list = openingAssembly.GetAllEntitiesOfType(typeof(IWoodWallMember), false).Cast<IWoodWallMember>().ToList();
			IEnumerable<IWoodWallMember> kingStuds = from m in list
				where m.Type == MemberType.King
				orderby m.LeftSegment.StartPoint.X
				select m;
			IEnumerable<IWoodWallMember> headers = from m in list
				where m.Type == MemberType.Header
				orderby m.LeftSegment.StartPoint.X
				select m;
			if (studdingDir == CommonStudProperties.StudLayoutDirection.Left)
			{
				IWoodWallMember kingStud = kingStuds.FirstOrDefault((IWoodWallMember m) => m.RightSegment.StartPoint.X > holeSide);
				if (kingStud != null)
				{
					result = kingStud.LeftSegment.StartPoint.X;
				}
				else
				{
					IWoodWallMember header = headers.LastOrDefault((IWoodWallMember m) => m.RightSegment.StartPoint.X > holeSide);
					if (header != null)
					{
						result = header.RightSegment.StartPoint.X;
					}
				}
			}
			else
			{
				IWoodWallMember kingStud = kingStuds.LastOrDefault((IWoodWallMember m) => m.LeftSegment.StartPoint.X < holeSide);
				if (kingStud != null)
				{
					result = kingStud.RightSegment.StartPoint.X;
				}
				else
				{
					IWoodWallMember header = headers.FirstOrDefault((IWoodWallMember m) => m.LeftSegment.StartPoint.X < holeSide);
					if (header != null)
					{
						result = header.LeftSegment.StartPoint.X;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Walks backwards so RemoveAt never shifts an entry not yet visited; each label is
		/// reported through EntityRemoved before its item goes, and the elevation drawing cache is
		/// flagged for rebuild.
		/// </summary>
		private void ClearMaterialListItems()
		{
			for (int num = MaterialListItems.Count - 1; num >= 0; num--)
			{
				EntityRemoved(MaterialListItems[num].Label);
				MaterialListItems.RemoveAt(num);
			}
			elevationDrawingCacheNeedsUpdated = true;
		}

		/// <summary>
		/// Token data comes from the entity, or is blank when there is none, and is overlaid with
		/// the list item's thinned flag, sizes, quantity and type name. The template is evaluated,
		/// then the wall-layer, loose, sequence and bracing-length tokens are replaced in turn,
		/// followed by the remaining material tokens. currentSequence is shared by reference, so
		/// every call with the same counter continues one numbering.
		/// </summary>
		private string GetLabelText(MaterialListItem mli, IMaterialLabelToken materialEntity, string template, MemberTypeLabelProperties labelProperties, ref int currentSequence, string memberLabeltext)
		{
			string text = string.Empty;
			MaterialLabelTokenTemplateData materialLabelTokenTemplateData = materialEntity?.PopulateMaterialLabelTokenData() ?? new MaterialLabelTokenTemplateData();
			materialLabelTokenTemplateData.LabelTokenThinned = (mli.reductions & MemberReduction.Thinned) != 0;
			materialLabelTokenTemplateData.LabelTokenActualDepthValue = mli.depth;
			materialLabelTokenTemplateData.LabelTokenActualWidthValue = mli.width;
			materialLabelTokenTemplateData.LabelTokenMemberLabel = memberLabeltext;
			materialLabelTokenTemplateData.LabelTokenMemberName = CommonWallUtilities.MemberTypeDisplayName(mli.type);
			materialLabelTokenTemplateData.LabelTokenQuantity = mli.quantity.ToString();
			text = Daldaren.ServiceInterfaces.LabelTemplateParsing.LabelTemplateParserHelper.EvaluateExpressionTemplate(materialLabelTokenTemplateData, template);
			if (text.IndexOf(InternalLabelingConstants.WallLayer) != -1)
			{
				// A null entity, or one whose parent is not a material layer, simply has the layer
				// token removed.
				if (((EntityBase)materialEntity)?.Parent is IMaterialLayer materialLayer)
				{
					string newValue = (materialLayer.IsPrimaryLayer ? Daldaren.LocalizedStrings.Strings.Text(2308) : Daldaren.LocalizedStrings.Strings.Text(2309)) + materialLayer.LayerNumber;
					text = text.Replace(InternalLabelingConstants.WallLayer, newValue);
				}
				else
				{
					text = text.Replace(InternalLabelingConstants.WallLayer, "");
				}
			}
			if (text.IndexOf(InternalLabelingConstants.AttachedLoose) != -1)
			{
				if (mli.IsLoose)
				{
					text = text.Replace(InternalLabelingConstants.AttachedLoose, Daldaren.LocalizedStrings.Strings.Text(17177));
				}
				else
				{
					text = text.Replace(InternalLabelingConstants.AttachedLoose, "");
				}
			}
			// The counter advances only when the template actually contains the sequence token, so
			// labels without it do not consume numbers.
			if (text.IndexOf(InternalLabelingConstants.IncrementalSequence) != -1)
			{
				currentSequence++;
				if (labelProperties.SequenceOption == MemberSequenceByOption.Alphabet)
				{
					string replaceWith = LormeNix.DisplayProperties.DisplayLabel.ConvertNumberToLetters(currentSequence.ToString());
					text = text.Replace(InternalLabelingConstants.IncrementalSequence, replaceWith);
				}
				else
				{
					// The start value defaults to 1 when blank. Example: start "5" and the third
					// sequenced label give 5 + 3 − 1 = 7, wrapped by LeadingZeroMaxCount; with
					// leading zeros and LeadingZeroCount 2, "7" becomes "07".
					int num = (Convert.ToInt32(string.IsNullOrEmpty(labelProperties.LabelingSequenceStartValue) ? "1" : labelProperties.LabelingSequenceStartValue) + currentSequence - 1) % labelProperties.LeadingZeroMaxCount;
					string sequenceText = num.ToString();
					if (labelProperties.LabelingUseLeadingZero && sequenceText.Length <= labelProperties.LeadingZeroCount)
					{
						sequenceText = sequenceText.PadLeft(labelProperties.LeadingZeroCount, '0');
					}
					text = text.Replace(InternalLabelingConstants.IncrementalSequence, sequenceText);
				}
			}
			text = ParseBracingTokens(materialEntity, text);
			text = Daldaren.ServiceInterfaces.LabelTemplateParsing.LabelTemplateParserHelper.MaterialLabelTokenParser(text, materialLabelTokenTemplateData);
			text = text.Trim();
			// A label that trims to nothing falls back to a letter sequence and still consumes the
			// next counter value, so it never stays empty.
			if (string.IsNullOrEmpty(text))
			{
				text = LormeNix.DisplayProperties.DisplayLabel.ConvertNumberToLetters((++currentSequence).ToString());
			}
			return text;
		}

		/// <summary>
		/// Only strip braces and sheet zones have an elevation polygon here. For them, the
		/// horizontal-length token becomes the polygon's X span in display distance units. Example:
		/// points at X 2, 50 and 26 give 48. Other text passes through unchanged.
		/// </summary>
		private string ParseBracingTokens(IMaterialLabelToken materialEntity, string labelText)
		{
			FPoint[] points = null;
			if (materialEntity is IStripBraceMember)
			{
				points = (materialEntity as IStripBraceMember).ElevationViewPolygon.Points;
			}
			else if (materialEntity is ISheetZone)
			{
				points = (materialEntity as ISheetZone).ElevationViewPolygon.Points;
			}
			if (points != null && labelText.IndexOf(InternalLabelingConstants.HorizontalLength) != -1)
			{
				float minX = float.MaxValue;
				float maxX = float.MinValue;
				foreach (FPoint point in points)
				{
					minX = Math.Min(minX, point.X);
					maxX = Math.Max(maxX, point.X);
				}
				float value = maxX - minX;
				string replaceWith = UnitsFactory.DefaultInstance.InternalToDisplayString(value, Units.Type.Distance);
				return labelText.Replace(InternalLabelingConstants.HorizontalLength, replaceWith);
			}
			return labelText;
		}

		/// <summary>
		/// Design tags are produced only under the wallCombination configuration.
		/// </summary>
		private static bool SupportsWallDesign => ProgramConfiguration.IsCurrentConfiguration(Configuration.wallCombination);

		/// <summary>
		/// Appends a running count to each member's incremental label, so two members whose items
		/// share label "A" become "A1" and "A2". The count is keyed on the label text rather than
		/// the item, so different items with equal text share one count. Numbering follows the
		/// entity collection's enumeration order.
		/// </summary>
		private void GenerateDesignTags(Dictionary<ConsolidatedMaterialListItem, string> incrementalLabels, ConsolidatedMaterialListItemCollection oldMaterialList)
		{
			EntityCollection allEntitiesOfType = ((EntityBase)this).Entities.GetAllEntitiesOfType(typeof(IWoodWallMember));
			Dictionary<string, int> dictionary = new Dictionary<string, int>();
			foreach (WoodWallMember member in allEntitiesOfType)
			{
				ConsolidatedMaterialListItem listItem = MaterialListItems.GetItem(member);
				if (incrementalLabels.ContainsKey(listItem))
				{
					string text = incrementalLabels[listItem];
					int num = 1;
					if (dictionary.ContainsKey(text))
					{
						num = dictionary[text] + 1;
					}
					string designTag = text + num;
					dictionary[text] = num;
					UpdateDesignTagILabel(member, designTag, oldMaterialList);
				}
			}
		}

		/// <summary>
		/// The tag anchor sits 90% of the way along the member's centre segment, mirrored first
		/// when the wall starts at its right end. Example: a segment from (0,0) to (0,100) anchors
		/// at (0,90). A pinned label at that spot is reused, otherwise a new label is made. Loose
		/// members keep the tag but have it suppressed.
		/// </summary>
		private void UpdateDesignTagILabel(WoodWallMember member, string designTag, ConsolidatedMaterialListItemCollection oldMaterialList)
		{
			LineSeg lineSeg = member.CenterSegment;
			if (StartsAtRightEnd)
			{
				lineSeg = base.MirrorElevation(lineSeg);
			}
			float num = 0.9f;
			FPoint fPoint = (lineSeg.EndPoint - lineSeg.StartPoint) * num;
			FPoint entityLabelStartPt = lineSeg.StartPoint + fPoint;
			ILabel iLabel = FindReusableDesignTagLabel(oldMaterialList, entityLabelStartPt);
			if (iLabel != null)
			{
				ReuseDesignTagLabel(member, designTag, iLabel);
			}
			else
			{
				GenerateDesignTagILabel(member, designTag, entityLabelStartPt);
			}
			if (member.IsLooseMember)
			{
				member.DesignTagLabel.SuppressLabels = true;
			}
			EntityChanged(member);
		}

		/// <summary>
		/// Returns the first pinned repeating callout from the earlier collection whose squared
		/// distance to the anchor is below Units.ToleranceDistance, or null when none matches.
		/// </summary>
		private ILabel FindReusableDesignTagLabel(ConsolidatedMaterialListItemCollection oldMaterialList, FPoint entityLabelStartPt)
		{
			foreach (object item in oldMaterialList)
			{
				ConsolidatedMaterialListItem consolidatedMaterialListItem = (ConsolidatedMaterialListItem)item;
				foreach (ILabel repeatingCalloutLabel in consolidatedMaterialListItem.RepeatingCalloutLabels)
				{
					if (repeatingCalloutLabel.IsPinned && entityLabelStartPt.DistanceSq(repeatingCalloutLabel.Anchor) < Units.ToleranceDistance)
					{
						return repeatingCalloutLabel;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Moves the pinned label to this wall with the new text and links it to the member's
		/// current consolidated item, so a user-placed position survives the rebuild.
		/// </summary>
		private void ReuseDesignTagLabel(WoodWallMember member, string designTag, ILabel pinnedLabel)
		{
			member.DesignTagLabel = pinnedLabel;
			member.DesignTagLabel.Parent = this;
			member.DesignTagLabel.Text = designTag;
			ConsolidatedMaterialListItem item = MaterialListItems.GetItem(member);
			(member.DesignTagLabel as Label).AssociatedEntity = item;
			item.RepeatingCalloutLabels.Add(member.DesignTagLabel);
		}

		/// <summary>
		/// New tags are read-only elevation labels. They copy the colour mask of the item's main
		/// label and sit left and centre justified at the anchor, with a zero-length leader at that
		/// same point.
		/// </summary>
		private void GenerateDesignTagILabel(WoodWallMember member, string designTag, FPoint entityLabelStartPt)
		{
			ConsolidatedMaterialListItem item = MaterialListItems.GetItem(member);
			ILabel iLabel = LabelFactory.NewInstance_Label(item, ContainingJob);
			iLabel.Text = designTag;
			iLabel.TextEditable = false;
			iLabel.Parent = this;
			iLabel.ViewTypeCreatedIn = ViewType.Elevation;
			iLabel.ColorMask = item.Label.ColorMask;
			iLabel.Mask = DrawingMaskCache.WoodWallMemberDesignTag;
			iLabel.SetLocation(entityLabelStartPt);
			iLabel.TextAngle = 0f;
			iLabel.HJust = LabelProperties.HJustification.Left;
			iLabel.VJust = LabelProperties.VJustification.Center;
			iLabel.CreateLeader(entityLabelStartPt, entityLabelStartPt);
			member.DesignTagLabel = iLabel;
			item.RepeatingCalloutLabels.Add(iLabel);
		}

		public override void GenerateElevationViewIdentifiers(bool initializeDrawingData = true)
		{
			if (!ElevationIdentifiersNeedToBeUpdated)
			{
				return;
			}
			base.GenerateElevationViewIdentifiers(initializeDrawingData);
			// Built before ClearMaterialListItems runs; it is handed on as the earlier list when
			// searching for pinned design-tag labels.
			ConsolidatedMaterialListItemCollection consolidatedMaterialListItemCollection = new ConsolidatedMaterialListItemCollection(MaterialListItems, this);
			List<MaterialListItem> list = new List<MaterialListItem>();
			EntityCollection allEntitiesOfType = ((EntityBase)this).Entities.GetAllEntitiesOfType(typeof(IDisplayInWallCutList));
			ClearMaterialListItems();
			foreach (IDisplayInWallCutList item in allEntitiesOfType)
			{
				if (IsDisplayedInCutlist(item))
				{
					MaterialListItem materialListEntry = item.MaterialListEntry;
					AddMaterialListItemToConsolidatedList(materialListEntry, list);
				}
			}
			AddExternalMaterialListItems(list);
			// The second ordering puts attached items (IsLoose false) ahead of loose ones. Because
			// LINQ ordering is stable, the natural item order is kept within each group.
			list = (from m in list
				orderby m
				select m into m1
				orderby m1.IsLoose, m1
				select m1).ToList();
			int currentSequence = 0;
			int calloutSequence = 0;
			int designTagSequence = 0;
			Dictionary<ConsolidatedMaterialListItem, string> dictionary = new Dictionary<ConsolidatedMaterialListItem, string>();
			foreach (MaterialListItem materialListItem in list)
			{
				IMaterialLabelToken materialEntity = EntityEnumerableUtilities.FindChildEntity(((EntityBase)this).Entities, materialListItem.ID, true) as IMaterialLabelToken;
				MemberTypeLabelProperties mbrLabelProperties = ElevPartLabelSettings.GetMbrLabelProperties(materialListItem.type);
				if (mbrLabelProperties == null)
				{
					continue;
				}
				// The member label is computed first because the callout template receives it as
				// its member-label token; both must be non-empty for the item to be added.
				string text = GetLabelText(materialListItem, materialEntity, mbrLabelProperties.MemberLabelTemplate, mbrLabelProperties, ref currentSequence, "");
				string memberLabeltext = GetLabelText(materialListItem, materialEntity, mbrLabelProperties.CalloutLabelTemplate, mbrLabelProperties, ref calloutSequence, text);
				if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(memberLabeltext))
				{
					ConsolidatedMaterialListItem key = AddMaterialListItem(materialListItem, text, memberLabeltext, consolidatedMaterialListItemCollection, mbrLabelProperties, initializeDrawingData);
					if (SupportsWallDesign && initializeDrawingData)
					{
						// The design-tag template is only the sequence token, so each consolidated
						// item gets the next number or letter from its own counter;
						// GenerateDesignTags then appends per-member counts.
						string designTagLabel = GetLabelText(materialListItem, materialEntity, InternalLabelingConstants.IncrementalSequence, mbrLabelProperties, ref designTagSequence, "");
						dictionary.Add(key, designTagLabel);
					}
				}
			}
			if (initializeDrawingData)
			{
				// Design tags are skipped for entities the job's layering container marks as
				// model-only.
				if (SupportsWallDesign && initializeDrawingData && !ContainingJob.LayeringContainer.IsModelOnlyEntity(ID))
				{
					GenerateDesignTags(dictionary, consolidatedMaterialListItemCollection);
				}
				GetPolygonsToCheckForMaterialLabelInterference(out var polygonsToCheck, out var polygonsInLocations);
				for (int num = MaterialListItems.Count - 1; num >= 0; num--)
				{
					ConsolidatedMaterialListItem consolidatedMaterialListItem = MaterialListItems[num];
					// Only unpinned labels whose location has an interference polygon are moved.
					// After each move, that location's entry is replaced with its current
					// InterferencePolygon before the next label is placed.
					if (!consolidatedMaterialListItem.Label.IsPinned && polygonsInLocations.ContainsKey(consolidatedMaterialListItem.LabelInLocation))
					{
						PolygonN rlst = polygonsInLocations[consolidatedMaterialListItem.LabelInLocation];
						consolidatedMaterialListItem.Label.UpdateLocation(FindVacantMaterialLabelLocation(consolidatedMaterialListItem.Label, rlst, consolidatedMaterialListItem.Label.EntityName, polygonsToCheck, polygonsInLocations));
						polygonsInLocations[consolidatedMaterialListItem.LabelInLocation] = consolidatedMaterialListItem.LabelInLocation.InterferencePolygon;
						if (consolidatedMaterialListItem.Label.ValidLeader)
						{
							consolidatedMaterialListItem.Label.AdjustLeaderEndPoint();
						}
						// Loose items keep their label but it is suppressed, except for
						// strongbacks.
						if (consolidatedMaterialListItem.IsLoose && consolidatedMaterialListItem.type != MemberType.strongBack)
						{
							consolidatedMaterialListItem.Label.SuppressLabels = true;
						}
					}
				}
			}
			// Cleared even when drawing data was not initialised, so the next call returns early
			// until the flag is set again.
			ElevationIdentifiersNeedToBeUpdated = false;
		}

		/// <summary>
		/// Turns external cut-list entities into list items and merges them like internal ones.
		/// Entities that are not IFactoryFitted count as loose; the others are shop- or field-built
		/// according to IsFactoryFitted.
		/// </summary>
		private void AddExternalMaterialListItems(List<MaterialListItem> currentConsolidatedMaterialList)
		{
			foreach (IExternalWallCutListItem item in ((EntityBase)this).Entities.GetAllEntitiesOfType(typeof(IExternalWallCutListItem)))
			{
				MaterialListItem mli = new MaterialListItem(item.IDOfMember);
				SetupReturnedStringMaterialListItemValues(mli, item);
				mli.length = item.LengthOfMember;
				mli.width = item.WidthOfMember;
				mli.depth = item.DepthOfMember;
				mli.material = item.MaterialNameOfMember;
				mli.labelLineSegment = item.LabelLineSegmentOfMember;
				mli.attachment = ((!(item is IFactoryFitted)) ? Attachment.Loose : ((item as IFactoryFitted).IsFactoryFitted ? Attachment.shopBuilt : Attachment.fieldBuilt));
				AddMaterialListItemToConsolidatedList(mli, currentConsolidatedMaterialList);
			}
		}

		/// <summary>
		/// Maps the external display strings back to enum values by comparing display names, taking
		/// the first match. When nothing matches, the field keeps whatever the MaterialListItem
		/// constructor gave it.
		/// </summary>
		private void SetupReturnedStringMaterialListItemValues(MaterialListItem mli, IExternalWallCutListItem externalCutListEntity)
		{
			string typeOfMember = externalCutListEntity.TypeOfMember;
			MemberType[] array = (MemberType[])Enum.GetValues(typeof(MemberType));
			foreach (MemberType memberType in array)
			{
				if (CommonWallUtilities.MemberTypeDisplayName(memberType) == typeOfMember)
				{
					mli.type = memberType;
					break;
				}
			}
			string reductionOfMember = externalCutListEntity.ReductionOfMember;
			foreach (Enum reductionValue in Enum.GetValues(typeof(MemberReduction)))
			{
				if (reductionValue.ExtractDisplayName() == reductionOfMember)
				{
					mli.reductions = (MemberReduction)reductionValue;
					break;
				}
			}
			string orientationOfMember = externalCutListEntity.OrientationOfMember;
			foreach (Enum orientationValue in Enum.GetValues(typeof(MemberOrientation)))
			{
				if (orientationValue.ExtractDisplayName() == orientationOfMember)
				{
					mli.orientation = (MemberOrientation)orientationValue;
					break;
				}
			}
		}

		/// <summary>
		/// Runs a full rebuild with drawing data initialised, through the default argument.
		/// </summary>
		[Obsolete("Use GenerateElevationViewIdentifiers instead")]
		public void UpdateMaterialListItems()
		{
			GenerateElevationViewIdentifiers();
		}

		/// <summary>
		/// Null items are ignored. An item Equal to an existing entry raises that entry's quantity
		/// and adds the incoming ID. The entry also takes over the incoming labelLineSegment when
		/// its own labelLocation lies further right. A new item lists its own ID and is appended.
		/// Each call scans the whole list.
		/// </summary>
		private void AddMaterialListItemToConsolidatedList(MaterialListItem item, List<MaterialListItem> currentList)
		{
			if (item == null)
			{
				return;
			}
			bool flag = true;
			foreach (MaterialListItem current in currentList)
			{
				if (current.Equal(item))
				{
					current.quantity++;
					current.IDList.Add(item.ID);
					if (current.labelLocation.X > item.labelLocation.X)
					{
						current.labelLineSegment = item.labelLineSegment;
					}
					flag = false;
					break;
				}
			}
			if (flag)
			{
				item.IDList.Add(item.ID);
				currentList.Add(item);
			}
		}

		/// <summary>
		/// Returns the label start X, except under RepeatingEachComponent. There a member with a
		/// parent component uses the first value reported by that component's Extents.
		/// </summary>
		private float EntityLocation(IDisplayInWallCutList cutListEntity, FPoint entityLabelStartPt, MemberTypeLabelProperties labelProps)
		{
			float location = entityLabelStartPt.X;
			if (labelProps.RepeatingCalloutLabel == RepeatingCalloutLabelType.RepeatingEachComponent)
			{
				IWoodWallComponent iWoodWallComponent = null;
				if (cutListEntity is IWoodWallMember woodWallMember)
				{
					iWoodWallComponent = woodWallMember.ParentComponent;
				}
				if (iWoodWallComponent != null)
				{
					iWoodWallComponent.Extents(out location, out var _);
				}
			}
			return location;
		}

		/// <summary>
		/// NoRepeat never repeats, RepeatingAlways always does, and any other value returns false.
		/// The per-location and per-component modes repeat only when no recorded location lies
		/// within Units.ToleranceDistance, recording the new one. Example: with 10 already
		/// recorded, a location near 10 returns false while 40 returns true and is added.
		/// </summary>
		private bool RepeatCalloutLabel(IDisplayInWallCutList cutListEntity, FPoint entityLabelStartPt, MemberTypeLabelProperties labelProps, List<float> locations)
		{
			bool result = false;
			switch (labelProps.RepeatingCalloutLabel)
			{
			case RepeatingCalloutLabelType.NoRepeat:
				result = false;
				break;
			case RepeatingCalloutLabelType.RepeatingAlways:
				result = true;
				break;
			case RepeatingCalloutLabelType.RepeatingEachLocation:
			case RepeatingCalloutLabelType.RepeatingEachComponent:
			{
				float location = EntityLocation(cutListEntity, entityLabelStartPt, labelProps);
				result = !locations.Exists((float x) => Math.Abs(x - location) < Units.ToleranceDistance);
				if (result)
				{
					locations.Add(location);
				}
				break;
			}
			}
			return result;
		}
	}
}
