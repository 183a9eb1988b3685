using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Foundation.UI.Events;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.Projects.UI;
using LormeNix.Projects.UI.Services;
using Prism.Events;
using Xunit;

namespace Suite.Tests
{
    // Part 182: the restrictable view model and the import of dates.
    public partial class ProjectsUITests
    {
        // The projects controller as a restrictable view model uses it (its selection event only,
        // whose handlers go into the given list), and the structure service finding the given
        // structure.
        private static RestrictableViewModel Open(List<Delegate> selectionHandlers, Func<Structure> existing)
        {
            var controller = Fake<IProjectsController>.Of((name, args) =>
            {
                if (name == "add_SelectedObjectChanged")
                    selectionHandlers.Add((Delegate)args[0]);
                else if (name == "remove_SelectedObjectChanged")
                    selectionHandlers.Remove((Delegate)args[0]);
                return null;
            });
            var structures = Fake<IStructureService>.Of((name, args) => name == "GetExistingStructure" ? existing() : null);
            return new RestrictableViewModel(controller, structures, new EventAggregator());
        }

        private static void ChangeSelection(List<Delegate> selectionHandlers)
        {
            foreach (var handler in selectionHandlers.ToArray())
                handler.DynamicInvoke(null, new SelectedItemChangedEventArgs(null, null, Guid.Empty, "Projects"));
        }

        // RestrictableViewModel: each selection change that found the structure added one more
        // handler to it, so a restriction change was raised once per earlier selection.
        [Fact]
        public void RestrictableViewModel_RaisesARestrictionChangeOnceAfterSeveralSelections()
        {
            var handlers = new List<Delegate>();
            Structure existing = null;
            var viewModel = Open(handlers, () => existing);
            existing = new Structure();
            ChangeSelection(handlers);
            ChangeSelection(handlers);
            ChangeSelection(handlers);
            var raised = 0;
            viewModel.PropertyChanged += (s, e) => { if (e.PropertyName == "IsLockedOrRestricted") raised++; };

            existing.IsRestricted = true;

            Assert.Equal(1, raised);
        }

        // RestrictableViewModel: a view model opened before its structure existed kept its
        // selection handler on the controller after Cleanup once a structure had been found.
        [Fact]
        public void RestrictableViewModel_CleanupLeavesNoSelectionHandlerOnTheController()
        {
            var handlers = new List<Delegate>();
            Structure existing = null;
            var viewModel = Open(handlers, () => existing);
            existing = new Structure();
            ChangeSelection(handlers);

            viewModel.Cleanup();

            Assert.Empty(handlers);
        }

        // ImportExportService: a date field value the current culture can't read (here one
        // exported under a German culture) threw out of the whole import instead of giving the
        // field's broken rule.
        [Fact]
        public void ImportExportService_AnUnreadableDateValueGivesABrokenRule()
        {
            var service = FormatterServices.GetUninitializedObject(typeof(ImportExportService));
            var importValue = new ImportExportUserDefinedValue { Name = "Delivered", DataType = ImportExportDataType.Date, Value = "05-M\u00e4r-2024" };
            var args = new object[] { null, "S-1", UserDefinedFieldLevel.Structure, importValue, new UserDefinedValue(),
                new UserDefinedField { DataType = DataType.Date }, null, null };

            var imported = (bool)typeof(ImportExportService).GetMethod("CreateOrUpdateUserDefinedVariable", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(service, args);

            Assert.False(imported);
            Assert.NotNull(args[7]);
        }
    }
}
