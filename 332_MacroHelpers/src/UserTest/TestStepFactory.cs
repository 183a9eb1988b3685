/*
 * Static builders for TestStep. Each fixes a step name and, for command steps, a command id from
 * Constants, then fills in the file name, parameter string, labels, validations and scripted user
 * steps. Mouse-driven builders turn points into UserStep sequences through UserStepFactory or by
 * building them directly. Overload chains such as CreateStep_SelectByLocation funnel into one
 * fullest overload. Steps without a command id get Guid.Empty, so their DisplayName comes from
 * their validations, labels or user steps rather than their name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MacroHelpers.Helpers;
using MacroHelpers.Validation;
using Daldaren.Shared;

namespace MacroHelpers.UserTest
{
	public static class TestStepFactory
	{
		#region VISIBILITY
		public static TestStep CreateStep_VisibilityChange(SwitchInfoCollection switches)
		{
			// This step has no command id; its only payload is the wrapped switch collection.
			TestStep step = new TestStep("Set Visibility Switches");

			step.VisibilitySwitches = new TestVisibilitySwitchCollection(switches);

			return step;
		}
		#endregion
				#region Create Level
		public static TestStep CreateStep_TestStep(string name, Guid id, params UserStep[] userSteps)
		{
			// The named argument skips fileName, so the file name, validation and parameter string
			// stay null and labels is an empty array.
			return new TestStep(name, id, userSteps: userSteps);
		}

		public static TestStep CreateStep_NewLevel(params UserStep[] userSteps)
		{
			return CreateStep_NewLevel(null, userSteps);
		}

		public static TestStep CreateStep_NewLevel(BaseValidation[]
		validation, params UserStep[] userSteps)
		{
			// validation may be null; the step then has only user steps and no command id.
			return new TestStep("Create Level", userSteps, validation);
		}
		#endregion
				#region FILE OPERATIONS

		public static TestStep CreateStep_ImportTREs(string fileName)
		{
			return new TestStep("Import TREs", Constants.ImportTREs_ID, fileName);

		}
		public static TestStep CreateStep_ImportTREs(Guid cmdGuid, string fileName)
		{
			// The same step as the overload above, but the caller supplies the command id.
			return new TestStep("Import TREs", cmdGuid, fileName);

		}
		public static TestStep CreateStep_NewFile(string fileName)
		{
			return new TestStep("New File", Constants.NewFile_ID, fileName);
		}

        public static TestStep CreateStep_OpenFile(string fileName)
        {
            return new TestStep("Open", Constants.OpenFile_ID, fileName);
        }

        public static TestStep CreateStep_ImportFile(string fileName)
		{
			return new TestStep("Import", Constants.Import_ID, fileName);
		}

		//  "save"
		public static TestStep CreateStep_Save()
		{
			// Save carries neither a command id nor a file name.
			return new TestStep("Save");
		}

		public static TestStep CreateStep_SaveAs(string fileName)
		{
			return new TestStep("Save As", Constants.SaveAsFile_ID, fileName);
		}

		public static TestStep CreateStep_CloseNoSave(string fileName)
		{
			// Named "Exit" with no command id; the file name is stored as given.
			return new TestStep("Exit", Guid.Empty, fileName);
		}

		#endregion

		#region Selection

        public static TestStep CreateStep_SelectByType(string name, string entityType, params BaseValidation[] validation)
        {
            // One label holds the caller's name and the entity type, so DisplayName reads "Select:
            // " followed by that label.
            return new TestStep("Select by Type", Guid.Empty, validation: validation, labels: new Label(name, entityType));
        }

        public static TestStep CreateStep_Selection(string name, string designTag, params BaseValidation[] validation)
		{
			return new TestStep("Select", Guid.Empty, validation: validation, labels: new Label(name, designTag));
		}
		public static TestStep CreateStep_SelectMultiple(Label[] items, UserStep[] changes, params BaseValidation[] validation)
		{
			return new TestStep("Select", Guid.Empty, userSteps: changes, validation: validation, labels: items);
		}
		public static TestStep CreateStep_SelectByEntityName(Label[] items, UserStep[] changes, params BaseValidation[] validation)
		{
			return new TestStep("Select by Entity Name", Guid.Empty, userSteps: changes, validation: validation, labels: items);
		}

		public static TestStep CreateStep_SelectByLocation(PointF selectPt, float tolerance, params BaseValidation[] validation)
		{
			// A single point with the default type "Entity" and no property changes or selection
			// info.
			return CreateStep_SelectByLocation(new PointF[] { selectPt }, "Entity", tolerance, validation);
		}
		public static TestStep CreateStep_SelectByLocation(PointF selectPt, string typeToSelect, float tolerance, params BaseValidation[] validation)
		{
			return CreateStep_SelectByLocation(new PointF[] { selectPt }, false, typeToSelect, null, tolerance, null, validation);
		}
		public static TestStep CreateStep_SelectByLocation(PointF selectPt, string typeToSelect, PropertyChange[] propertyChanges, float tolerance, string additionalInfo, params BaseValidation[] validation)
		{
			return CreateStep_SelectByLocation(new PointF[] { selectPt }, false, typeToSelect, propertyChanges, tolerance, additionalInfo, validation);
		}
		public static TestStep CreateStep_SelectByLocation(PointF[] points, string typeToSelect, float tolerance, params BaseValidation[] validation)
		{
			return CreateStep_SelectByLocation(points, false, typeToSelect, null, tolerance, null, validation);
		}
		public static TestStep CreateStep_SelectByLocation(PointF[] points, bool doubleClick, string typeToSelect, PropertyChange[] propertyChanges, float tolerance, string selectionInfo, params BaseValidation[] validation)
		{
			// Each point becomes a left-mouse user step, passing doubleClick through, and every
			// step gets the same tolerance.
			var userSteps = UserStepFactory.UserStepsFromPointList(Constants.Input_MouseL, doubleClick, points);
			foreach (var step in userSteps) step.Tolerance = tolerance;
			// Any property changes go last, after all the clicks.
			if (propertyChanges != null) userSteps.Add(UserStepFactory.CreateUserStep(propertyChanges));

			// selectionInfo becomes the parameter string, and the "ByLocation" label carries the
			// type to select.
			return new TestStep("Select by Location", Guid.Empty, userSteps: userSteps.ToArray(), validation: validation, commandParameterString: selectionInfo, labels: new Label("ByLocation", typeToSelect));
		}

		public static TestStep CreateStep_BoxSelect(PointF selectPt1, PointF selectPt2, params BaseValidation[] validation)
		{
			// Two left clicks, one at each corner of the box, in the order given.
			UserStep[] steps = new[]
							  {
								  UserStepFactory.CreateUserStep(selectPt1, Constants.Input_MouseL),
								  UserStepFactory.CreateUserStep(selectPt2, Constants.Input_MouseL)
							  };

			return new TestStep("Box Select", Guid.Empty, userSteps: steps, validation: validation, labels: new Label(string.Empty, string.Empty));
		}
		#endregion

		#region INPUT

		public static TestStep CreateStep_NewBeam(string name, PropertyChange[] propertySettings, PointF startPoint, PointF endPoint)
		{
			// The steps run in order: apply the settings, left-click the start and end points,
			// then a middle-mouse input with no point.
			UserStep[] steps = new[]
							{
								UserStepFactory.CreateUserStep(propertySettings),
								UserStepFactory.CreateUserStep(startPoint,Constants.Input_MouseL),
								UserStepFactory.CreateUserStep(endPoint,Constants.Input_MouseL),
								UserStepFactory.CreateUserStep(null, Constants.Input_MouseM)
							};

			return CreateStep_TestStep(name, Constants.InputBeam_ID, steps);
		}
		public static TestStep CreateStep_NewWall(string name, PropertyChange[] propertySettings, PointF capPoint, params PointF[] points)
		{
			// The array needs room for the points plus four fixed steps. For example, 2 points
			// give 6 steps: settings at 0, points at 1–2, a right click at 3, the cap click at 4
			// and Escape at 5.
			UserStep[] steps = new UserStep[points.Length + 4];
			steps[0] = new UserStep(null, false, null, propertySettings);
			int i = 1;
			foreach (PointF pt in points)
			{
				steps[i++] = new UserStep(pt, false, Constants.Input_MouseL, new PropertyChange[0]);
			}
			// The right click ends point entry, and its location (0,0) is fixed.
			steps[i++] = new UserStep(new PointF(0, 0), false, Constants.Input_MouseR, new PropertyChange[0]);
			steps[i++] = new UserStep(capPoint, false, Constants.Input_MouseL, new PropertyChange[0]);
			steps[i] = new UserStep(null, false, Constants.Input_Escape, new PropertyChange[0]);

			return TestStepFactory.CreateStep(name, Constants.InputWall_ID, steps);
		}

		public static TestStep CreateStep(string name, Guid commandId, UserStep[] userSteps = null, BaseValidation[] validation = null)
		{
			return new TestStep(name, commandId, userSteps: userSteps, validation: validation);
		}

		public static TestStep CreateStep(string name, Guid commandId, params UserStep[] userSteps)
		{
			return new TestStep(name, commandId, userSteps: userSteps);
		}

		public static TestStep CreateStep(string name, Guid commandId, string commandParameters, params UserStep[] userSteps)
		{
			// Passing null to the params labels gives a null array rather than an empty one;
			// DisplayName allows for a null Label.
			return new TestStep(name, commandId, null, userSteps, null, commandParameterString: commandParameters, null);
		}

        #endregion

        #region VALIDATION

		public static TestStep CreateValidationStep(UserStep[] userSteps, BaseValidation[] validations)
		{

            // Take the step name from the validation types, but only list each type once
			string name = string.Join(", ", validations.Select(v => v.GetType().Name).Distinct());
			return new TestStep(name, userSteps, validations);
		}

		#endregion

        #region EDIT
		/// <summary>
		/// An iterator, so the two steps are built only when enumerated. The first selects the
		/// level by label, and the second makes it the current level.
		/// </summary>
		public static IEnumerable<TestStep> CreateStep_ChangeLevel(string levelName)
        {
			// Select;
			yield return CreateStep_Selection(levelName, null, null);

			// Set as Active Level;
			yield return new TestStep("ChangeLevel_" + levelName, Constants.MakeCurrentLevel_ID);
		}
		public static TestStep CreateStep_SmartMoveToggle(string name)
		{
			// The list stays empty, so the step runs the command with no scripted input.
			var steps = new List<UserStep>();

			return CreateStep_TestStep(name, Constants.SmartMove_ID, steps.ToArray());
		}

		public static TestStep CreateStep_MoveExecute(string name, string direction, string distance)
		{
			// The distance is applied as the "Offset" property.
			PropertyChange[] propertySettings = new PropertyChange[] { new PropertyChange("Offset", distance) };
			// The steps run in order: send the direction input without a point, set the offset,
			// dismiss the dialog, then right-click.
			UserStep[] steps = new[]
			{
				UserStepFactory.CreateUserStep(null, direction),
				UserStepFactory.CreateUserStep(propertySettings),
				UserStepFactory.DismissDialogStep(),
				UserStepFactory.CreateUserStep(null, Constants.Input_MouseR)
			};

			return CreateStep_TestStep(name, Constants.Move_ID, steps);
		}

		public static TestStep CreateStep_ExtendSelected(string name, PointF selectPt, PointF movePt)
		{
			// A mouse move to selectPt, then a left click at movePt.
			UserStep[] steps = new[]
			{
				UserStepFactory.CreateUserStep(selectPt, Constants.Input_MoveMouse),
				UserStepFactory.CreateUserStep(movePt, Constants.Input_MouseL)
			};

			return CreateStep_TestStep(name, Constants.ExtendToLine_ID, steps);
		}

		public static TestStep CreateStep_DeleteSelected(string name, BaseValidation[] validation = null)
		{
			// Runs the delete command on the current selection with no user steps.
			return new TestStep(name, Constants.DeleteSelected_ID, validation: validation);
		}

		public static TestStep CreateStep_SetSelectedAsActiveLevel(string name)
		{
			return CreateStep_TestStep(name, Constants.MakeCurrentLevel_ID);
		}

		public static TestStep CreateStep_HideSelected(string name)
		{
			return CreateStep_TestStep(name, Constants.HideSelected_ID);
		}

		public static TestStep CreateStep_HideSelectedLevel(string name)
		{
			return CreateStep_TestStep(name, Constants.HideLevel_ID);
		}

		public static TestStep CreateStep_ShowSelectedLevel(string name)
		{
			return CreateStep_TestStep(name, Constants.ShowLevel_ID);
		}

		#endregion
				#region VALIDATION

		public static TestStep ValidationStep(string name, params BaseValidation[] validation)
		{
			// No command id and no user steps, so DisplayName is taken from the validations when
			// the first one has a name.
			return new TestStep(name, null, validation);
		}

		#endregion

		#region VIEW

		public static TestStep CreateStep_ViewChange(ViewType viewToUse)
		{
			// The enum value's name becomes the label name, so DisplayName reads "Select: "
			// followed by that label.
			var label = new Label(viewToUse.ToString(), null);
			return new TestStep("Change View", Guid.Empty, labels: label);
		}
		#endregion
				#region TEST LIBRARY

		public static TestStep CreateStep_TrussLibraryCommand(Guid commandId, string library, params UserStep[] userSteps)
		{
			// The library is stored in the file-name field.
			return new TestStep("Truss Library Command", commandId, library, userSteps);
		}

		public static TestStep CreateStep_ImportTrussLibrary(string filePath)
		{
			return new TestStep("Import Truss Library Command", Guid.Empty, filePath);
		}

		public static TestStep CreateStep_OpenTrussLibrary(string libraryName, string externalPath)
		{
			// externalPath goes in the file-name field; the object initializer sets the library
			// name as the parameter string after the constructor runs.
			return new TestStep("Open Truss Library Command", Guid.Empty, externalPath)
			{
				ParameterString = libraryName
			};
		}

		public static TestStep CreateStep_CloseTrussLibrary(string libraryName)
		{
			// Only the library name is carried, as the parameter string.
			return new TestStep("Close Truss Library Command", Guid.Empty)
			{
				ParameterString = libraryName
			};
		}
		#endregion
				#region Pre45 Step

		public static TestStep CreateStep_ImportIFC(string filePath)
		{
			// The file path is stored as the file name of the Import IFC command.
			return new TestStep("Import IFC Command", Constants.ImportIFC_ID, filePath);
		}
		#endregion
	}
}
