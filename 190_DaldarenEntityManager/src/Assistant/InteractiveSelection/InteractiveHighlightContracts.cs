// The interactive highlight contract (written from its callers: 190's selection and reference-line
// managers, 088's and 024's input commands). No part declares it.
using System;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.EntityManager.Assistant.InteractiveSelection
{
	/// <summary>Finds the 2D segment to highlight under the cursor; false when there is none.</summary>
	public delegate bool GetHightlightSegment( UserInput info, out LineSeg highlightSegment, out bool isInfiniteLine );

	/// <summary>Finds the 3D segment to highlight under the cursor; false when there is none.</summary>
	public delegate bool GetHighlightSegment3D( UserInput info, ref LineSeg3D highlightSegment, ref bool isInfiniteLine );

	/// <summary>Turns the automatic highlighting of lines and planes under the cursor on and off.</summary>
	public interface IInteractiveHighlightManager
	{
		void BeginAutoLineHighlights();
		void BeginAutoLineHighlights( params Type[] highlightTypes );
		void BeginAutoLineHighlights( Mask highlightMask );
		void BeginAutoLineHighlights( Mask highlightMask, params Type[] highlightTypes );
		void BeginAutoLineHighlights( GetHightlightSegment getSegment );
		void BeginAutoLineHighlights( GetHighlightSegment3D getSegment );
		void EndAutoLineHighlights();
		void BeginAutoPlaneHighlights();
		void EndAutoPlaneHighlights();
	}
}
