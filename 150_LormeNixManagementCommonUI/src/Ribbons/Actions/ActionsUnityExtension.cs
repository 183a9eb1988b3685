/*
 * Registers the action context resolution types with a Unity container and returns that same
 * container, so the call can be chained with other registrations.
 */
using System;
using LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution;
using LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard;
using LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard.Views;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Actions;
using Unity;
using Unity.Injection;
using Unity.Resolution;

namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
    public static class ActionsUnityExtension
    {
         public static IUnityContainer RegisterActions(this IUnityContainer container)
        {
            // Each RegisterType call returns the container, which lets the registrations chain
            // into one expression.
            return container.RegisterType<IActionContextManualResolverFactory, ActionContextManualResolverFactory>()
                            .RegisterType<IActionContextResolverFactory, ActionContextResolverFactory>()
                            .RegisterType<IActionContextWizard, ActionContextWizard>()
                            .RegisterType<IActionsRepository, ActionsRepository>()
                            .RegisterType<IMultiContextManualResolver, MultiContextManualResolver>()
                            .RegisterType<ITransactionSelectorWizardPage, TransactionSelectorWizardPage>()
                            .RegisterType<IStructureSelectorWizardPage, StructureSelectorWizardPage>()
                            .RegisterType<Func<Action, ITransactionSelectorWizardPage>>(new InjectionFactory(c => new Func<Action, ITransactionSelectorWizardPage>(action => c.Resolve<ITransactionSelectorWizardPage>(new ParameterOverride("nextControlAction", action)))))
                            .RegisterType<Func<Action, IStructureSelectorWizardPage>>(new InjectionFactory(c => new Func<Action, IStructureSelectorWizardPage>(action => c.Resolve<IStructureSelectorWizardPage>(new ParameterOverride("nextControlAction", action)))));
        }
    }
}
