using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Wizards;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Dialogs.Recosting
{
    /// <summary>
    /// The recosting wizard's view model: the project tree of the entities to recost and the price settings, behind its options and results pages.
    /// </summary>
    public class RecostingViewModel : EmptyViewModel
    {
        private WizardLauncher _launcher;
        private Visibility _nextButtonVisibility = Visibility.Collapsed;
        private Visibility _finishButtonVisibility = Visibility.Collapsed;
        private object _model;
        private bool _expandOnlyOTs;

        /// <summary>
        /// The page function that walks the wizard's pages; the window registers the pages and
        /// navigates its frame to it. Each page it creates is handed this view model.
        /// </summary>
        public WizardLauncher Launcher
        {
            get
            {
                if (_launcher == null)
                {
                    _launcher = new WizardLauncher { ViewModel = this };
                }

                return _launcher;
            }
            set
            {
                _launcher = value;
                OnPropertyChanged(nameof(Launcher));
            }
        }

        /// <summary>
        /// Whether the Next button shows; the window shows it when the wizard has more than one page.
        /// </summary>
        public Visibility NextButtonVisibility
        {
            get { return _nextButtonVisibility; }
            set
            {
                if (_nextButtonVisibility != value)
                {
                    _nextButtonVisibility = value;
                    OnPropertyChanged(nameof(NextButtonVisibility));
                }
            }
        }

        /// <summary>
        /// Whether the Finish button shows; the window shows it when the wizard has a single page.
        /// </summary>
        public Visibility FinishButtonVisibility
        {
            get { return _finishButtonVisibility; }
            set
            {
                if (_finishButtonVisibility != value)
                {
                    _finishButtonVisibility = value;
                    OnPropertyChanged(nameof(FinishButtonVisibility));
                }
            }
        }

        /// <summary>
        /// The entity the recost was started on; the options page selects it in its project tree.
        /// </summary>
        public object Model
        {
            get { return _model; }
            set
            {
                _model = value;
                OnPropertyChanged(nameof(Model));
            }
        }

        /// <summary>
        /// Selects the entities the user chose in the item list as the ones to recost: the first of
        /// them becomes the entity the options page selects in its project tree. With none chosen
        /// the entity the recost was started on stays selected.
        /// </summary>
        public void SelectUserSpecifiedObjects(IList<Item> userSpecifiedObjects)
        {
            Item first = userSpecifiedObjects?.FirstOrDefault(item => item != null);
            if (first != null)
            {
                Model = first;
            }
        }

        /// <summary>
        /// When set, the options page collapses and disables every tree node but the order
        /// transactions, so only those can be chosen.
        /// </summary>
        public bool ExpandOnlyOTs
        {
            get { return _expandOnlyOTs; }
            set
            {
                if (_expandOnlyOTs != value)
                {
                    _expandOnlyOTs = value;
                    OnPropertyChanged(nameof(ExpandOnlyOTs));
                }
            }
        }
    }
}
