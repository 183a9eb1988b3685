using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;

using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Gallery view model class to be used with the task gallery editor view.
    /// </summary>
    public class EditTaskGalleryViewModel : BaseViewModel<ReportingOutputTaskGallery>
    {
        #region Constructors

        public EditTaskGalleryViewModel(ReportingOutputTaskGallery gallery, EditMode mode) 
            : base(gallery.Clone() as ReportingOutputTaskGallery, mode)
        {
            // With no name key the name field stays null, which Validate reports as a required
            // field.
            if (!string.IsNullOrEmpty(Entity.DisplayNameKey))
            {
                _name = Entity.DisplayName;    
            }                       

            // Description starts empty rather than null, so the bound text box never shows a null
            // value.
            _description = string.Empty;
            if (!string.IsNullOrEmpty(Entity.DescriptionKey))
            {
                _description = Entity.Description;
            }
        }

        #endregion

        #region View Properties

        public string WindowTitle
        {
            get
            {
                if (Mode == EditMode.AddNew)
                {
                    return ReportingResourceHelper.GetResourceString("EditTaskGallery_Title_NewGallery");
                }
                else
                {
                    return ReportingResourceHelper.GetResourceString("EditTaskGallery_Title_EditGallery");
                }
            }
        }

        /// <summary>
        /// Get and Set the Gallery name through an adapter.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                if (_name != value)
                {
                    _name = value;
                    // The typed name is written straight into DisplayNameKey, which is the value
                    // validation and the uniqueness check use.
                    Entity.DisplayNameKey = _name;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Get and Set the description through an adapter.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                if (_description != value)
                {
                    _description = value;
                    // As with the name, the typed text is stored as the description key.
                    Entity.DescriptionKey = _description;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Ok command that gets triggered from the gallery editor.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new OkCmd(this);
                return _okCommand;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Overrides the base Validate method.
        /// </summary>        
        public override void Validate()
        {
            // Base rules run first; the gallery rules below are appended to the same Errors list.
            base.Validate();

            List<BrokenRule> brokenRules = new List<BrokenRule>();

            // make sure the name is not empty
            if (String.IsNullOrEmpty(Entity.DisplayNameKey))
            {
                brokenRules.Add(new BrokenRule(Entity, "DisplayNameKey", "ReportingOutputTaskGallery_Error_FieldRequired"));
            }
            // ensure that the name is unique
            else if (!ReportingOutputTaskGalleryManagerBC.IsGalleryDisplayNameKeyUnique(Entity))
            {
                brokenRules.Add(new BrokenRule(Entity, "DisplayNameKey", "ReportingOutputTaskGallery_Error_FieldUnique"));
            }

            // make sure Description is not null
            if (Entity.DescriptionKey == null)
            {
                // A null description is normalised to empty rather than reported, so it never
                // blocks saving.
                Entity.DescriptionKey = string.Empty;
            }

            if (brokenRules.Count > 0) // add to the view model
            {
                Errors.AddRange(brokenRules.ToArray());
            }
        }

        public override bool CanClose(bool closeResult)
        {
            return true;
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Validates the gallery, saves it and closes the editor when it is valid.
        /// </summary>        
        internal class OkCmd : Commands.BaseCommand<EditTaskGalleryViewModel>
        {
            public OkCmd(EditTaskGalleryViewModel viewModel)
                : base(viewModel)
            {

            }
            public override void Execute(object parameter)
            {
                // Save runs only after validation passes, then the dialog closes with a true
                // result.
                ViewModel.Validate();
                if (!ViewModel.HasErrors)
                {
                    ViewModel.Save();
                    ViewModel.Close(true);
                }
            }
        }
        #endregion

        #region Private Members
        private ICommand _okCommand;
        private string _name;
        private string _description;
        #endregion
    }
}
