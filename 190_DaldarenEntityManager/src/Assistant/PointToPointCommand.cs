/*
 * Runs a two-click reference line command as a state machine over InputState, and leaves the
 * actual point picking to the UDLR manager. GetNextCommandStep connects the manager's callbacks in
 * SetPrompt and then passes steps through while in InputPoints. UDLRComplete stores both points
 * and moves to DoCreatePoint2PointLine. There the pair is either handed to the reference line
 * manager's completion handler or built into an entity and added to the current view. The
 * reference line manager's PointSelectionHandler can adjust each picked point, and a double-click
 * handled by MouseButton ends or restarts the cycle.
 */
using System;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.CADsupport;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.LanguageHelper;
using LSS = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.EntityManager.Assistant
{
	public class PointToPointCommand : BaseCommand
	{
		/// <summary>
		/// SetPrompt is the enum's first member, so a new command starts there; StartCommand also
		/// resets it to SetPrompt.
		/// </summary>
		private InputState inputState;

		private IUDLRManager		udlrManager;
		/// <summary>
		/// Start of the picked segment. It is set back to null once a line has been created, so
		/// DoCreatePoint2PointLine does nothing until a new pair is picked.
		/// </summary>
		private Daldaren.Geometry.FPoint			pointOne;
		/// <summary>
		/// End of the picked segment. It is kept after creation so continuous input can start the
		/// next line from it.
		/// </summary>
		private Daldaren.Geometry.FPoint			pointTwo;
		private IReferenceLineManager referenceLineManager;
		private bool						commandComplete;

		private enum InputState { SetPrompt, InputPoints, DoCreatePoint2PointLine, Done };

		public PointToPointCommand( Int32 cmdID, IJobPortalEx theJobPortal, IUDLRManager udlrManager, IReferenceLineManager referenceLineManager )
			: base( cmdID, theJobPortal, null )
		{
			this.udlrManager = udlrManager;
			this.referenceLineManager = referenceLineManager;
		}

		public override string HelpTopicName
		{
			get
			{
				return @"::/Reference_Lines.htm";
			}
		}

		#region ICommand Members

		public override bool StartCommand( ViewType viewType )
		{
			// Clearing pointTwo here means continuous input does not chain from a line drawn in an
			// earlier run of the command.
			inputState	= InputState.SetPrompt;
			pointOne    = null;
			pointTwo    = null;
			return true;	
		}

		private void UDLRComplete( Daldaren.Geometry.FPoint startingPoint, Daldaren.Geometry.FPoint endPoint )
		{
			pointOne = startingPoint;
			if ( referenceLineManager.PointSelectionHandler != null )
			{
				// The point is passed by ref so the handler can replace it before it is stored as
				// pointTwo.
				referenceLineManager.PointSelectionHandler( ref endPoint );
			}
			pointTwo = endPoint;
			inputState = InputState.DoCreatePoint2PointLine;
			// Detaching the callback stops later completions from the manager from overwriting the
			// stored points.
			udlrManager.UDLRInputCompleteHandler = null;
		}

		private void UDLRStartingPointSelected( ref Daldaren.Geometry.FPoint startingPoint )
		{
			if ( referenceLineManager.PointSelectionHandler != null )
			{
				referenceLineManager.PointSelectionHandler( ref startingPoint );
			}
		}

		public override CommandStep GetNextCommandStep()
		{
			CommandStep step			  = new CommandStep();

			switch ( inputState )
			{
				case InputState.SetPrompt:
					udlrManager.UDLRInputCompleteHandler = new UDLRInputCompletedDelegate( UDLRComplete );
					udlrManager.UDLRStartingPointSelectedHandler = new UDLRStartingPointSelectedDelegate( UDLRStartingPointSelected );
					udlrManager.DisableXYOffsetDialog = referenceLineManager.DisableXYOffsetDialog;
					
					// The manager's mask is applied only when it is neither zero nor the -1 value;
					// in both of those cases the UDLR manager keeps its own valid snaps.
					if ( !referenceLineManager.SnappingMask.IsZero && referenceLineManager.SnappingMask != (Mask)( -1 ) )
					{
                        udlrManager.SnappingHelper.ValidSnapsMask = referenceLineManager.SnappingMask;
					}
					// set first point from reference line manager
					if ( referenceLineManager.UseContinuousInput )
					{
						// On the first pass pointTwo is null, so no start point is set; later
						// passes begin at the previous line's end.
						if ( pointTwo != null )
						{
							udlrManager.CreateStartPoint( pointTwo, null );
						}
					}
					else
					{
						udlrManager.ResetLinearByPointInput();
					}
					udlrManager.FirstPrompt	= LSS.Text(LSS.ID.REFLINE_POINT1) + LSS.Text(LSS.ID.REFLINE_POINT2);
					step = udlrManager.GetNextCommandStep();
					// From here on, steps come from the UDLR manager until UDLRComplete moves the
					// state on.
					inputState = InputState.InputPoints;
					break;

				case InputState.InputPoints:
					step = udlrManager.GetNextCommandStep();
					break;

				case InputState.DoCreatePoint2PointLine:
					if ( pointOne != null && pointTwo != null )
					{
						if ( referenceLineManager.ReferenceLinePointToPointCompleteHandler != null )
						{
							// pointOne is cleared whatever the handler returns, so another call in
							// this state creates nothing.
							bool ret = referenceLineManager.ReferenceLinePointToPointCompleteHandler( pointOne, pointTwo );
							pointOne = null;
							// Outside continuous input the state stays here. Because pointOne is
							// null, later calls return a default step until a double-click sets
							// Done.
							if ( referenceLineManager.UseContinuousInput )
							{
								if ( ret )
								{
									// A true result from the handler ends the command even in
									// continuous mode, while the state still resets for the next
									// pair.
									step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
								}
								inputState = InputState.SetPrompt;
							}
						}
						else
						{
							LineSeg ls = new LineSeg( pointOne, pointTwo );
							pointOne = null;
							// create a reference line entity using the point1 and point2
							IReferenceLine refLine = ReferenceLineManagerUtilities.CreateReferenceLineEntityFromLineSegment( JobPortal, ls, false );

							// add it to the View
							IEntityContainer entityContainer = JobPortal.CurrentView.CurrentContainer as IEntityContainer;
							// The entity is added only when the current container is an
							// IEntityContainer; otherwise it is created but not placed in the
							// view.
							if ( null != entityContainer )
							{
								entityContainer.AddEntity( refLine );
							}

							// tell our udlr event handler what to do
							if ( referenceLineManager.ReferenceLineInputCompleteHandler == null )
							{
								// reset to start over
								inputState = InputState.SetPrompt;
								// cycle ourselves to reset
								step.CycleCommand = true;
							}
							else
							{
								// The handler is used only once: the line is flagged temporary,
								// passed on, and the handler cleared, so the next line takes the
								// cycling path.
								refLine.IsTempReferenceLine = true;
								// call input complete handler
								referenceLineManager.ReferenceLineInputCompleteHandler( refLine );
								referenceLineManager.ReferenceLineInputCompleteHandler = null;
							}
						}
					}
					break;
			}
			return step;
		}

		public override bool MouseButton( UserInput info )
		{
			bool ret = false;
			// Only the after-message of a double-click is handled; any other mouse input returns
			// false.
			if ( ( info.Details & UserInput.DetailFlags.DOUBLE_CLICK ) > 0 && ( info.Details & UserInput.DetailFlags.MSG_AFTER ) > 0 )
			{
				switch ( inputState )
				{
					case InputState.SetPrompt:
					case InputState.InputPoints:
						// The double-click is reported as handled while points are still being
						// entered, without changing state.
						ret = true;
						break;
					case InputState.DoCreatePoint2PointLine:
						if ( referenceLineManager.UseContinuousInput )
						{
							inputState = InputState.SetPrompt;
						}
						else
						{
							inputState = InputState.Done;
							commandComplete = true;
						}
						ret = true;
						break;
				}
			}
			return ret;
		}

		public override bool CommandComplete
		{
			get
			{
				return commandComplete;
			}
		}

		#endregion
	}
}
