/*
 * Drives an interactive reference-line command as a state machine that the host steps: the user
 * picks two parallel lines and new lines are placed between them. GetNextCommandStep turns the
 * current InputState into a prompt, a modal dialog or the creation work. MouseButton records each
 * picked line and CommandStepUserResults reads the dialog results; each of the three moves
 * inputState on for the next call. The sequence is: prompt, pick first line, optional offset,
 * prompt, pick second line, optional offset, spacing dialog, creation. When the manager has a
 * between-two-lines completion handler, the lines and placement fractions go to it instead of
 * entities being added to the current container.
 */
namespace Daldaren.EntityManager.Assistant
{
	using System;
	using System.Collections.Generic;
	using LormeNix.DisplayProperties;
	using LormeNix.Utilities;
	using Daldaren.Geometry;
	using Daldaren.Interfaces;
	using Daldaren.LocalizedStrings;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;
	using Daldaren.Shared.DesignedDialogs;
	using Daldaren.Shared.DisplayProperties;

	/// <summary>
	/// Between2LinesCommand.
	/// </summary>
	public class Between2LinesCommand : BaseCommand
	{
		#region Enumerations
		/// <summary>
		/// States of the picking sequence. GetNextCommandStep, MouseButton and
		/// CommandStepUserResults each handle only some states, so a state with no branch in a
		/// method does nothing there.
		/// </summary>
		private enum InputState
		{
			SetPrompt,
			DoSelectLine,
			DoOffsetDistance,
			DoDisplayBetween2LinesDialog,
			DoCreateBetween2LinesLine,
			Done
		}
		#endregion Enumerations


		#region Private Fields
		private InputState inputState = InputState.SetPrompt;
		/// <summary>
		/// Index 0 holds the first picked line and index 1 the second. An offset step replaces the
		/// entry in place with its shifted copy.
		/// </summary>
		private List<LineSeg> linesSelected = new List<LineSeg>();
		/// <summary>
		/// Number of selection prompts shown so far in this pass: 1 means the first line is being
		/// picked and 2 the second. It also gives the index of the line an offset applies to.
		/// </summary>
		private int timePrompted;
		/// <summary>
		/// Entity segments from the snaps that produced each line; they are only passed on to the
		/// completion handler.
		/// </summary>
		private EntitySegment startSeg;
		private EntitySegment endSeg;
		private Between2LinesInputMethods between2LinesInputMethod = Between2LinesInputMethods.NumberOfSegments;
		/// <summary>
		/// segmentCount and percentPlacement are set from the spacing dialog, and only the one
		/// matching between2LinesInputMethod is read when lines are created.
		/// </summary>
		private int segmentCount;
		private float percentPlacement;
		private IReferenceLineManager referenceLineManager;
		#endregion Private Fields

		#region Constructors
		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="cmdID">Command ID.</param>
		/// <param name="theJobPortal">Reference to Job Portal.</param>
		/// <param name="referenceLineManager">Reference to manager of the command.</param>
		public Between2LinesCommand(int cmdID, IJobPortalEx theJobPortal, IReferenceLineManager referenceLineManager) : base(cmdID, theJobPortal, null)
		{
			this.referenceLineManager = referenceLineManager;
		}

		#endregion Constructors

		#region Properties
		public override string HelpTopicName { get { return "::/Reference_Lines.htm"; } }

		private int TimePrompted
		{
			get { return this.timePrompted; }
			set { this.timePrompted = value; }
		}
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
			// TimePrompted is reset here, so no value from an earlier run of this instance is
			// kept.
			this.inputState = InputState.SetPrompt;
			this.TimePrompted = 0;
			this.linesSelected.Clear();

			return true;
		}

		/// <summary>
		/// GetNextCommandStep override.
		/// </summary>
		/// <returns>Daldaren.Shared.CommandStep.</returns>
		public override CommandStep GetNextCommandStep()
		{
			// A fresh step is returned on each call, and each branch fills in only the prompt,
			// dialog or cycling flag it needs.
			CommandStep nextCommandStep = new CommandStep();

			//AutoHighlighting
			this.referenceLineManager.InteractiveHighlightManager.EndAutoLineHighlights();

			switch (this.inputState)
			{
				case InputState.SetPrompt:
					{
						// The first pass shows the first-line prompt and the second pass, after
						// one pick, shows the second-line prompt. The counter is then raised so
						// MouseButton knows which line the next click supplies.
						if (this.TimePrompted == 0)
							nextCommandStep.Prompt = Strings.Text(Strings.ID.ReferenceLinesBetween2LinesPrompt) + Strings.Text(Strings.ID.EntityEditingPrompt);

						else if (this.TimePrompted == 1)
							nextCommandStep.Prompt = Strings.Text(Strings.ID.ReferenceLinesBetween2LinesPrompt) + Strings.Text(Strings.ID.ReferenceLinesBetween2LinesOffsetPrompt);

						this.TimePrompted++;
						this.inputState = InputState.DoSelectLine;
						break;
					}
				case InputState.DoOffsetDistance:
					{
						// The dialog direction is perpendicular to the most recently picked line
						// (index TimePrompted - 1). It is converted from radians to degrees and
						// passed through CheckImageAngleDirection.
						var angle = (float)(180.0 * this.linesSelected[this.TimePrompted - 1].FindPerpAngleToHorizontal() / Math.PI);

						DistanceProperties dp = new DistanceProperties();
						dp.Angle = ReferenceLineManager.CheckImageAngleDirection(angle);
						dp.DirectionType = DistanceProperties.DirectionalType.Angle180Only;

						nextCommandStep.ModalGridStyle = new PropertyGridDesignedFormStyle(Strings.Text(Strings.ID.ReferenceLinesLineOffsetDialogTitle), dp, typeof(DirectionalDialog));
						break;
					}
				case InputState.DoDisplayBetween2LinesDialog:
					{
						Between2LinesProperties dp = new Between2LinesProperties();

						dp.DisableDisplayNumberOfSegments = this.referenceLineManager.DisableDisplayNumberOfSegments;

						nextCommandStep.ModalGridStyle = new PropertyGridDesignedFormStyle(Strings.Text(Strings.ID.ReferenceLinesBetween2LinesDialogTitle), dp, typeof(Between2LinesDialog));
						break;
					}
				case InputState.DoCreateBetween2LinesLine:
					{
						var lines = new List<LineEq>();
						var line0 = this.linesSelected[0];
						var line1 = this.linesSelected[1];
						var theLine0 = new LineEq(line0);
						var theLine1 = new LineEq(line1);


						// With a completion handler no geometry is built here; only the two lines
						// and the fractions along the gap are handed over.
						if (this.referenceLineManager.ReferenceLineBetweenTwoLinesCompleteHandler != null)
						{
							var percentPlacements = new List<float>();

							switch (this.between2LinesInputMethod)
							{
								case Between2LinesInputMethods.NumberOfSegments:
									{
										// Equal spacing: segmentCount lines split the gap into
										// segmentCount + 1 parts, so 3 gives fractions 0.25, 0.5
										// and 0.75. A count of 0 gives an empty list.
										for (var iLines = 1; iLines <= this.segmentCount; iLines++)
										{
											percentPlacements.Add((float)iLines / (float)(this.segmentCount + 1));
										}
										break;
									}
								case Between2LinesInputMethods.PercentagePlacement:
									{
										percentPlacements.Add(this.percentPlacement);
										break;
									}
							}

							// Invoke callback handler with percentage value placements
							this.referenceLineManager.ReferenceLineBetweenTwoLinesCompleteHandler(this.startSeg, theLine0, this.endSeg, theLine1, percentPlacements);

							// This path ends the command instead of cycling, and linesSelected
							// stays filled until StartCommand clears it.
							this.inputState = InputState.Done;
							nextCommandStep.CycleCommand = false;
							this.TimePrompted = 0;
						}
						else
						{
							// dis is the distance from the first line to the second line's start
							// point. sign comes from Fsign on the point where the perpendicular
							// meets the second line, and it picks which side of the first line the
							// offsets go toward.
							var dis = theLine0.Distance(line1.StartPoint);
							var portPerp = theLine0.Perpendicular(line1.StartPoint);
							var int2 = theLine1.Intersect(portPerp);
							var sign = theLine0.Fsign(int2);

							switch (this.between2LinesInputMethod)
							{
								case Between2LinesInputMethods.NumberOfSegments:
									{
										// Each new line is disToUse further from the first line
										// than the one before. For a distance of 10 and 4
										// segments, the offsets are 2, 4, 6 and 8, each times
										// sign.
										var disToUse = (dis / (this.segmentCount + 1)) * sign;

										for (var i = 1; i <= this.segmentCount; i++)
										{
											lines.Add(theLine0.ParallelDis(disToUse * i));
										}

										break;
									}
								case Between2LinesInputMethods.PercentagePlacement:
									{
										// Places a single line at percentPlacement times the
										// distance; for example, 0.5 with a distance of 10 gives 5
										// times sign.
										var disToUse = (dis * this.percentPlacement) * sign;
										lines.Add(theLine0.ParallelDis(disToUse));
										break;
									}
							}

							// Create reference line
							var container = base.JobPortal.CurrentView.CurrentContainer as IEntityContainer;

							// If the current container is not an entity container, the computed
							// lines are dropped and nothing is added.
							if (container != null)
							{
								foreach (var line in lines)
								{
									container.AddEntity(ReferenceLineManagerUtilities.CreateReferenceLineEntityFromLineEquation(base.JobPortal, line, false));
								}
							}

							// Resetting and cycling lets the user pick another pair straight away
							// without restarting the command.
							this.inputState = InputState.SetPrompt;
							nextCommandStep.CycleCommand = true;
							this.TimePrompted = 0;
							this.linesSelected.Clear();
						}

						break;
					}
				case InputState.Done:
					break;
			}

			//AutoHighlighting
			if (this.inputState == InputState.DoSelectLine)
			{
				// Highlighting is restarted only while a pick is awaited. The manager's snapping
				// mask narrows it only when the mask is non-empty and not eAll; otherwise the
				// default highlighting is used.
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

			switch (this.inputState)
			{
				case InputState.DoOffsetDistance:
					{
						var distToOffset = 0.0f;
						// If the dialog did not return distance properties, the offset stays 0 and
						// the line is unchanged.
						if (step.ModalGridStyle.Properties is DistanceProperties dp)
						{
							distToOffset = dp.Dist.Value;
						}

						// The last picked line is replaced by its parallel copy at the entered
						// distance, so later steps, including the parallel test, use the shifted
						// line.
						this.linesSelected[this.TimePrompted - 1] = this.linesSelected[this.TimePrompted - 1].ParallelDis(distToOffset);

						// After an offset on the first line the flow goes back to prompting for
						// the second line; after an offset on the second it goes to the spacing
						// dialog.
						if (this.TimePrompted == 1)
							this.inputState = InputState.SetPrompt;
						else
							this.inputState = InputState.DoDisplayBetween2LinesDialog;

						success = true;
						break;
					}
				case InputState.DoDisplayBetween2LinesDialog:
					{
						var between2LinesProperties = step.ModalGridStyle.Properties as Between2LinesProperties;

						// Only the field for the chosen method is read; the other field keeps its
						// value from any earlier pass.
						switch ((Between2LinesInputMethods)between2LinesProperties.InputMethod.CurrentData)
						{
							case Between2LinesInputMethods.NumberOfSegments:
								{
									this.between2LinesInputMethod = Between2LinesInputMethods.NumberOfSegments;
									this.segmentCount = between2LinesProperties.DisplayNumberOfSegments.Value;
									break;
								}
							case Between2LinesInputMethods.PercentagePlacement:
								{
									this.between2LinesInputMethod = Between2LinesInputMethods.PercentagePlacement;
									this.percentPlacement = between2LinesProperties.DisplayPercent.Value;
									break;
								}
						}

						success = true;
						this.inputState = InputState.DoCreateBetween2LinesLine;
						break;
					}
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

			// Holding Shift means an offset step follows each pick. If ShiftTurnsONOffset is false
			// the meaning is inverted, and the offset step follows when Shift is not held.
			var shiftKey = (info.Details & KeyBits.Shift) != 0;

			if (!ReferenceLineManagerUtilities.ShiftTurnsONOffset)
			{
				shiftKey = !shiftKey;
			}

			// With a completion handler the offset step is never offered.
			if (this.referenceLineManager.ReferenceLineBetweenTwoLinesCompleteHandler != null)
			{
				shiftKey = false;
			}

			// Clicks count as line picks only while a pick is awaited; in any other state this
			// returns false.
			if (info.LeftButtonDown && this.inputState == InputState.DoSelectLine)
			{
				if (this.TimePrompted == 1)
				{
					if (GetSelectedLine(info, out LineSeg selectedLine, out EntitySegment seg))
					{
						this.linesSelected.Add(selectedLine);
						this.startSeg = seg;

						if (shiftKey)
							this.inputState = InputState.DoOffsetDistance;
						else
							this.inputState = InputState.SetPrompt;

						success = true;
					}
				}
				else
				{
					if (this.TimePrompted == 2)
					{
						if (GetSelectedLine(info, out LineSeg selectedLine, out EntitySegment seg))
						{
							this.linesSelected.Add(selectedLine);
							this.endSeg = seg;

							var theLine = new LineEq(this.linesSelected[0]);
							var theLine2 = new LineEq(this.linesSelected[1]);

							// The second line is kept only if it is parallel to the first within
							// Units.ToleranceDistance. Otherwise it is removed and TimePrompted
							// goes back to 1, so the next SetPrompt raises it to 2 and asks for
							// the second line again.
							if (theLine.IsParallel(theLine2, Units.ToleranceDistance))
							{
								if (shiftKey)
									this.inputState = InputState.DoOffsetDistance;
								else
									this.inputState = InputState.DoDisplayBetween2LinesDialog;
							}
							else
							{
								this.inputState = InputState.SetPrompt;
								this.linesSelected.RemoveAt(1);
								this.TimePrompted = 1;
							}

							// success is true even when a non-parallel line is rejected, because
							// the click was handled.
							success = true;
						}
					}
				}
			}

			return success;
		}

		#endregion Implementation: BaseCommand

		#region Helper Functions
		/// <summary>
		/// Does the original selection get and user selects two lines
		/// </summary>
		/// <param name="info">User input.</param>
		/// <param name="selectedLineEntity">Selected line.</param>
		/// <param name="selectedEntitySegment">Selected entity segment.</param>
		/// <returns>True if a line was selected.</returns>
		private bool GetSelectedLine(UserInput info, out LineSeg selectedLineEntity, out EntitySegment selectedEntitySegment)
		{
			// Returns false with both outputs null when nothing snaps. The snap is limited by the
			// manager's snapping mask and its valid selection types.
			var line = false;

			// Get snap object
			if (SnappingHelper.GetSnapLine(info, base.JobPortal, this.referenceLineManager.SnappingMask, this.referenceLineManager.ValidTypesForSelection, true, out LineSeg snapLine, out EntitySegment snapSeg))
			{
				line = true;
				selectedLineEntity = snapLine;
				selectedEntitySegment = snapSeg;
			}
			else
			{
				selectedLineEntity = null;
				selectedEntitySegment = null;
			}

			return line;
		}
		#endregion
		#endregion Methods
	}
}
