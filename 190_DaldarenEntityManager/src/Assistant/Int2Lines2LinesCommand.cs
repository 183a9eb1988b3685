/*
 * Drives an interactive command that builds a reference line through two intersection points, each
 * found from a pair of picked lines, as a state machine that the host steps. GetNextCommandStep
 * shows a prompt for each of the four picks, shows an offset dialog, or does the creation.
 * MouseButton stores each pick and computes the intersection once a pair is complete, and
 * CommandStepUserResults takes the offset. The line runs from the first intersection to the second
 * and can be shifted parallel by the entered offset. Creation goes to one of two manager handlers
 * when set; otherwise it adds an entity to the current container and cycles for another line.
 */
namespace Daldaren.EntityManager.Assistant
{
	using System;
	using System.Collections.Generic;
	using Daldaren.Geometry;
	using Daldaren.Interfaces;
	using Daldaren.LocalizedStrings;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;
	using Daldaren.Shared.DesignedDialogs;
	using Daldaren.Shared.DisplayProperties;

	/// <summary>
	/// Int2Lines2LinesCommand.
	/// </summary>
	public class Int2Lines2LinesCommand : BaseCommand
	{
		#region Enumerations
		private enum InputState
		{
			SetPrompt,
			DoSelectLine,
			DoOffsetDistance,
			DoCreateParallelToLineThruIntOf2PairsOfLines,
			Done
		}
		#endregion Enumerations

		#region Private Fields
		private InputState inputState = InputState.SetPrompt;
		/// <summary>
		/// Keyed by pick number 1 to 4, so keys 1 and 2 form the first pair and keys 3 and 4 the
		/// second. A repeated pick overwrites its key.
		/// </summary>
		private Dictionary<int, LineSeg> linesSelected = new Dictionary<int, LineSeg>();
		private int timePrompted = 0;
		private IReferenceLineManager referenceLineManager;
		/// <summary>
		/// offset and intersectionPoints are always written in MouseButton or
		/// CommandStepUserResults before creation reads them, so StartCommand does not reset them.
		/// </summary>
		private float offset = 0;
		/// <summary>
		/// Index 0 holds the first pair's intersection and index 1 the second's.
		/// PointSelectionHandler may change either point in place through its ref argument.
		/// </summary>
		private FPoint[] intersectionPoints = new FPoint[2];
		#endregion Private Fields

		#region Constructors
		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="cmdID">Command ID.</param>
		/// <param name="theJobPortal">Reference to Job Portal.</param>
		/// <param name="referenceLineManager">Reference to manager of the command.</param>
		public Int2Lines2LinesCommand(int cmdID, IJobPortalEx theJobPortal, IReferenceLineManager referenceLineManager) : base(cmdID, theJobPortal, null)
		{
			this.referenceLineManager = referenceLineManager;
		}

		#endregion Constructors

		#region Properties
		public override string HelpTopicName { get { return "::/Reference_Lines.htm"; } }

		#endregion Properties

		#region Methods

		#region Implementation: BaseCommand

		/// <summary>
		/// StartCommand override.
		/// </summary>
		/// <param name="viewType">View Type.</param>
		/// <returns>True if successful.</returns>
		public override bool StartCommand(ViewType viewType)
		{
			this.inputState = InputState.SetPrompt;
			this.timePrompted = 0;
			this.linesSelected.Clear();

			return true;
		}

		/// <summary>
		/// GetNextCommandStep override.
		/// </summary>
		/// <returns>Daldaren.Shared.CommandStep.</returns>
		public override CommandStep GetNextCommandStep()
		{
			CommandStep nextCommandStep = new CommandStep();

			//AutoHighlighting
			this.referenceLineManager.InteractiveHighlightManager.EndAutoLineHighlights();


			switch (this.inputState)
			{
				case InputState.SetPrompt:
					{
						// The counter is raised before the prompt is chosen, so the pick that
						// follows is known by its number, 1 through 4.
						this.timePrompted++;

						if (this.timePrompted == 1)
							nextCommandStep.Prompt = "Select first pair of Lines that Intersect: first line";
						else if (this.timePrompted == 2)
							nextCommandStep.Prompt = "Select first pair of Lines that Intersect: second line";
						else if (this.timePrompted == 3)
							nextCommandStep.Prompt = "Select second pair of Lines that Intersect: first line";
						else if (this.timePrompted == 4)
							nextCommandStep.Prompt = "Select second pair of Lines that Intersect: second line";

						this.inputState = InputState.DoSelectLine;
						break;
					}
				case InputState.DoOffsetDistance:
					{
						// The dialog direction is taken from the unshifted line through the two
						// intersections: perpendicular to it, converted from radians to degrees.
						var lineToGetAngle = CreateLineFromIntersectionsAndOffset(this.intersectionPoints, 0f);
						var angle = (float)(180.0 * lineToGetAngle.FindPerpAngleToHorizontal() / Math.PI);

						DistanceProperties dp = new DistanceProperties();
						dp.Angle = ReferenceLineManager.CheckImageAngleDirection(angle);
						dp.DirectionType = DistanceProperties.DirectionalType.Angle180Only;

						nextCommandStep.ModalGridStyle = new PropertyGridDesignedFormStyle(Strings.Text(Strings.ID.ReferenceLinesLineOffsetDialogTitle), dp, typeof(DirectionalDialog));
						break;
					}
				case InputState.DoCreateParallelToLineThruIntOf2PairsOfLines:
					{
						// When the intersection handler is set, it gets only the end points of the
						// finished line; no entity is made and the command ends.
						if (this.referenceLineManager.ReferenceLineIntTwoLinesTwoLinesCompleteHandler != null)
						{
							var referenceLine = new LineSeg();
							referenceLine = CreateLineFromIntersectionsAndOffset(this.intersectionPoints, this.offset);

							// Invoke callback handler
							this.referenceLineManager.ReferenceLineIntTwoLinesTwoLinesCompleteHandler(referenceLine.StartPoint, referenceLine.EndPoint);

							this.inputState = InputState.Done;
						}
						else
						{
							var referenceLine = new LineSeg();

							referenceLine = CreateLineFromIntersectionsAndOffset(this.intersectionPoints, this.offset);

							var refLine = ReferenceLineManagerUtilities.CreateReferenceLineEntityFromLineSegment(base.JobPortal, referenceLine, false);

							// AutoMapWorkline runs only when no input completion handler is
							// waiting for the line.
							if (this.referenceLineManager.ReferenceLineInputCompleteHandler == null)
							{
								ReferenceLineManagerUtilities.AutoMapWorkline(this.JobPortal, refLine);
							}

							var container = base.JobPortal.CurrentView.CurrentContainer as IEntityContainer;

							if (container != null)
							{
								container.AddEntity(refLine);
							}

							// Without an input completion handler, the command clears its picks
							// and cycles for another line.
							if (this.referenceLineManager.ReferenceLineInputCompleteHandler == null)
							{
								this.inputState = InputState.SetPrompt;
								this.timePrompted = 0;
								this.linesSelected.Clear();

								nextCommandStep.CycleCommand = true;
							}
							else
							{
								// The line is flagged temporary and passed to the handler once.
								// The handler is then cleared so later lines do not reach it, and
								// the command ends.
								refLine.IsTempReferenceLine = true;
								this.referenceLineManager.ReferenceLineInputCompleteHandler(refLine);
								this.referenceLineManager.ReferenceLineInputCompleteHandler = null;

								this.inputState = InputState.Done;
							}
						}

						break;
					}
				case InputState.Done:
					break;
			}

			//AutoHighlighting
			if (this.inputState == InputState.DoSelectLine)
			{
				if ((this.referenceLineManager.InteractiveHighlightManager != null) &&
					 (!this.referenceLineManager.SnappingMask.IsZero && this.referenceLineManager.SnappingMask != Mask.eAll))
				{
					this.referenceLineManager.InteractiveHighlightManager.BeginAutoLineHighlights(this.referenceLineManager.SnappingMask);
				}
				else
					this.referenceLineManager.InteractiveHighlightManager.BeginAutoLineHighlights();
			}

			return nextCommandStep;
		}

		/// <summary>
		/// CommandStepUserResult override.
		/// </summary>
		/// <param name="step">Daldaren.Shared.CommandStep.</param>
		/// <returns>True if successfull.</returns>
		public override bool CommandStepUserResults(CommandStep step)
		{
			bool success = false;

			// Only the offset dialog result is handled; a result in any other state returns false.
			if (this.inputState == InputState.DoOffsetDistance)
			{
				if (step.ModalGridStyle.Properties is DistanceProperties dp)
				{
					this.offset = dp.Dist.Value;
				}
				else
				{
					// Properties other than distance properties give a zero offset, so the line
					// passes through both intersections.
					this.offset = 0f;
				}

				this.inputState = InputState.DoCreateParallelToLineThruIntOf2PairsOfLines;

				success = true;
			}

			return success;
		}

		/// <summary>
		/// MouseButton override.
		/// </summary>
		/// <param name="info">Daldaren.Shared.UserInput.</param>
		/// <returns>True if successful.</returns>
		public override bool MouseButton(UserInput info)
		{
			bool success = false;

			// Holding Shift asks for an offset dialog after the fourth pick; the meaning is
			// inverted when ShiftTurnsONOffset is false.
			var shiftKey = (info.Details & KeyBits.Shift) != 0;

			if (!ReferenceLineManagerUtilities.ShiftTurnsONOffset)
			{
				shiftKey = !shiftKey;
			}

			if (info.LeftButtonDown && this.inputState == InputState.DoSelectLine)
			{
				// The first line of a pair is stored without any check, and the next prompt
				// follows.
				if ((this.timePrompted == 1) || (this.timePrompted == 3))
				{
					this.linesSelected[this.timePrompted] = ReferenceLineManagerUtilities.GetSelectedLineObjects(info, JobPortal,
																						 this.referenceLineManager.ValidTypesForSelection).Item1;
					this.inputState = InputState.SetPrompt;

					success = true;
				}
				else
				{
					if ((this.timePrompted == 2) || (this.timePrompted == 4))
					{
						var intPoint = new FPoint();
						this.linesSelected[this.timePrompted] = ReferenceLineManagerUtilities.GetSelectedLineObjects(info, JobPortal,
																						 this.referenceLineManager.ValidTypesForSelection).Item1;

						var theLine = new LineEq(this.linesSelected[this.timePrompted - 1]);
						var theLine2 = new LineEq(this.linesSelected[this.timePrompted]);

						if (!theLine.Intersect(theLine2, out intPoint))
						{
							// No intersection available for the selected two lines. Go back to the first line of this pair of lines.
							this.timePrompted -= 2;
							// For example, a failed 4th pick drops the count to 2; SetPrompt then
							// raises it to 3 and asks again for the second pair's first line.
							this.inputState = InputState.SetPrompt;
						}
						else
						{
							if (this.timePrompted == 2)
							{
								this.intersectionPoints[0] = intPoint;
								this.inputState = InputState.SetPrompt;

								// Invoke callback function for intersection points
								if (referenceLineManager.PointSelectionHandler != null)
									referenceLineManager.PointSelectionHandler(ref intersectionPoints[0]);
							}
							else
							{
								this.intersectionPoints[1] = intPoint;

								// Invoke callback function for intersection points
								if (referenceLineManager.PointSelectionHandler != null)
									referenceLineManager.PointSelectionHandler(ref intersectionPoints[1]);

								// Without an offset, the line is created on the next step with an
								// offset of 0.
								if (shiftKey)
									this.inputState = InputState.DoOffsetDistance;
								else
								{
									this.offset = 0f;
									this.inputState = InputState.DoCreateParallelToLineThruIntOf2PairsOfLines;
								}
							}
						}

						// success is true even when a pair without an intersection is rejected,
						// because the click was handled.
						success = true;
					}
				}
			}
			return success;
		}
		#endregion Implementation: BaseCommand

		#region Helper Functions
		/// <summary>
		/// This function creates a reference lines from the selected intersection of lines and the offset from first intersection
		/// </summary>
		/// <param name="intersectedPoints">The (x, y) for the intersection of lines</param>
		/// <param name="offset">OffSet from first intersection or perpendicular distance from line thru two intersection</param>
		/// <returns>Reference Line</returns>
		private LineSeg CreateLineFromIntersectionsAndOffset(FPoint[] intersectedPoints, float offset)
		{
			// Builds the segment from the first intersection to the second and shifts it parallel
			// by offset; an offset of 0 leaves it passing through both points.
			return new LineSeg(intersectedPoints[0], intersectedPoints[1]).ParallelDis(offset);
		}
		#endregion
		#endregion Methods
	}
}
