using System;
using System.Drawing;
using System.Linq;
using Daldaren.EntityManager;
using Daldaren.EntityManager.Assistant;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using EntityManagers;
using Daldaren.Geometry;
using Daldaren.Interfaces.Commands;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.SchemesTemplates;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.AddIn.Resources;
using LormeNix.Settings;

namespace Daldaren.EntityManager.Concrete.Commands
{
	/// <summary>
	/// support class for the InputConcreteCommand command class
	/// </summary>
	public class InputConcreteCommand : BaseCommand
	{
		#region Members

		private ConcreteManager concreteManager;
		InputState inputState;
		ConcreteProperties concreteProperties;

		#endregion


		#region Accessors
		private ConcreteManager ConcreteManager => concreteManager;
		private IUDLRManager UDLRManager => ConcreteManager.UDLRManager;
		private IInteractiveSelectionManager InteractiveSelectionManager => ConcreteManager.InteractiveSelectionManager;
		private IAssistantManager AssistantManager => ConcreteManager.AssistantManager;

		#endregion

		/// <summary>
		/// constructor
		/// </summary>
		public InputConcreteCommand(int cmdID, IJobPortalEx jobPortal, IEntityManager parentManager)
			: base(cmdID, jobPortal, parentManager)
		{
			concreteManager = parentManager as ConcreteManager;
		}

		/// <summary>
		/// process the routed command
		/// </summary>
		public override bool RouteCommand(Command cmd, ViewType viewType)
		{
			inputState = InputState.DoInitializeProperties;

			SchemedCommand sCmd = cmd as SchemedCommand;
			if (sCmd != null)
			{
				var passedSchemedProps = ManageSchemedInputCommandsHelper.GetSchemedProperties<DisplayConcreteProperties>(JobPortal, sCmd.PropertiesID);
				if (passedSchemedProps != null)
				{
					concreteProperties = passedSchemedProps.ContainedProperties;
				}
			}

			return true;
		}

		#region ICommand Members

		/// <summary>
		/// get the next step
		/// </summary>
		public override CommandStep GetNextCommandStep()
		{
			CommandStep retStep = new CommandStep();

			switch (inputState)
			{
				// Runs once per routed command; it falls straight through to area input so the
				// first step already carries the prompt and input handlers.
				case InputState.DoInitializeProperties: //this is a entry point setup step not a user input step

					DoInitializeProperties(ref retStep);

					inputState = InputState.DoAreaInput;

					// Preemptively handle the next CommandStep. This gets used to make sure the UDLR assistant
					// is  showing from the very beginning in tablet interfaces.
					DoAreaInput(ref retStep);

					break;
				
				case InputState.DoAreaInput: //continue on where we left off
					DoAreaInput(ref retStep);
					break;

				// This gets hit after DoAreaInput(), which means everything's been set up with the 
				// UDLR assistant, but retStep is going to tell the Command infrastructure that that is should
				// wait for user input.
				case InputState.DoAreaInputLoop: //loop back to this when we do a complete shape
					// Handlers are already wired from the earlier pass, so this step only waits
					// for user input while refreshing the prompt and grid.
					retStep.CommandCurrentStatus = CommandStep.CommandStatus.StayOnCurrentCommand;
					DoAreaInput(ref retStep);
					break;
			}

			return retStep;
		}

		/// <summary>
		/// user results were input
		/// </summary>
		public override bool CommandStepUserResults(CommandStep step)
		{
			DisplayConcreteProperties overrideProps = step.ModelessGridStyle?.Properties as DisplayConcreteProperties;
			// The input method is captured before concreteProperties may be replaced below, so the
			// later comparison detects a method switch made in the grid.
			var inputMethod = concreteProperties.ConcreteInputMethod;
			if (overrideProps != null)
			{
				if (overrideProps.ContainedProperties.SelectedSchemeName != concreteProperties.SelectedSchemeName
					|| !overrideProps.ContainedProperties.IsEqual(concreteProperties))
				{
					DisplayConcreteProperties newDisplayProperties;

					// A changed scheme name means the user picked another scheme; otherwise only
					// property values changed and the result becomes an unsaved scheme.
					if (overrideProps.ContainedProperties.SelectedSchemeName != concreteProperties.SelectedSchemeName)
					{
						ConcreteProperties newschemeProps = ConcreteManager.FindSchemedProperties(overrideProps.ContainedProperties.SelectedSchemeName);
						if (newschemeProps != null)
						{
							concreteProperties = new ConcreteProperties(newschemeProps);
						}
						else
						{ // This is the "New Scheme" place holder name
							// No saved scheme matches this name, so the grid's properties are
							// taken as they stand.
							concreteProperties = overrideProps.ContainedProperties;
						}
					}
					else
					{
						// Already-prefixed names are kept, so repeated edits do not stack the
						// prefix; a Guid.Empty SchemeID marks the properties as not yet saved.
						concreteProperties = new ConcreteProperties(overrideProps.ContainedProperties)
						{
							// New Scheme naming convention is "New Scheme " + the initial selected scheme name
							SelectedSchemeName = concreteProperties.SelectedSchemeName.StartsWith(AddInStrings.Text(ConcreteStrings.NEW_SCHEME)!) ? concreteProperties.SelectedSchemeName : AddInStrings.Text(ConcreteStrings.NEW_SCHEME) + " " + overrideProps.ContainedProperties.SelectedSchemeName,
							SchemeID = Guid.Empty, // Don't save until later...
						};
					}

					// PossibleSchemes is copied from the incoming grid so the scheme list survives
					// the rebuild.
					newDisplayProperties = new DisplayConcreteProperties(concreteProperties)
					{
						PossibleSchemes = overrideProps.PossibleSchemes, // Fix possible schemes
					};
					newDisplayProperties.SetLibraryAccessorRecursively(JobPortal.Job.LibrarySettingsAccessor);
					step.ModelessGridStyle = new PropertyGridSingleListStyle(newDisplayProperties.CaptionText, newDisplayProperties, "");

					// A different input method needs the old assistants and highlights torn down
					// and DoAreaInput rerun, or both input modes would stay active.
					if (inputMethod != concreteProperties.ConcreteInputMethod)
					{
						CancelInputModes();
						inputState = InputState.DoAreaInput;
					}

					// Returning true tells the caller the step was changed; false means the grid
					// edit altered nothing.
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Support Methods

		/// <summary>
		/// abort interactive input
		/// </summary>
		public override bool Abort()
		{
			CancelInputModes();

			return base.Abort();
		}

		/// <summary>
		/// Clears every input mode (highlights, UDLR handlers, assistant) so a switch or abort
		/// leaves no stale callback behind.
		/// </summary>
		private void CancelInputModes()
		{
			// Cancel all other input methods before we show a different one...
			InteractiveSelectionManager.EndAutoLineHighlights();
			InteractiveSelectionManager.RemoveAllHighlights();
			InteractiveSelectionManager.AbortCommand();

			UDLRManager.UDLRPointCompleteHandler = null;
			UDLRManager.UDLRInputCompleteHandler = null;
			UDLRManager.UDLRContinueInputStepHandler = null;
			UDLRManager.UDLRAreaCompleteHandler = null;
			UDLRManager.UDLRRectangleCompleteHandler = null;
			UDLRManager.AbortCommand();

			AssistantManager.AbortCommand();
			AssistantManager.CloseCommand();
		}

		/// <summary>
		/// get our custom properties from job portal
		/// </summary>
		private void DoInitializeProperties(ref CommandStep step)
		{
			// possible properties if the command was routed in with a default properties
			if (concreteProperties is null)
			{
				DisplayConcreteProperties overrideProps = JobPortal.Job.CurrentLevel.CreatePropertiesType<DisplayConcreteProperties>();
				// The scheme name is replaced by the caption when it is empty, the "none" text, or
				// differs from the caption, so the grid shows a consistent name.
				if (string.IsNullOrEmpty(overrideProps.ContainedProperties.SelectedSchemeName)
						|| overrideProps.ContainedProperties.SelectedSchemeName == Strings.Text(Strings.ID.WALL_ASSIGN_NONE)
						|| overrideProps.CaptionText != overrideProps.ContainedProperties.SelectedSchemeName)
				{
					overrideProps.ContainedProperties.SelectedSchemeName = overrideProps.CaptionText;
				}
				overrideProps.PossibleSchemes = ConcreteManager.GetSchemedConcreteProperties().Select(a => a.Item1).ToList();

				concreteProperties = new ConcreteProperties(overrideProps.ContainedProperties);
				overrideProps.SetLibraryAccessorRecursively(JobPortal.Job.LibrarySettingsAccessor);
				step.ModelessGridStyle = new PropertyGridSingleListStyle(overrideProps.CaptionText, overrideProps, "");
			}
		}

		/// <summary>
		/// get area
		/// </summary>
		void DoAreaInput(ref CommandStep step)
		{
			// Exactly one input mode is set up per call: UDLR area, UDLR rectangle, or highlighted
			// area for any other value.
			var concreteInputMethod = concreteProperties.ConcreteInputMethod;
			if (concreteInputMethod == ConcreteProperties.InputMethod.Point)
			{
				UDLRManager.UDLRAreaCompleteHandler = UDLRAreaComplete;
				UDLRManager.UDLRContinueInputStepHandler = UDLRContinueInput;
				UDLRManager.OffsetDialogPopupReversed = true;
				UDLRManager.CloseInterruptsCommand = false;
				step.Prompt = Strings.Text(Strings.ID.CONCRETE_PROMPT_COMPLETE_DESCRIPTION);
			}
			else if (concreteInputMethod == ConcreteProperties.InputMethod.Rectangle)
			{
				UDLRManager.UDLRRectangleCompleteHandler = UDLRRectangleComplete;
				step.Prompt = Strings.Text(Strings.ID.CONCRETE_PROMPT_COMPLETE_DESCRIPTION);
			}
			else
			{
				// add a new area handler.  This will highlight a room for us
				InteractiveSelectionManager.BeginAutoLineHighlights();
				AssistantManager.OpenHighlightArea(Strings.Text(Strings.ID.INTERACTIVE_HIGHLIGHT_CONCRETE),
					Strings.Text(Strings.ID.INTERACTIVE_HIGHLIGHT_NOT_VALID),
					Strings.Text(Strings.ID.INTERACTIVE_AREAS),
					Strings.Text(Strings.ID.INTERACTIVE_AREA),
					Strings.Text(Strings.ID.INTERACTIVE_AREA_CONTAINER)
					).HighlightCompleteHandler = HighlightComplete;
				step.Prompt = Strings.Text(Strings.ID.INTERACTIVE_HIGHLIGHT_CONCRETE);
			}

			// The grid is rebuilt each pass with a fresh scheme list so newly saved schemes
			// appear.
			DisplayConcreteProperties overrideProps = new DisplayConcreteProperties(concreteProperties)
			{
				PossibleSchemes = ConcreteManager.GetSchemedConcreteProperties().Select(a => a.Item1).ToList(),
				InEditMode = false,
			};
			step.ModelessGridStyle = new PropertyGridSingleListStyle(overrideProps.CaptionText, overrideProps, "");
		}

		private void HighlightComplete(FPoint[] points)
		{
			// Fewer than three points cannot enclose an area, so the highlight is ignored and
			// stays open.
			if (points.Length >= 3)
			{
				CreateConcrete(points);
				// turn off the special auto line highlighting (for area mode)
				InteractiveSelectionManager.EndAutoLineHighlights();
				AssistantManager.CloseCommand();
			}
		}

		private void UDLRContinueInput(CommandStep step)
		{
			// A copy is placed in the new grid style rather than reusing the incoming properties
			// object.
			DisplayConcreteProperties overrideProps = new DisplayConcreteProperties((step.ModelessGridStyle.Properties as DisplayConcreteProperties)!);
			step.ModelessGridStyle = new PropertyGridSingleListStyle(overrideProps.CaptionText, overrideProps, "");
		}

		/// <summary>
		/// process results of the UDLR assistant input for entering rectangle concrete input method
		/// </summary>
		private void UDLRRectangleComplete(FPoint point1, FPoint point2)
		{
			// build points for the rectangle
			Point3DArray points = new Point3DArray
			{
				new(point1.X, point1.Y, 0),
				new(point1.X, point2.Y, 0),
				new(point2.X, point2.Y, 0),
				new(point2.X, point1.Y, 0)
			};
			UDLRAreaComplete(points);

			// Cleared after use so the rectangle handler does not fire again; DoAreaInput sets it
			// again on the next pass.
			UDLRManager.UDLRRectangleCompleteHandler = null;
		}

		/// <summary>
		/// process results of the UDLR assistant input for entering concrete areas
		/// </summary>
		private void UDLRAreaComplete(Point3DArray pointList)
		{
			int numPoints = pointList.Count;
			FPoint[] points = new FPoint[numPoints];
			for (int i = 0; i < numPoints; i++)
			{
				points[i] = pointList[i].Point2D();
			}
			CreateConcrete(points);

			UDLRManager.UDLRAreaCompleteHandler = null; //must delete object or it will keep getting fired off.
		}

		/// <summary>
		/// create concrete base on a set of points
		/// </summary>
		private void CreateConcrete(FPoint[] points)
		{
			PolygonN polygon = new(points);
			// Invalid polygons only raise a warning and create nothing.
			if (!polygon.ValidateArea())
			{
				DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.High, AddInStrings.Text(ConcreteStrings.ConcreteWarning_Attention), AddInStrings.Text(ConcreteStrings.ConcreteWarning_AreaInvalid), CommandStep.MessageSettings.MessageButtons.OK, ConcreteStrings.ConcreteWarning_Attention.ToString());
			}
			else
			{
				ConcreteManager.MakeConcrete(points, concreteProperties, JobPortal);
			}

			// Set on both outcomes so input loops back for another slab instead of ending the
			// command.
			inputState = InputState.DoAreaInputLoop;
		}

		#endregion

		private enum InputState
		{
			DoInitializeProperties = 0,
			DoAreaInput = 1,
			DoAreaInputLoop = 2,
		}
	}
}
