using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using System.Runtime.Remoting.Proxies;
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
        // The projects controller as a restrictable view model uses it: its selection event only.
        private sealed class Controller : RealProxy
        {
            public readonly List<Delegate> SelectionHandlers = new List<Delegate>();

            public Controller() : base(typeof(IProjectsController)) { }

            public void ChangeSelection()
            {
                foreach (var handler in SelectionHandlers.ToArray())
                    handler.DynamicInvoke(this, new SelectedItemChangedEventArgs(this, null, Guid.Empty, "Projects"));
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName == "add_SelectedObjectChanged")
                    SelectionHandlers.Add((Delegate)call.Args[0]);
                else if (call.MethodName == "remove_SelectedObjectChanged")
                    SelectionHandlers.Remove((Delegate)call.Args[0]);
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        // The structure service: the structure it finds, and how often it was asked.
        private sealed class StructureService : RealProxy
        {
            public Structure Existing;
            public int Lookups;

            public StructureService() : base(typeof(IStructureService)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                if (call.MethodName == "GetExistingStructure")
                {
                    Lookups++;
                    result = Existing;
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private static RestrictableViewModel Open(Controller controller, StructureService structures)
        {
            return new RestrictableViewModel((IProjectsController)controller.GetTransparentProxy(),
                (IStructureService)structures.GetTransparentProxy(), new EventAggregator());
        }

        // RestrictableViewModel: each selection change that found the structure added one more
        // handler to it, so a restriction change was raised once per earlier selection.
        [Fact]
        public void RestrictableViewModel_RaisesARestrictionChangeOnceAfterSeveralSelections()
        {
            var controller = new Controller();
            var structures = new StructureService();
            var viewModel = Open(controller, structures);
            structures.Existing = new Structure();
            controller.ChangeSelection();
            controller.ChangeSelection();
            controller.ChangeSelection();
            var raised = 0;
            viewModel.PropertyChanged += (s, e) => { if (e.PropertyName == "IsLockedOrRestricted") raised++; };

            structures.Existing.IsRestricted = true;

            Assert.Equal(1, raised);
        }

        // RestrictableViewModel: a view model opened before its structure existed kept its
        // selection handler on the controller after Cleanup once a structure had been found.
        [Fact]
        public void RestrictableViewModel_CleanupLeavesNoSelectionHandlerOnTheController()
        {
            var controller = new Controller();
            var structures = new StructureService();
            var viewModel = Open(controller, structures);
            structures.Existing = new Structure();
            controller.ChangeSelection();

            viewModel.Cleanup();

            Assert.Empty(controller.SelectionHandlers);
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
