/*
 * Runs an interactive command in which the user builds a closed area by picking lines with the
 * left mouse button, undoing with Backspace and finishing with the right mouse button. The picked
 * lines are kept in a HighlightSequence. That sequence is wrapped in a HighlightEntity registered
 * with the AssistantManager, so the lines are drawn as the user works. Input handlers only arm the
 * next step by swapping NextCommandStepHandler and LeftMouseButtonHandler. The step methods then
 * change the sequence, update the prompt and turn line picking back on. A Shift-click, when
 * enabled, first opens a distance dialog whose value offsets the picked line before it is added.
 */
using System;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager.Assistant
{
	internal class HighlightAreaCommand : DelegateCommandHandler, IHighlightAreaCommand
	{
		private HighlightCompleteDelegate _highlightCompleteHandler;
	
		private HighlightSequenceChangedDelegate _highlightChangedHandler;

		/// <summary>
		/// When true, a Shift-click opens the offset dialog instead of adding the line at once. The
		/// constructor turns it on.
		/// </summary>
		private bool shiftOffsetPrompt;

		private AssistantManager _manager;
		
		/// <summary>
		/// Holds the line snapped by the latest left click. SelectLine writes it,
		/// AskOffsetDistanceUserResults may replace it with an offset copy, and CreateLine adds it
		/// to the sequence.
		/// </summary>
		private LineSeg _selectedLine;

		private string _prompt;
		
		private string _promptFirst;
		
		private string _promptNext;

		private string _promptInvalidLine;

		private string _warningInvalidClose;

		private string _captionInvalidClose;

		private HighlightSequence _highlightSequence;
		
		private HighlightEntity _highlightEntity;

		public HighlightCompleteDelegate HighlightCompleteHandler
		{
			get { return _highlightCompleteHandler; }
			set { _highlightCompleteHandler = value; }
		}

		public HighlightSequenceChangedDelegate HighlightChangedHandler
		{
			get { return _highlightChangedHandler; }
			set { _highlightChangedHandler = value; }
		}

		public bool EnableShiftOffsetPrompt 
		{
			get { return shiftOffsetPrompt; }
			set { shiftOffsetPrompt = value; }
		}
		
		public override string Prompt
		{
			get { return _prompt; }
			set { _prompt = value; }
		}

		public string PromptFirst
		{
			get { return _promptFirst; }
			set { _promptFirst = value; }
		}

		public string PromptNext
		{
			get { return _promptNext; }
			set { _promptNext = value; }
		}
		
		public string PromptInvalidLine
		{
			get { return _promptInvalidLine; }
			set { _promptInvalidLine = value; }
		}

		public string WarningInvalidClose
		{
			get { return _warningInvalidClose; }
			set { _warningInvalidClose = value; }
		}

		public string CaptionInvalidClose
		{
			get { return _captionInvalidClose; }
			set { _captionInvalidClose = value; }
		}

		public HighlightAreaCommand(AssistantManager manager, string promptFirst, string promptNext, string promptInvlidLine, string warningInvalidClose, string captionInvalidClose, AssistantCommand commandID) : base((int) commandID)
		{
			shiftOffsetPrompt = true;

			_manager = manager;
			_selectedLine = null;
			_promptFirst = promptFirst;
			_promptNext = promptNext;
			_promptInvalidLine = promptInvlidLine;
			_warningInvalidClose = warningInvalidClose;
			_captionInvalidClose = captionInvalidClose;
			// The command starts on the first-line prompt. CreateLine and RemoveLastLine later
			// switch between the first, next and invalid-line prompts.
			_prompt = _promptFirst;
			
			//next step processing
			NextCommandStepHandler = null;
			CommandStepUserResultsHandler = null;
			
			//Left Mouse Button processing
			LeftMouseButtonHandler = new LeftMouseButtonDelegate(SelectLine);
			RightMouseButtonHandler = new RightMouseButtonDelegate(RightMouseButton);
			BackspaceHandler = new BackspaceDelegate(Backspace);
			AbortCommandHandler = new AbortCommandDelegate(CommandAbort);

			// The entity is registered at construction and tied to the view that is current at
			// that moment, so the highlight is drawn only there. Dispose removes it again.
			_highlightSequence = new HighlightSequence();
			_highlightEntity = new HighlightEntity(_highlightSequence);
			_highlightEntity.SetViewCreatedIn(_manager.JobPortal.CurrentView.ViewType);
			_manager.AddEntity(_highlightEntity, EntityChangeType.UPDATE);
		}

		public override void Dispose()
		{
			// After the first call _manager is null, so a second Dispose does nothing.
			if (_manager != null)
			{
				_manager.RemoveEntity(_highlightEntity);
				_highlightEntity = null;
				_highlightSequence = null;
				_manager = null;
			}
		}

		private bool CommandAbort()
		{
			return true;
		}

		/// <summary>
		/// Returning false leaves the command running. Line picking is turned back on, and the next
		/// step and results handlers are armed to only show the prompt again. The picked line is
		/// dropped, not added.
		/// </summary>
		private bool AskOffsetDistanceAbort()
		{
			LeftMouseButtonHandler = new LeftMouseButtonDelegate(SelectLine);
			CommandStepUserResultsHandler = new CommandStepUserResultsDelegate(CancelUserResults);
			AbortCommandHandler = new AbortCommandDelegate(CommandAbort);
			NextCommandStepHandler = new NextCommandStepDelegate(CancelCommandStep);
			return false;
		}

		private CommandStep CancelCommandStep()
		{
			var step = new CommandStep();
			step.Prompt = _prompt;
			NextCommandStepHandler = null;
			return step;
		}

		private bool CancelUserResults(CommandStep step)
		{
			CommandStepUserResultsHandler = null;
			return true;
		}

		private CommandStep AskOffsetDistance()
		{
			var step = new CommandStep();
			float angle = (float)(180f * _selectedLine.FindPerpAngleToHorizontal() / Math.PI);

			DistanceProperties dp = new DistanceProperties();
			
			dp.Angle = (angle < 0 || angle == 180.0f) ? angle + 180 : angle;
			dp.DirectionType = DistanceProperties.DirectionalType.Angle;
				

			step.ModalGridStyle = new PropertyGridDesignedFormStyle("Reference Offset Distance", dp, typeof(DirectionalDialog));

			step.Prompt = _prompt;
			
			//Results of the grid dialog will come here next

			NextCommandStepHandler = null;
			// The dialog's values come back through AskOffsetDistanceUserResults. Aborting the
			// dialog goes to AskOffsetDistanceAbort instead of ending the command.
			CommandStepUserResultsHandler = new CommandStepUserResultsDelegate(AskOffsetDistanceUserResults);
			AbortCommandHandler = new AbortCommandDelegate(AskOffsetDistanceAbort);
			return step;
		}

		public override void Continue()
		{
			// Arms a step that only shows the current prompt again and turns line picking back on.
			NextCommandStepHandler = new NextCommandStepDelegate(ContinueNextCommandStep);
		}

		private CommandStep ContinueNextCommandStep()
		{
			var step = new CommandStep();
			step.Prompt = _prompt;
				
			//time to allow more processing
			NextCommandStepHandler = null;
			LeftMouseButtonHandler = new LeftMouseButtonDelegate(SelectLine);
			return step;
		}

		private CommandStep CreateLine()
		{
			var step = new CommandStep();

			// AddLine refuses a line that is parallel to the previous one, or whose corner falls
			// within tolerance of the previous corner. In that case the sequence is unchanged, the
			// invalid-line prompt is shown and the step is not marked Complete.
			if (!_highlightSequence.AddLine(new LineEq(_selectedLine)))
				_prompt = _promptInvalidLine;
			else
			{	
				if (_highlightSequence.Count < 1)
					_prompt = _promptFirst;
				else
				{
					_prompt = _promptNext;				
				}
				// Notify the listener first, then tell the manager the entity changed so the view
				// redraws.
				if (_highlightChangedHandler != null)
					_highlightChangedHandler(_highlightSequence);
				_manager.ChangedEntity(_highlightEntity, EntityChangeType.UPDATE);
				step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
			}

			step.Prompt = _prompt;
				
			//time to allow more processing
			NextCommandStepHandler = null;
			// Clearing the step handler makes this step run once. Picking is turned back on
			// because SelectLine turned it off.
			LeftMouseButtonHandler = new LeftMouseButtonDelegate(SelectLine);
			return step;
		}

		private CommandStep RemoveLastLine()
		{
			var step = new CommandStep();
			// RemoveLastLine returns false on an empty sequence, so Backspace with no lines leaves
			// the prompt as it is and notifies no one.
			if (_highlightSequence.RemoveLastLine())
			{
				if (_highlightSequence.Count < 1)
					_prompt = _promptFirst;
				else
					_prompt = _promptNext;
				if (_highlightChangedHandler != null)
					_highlightChangedHandler(_highlightSequence);
				_manager.ChangedEntity(_highlightEntity, EntityChangeType.UPDATE);
				step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
			}
			step.Prompt = _prompt;
				
			//time to allow more processing
			NextCommandStepHandler = null;
			LeftMouseButtonHandler = new LeftMouseButtonDelegate(SelectLine);
			return step;
		}
		
		private CommandStep Done()
		{
			var step = new CommandStep();
			// CanClose can be true only once three or more lines are held and the last line is not
			// parallel to the first. CloseArea then returns one corner point per line.
			if (_highlightSequence.CanClose)
			{
				if (_highlightCompleteHandler != null)
					_highlightCompleteHandler(_highlightSequence.CloseArea());
				step.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
				return step;
			}
			else
			{
				// With some lines that cannot close, a warning is shown and the command keeps
				// running. With no lines at all, the right-click aborts the command.
				if (_highlightSequence.Count > 0) //they have selected at least one line
				{
					DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Critical, _warningInvalidClose, _captionInvalidClose,
						CommandStep.MessageSettings.MessageButtons.OK, _warningInvalidClose.ToString());
				}
				else //they have not selected anything yet
				{
					_manager.JobPortal.AbortCommand();
					step.CommandCurrentStatus = CommandStep.CommandStatus.Cancelled;
					return step;
				}
			}
			step.Prompt = _prompt;
				
			//time to allow more processing
			NextCommandStepHandler = null;
			LeftMouseButtonHandler = new LeftMouseButtonDelegate(SelectLine);
			return step;
		}

		private bool SelectLine(UserInput info)
		{
			bool result = false;
			
			//look for a possible line
			Mask visibilty = _manager.JobPortal.CurrentView.VisibiltyMask;
			EntitySegment selectedLine;
			// On a snap hit, GetSnapLine fills _selectedLine. With no hit the click is ignored and
			// false is returned.
			if(SnappingHelper.GetSnapLine(info, _manager.JobPortal, visibilty, null, true, out _selectedLine, out selectedLine))
			{
				// The Shift state is read when the click is handled, not when the step later runs.
				if ((Control.ModifierKeys & Keys.Shift) != 0 && shiftOffsetPrompt)
					NextCommandStepHandler = new NextCommandStepDelegate(AskOffsetDistance);
				else
					NextCommandStepHandler = new NextCommandStepDelegate(CreateLine);
				//Do not allow another line to be selected till we have processed this last one
				LeftMouseButtonHandler = null;
				result = true;
			}
			return result;   
		}

		private bool RightMouseButton(UserInput info)
		{
			NextCommandStepHandler = new NextCommandStepDelegate(Done);
			return true;   
		}

		private bool AskOffsetDistanceUserResults(CommandStep step)
		{
			var dp = step.ModalGridStyle.Properties as DistanceProperties;
			// A missing or zero distance leaves the line unchanged, but it is still added.
			// Otherwise ParallelDis moves it by the entered distance.
			if(dp != null && dp.Dist != null && dp.Dist.Value != 0)
				_selectedLine = _selectedLine.ParallelDis(dp.Dist.Value);
		
			NextCommandStepHandler = new NextCommandStepDelegate(CreateLine);
			// The next results call hits CancelUserResults, which clears itself.
			CommandStepUserResultsHandler = new CommandStepUserResultsDelegate(CancelUserResults);
			return true;   
		}

		private bool Backspace(UserInput info)
		{
			NextCommandStepHandler = new NextCommandStepDelegate(RemoveLastLine);
			return true;
		}

		public override bool IsMyEntity(IEntity entity)
		{
			// Claims any HighlightEntity, not only the one this command created.
			return entity is HighlightEntity;
		}
		
		public override bool ReplaceJobEvent()
		{
			// After Dispose the entity is null, so this returns false.
			if(_highlightEntity != null)
			{
				_manager.ChangedEntity(_highlightEntity, EntityChangeType.UPDATE);
				return true;
			}
			return false;
		}
		
		public override bool CommandInteruptsOthers()
		{
			return true;
		}
		
		public override string HelpTopicName
		{
			get { return @"::/Highlighter.htm"; }
		}
	}
}
