using System;
using System.Collections.Generic;

// What the program's test recorder window (part 020's MacroRecorderControlWindow) asks of the
// macro recorder it loads by name ("MacroRecorder.Recorder, MacroRecorder"): besides recording
// dialog states (IMacroRecorder, part 328), it starts and ends a recording, offers the
// validations of the program, the job and its selection (part 332's validation handlers make
// them), records the chosen ones and the licence template, and notes jobs opened and closed.
// Written from the window's calls; IMacroRecorder's assembly (part 328) sees neither the view
// router nor the validation nodes, so these members stand here.
namespace Daldaren.Interfaces
{
    public interface IUIMacroRecorder : Daldaren.Macros.IMacroRecorder
    {
        /// <summary>
        /// Whether a recording is running.
        /// </summary>
        bool Recording { get; }

        /// <summary>
        /// Starts recording a test into the folder (the test's own folder, which holds its
        /// Validation folder).
        /// </summary>
        void StartRecording(string testFolder);

        /// <summary>
        /// Ends the recording and writes the macro to the file (a .mcr file in the test's folder).
        /// </summary>
        void EndRecording(string macroFilePath);

        /// <summary>
        /// The validations offered for what the job of the view router has selected (for a model
        /// view, the entity it shows).
        /// </summary>
        IEnumerable<IMacroValidationNode> ValidationNodes_SelectedItems(IViewRouter viewRouter);

        /// <summary>
        /// The validations offered for the program (its settings).
        /// </summary>
        IEnumerable<IMacroValidationNode> ValidationNodes_Program();

        /// <summary>
        /// The validations offered for the whole job of the view router.
        /// </summary>
        IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter viewRouter);

        /// <summary>
        /// Records a validation step for the chosen nodes (those holding validation data).
        /// </summary>
        void RecordValidationSteps(IEnumerable<IMacroValidationNode> validations);

        /// <summary>
        /// The licence options whose state a test may enforce.
        /// </summary>
        IEnumerable<IMacroLicenseInfo> GetLicenseInfos();

        /// <summary>
        /// Records the licence options the test enforces when it is played.
        /// </summary>
        void ApplyLicenseTemplate(IEnumerable<IMacroLicenseInfo> licenses);

        /// <summary>
        /// Notes that the job of the name and ID was closed.
        /// </summary>
        void RecordJobClosed(string jobName, Guid jobID);

        /// <summary>
        /// Notes that the job of the name was opened, with a view router on it.
        /// </summary>
        void RecordJobOpened(string jobName, IViewRouter viewRouter);
    }
}
