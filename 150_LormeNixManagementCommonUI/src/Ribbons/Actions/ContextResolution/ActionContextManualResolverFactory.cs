/*
 * Builds a manual resolver for an expected context type. Depending on the current context, the
 * result is either a wizard loaded with selector pages that narrow that context down, or the
 * multi-context resolver. All collaborators are injected as creator Funcs, so each call builds a
 * new wizard and new pages. Every page gets the wizard's Next method as its action. After the page
 * list is set, only the wizard's current page is handed the current context.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard;
using LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard.Views;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Actions;

#endregion

namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution
{
    internal sealed class ActionContextManualResolverFactory : IActionContextManualResolverFactory
    {
        /// <summary>
        /// Each call creates a new page and passes it the given Action.
        /// </summary>
        private readonly Func<Action, ITransactionSelectorWizardPage> _transactionSelectorControlCreator;
        private readonly Func<Action, IStructureSelectorWizardPage> _structureSelectorControlCreator;
        private readonly Func<IActionContextWizard> _actionContextWizardCreator;
        private readonly Func<IMultiContextManualResolver> _multiContextManualResolverCreator;

        public ActionContextManualResolverFactory(Func<Action, ITransactionSelectorWizardPage> transactionSelectorControlCreator, Func<Action, IStructureSelectorWizardPage> structureSelectorControlCreator,
                                                  Func<IActionContextWizard> actionContextWizardCreator, Func<IMultiContextManualResolver> multiContextManualResolverCreator)
        {
            _transactionSelectorControlCreator = transactionSelectorControlCreator;
            _structureSelectorControlCreator = structureSelectorControlCreator;
            _actionContextWizardCreator = actionContextWizardCreator;
            _multiContextManualResolverCreator = multiContextManualResolverCreator;
        }

        /// <summary>
        /// Only OrderTransaction and Structure are supported; any other expected type throws
        /// InvalidEnumArgumentException.
        /// </summary>
        public IActionContextManualResolver Create(ActionContext currentContext, ActionContextType expectedType)
        {
            switch (expectedType)
            {
                case ActionContextType.OrderTransaction: return CreateForTransaction(currentContext);
                case ActionContextType.Structure: return CreateForStructure(currentContext);
                default: throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Both supported types get the same kind of multi-context resolver, and the current
        /// context is not used. Any other type throws.
        /// </summary>
        public IActionContextManualResolver CreateForMultiContextResolution(ActionContextType expectedType)
        {
            switch (expectedType)
            {
                case ActionContextType.OrderTransaction:
                case ActionContextType.Structure:
                    return _multiContextManualResolverCreator();
            }
            throw new InvalidEnumArgumentException();
        }

        /// <summary>
        /// Project, MultiQuote, OrderTransaction, InvoiceGroup and SupplierGroup contexts get a
        /// wizard; every other context type falls through to the multi-context resolver.
        /// </summary>
        private IActionContextManualResolver CreateForStructure(ActionContext currentContext)
        {
            IActionContextManualResolver actionContextManualResolver = null;

            if (currentContext.Type == ActionContextType.Project ||
                currentContext.Type == ActionContextType.MultiQuote ||
                currentContext.Type == ActionContextType.OrderTransaction ||
                currentContext.Type == ActionContextType.InvoiceGroup ||
                currentContext.Type == ActionContextType.SupplierGroup)
            {
                // The wizard is created before its pages because each page is built with the
                // wizard's Next method.
                var actionContextWizard = _actionContextWizardCreator();

                List<IActionContextWizardControl> wizardControlList = new List<IActionContextWizardControl>();

                if (currentContext.Type == ActionContextType.OrderTransaction ||
                    currentContext.Type == ActionContextType.InvoiceGroup ||
                    currentContext.Type == ActionContextType.SupplierGroup)
                {
                    // A transaction, invoice group or supplier group context gets a single page,
                    // the structure selector.
                    wizardControlList = new List<IActionContextWizardControl>
                    {
                        _structureSelectorControlCreator(actionContextWizard.Next)
                    };
                }
                // For single project selected ie when the currentContext is a project we either provide the transaction selector first or the structure selector
                else if (currentContext.Type == ActionContextType.Project ||
                         currentContext.Type == ActionContextType.MultiQuote)
                {
                    // The order matters: a Project or MultiQuote context first gets the
                    // transaction selector, then the structure selector.
                    wizardControlList = new List<IActionContextWizardControl>
                    {
                        _transactionSelectorControlCreator(actionContextWizard.Next),
                        _structureSelectorControlCreator(actionContextWizard.Next),
                    };
                }

                actionContextWizard.Controls = wizardControlList;
                // The context is wrapped in a one-element array and given only to the wizard's
                // current page; the other pages receive nothing here.
                actionContextWizard.CurrentControl.AcceptContext(new[] { currentContext });
                actionContextManualResolver = actionContextWizard;
            }
            else
            {
                // use the multi-context manual resolver which only show selected elements
                actionContextManualResolver = _multiContextManualResolverCreator();
            }

            return actionContextManualResolver;
        }

        /// <summary>
        /// Only Project and MultiQuote contexts get a wizard, with a single transaction selector
        /// page. Every other type, OrderTransaction included, gets the multi-context resolver.
        /// </summary>
        private IActionContextManualResolver CreateForTransaction(ActionContext currentContext)
        {
            IActionContextManualResolver actionContextManualResolver = null;
            if (currentContext.Type == ActionContextType.Project ||
                currentContext.Type == ActionContextType.MultiQuote)
            {
                var actionContextWizard = _actionContextWizardCreator();
                var wizardControlList = new List<IActionContextWizardControl>();
                if (currentContext.Type == ActionContextType.Project ||
                    currentContext.Type == ActionContextType.MultiQuote)
                {
                    wizardControlList = new List<IActionContextWizardControl>
                    {
                        _transactionSelectorControlCreator(actionContextWizard.Next)
                    };
                }

                actionContextWizard.Controls = wizardControlList;
                actionContextWizard.CurrentControl.AcceptContext(new[] { currentContext });
                actionContextManualResolver = actionContextWizard;
            }
            else
            {
                // use the multi-context manual resolver which only show selected elements
                actionContextManualResolver = _multiContextManualResolverCreator();
            }

            return actionContextManualResolver;
        }


    }
}
