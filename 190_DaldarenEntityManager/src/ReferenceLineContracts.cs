// Contracts of the reference lines (written from their callers: 190's ReferenceLineManager,
// ReferenceLineEntity and line commands, 088's fill-gaps and auto-frame commands, 324's strongback
// command). No part declares them.
using System;
using System.Collections.Generic;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.EntityManager
{
	/// <summary>The reference-line input commands; each is the command id of its command.</summary>
	public enum ReferenceLineCommand
	{
		None,
		Assist,
		InputLinePArToLine,
		InputLinePerpToLine,
		InputLineThruIntersectionOf2Lines,
		InputLineBetweenTwoLines,
		InputAtSlopeThreePoints,
		InputLineAtIntersectionOf2Lines2Lines,
		InputLineAtIntersectionOf2LinesParallelOrPerpToLine,
		InputLineAtIntersectionOf2Planes,
		InputLineAtIntersectionOf2PlanesParallelToLine,
		InputLineAtIntersectionOf2PlanesPerpToLine,
		InputLineAtIntersectionOf3Planes,
		InputLineAtIntersectionOf3Planes3DParallelLine,
		InputLineThruIntersectionOf3Planes,
		EraseReferenceLine,
		AutoMapReferenceLine,
	}

	/// <summary>What a reference-line validator says of the line just input.</summary>
	public enum ReferenceLineValidity
	{
		Valid,
		InvalidInputPoint,
		InvalidLinesSelectedMustIntersect,
	}

	public delegate void ReferenceLineInputCompletedDelegate( IReferenceLine referenceLine );
	public delegate void ReferenceLinePointSelectionDelegate( ref FPoint point );
	public delegate void ReferenceLineInputTypeSelectedDelegate( ReferenceLineCommand inputType );
	public delegate bool ReferenceLinePointPointToPointCompleteDelegate( FPoint pointOne, FPoint pointTwo );
	public delegate void ReferenceLinePointSlopeCompleteDelegate( FPoint point, float slope, float offset );
	public delegate void ReferenceLineBetweenTwoLinesCompleteDelegate( EntitySegment startSegment, LineEq startLine, EntitySegment endSegment, LineEq endLine, List<float> percentPlacements );
	public delegate bool ReferenceLineParallelOffsetCompleteDelegate( EntitySegment segment, LineEq referenceLine, float offset );
	public delegate void ReferenceLinePerpToPointCompleteDelegate( EntitySegment segment, LineEq referenceLine, FPoint point );
	public delegate void ReferenceLineIntTwoLinesTwoLinesCompleteDelegate( FPoint startPoint, FPoint endPoint );
	public delegate void ReferenceLineInputValidationDelegate( IReferenceLine referenceLine, ref ReferenceLineValidity validity );

	/// <summary>A reference line of the job: an infinite line with the segment it was drawn from.</summary>
	public interface IReferenceLine : IEntity
	{
		LineEq ReferenceLineEq { get; set; }
		LineSeg ReferenceLineSeg { get; set; }
		bool IsTempReferenceLine { get; set; }
		bool IsReferenceLineValid { get; set; }
		ViewType ViewTypeCreatedIn { get; set; }
		bool Create( LineSeg lineSegWithOffset );
		bool Create( LineEq lineEquation );
	}

	/// <summary>The reference-line entity as its manager reads it.</summary>
	public interface IReferenceLineEntity
	{
		LineEq ReferenceLineEq { get; set; }
	}

	/// <summary>The reference-line manager as the commands that hand input to it see it (an entity
	/// manager: part 088 adds it to its assistant managers).</summary>
	public interface IReferenceLineManager : IEntityManager
	{
		EntitySegment SelectedEntitySegment { get; }
		IInteractiveHighlightManager InteractiveHighlightManager { get; }
		bool UseContinuousInput { get; set; }
		bool DisableXYOffsetDialog { get; set; }
		bool DisableDisplayNumberOfSegments { get; set; }
		Mask SnappingMask { get; set; }
		Type[] ValidTypesForSelection { get; set; }
		ReferenceLineInputCompletedDelegate ReferenceLineInputCompleteHandler { get; set; }
		ReferenceLinePointSelectionDelegate PointSelectionHandler { get; set; }
		ReferenceLineInputTypeSelectedDelegate ReferenceLineInputTypeSelectedHandler { get; set; }
		ReferenceLinePointPointToPointCompleteDelegate ReferenceLinePointToPointCompleteHandler { get; set; }
		ReferenceLinePointSlopeCompleteDelegate ReferenceLinePointSlopeCompleteHandler { get; set; }
		ReferenceLineBetweenTwoLinesCompleteDelegate ReferenceLineBetweenTwoLinesCompleteHandler { get; set; }
		ReferenceLineParallelOffsetCompleteDelegate ReferenceLineParallelOffsetCompleteHandler { get; set; }
		ReferenceLinePerpToPointCompleteDelegate ReferenceLinePerpToPointCompleteHandler { get; set; }
		ReferenceLineIntTwoLinesTwoLinesCompleteDelegate ReferenceLineIntTwoLinesTwoLinesCompleteHandler { get; set; }
		ReferenceLineInputValidationDelegate ReferenceLineInputValidationHandler { get; set; }
		void RemoveAllTemporaryReferenceLines();
		CommandStep GetNextCommandStep();
	}
}
