/*
 * Describes one action in a recorded user test. The XML-serialized data is a command id, file
 * name, parameter string, scripted user steps, validations and labels to select. Runtime-only
 * state is excluded from the XML. DisplayName builds a readable title from whichever of these
 * parts is filled in. HandleUserSteps replays the user steps in order against the current
 * CommandStep and keeps its place in userStepIndex between calls, which ResetTestStepPlayback and
 * ForceStepPlayback can move. AreDuplicateSteps compares two steps field by field.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Permissions;
using System.Xml.Serialization;
using MacroHelpers.Validation;
using Daldaren.Interfaces;
using Daldaren.Shared;
using MacroHelpers.Helpers;

namespace MacroHelpers.UserTest
{
	public partial class TestStep
	{
		private TestResult result;
		// Used for individual test step display - populated when UserTest/Macro runs
		[XmlIgnore]
		public TestStepPerformanceInfo PerformanceResults { get; set; }
		[XmlElement]
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		public TestVisibilitySwitchCollection VisibilitySwitches { get; set; }

		[XmlElement]
		public TestResult Result
		{
			get { return result; }
			set { result = value; }
		}

		[XmlIgnore]
		[SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
		public string DisplayName
		{
			get
			{
				// The title is chosen by priority. A step with a command id always shows its name;
				// otherwise the title comes from the validations, then the labels, then the user
				// steps, and finally the plain name.
				if (this.CommandId != Guid.Empty) return this.name;

				// Only the first validation's DisplayName is checked, so if it is empty the labels
				// are tried even when later validations have names. For example, three validations
				// give "Validate 3 properties".
				if (this.Validation != null && this.Validation.Any() && !string.IsNullOrEmpty(this.Validation.First().DisplayName))
				{
					if (this.Validation.Length == 1) return this.Validation.First().DisplayName;

					return string.Format("Validate {0} properties", this.Validation.Length);
				}

				if (this.Label != null && this.Label.Any())
				{
					// Duplicate names are dropped before taking at most three. For example, labels
					// A, A, B, C, D give "Select: A, B, C".
					var selectedLabel = this.Label.AsEnumerable().Select(l => l.DisplayName).Distinct().Take(3);

					return "Select: " + string.Join(", ", selectedLabel);
				}

				if (this.UserSteps != null && this.UserSteps.Any())
				{
					// The steps are sorted by SortOrder, so the user step with the lowest
					// SortOrder supplies the title whatever its position in the array.
					return this.UserSteps.OrderBy(step => step.SortOrder).First().DisplayName;
				}

				return this.name;
			}
		}

		[XmlElement]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		[XmlElement]
		public Guid CommandId
		{
			get { return commandId; }
			set { commandId = value; }
		}

		[XmlElement]
		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}
		[XmlElement]
		public string ParameterString
		{
			get { return parameterString; }
			set { parameterString = value; }
		}

		/// <summary>
		/// Each XmlElement attribute maps a concrete UserStep type to its own element name, so the
		/// serializer writes and reads back the right derived type.
		/// </summary>
		[XmlElement(typeof(UserSteps.NonInterruptingUserStep), ElementName = "NonInterruptingUserStep")]
		[XmlElement(typeof(UserSteps.VisualShortcutUserStep), ElementName = "VisualShortcutUserStep")]
		[XmlElement(typeof(UserStep), ElementName = "UserSteps")]
		public UserStep[] UserSteps
		{
			get { return userSteps; }
			set { userSteps = value; }
		}

		/// <summary>
		/// Each validation subtype gets its own element name here, so the serializer can write and
		/// read back the right derived type in this array.
		/// </summary>
		[XmlElement(typeof(CountValidation), ElementName = "CountValidation")]
		[XmlElement(typeof(PropertyValidation), ElementName = "PropertyValidation")]
		[XmlElement(typeof(DesignMessageValidation), ElementName = "DesignMessageValidation")]
		[XmlElement(typeof(ComparisonDataProviderValidation), ElementName = "ComparisonDataProviderValidation")]
		[XmlElement(typeof(XMLTrussValidation), ElementName = "XMLTrussValidation")]
		[XmlElement(typeof(XMLWallValidation), ElementName = "XMLWallValidation")]
		[XmlElement(typeof(InterferenceValidation), ElementName = "InterferenceValidation")]
		[XmlElement(typeof(FileSizeValidation), ElementName = "FileSizeValidation")]
        [XmlElement(typeof(Validation.TypeValidations.CellValidation), ElementName = "CellValidation")]
        [XmlElement(typeof(StructuralPolygonValidation), ElementName = "StructuralPolygonValidation")]
        [XmlElement(typeof(Validation.JobLoad.JobOpenInvalidationValidation), ElementName = "JobOpenInvalidationValidation")]
        [XmlElement(typeof(MemberPayloadValidation), ElementName = "MemberPayloadValidation")]
        [XmlElement(typeof(Validation.TypeValidations.MemberSolutionValidation), ElementName = "MemberSolutionValidation")]
        [XmlElement(typeof(ReportingValidation), ElementName = "ReportingValidation")]
        [XmlElement(typeof(XmlSnowZoneValidation), ElementName = "XmlSnowZoneValidation")]
        [XmlElement(typeof(XmlWindZoneValidation), ElementName = "XmlWindZoneValidation")]
		[XmlElement(typeof(BillOfMaterialsValidation), ElementName = "BillOfMaterialsValidation")]
		[XmlElement(typeof(XMLSingleMemberValidation), ElementName = "XMLSingleMemberValidation")]
		public BaseValidation[] Validation
		{
			get { return validation; }
			set { validation = value; }
		}

		[XmlElement]
		public Label[] Label
		{
			get { return labelsToSelect; }
			set { labelsToSelect = value; }
		}

		/// <summary>
		/// Not serialized; it must be set before HandleUserSteps runs, because it is handed to
		/// every user step's HandleInput.
		/// </summary>
		[XmlIgnore]
		internal CommandStep CommandStep
		{
			get { return currentStep; }
			set { currentStep = value; }
		}

		#region Constructors

		private TestStep() { }
		/// <summary>
		/// Stores every argument as given. When no labels are passed, the params array is empty
		/// rather than null.
		/// </summary>
		internal TestStep(string name, Guid id, string fileName = null,
			UserStep[] userSteps = null, BaseValidation[] validation = null, string commandParameterString = null, params Label[] labels)
		{
			this.name = name;
			this.commandId = id;
			this.userSteps = userSteps;
			this.validation = validation;
			this.fileName = fileName;
			this.labelsToSelect = labels;
			this.parameterString = commandParameterString;
		}
		/// <summary>
		/// Guid.Empty means DisplayName does not stop at the name; it uses the validations or user
		/// steps instead.
		/// </summary>
		internal TestStep(string name, UserStep[] userSteps, BaseValidation[] validation = null)
			: this(name, Guid.Empty, null, userSteps, validation, null, new Label[0])
		{ }
		internal TestStep(string name)
			: this(name, Guid.Empty, null, null, null, null, new Label[0])
		{ }
		#endregion

		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "Typically the parent object of this type of object needs to handle disposal but since each of these test steps are added to that parent they should all be disposed of when the parent object is invoked.")]
		internal bool HandleUserSteps(out string errorMessage, ref IViewRouter viewRouter, IAppPortal appPortal = null)
		{
			errorMessage = string.Empty;

			// If userSteps is null, the lifted comparison is false, so nothing runs and the method
			// returns true.
			while (userStepIndex < userSteps?.Length)
			{
				// The index advances before the step is handled, so a failed or empty step is
				// already consumed. The next call resumes after it.
				userStepIndex++;

				if (this.userSteps[userStepIndex - 1].StepIsEmpty)
				{
					// An empty step pauses playback and reports success. Later steps wait for
					// another call.
					break;
				}

				// HandleInput may replace viewRouter through the ref parameter. A false result
				// stops playback at once, and errorMessage carries the reason.
				bool returnVal = this.userSteps[userStepIndex - 1].HandleInput(this.CommandStep, ref errorMessage, ref viewRouter, appPortal);

				if (returnVal == false)
				{
					return returnVal;
				}
			}

			return true;
		}
		internal void ForceStepPlayback(int step)
		{
			// Sets the zero-based user step at which the next HandleUserSteps call starts. A value
			// at or past the end makes that call replay nothing.
			this.userStepIndex = step;
		}
		public void ResetTestStepPlayback()
		{
			this.userStepIndex = 0;
		}
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", MessageId = "Highly unlikely to be used outside this test exe. Also premature extension.")]
		public static bool AreDuplicateSteps(TestStep stepA, TestStep stepB, bool ignoreUserInputDetailDifferences)
		{
			// Two null steps count as duplicates; exactly one null step does not.
			if ((stepA == null && stepB == null))
			{
				return true;
			}
			else if ((stepA == null && stepB != null) ||
				(stepA != null && stepB == null))
			{
				return false;
			}
			// Validations and parameterString are not compared, so steps that differ only in those
			// count as duplicates.
			bool sameResults = (stepA.name == stepB.name &&
				stepA.commandId == stepB.commandId &&
				stepA.fileName == stepB.fileName &&
				UserStep.SameUserSteps(stepA.UserSteps, stepB.UserSteps, ignoreUserInputDetailDifferences) &&
				MacroHelpers.UserTest.Label.SameLabels(stepA.labelsToSelect, stepB.labelsToSelect) &&
				stepA.CommandStep == stepB.CommandStep);
			return sameResults;
		}

		#region Members

		[SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
		[NonSerialized]
		private Daldaren.Shared.CommandStep currentStep;

		private string name;
		private Guid commandId;
		private string fileName;
		private string parameterString;
		private UserStep[] userSteps;
		private Label[] labelsToSelect;
		private BaseValidation[] validation;

		/// <summary>
		/// The zero-based position of the next user step to replay. It starts at 0 and is advanced
		/// by HandleUserSteps.
		/// </summary>
		private int userStepIndex;

		#endregion
	}
}
