using System;
using System.Drawing;

using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.EntityManager.Assistant.InteractiveSelection
{
	/// <summary>
	/// Chooses what stays highlighted once a selection finishes: only the nearest line, or every
	/// selected entity.
	/// </summary>
	public enum HighlightAfterSelection
	{
		ClosestLine,
		SelectedEntities,
		Assistant,
	}

	/// <summary>
	/// Bit flags, so one highlight can carry several kinds at once by OR-ing values; each member
	/// needs its own power of two.
	/// </summary>
	[Flags]
	public enum HighlightID
	{
		[LocDisplayName(Strings.ID.HighlightPrimary)]
		[NoSwitch]
		HighlightPrimary = 0x1,
		[LocDisplayName(Strings.ID.HighlightSecondary)]
		[NoSwitch]
		HighlightSecondary = 0x2,
		[LocDisplayName(Strings.ID.Highlight3)]
		[NoSwitch]
		Highlight3 = 0x4,
		[LocDisplayName(Strings.ID.DashedHighlightPrimary)]
		[NoSwitch]
		DashedHighlightPrimary = 0x8,
		[LocDisplayName(Strings.ID.DashedHighlightSecondary)]
		[NoSwitch]
		DashedHighlightSecondary = 0x10,
		/// <summary>
		/// Highest highlight bit in use; a new kind must take the next free power of two, 0x40.
		/// </summary>
		[LocDisplayName(Strings.ID.SnapLine)]
		[NoSwitch]
		SnapLine = 0x20,
		[NoSwitch]
		CenterLine = 0x40,
		[NoSwitch]
		RelatedCenterLine = 0x80,
		[NoSwitch]
		OutlineLine = 0x100,
		[NoSwitch]
		RelatedOutlineLine = 0x200,
		[NoSwitch]
		FirstSelectedLine = 0x400,
		[NoSwitch]
		SelectedLine = 0x800,
		// The preview of part 134's lateral transfer line.
		[NoSwitch]
		Violator = 0x1000,
		// Part 088's auto-frame: the roof lines that touch a picked one, a line being input, the
		// lines the auto-frame has taken, the blue line of a line entered by hand (also named
		// Blue), a flat roof's region and the line under the pointer.
		[NoSwitch]
		TouchingLines = 0x2000,
		[NoSwitch]
		Input = 0x4000,
		[NoSwitch]
		AutoFrastLineHighlight = 0x8000,
		[NoSwitch]
		BlueLine = 0x10000,
		[NoSwitch]
		Region = 0x20000,
		[NoSwitch]
		PointerSelection = 0x40000,
	}

	/// <summary>
	/// One manager both runs interactive selection and owns the highlights drawn during and after
	/// it.
	/// </summary>
	public interface IInteractiveSelectionManager : IEntityManager, ICommandHandler, IUserInput, IReflectionIdentity, IInteractiveHighlightManager
	{
		SelectionArgs Settings { get; }
		void StartInteractiveSelection(SelectionArgs args);
		/// <summary>
		/// The params array lists the entity types the selection accepts; the returned step carries
		/// the prompt and the callback.
		/// </summary>
		CommandStep StartInitialCommandSelection(Strings.ID prompt, SelectionComplete callback, params Type[] selectionTypes);
		void RemoveAllHighlights();
		bool CreateHighlight(BribeLio addAtLevel, LineSeg segment, HighlightID highlightType);
		/// <summary>
		/// The overloads differ by where the highlight is placed (level, container or 3D view) and
		/// whether the line equation is shown as well as the segment.
		/// </summary>
		bool CreateHighlight(BribeLio addAtLevel, LineSeg segment, HighlightID highlightType, bool highlightEquation);
		bool CreateHighlight(LineSeg3D segment, HighlightID highlightType, bool highlightEquation, ViewType viewType = default(ViewType));
		bool CreateHighlight(IEntityContainer container, ISelectable entity, HighlightID highlightType);
		bool CreateHighlight(IEntityContainer entityContainer, LineSeg segment, HighlightID highlightType, bool highlightEquation);
		bool CreateHighlight(IEntityContainer entityContainer, LineSeg segment, HighlightID highlightType, bool highlightEquation, ViewType viewType);
		bool CreateHighlight(IEntityContainer entityContainer, LineSeg segment, HighlightID highlightType, bool highlightEquation, Mask colorMask);
		bool CreateHighlight(IEntityContainer addAtContainer, PolygonN polygon, ISelectable entity, HighlightID highlightType, Mask colorMask);
		bool RemoveHighlight(BribeLio removeAtLevel, LineSeg segment, HighlightID highlightType);
		bool RemoveHighlight(IEntityContainer removeAtContainer, LineSeg segment, HighlightID highlightType);
		bool RemoveHighlight(IEntityContainer container, ISelectable entity);
		void RemoveAllHighlightsForEntity(IEntityContainer container, ISelectable entity);
		bool RemoveHighlight(BribeLio removeAtLevel, IEntity entity);
		void RemoveAllHighlightsForEntity(IEntityContainer container, ISelectable entity, HighlightID highlightType);
		/// <summary>
		/// Returns false when no snap line qualifies; both out values are always assigned as C#
		/// requires, so read them only after a true result.
		/// </summary>
		bool GetClosestSnapLine(UserInput info, Mask validSnapsMask, Type[] validTypes, out LineSeg seg2D, out EntitySegment snappedEntitySeg);
	}

	/// <summary>
	/// Chooses which levels a selection may pick entities from.
	/// </summary>
	public enum LevelSelectionFilter
	{
		All_Levels,
		Job_Selection_Settings,
		CurrentLevelOnly
	}

	/// <summary>
	/// Receives the outcome of a finished selection, including which style was in effect.
	/// </summary>
	public delegate void SelectionComplete(SelectionResults results);
	public delegate bool SelectionFilterCustomDelegate(IEntity entity);

	/// <summary>
	/// A value type, so copies handed to callbacks do not share field edits; the collection in
	/// SelectedDetails is still a shared reference.
	/// </summary>
	public struct SelectionResults
	{
		public HitTestDetailCollection SelectedDetails;
		public PointF StartPoint;
		public PointF EndPoint;
		public UserInput UserInput;
		public SelectionStyle SelectionStyle;
	}

	/// <summary>
	/// The low bits pick the basic shape (point, line, rectangle); bits from 0x100 up are modifiers
	/// that may be combined with a shape.
	/// </summary>
	[Flags]
	public enum SelectionStyle
	{
		Style_Point = 0x1,
		Style_Line = 0x2,
		Style_Rectangle = 0x4,
		Mod_SnappingDuringSelection = 0x100,
		Mod_HighlightAfterSelection = 0x400,
		Mod_ClosestOnly = 0x800,
		Mod_ReturnSelectionsEvenWhenNoneValid = 0x1000,
		Mod_AutoSnap = 0x2000,
		Mod_CrossUntilDragStarted = 0x4000,
		Mod_UsePointSelectionAlternative = 0x8000,
		Mod_InclusiveRectangleSelect = 0x10000,
		Mod_FilterShouldSelectParentInsteadEntities = 0x20000,
		Mod_AllowSelectionStyleToggle = 0x40000,
		Mod_MouseButtonAddsUserInfoSelectedEntityIDs = 0x80000,
		// Part 088's selections: one that picks no entity (a window drawn only for its corners),
		// a click that takes both the entity and its line, one that brings the first hit to the
		// front, and one that leaves panning and zooming on while it waits.
		Mod_IgnoreEntities = 0x100000,
		Mod_SingleClickBoth = 0x200000,
		Mod_SingleClickFirstToFront = 0x400000,
		Mod_PanZoomEnabled = 0x800000,
		/// <summary>
		/// Mask of every modifier bit; AND with its complement to leave only the shape bits. A new
		/// modifier must be added here too, or stripping will miss it.
		/// </summary>
		AllSelectionStyleModifiers = Mod_SnappingDuringSelection | Mod_HighlightAfterSelection | Mod_ClosestOnly |
			Mod_ReturnSelectionsEvenWhenNoneValid | Mod_AutoSnap | Mod_CrossUntilDragStarted |
			Mod_UsePointSelectionAlternative | Mod_InclusiveRectangleSelect | Mod_FilterShouldSelectParentInsteadEntities |
			Mod_AllowSelectionStyleToggle | Mod_MouseButtonAddsUserInfoSelectedEntityIDs |
			Mod_IgnoreEntities | Mod_SingleClickBoth | Mod_SingleClickFirstToFront | Mod_PanZoomEnabled,
		// Part 088's names: a window is the rectangle, a single select the point, and a selection
		// that is returned although nothing valid was recognized.
		SINGLE_CLICK_BOTH = Style_Point | Mod_SingleClickBoth,
	}
}
