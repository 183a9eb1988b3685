/*
 * Answers material substitution inquiries by showing a modal dialog and storing the user's choice
 * in fields that the interface properties expose. Activate installs an instance as
 * MaterialApi.Substitutions.SubstitutionInquiry unless one of this class is already installed, and
 * it is the only code here that calls the private constructor. The handle-based PerformInquiry
 * builds ConsiderMaterialCollections for ManualSubstituteWindow, while the interface-based
 * overload builds LegacyManualSubstituteWindow with its view model. Both parent the dialog on
 * ParentWHnd, block in ShowDialog, then copy out the result, the selection and the use-until-exit
 * flag. Each overload writes only its own selection field, so the other field keeps the value from
 * an earlier call.
 */
using LormeNix.Foundation.UI.Themes;
using LormeNix.Materials.API;
using LormeNix.Materials.API.Substitution;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace LormeNix.Materials.Substitution
{
    /// <summary>
    /// Class for inquiry when a material to be used is not available
    /// </summary>
    public class ManualSubstitutePrompt : IMaterialSubstitutionInquiry
    {
        #region Public Functionality

        /// <summary>
        /// Repeated calls keep the existing instance and its stored answers.
        /// </summary>
        public static void Activate()
        {
            if (MaterialApi.Substitutions.SubstitutionInquiry is ManualSubstitutePrompt)
            {
                return;
            }
            MaterialApi.Substitutions.SubstitutionInquiry = new ManualSubstitutePrompt();
        }
        #endregion

        #region IMaterialSubstitutionInquiry

        /// <summary>
        /// Reports InternalError until an inquiry has completed.
        /// </summary>
        public SubstitutionResultsEnum Result
        {
            get { return _result; }
        }

        public ConsiderMaterialHandle SelectedConsiderMaterial
        {
            get { return _considerMaterial; }
        }

        public bool UseUntilExit
        {
            get { return _useUntilExit; }
        }

        public MaterialManagement.BusinessEntities.ConsiderMaterial SelectedConsiderMaterialLegacy
        {
            get { return _considerMaterialLegacy; }
        }
        #endregion

        #region Private Members

        private ManualSubstitutePrompt()
        {
            _result = SubstitutionResultsEnum.InternalError;
            _considerMaterial = null;
            _useUntilExit = false;
        }

        /// <summary>
        /// While the static field is zero, every read reloads the default theme. The read returns
        /// the process main window handle if there is one, and otherwise zero, which leaves the
        /// dialog without an owner.
        /// </summary>
        internal static IntPtr ParentWHnd
        {
            get
            {
                // Without a known parent window, load the default theme resources
                // (necessary for the UI to work) and fall back to the process main window
                if (_parentWHnd == IntPtr.Zero)
                {
                    ThemeManager.Instance.LoadDefault(false);

                    using (System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess())
                    {
                        // The Process object is disposed after the handle is read; the handle
                        // value itself stays usable.
                        if (currentProcess.Id != 0 && currentProcess.MainWindowHandle != IntPtr.Zero)
                        {
                            return currentProcess.MainWindowHandle;
                        }
                    }
                }

                return _parentWHnd;
            }
        }
        #endregion

        #region IMaterialSubstitutionInquiry Publc members

        /// <summary>
        /// Three cases decide the given material and list. A null material gives no given material,
        /// no current list and nullAppCatName. A material without a list gives a consider material
        /// built with Guid.Empty and no current list. A material with a list gives a consider
        /// material for that list's Id, and the category name is looked up through
        /// ApplicationCategoryID.
        /// </summary>
        public void PerformInquiry(MaterialHandle material, ConsiderGroupHandle materialList, IEnumerable<ConsiderGroupHandle
            > candidateLists, bool showSkipAndCancelButtons, string nullMaterialName, string nullMaterialListName, string nullAppCatName)
        {
            DataHandle dataHandle = MaterialApi.Instance.DataHandle;

            ConsiderMaterialHandle cmsGiven;
            ConsiderMaterialCollection currentList;
            string appCatName = nullAppCatName;

            if (material == null)
            {
                cmsGiven = null;
                currentList = null;
            }
            else if (materialList == null)
            {
                cmsGiven = material.CreateConsiderMaterial(Guid.Empty, dataHandle);
                currentList = null;
            }
            else
            {
                cmsGiven = material.CreateConsiderMaterial(materialList.Id, dataHandle);
                ApplicationCategoryHandle applicationCategory = dataHandle.ApplicationCategoryCollection.Find(materialList.ApplicationCategoryID);
                currentList = new ConsiderMaterialCollection(dataHandle, materialList);
                appCatName = applicationCategory.Name;
            }

            // Select is lazy; the collections are created when ManualSubstituteViewModel calls
            // ToList on the sequence.
            IEnumerable<ConsiderMaterialCollection> candidates = candidateLists.Select(cl => new ConsiderMaterialCollection(dataHandle, cl));
            ManualSubstituteWindow window = new ManualSubstituteWindow(cmsGiven, currentList, appCatName, candidates, showSkipAndCancelButtons, nullMaterialName, nullMaterialListName);
            IntPtr owner = ParentWHnd;
            // The owner is a Win32 handle rather than a WPF Window, so it is set through
            // WindowInteropHelper, and this must happen before ShowDialog.
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(window);
            windowInteropHelper.Owner = owner;
            window.ShowDialog();

            // The result comes from the window itself, while the selection and flag come from its
            // view model.
            _result = window.Result;
            _considerMaterial = window.ViewModel.SelectedConsiderMaterial;
            _useUntilExit = window.ViewModel.UseTillExit;
        }

        /// <summary>
        /// A material that is not a MaterialManagement Material becomes null through the `as` cast,
        /// and the dialog then shows nullMaterialName. Here the result is read from the view model,
        /// not from the window.
        /// </summary>
        public void PerformInquiry(IMaterial material, IConsiderList materialList, IEnumerable<IConsiderList> candidateLists, bool showSkipAndCancelButtons, string nullMaterialName, string nullMaterialListName, string nullAppCatName)
        {
            LegacyManualSubstituteWindow window = new LegacyManualSubstituteWindow();

            // Create the viewmodel explcitly to access the Result and SelectedConsiderMaterial (defect/data)
            LegacyManualSubstituteViewModel viewModel = new LegacyManualSubstituteViewModel(window, material as MaterialManagement.BusinessEntities.Material, 
                materialList, candidateLists, showSkipAndCancelButtons, nullMaterialName, nullMaterialListName);

            IntPtr owner = ParentWHnd;
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(window);
            windowInteropHelper.Owner = owner;
            window.ShowDialog();

            _result = viewModel.Result;
            _considerMaterialLegacy = viewModel.SelectedConsiderMaterial;
            _useUntilExit = viewModel.UseTillExit;
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Static, so it is shared by every instance; it is initialized to zero and not assigned
        /// elsewhere in this class.
        /// </summary>
        static private IntPtr _parentWHnd = IntPtr.Zero;
        private SubstitutionResultsEnum _result;
        private ConsiderMaterialHandle _considerMaterial;
        private MaterialManagement.BusinessEntities.ConsiderMaterial _considerMaterialLegacy;
        private bool _useUntilExit;
        #endregion
    }
}
