extern alias assistant;

using System;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.TrussDesignEngine.Commands;
using Daldaren.Shared;
using AssistantNs = assistant::Daldaren.EntityManager.Assistant;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The truss design manager's strongback input: the command of the truss elevation that adds a
    /// user strongback where the user clicks, run through the loaded design engine, with the
    /// manager's assistants (the interactive selection and reference line managers, made for the
    /// job as part 088's managers make theirs) and its snapping.
    /// </summary>
    public partial class TrussDesignManager
    {
        private const int InputStrongbackCommandID = 2;

        private const int RedefineGussetLineTypeCommandID = 3;

        private void AddStrongbackCommand()
        {
            var interactiveSelection = AssistantNs.InteractiveSelection.InteractiveSelectionFactory.NewInstance(JobPortal);
            var referenceLines = AssistantNs.ReferenceLineManagerFactory.NewInstance(JobPortal);
            AssistantManagers.Add(interactiveSelection);
            AssistantManagers.Add(referenceLines);

            var definition = new CommandDefinition(InputStrongbackCommandID, "InputStrongback",
                new Guid("6A0F3E52-4C1B-4C7E-9E3B-2B6D8F1C7A40"), Daldaren.LocalizedStrings.Strings.ID.MM_Text_Strongback, string.Empty);
            AllValidCommands.Add(new Command(definition, ViewType.TrussElevation, MenuCategories.Truss, BarCategories.TrussViewToolbar));
            managerCommands.Add(new InputStrongbackCommand(InputStrongbackCommandID, JobPortal, TrussDesignEngineUtility.Engine, this,
                referenceLines, interactiveSelection, new TemporaryWebInputDrawingManager(JobPortal), new SnappingHelper(this)));

            // The gusset line type command of the truss elevation (a selected repair gusset's line
            // redefined through the loaded engine), with the same interactive selection.
            var gussetLineType = new CommandDefinition(RedefineGussetLineTypeCommandID, "RedefineGussetLineType",
                new Guid("C3B1E9A4-7D52-4F0B-8A61-5E2F94D0B7C3"), Daldaren.LocalizedStrings.Strings.ID.INTMSG_SelRedefineLineType, string.Empty);
            AllValidCommands.Add(new Command(gussetLineType, ViewType.TrussElevation, MenuCategories.Truss, BarCategories.TrussViewToolbar));
            managerCommands.Add(new RedefineGussetLineTypeCommand(RedefineGussetLineTypeCommandID, this, interactiveSelection, TrussDesignEngineUtility.Engine, new SnappingHelper(this)));
        }
    }
}
