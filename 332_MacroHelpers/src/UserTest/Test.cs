using LormeNix.Settings;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using MacroHelpers.Helpers;
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Logging;
using Daldaren.Shared.Settings;
using Constants = MacroHelpers.Helpers.Constants;

namespace MacroHelpers.UserTest
{
    /// <summary>
    /// A test that the designer can run
    /// </summary>
    public class Test : IMacro
    {
        public enum TestType
        {
            CI,
            SQA,
            DEV
        }
        #region Private Members

        private TestResult result;
        private List<TestStep> testSteps;
        private string createdBy;
        private string testNotes;
        private string name;
        private TestType testType = TestType.SQA;
        private bool enabled = true;
        private Configuration configuration = Configuration.SqlServer;

        private bool recordPerfomanceInfo = false;
        private string performanceResultsFileName = null;
        private int numberPerformanceTestRuns = 1;

        #endregion
        #region Constructors

        /// <summary>
        /// XmlSerializer needs a parameterless constructor; testSteps stays null until the TestStep
        /// setter runs during deserialization.
        /// </summary>
        private Test()
        {
        }

        /// <summary>
        /// Constructs a test from a given configuration and list of steps
        /// </summary>
        /// <param name="config">Configuration to use to run the test</param>
        /// <param name="steps">List of steps to use in the test</param>
        public Test(Configuration config, params TestStep[] steps)
        {
            // The params array is copied, so changes to the caller's array do not reach the test.
            testSteps = new List<TestStep>(steps);
            createdBy = Environment.UserName;
            configuration = config;
            ConfiguredVertical = VerticalInformation.CreateVerticalInfo();
        }
        #endregion
        #region Properties

        /// <summary>
        /// Name of the test
        /// </summary>
        [XmlElement]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [XmlElement]
        public int NumberPerformanceTestRuns
        {
            get { return numberPerformanceTestRuns; }
            set { numberPerformanceTestRuns = value; }
        }

        [XmlElement]
        public bool RecordPerformanceInfo
        {
            get { return recordPerfomanceInfo; }
            set { recordPerfomanceInfo = value; }
        }

        [XmlElement]
        public string PerformanceResultsFileName
        {
            get { return performanceResultsFileName; }
            set { performanceResultsFileName = value; }
        }

        /// <summary>
        /// Result of the test (was it successful or not)
        /// </summary>
        [XmlElement]
        public TestResult Result
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        /// List of steps in the test
        /// </summary>
        [XmlElement]
        public TestStep[] TestStep
        {
            // Each get returns a new array, so changing its elements in place still reaches the
            // steps, but replacing items in it does not change the test.
            get { return testSteps.ToArray(); }
            // A null value makes the List constructor throw.
            set { testSteps = new List<TestStep>(value); }
        }

        /// <summary>
        /// User that created this test
        /// </summary>
        [XmlElement]
        public string CreatedBy
        {
            get
            {
                // A deserialized test with no CreatedBy element reports "Unknown" instead of null.
                return createdBy ?? "Unknown";
            }
            set { createdBy = value; }
        }

        /// <summary>
        /// Any notes the designer wants to make about the test
        /// </summary>
        [XmlElement]
        public string TestNotes
        {
            get { return testNotes; }
            set { testNotes = value; }
        }

        /// <summary>
        /// The type of test
        /// </summary>
        [XmlElement]
        public TestType TypeOfTest
        {
            get { return testType; }
            set { testType = value; }
        }

        /// <summary>
        /// Whether the test should be run by the tester or skipped
        /// </summary>
        [XmlElement]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// The test's requested configuration
        /// </summary>
        [XmlElement]
        public Configuration Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }
        /// <summary>
        /// Licensing template echos requested license information.
        /// </summary>
        [XmlElement]
        public LicensingTemplate LicenseTemplate { get; set; }
        /// <summary>
        /// Whether the test should run with the auto running saves turned on vs. off
        /// </summary>
        [XmlElement]
        public bool AutoRunningSaveAfterEveryStep { get; set; }
        /// <summary>
        /// Whether error dialogs should include the previous job names (up to 10)
        /// If true, be sure to remove the MAT command that clears the Command Logger
        /// </summary>
        [XmlElement]
        public bool ErrorsIncludePreviousJobNames { get; set; }
        /// <summary>
        /// The product and manufacturer path (relative to Settings folder) required for asset rebuild without a specific UI.
        /// </summary>
        [XmlElement]
        public VerticalInformation ConfiguredVertical { get; set; }

        /// <summary>
        /// How many steps are in the test
        /// </summary>
        [XmlIgnore]
        public int Count
        {
            get { return testSteps.Count; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Appends steps that undo settings changes made while recording; call it before Serialize.
        /// </summary>
        public void CleanBeforeSave()
        {
            // Both helpers append to the end of the script, so calling this twice adds the reset
            // steps twice.
            CleanProgramSettingsChanges();
            CleanLibrarySettingsChanges();
        }

        private void CleanLibrarySettingsChanges()
        {
            if (TestStep != null)
            {
                foreach (var step in TestStep)
                {
                    if (step.CommandId == Constants.LibrarySettings_ID)
                    {
                        // This step carries no command id and is matched by its name, "Reset
                        // Library Settings", when the test is played back.
                        var resetLibrarySettingsStep = new TestStep("Reset Library Settings", userSteps: new UserStep[0]);
                        List<TestStep> temp = new List<TestStep>();
                        temp.AddRange(TestStep);
                        temp.Add(resetLibrarySettingsStep);
                        TestStep = temp.ToArray();
                        DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Warning, "You have recorded a test that changed library properties." +
                                                   " Remember to re-initialize your database before" +
                                                   " attempting to play this test back as it may cause" +
                                                   " issues if not done.",
                                                     "Clean Libraries", Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.OK, "AutoTesterCleanLibraries");
                        // Only one reset step is appended, however many library settings steps the
                        // script holds.
                        break; //There should only be one library change step, and we're already adding the clean to the current script
                    }
                }
            }
        }

        private void CleanProgramSettingsChanges()
        {
            if (TestStep != null)
            {
                //Get all the Program Settings steps in the current script
                var libraryStepList = new List<TestStep>();
                foreach (var step in TestStep)
                {
                    if (step.CommandId == Constants.ProgramSettings_ID)
                    {
                        libraryStepList.Add(step);
                    }
                }

                if (libraryStepList.Any())
                {
                    //Get all the original properties
                    Dictionary<string, string> completeOriginalProperties = new Dictionary<string, string>();
                    Dictionary<string, string> testedProperties = new Dictionary<string, string>();
                    foreach (var libStep in libraryStepList)
                    {
                        if (libStep.UserSteps != null)
                        {
                            foreach (var userStep in libStep.UserSteps)
                            {
                                if (userStep.PropertyChanges != null)
                                {
                                    foreach (var propChange in userStep.PropertyChanges)
                                    {
                                        if (propChange.PropertyTracker != null)
                                        {
                                            foreach (var kvp in propChange.PropertyTracker.OriginalProperties)
                                            {
                                                // The first step to record an original value wins,
                                                // so the reset goes back to the value from before
                                                // any settings change in the script.
                                                if (!completeOriginalProperties.ContainsKey(kvp.Key))
                                                    completeOriginalProperties.Add(kvp.Key, kvp.Value);
                                            }

                                            foreach (var kvp in propChange.PropertyTracker.PropertyModifications)
                                            {
                                                // Later steps overwrite earlier ones, so this holds
                                                // the last value the script set for each key.
                                                testedProperties[kvp.Key] = kvp.Value;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Find the modifications to clear out
                    List<KeyValuePair<string, string>> modifiedProps = new List<KeyValuePair<string, string>>();
                    foreach(var kvp in completeOriginalProperties)
                    {
                        // Every key here came from some OriginalProperties, but the indexer throws
                        // KeyNotFoundException when no step put that key in PropertyModifications.
                        if (testedProperties[kvp.Key] != kvp.Value)
                            modifiedProps.Add(kvp);
                    }
                    

                    // Keys that ended back at their original value need no reset, so a script that
                    // undid its own changes gets no extra step.
                    if (modifiedProps.Any())
                    {
                        //Create the clean step
                        var modProps = new DisplayPropertyTracker(modifiedProps);
                        // The tracker is built from the original values, so replaying this step
                        // puts those values back.
                        var ups = UserStepFactory.CreateUserStep(new[] { new PropertyChange(modProps) });
                        var cleanLibProps = new TestStep("Reset Program Settings", Constants.ProgramSettings_ID, userSteps: new[] {ups});

                        //Add the clean step to the end of the test
                        List<TestStep> temp = new List<TestStep>();
                        temp.AddRange(TestStep);
                        temp.Add(cleanLibProps);
                        // The new step is appended through the TestStep setter, which rebuilds the
                        // backing list from the array.
                        TestStep = temp.ToArray();
                    }
                }
            }
        }

        public void CreateLicenseTemplate(IEnumerable<IMacroLicenseInfo> licenses)
        {
            // Replaces any template set before.
            this.LicenseTemplate = LicensingTemplate.CreateTemplate(licenses);
        }

        /// <summary>
        /// Reset the test for replaying it
        /// </summary>
        public void ResetForPlayback()
        {
            foreach (TestStep step in testSteps)
            {
                step.ResetTestStepPlayback();
            }
        }

        /// <summary>
        /// Adding to a test built by the private constructor throws until the step list has been
        /// set.
        /// </summary>
        public void Add(TestStep stepToAdd)
        {
            testSteps.Add(stepToAdd);
        }
        #endregion
        #region I/O Methods

        public void Serialize(string path)
        {
            // The test name is overwritten with the file name without its extension, so a test
            // saved as Foo.xml is named Foo.
            this.Name = Path.GetFileNameWithoutExtension(path);
            XmlSerializer serializer = new XmlSerializer(typeof(Test));
            // Passing false overwrites any file already at the path.
            using (StreamWriter writer = new StreamWriter(path, false))
            {
                serializer.Serialize(writer, this);
            }
        }

        #endregion
    }
}
