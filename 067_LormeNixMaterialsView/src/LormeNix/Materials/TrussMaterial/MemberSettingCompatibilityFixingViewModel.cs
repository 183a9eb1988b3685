/*
 * Shows a modal dialog listing where dependent member settings are incompatible with their master
 * setting, and returns the action the user picked. OpenCompatibilityFixingDialog builds the dialog
 * and this view model and fills Messages through Initialize. It then blocks on ShowDialog and
 * reads ActionMode once the window is gone. Each of the three commands records its mode before
 * calling OnRequestClose. If the window closes without any command running, the caller gets
 * ManuallyFix.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.EntityTypes;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Infrastructure.Helpers;
using Prism.Commands;

namespace LormeNix.Materials.TrussMaterial
{
    public class MemberSettingCompatibilityFixingViewModel : EmptyViewModel
    {
        /// <summary>
        /// Initial value, returned unchanged when the dialog is closed without any command having
        /// run.
        /// </summary>
        private ActionMode _actionMode = ActionMode.ManuallyFix;
        private ListCollectionView _messages;

        public ActionMode ActionMode
        {
            get { return _actionMode; }
        }

        public DelegateCommand<object> AutomaticallyFixCommand { get; private set; }

        public DelegateCommand<object> ManuallyFixCommand { get; private set; }

        public DelegateCommand<object> IgnoreCommand { get; private set; }       

        public ListCollectionView Messages
        {
            get { return _messages; }
        }

        public MemberSettingCompatibilityFixingViewModel()
        {
            AutomaticallyFixCommand = new DelegateCommand<object>(OnAutomaticallyFix);
            ManuallyFixCommand = new DelegateCommand<object>(OnManuallyFix);
            IgnoreCommand = new DelegateCommand<object>(OnIgnore);
        }

        #region Public Methods

        /// <summary>
        /// Blocks until the dialog closes. An owner of IntPtr.Zero leaves the dialog without a
        /// native owner. ActionMode is read only after ShowDialog returns, so the result is
        /// whatever the last command run set.
        /// </summary>
        internal static ActionMode OpenCompatibilityFixingDialog(IntPtr owner, Dictionary<MemberSettingWithOption, List<MemberSettingWithOption>> incompatibleMemberItems)
        {
            MemberSettingCompatibilityFixingDialog dialog = new MemberSettingCompatibilityFixingDialog();
            dialog.ViewModel = new MemberSettingCompatibilityFixingViewModel();
            // Must run before ShowDialog so that Messages is already built when the window's
            // bindings first read it.
            dialog.ViewModel.Initialize(incompatibleMemberItems);
            if (!owner.Equals(IntPtr.Zero))
            {
                // Attaches the WPF window to a native (non-WPF) owner handle, which a plain
                // Window.Owner assignment cannot take.
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(dialog);
                helper.Owner = owner;
            }
            dialog.ShowDialog();
            return dialog.ViewModel.ActionMode;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds one message per master/dependent pair. The HashSet drops pairs that produce
        /// identical text, so each distinct message is listed once. HashSet enumeration order is
        /// not guaranteed, so the list may not follow the dictionary's order. An empty dictionary
        /// yields an empty view.
        /// </summary>
        private void Initialize(Dictionary<MemberSettingWithOption, List<MemberSettingWithOption>> incompatibleMemberItems)
        {
            HashSet<string> messages = new HashSet<string>();
            foreach (var messageEntry in incompatibleMemberItems)
            {
                foreach(var memberSetting in messageEntry.Value)
                {
                    messages.Add(TranslateToMessage(messageEntry.Key, memberSetting));
                }
            }
            _messages = new ListCollectionView(messages.ToList());
        }

        private void OnAutomaticallyFix(object parameter)
        {
            // The mode is set before the close request so the caller sees it after ShowDialog
            // returns.
            _actionMode = ActionMode.AutomaticallyFix;
            OnRequestClose();
        }

        private void OnManuallyFix(object parameter)
        {
            _actionMode = ActionMode.ManuallyFix;
            OnRequestClose();
        }

        private void OnIgnore(object parameter)
        {
            _actionMode = ActionMode.Ignore;
            OnRequestClose();
        }

        /// <summary>
        /// Each flag set in the dependent's codes adds a label followed by a comma. The Width flag
        /// is reported as "Thickness".
        /// </summary>
        private string TranslateToMessage(MemberSettingWithOption masterSetting, MemberSettingWithOption memberSetting)
        {
            MaterialCompatibilityCodes codes = memberSetting.MaterialCompatibilityCodes;
            StringBuilder mismatchProperties = new StringBuilder();
            if ((codes & MaterialCompatibilityCodes.Width) != 0)
            {
                mismatchProperties.Append("Thickness,");
            }
            if ((codes & MaterialCompatibilityCodes.Condition) != 0)
            {
                mismatchProperties.Append("Condition,");
            }
            if ((codes & MaterialCompatibilityCodes.Treatment) != 0)
            {
                mismatchProperties.Append("Treatment,");
            }
            if ((codes & MaterialCompatibilityCodes.Grade) != 0)
            {
                mismatchProperties.Append("Grade,");
            }
            if ((codes & MaterialCompatibilityCodes.Species) != 0)
            {
                mismatchProperties.Append("Species,");
            }
            if ((codes & MaterialCompatibilityCodes.SameMaterialType) != 0)
            {
                mismatchProperties.Append("Material Type,");
            }
            if ((codes & MaterialCompatibilityCodes.SameParentMaterial) != 0)
            {
                mismatchProperties.Append("Parent Material Type,");
            }
            // TrimEnd removes the trailing comma, and the list fills {1} twice. Example: codes
            // Width|Grade, master "A", dependent "B" gives "A Thickness,Grade incompatible to B
            // Thickness,Grade." plus a newline.
            return string.Format("{0} {1} incompatible to {2} {1}.\n", masterSetting.EntityTypeMemberOption.TypeName, mismatchProperties.ToString().TrimEnd(new char[] { ',' }), memberSetting.EntityTypeMemberOption.TypeName);
        }

        #endregion
    }
}
