/*
 * Drives an interactive command that makes a reference line from a picked point, a slope and an
 * offset. Point picking is handed to the UDLR manager, whose completion callback stores the point
 * and moves the state to the slope dialog. The dialog result then moves the state to creation.
 * Creation either passes the point, slope and offset to the manager's point-slope handler or
 * builds an entity in the current container, and CommandComplete reports when the command has
 * finished.
 */
namespace Daldaren.EntityManager.Assistant
{
	using System;
	using LormeNix.DisplayProperties;
	using LormeNix.Utilities;
	using Daldaren.Geometry;
	using Daldaren.LocalizedStrings;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;
	using Daldaren.Shared.DesignedDialogs;
	using Daldaren.Shared.DisplayProperties;

	/// <summary>
	/// PointSlopeCommand.
	/// </summary>
	public class PointSlopeCommand : BaseCommand
	{
		#region Enumerations
		private enum InputState
		{
			SetPrompt,
			DoCreatePointSlopeLine,
			DoDisplaySlopeDialog,
			Done
		}
		#endregion Enumerations


		#region Private Fields
		private InputState inputState = InputState.SetPrompt;
		private IUDLRManager udlrManager;
		private FPoint pointSelected;
		private float slopeSelected;
		private float offsetSelected;
		private IReferenceLineManager referenceLineManager;
		/// <summary>
		/// Set when a handler has taken the result; reported through CommandComplete.
		/// </summary>
		private bool commandComplete = false;
		#endregion Private Fields

		#region Constructors
		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="cmdID">Command ID.</param>
		/// <param name="theJobPortal">Reference to Job Portal.</param>
		/// <param name="udlrManager">UDLR Manager.</param>
		/// <param name="referenceLineManager">Reference to manager of the command.</param>
		public PointSlopeCommand(int cmdID, IJobPortalEx theJobPortal, IUDLRManager udlrManager, IReferenceLineManager referenceLineManager)
			: base(cmdID, theJobPortal, null)
		{
			this.udlrManager = udlrManager;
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

			return true;
		}

		/// <summary>
		/// GetNextCommandStep override.
		/// </summary>
		/// <returns>Daldaren.Shared.CommandStep.</returns>
		public override CommandStep GetNextCommandStep()
		{
			CommandStep nextCommandStep = new CommandStep();

			switch (this.inputState)
			{
				case InputState.SetPrompt:
					{
						// Any point input still running in the UDLR manager is aborted before its
						// callback and prompt are set up again.
						this.udlrManager.AbortCommand();

						//AutoHighlighting
						if (!referenceLineManager.SnappingMask.IsZero && referenceLineManager.SnappingMask != Mask.eAll)
						{
							// The manager's snapping mask is applied only when it is non-empty and
							// not eAll; otherwise the UDLR manager's mask is left as it is.
							udlrManager.SnappingHelper.ValidSnapsMask = referenceLineManager.SnappingMask;
						}

						this.udlrManager.UDLRPointCompleteHandler = new UDLRPointCompletedDelegate(UDLRPointComplete);
						this.udlrManager.FirstPrompt = Strings.Text(Strings.ID.ReferenceLinesPointSlopeOffsetPrompt);
						this.udlrManager.DisableXYOffsetDialog = referenceLineManager.DisableXYOffsetDialog;
						// The step returned is the UDLR manager's own, so point input is driven
						// there until UDLRPointComplete runs.
						nextCommandStep = this.udlrManager.GetNextCommandStep();

						break;
					}
				case InputState.DoDisplaySlopeDialog:
					{
						// The dialog starts at Math.Atan2(6, 12), an angle of about 0.464 radians.
						var dp = new PointSlopeProperties((float)Math.Atan2(6, 12));
						dp.RecursivelySetFacilityAccessor(base.JobPortal.Job.FacilityAccessor);

						nextCommandStep.ModalGridStyle = new PropertyGridDesignedFormStyle(Strings.Text(Strings.ID.ReferenceLinesPointSlopeDialogTitle), dp, typeof(PointSlopeDialog));
						break;
					}
				case InputState.DoCreatePointSlopeLine:
					{
						nextCommandStep = new CommandStep();

						// pointSelected is set to null after each line is built, so a repeated
						// create step without a new point does nothing.
						if (pointSelected != null)
						{
							if (this.referenceLineManager.ReferenceLinePointSlopeCompleteHandler != null)
							{
								// Invoke callback handler with point, slope and offset.
								this.referenceLineManager.ReferenceLinePointSlopeCompleteHandler(pointSelected, slopeSelected, offsetSelected);

								this.inputState = InputState.Done;
								this.udlrManager.AbortCommand();
								commandComplete = true;
							}
							else
							{
								// endPoint is one unit from the point along the slope angle in
								// radians, and both ends are raised by offsetSelected in Y. For
								// example, point (0, 0), slope 0 and offset 2 give a horizontal
								// line from (0, 2) to (1, 2).
								var endPoint = new FPoint(pointSelected.X + (float)Math.Cos(this.slopeSelected), pointSelected.Y + (float)Math.Sin(this.slopeSelected));
								var startPoint = new FPoint(pointSelected.X, pointSelected.Y + this.offsetSelected);
								var offsetPoint = new FPoint(endPoint.X, endPoint.Y + this.offsetSelected);

								var lineEquation = new LineSeg(startPoint, offsetPoint);

								pointSelected = null;

								var refLine = ReferenceLineManagerUtilities.CreateReferenceLineEntityFromLineSegment(base.JobPortal, lineEquation, false);

								var container = base.JobPortal.CurrentView.CurrentContainer as IEntityContainer;

								if (container != null)
								{
									container.AddEntity(refLine);
								}

								// With no input completion handler, the state goes back to
								// SetPrompt and the command cycles for another point.
								if (this.referenceLineManager.ReferenceLineInputCompleteHandler == null)
								{
									this.inputState = InputState.SetPrompt;
									nextCommandStep.CycleCommand = true;
								}
								else
								{
									// The line is flagged temporary and given to the handler once;
									// the handler is then cleared.
									refLine.IsTempReferenceLine = true;
									this.referenceLineManager.ReferenceLineInputCompleteHandler(refLine);
									this.referenceLineManager.ReferenceLineInputCompleteHandler = null;

									commandComplete = true;

								}
							}
						}
						break;
					}
				case InputState.Done:
					break;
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

			// Dialog results are read only in the slope dialog state, and the slope and offset
			// they set feed the create step.
			if (this.inputState == InputState.DoDisplaySlopeDialog)
			{
				var psp = step.ModalGridStyle.Properties as PointSlopeProperties;
				this.slopeSelected = psp.DisplaySlope.Value;
				this.offsetSelected = psp.DisplayOffset.Value;

				success = true;

				this.inputState = InputState.DoCreatePointSlopeLine;
			}

			return success;
		}

		public override bool CommandComplete { get => commandComplete; }
		#endregion Implementation: BaseCommand

		#region Callback Functions
		/// <summary>
		/// This function is called when a point was selected
		/// </summary>
		/// <param name="point">Point selected</param>
		private void UDLRPointComplete(Point3D point)
		{
			// The point is reduced to 2D, and PointSelectionHandler may change it through its ref
			// argument before it is kept.
			this.pointSelected = point.Point2D();

			// Invoke callback function for selected point
			if (referenceLineManager.PointSelectionHandler != null)
				referenceLineManager.PointSelectionHandler(ref pointSelected);

			this.inputState = InputState.DoDisplaySlopeDialog;
			// Unregistering stops further UDLR points from reaching this command until SetPrompt
			// registers it again.
			this.udlrManager.UDLRPointCompleteHandler = null;
		}
		#endregion Callback Functions
		#endregion Methods
	}
}
