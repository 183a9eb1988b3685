/*
 * A WPF control for editing a user account that reads and writes its view model through
 * DataContext and exposes the two password inputs only as SecureString. Reset empties the login
 * and both password inputs. When the grid loads, columns are hidden according to facility count
 * and security mode. Grid layout is saved and restored through a customization service keyed by
 * one fixed Guid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Security;
using Unity;
using LormeNix.Common.UI.Controls;
using LormeNix.Common.UI.AbstractionLayer;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Common.UI.Controls.Wpf.Dragging;
using DevExpress.Xpf.Grid;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessLogic.Model;
using LormeNix.Common.UI.Common;
using DevExpress.Xpf.Core;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// Interaction logic for UserAccountDetail.xaml
    /// </summary>
    public partial class UserAccountDetail : UserControl, IUserAccountDetailView, ICustomizationControlPersister
    {
        #region Members

        private readonly CustomizationControlService _customizationService;
        /// <summary>
        /// Persist and restore both use this key, so a layout saved under it is the one loaded
        /// back.
        /// </summary>
        private readonly Guid _gridCustomizationsId = Guid.Parse("D90C4D74-5466-4764-8D98-FA8ED41E8E97");

        #endregion
        #region Constructors
        public UserAccountDetail()
        {
            // The service is built before InitializeComponent and is handed this control as its
            // persister.
            _customizationService = new CustomizationControlService(this);
            InitializeComponent();
        }
        #endregion

        #region Properties
        public UserAccountDetailViewModel ViewModel
        {
            get
            {
                // The cast returns null when DataContext is null and throws InvalidCastException
                // when it holds any other type.
                return (UserAccountDetailViewModel)DataContext;
            }
            set
            {
                // Reassigning the same view model leaves DataContext untouched.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        public SecureString Password
        {
            get
            {
                // Passwords leave the control only as SecureString, so no plain string copy is
                // exposed here.
                return _textBoxPassword.SecurePassword;
            }
        }

        public SecureString ConfirmPassword
        {
            get
            {
                return _textBoxConfirmPassword.SecurePassword;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only the input boxes are cleared. Any values already copied into the view model stay as
        /// they are.
        /// </summary>
        public void Reset()
        {
            _textBoxLoginName.Clear();
            _textBoxPassword.Clear();
            _textBoxConfirmPassword.Clear();
        }

        #endregion

        #region Interface IUserAccountDetailView

        /// <summary>
        /// The explicit interface member and IsEnable both forward to the control's own IsEnabled,
        /// so either one toggles the same state.
        /// </summary>
        bool IUserAccountDetailView.IsEnabled
        {
            get { return IsEnabled; }
            set
            {
                IsEnabled = value;
            }
        }

        public bool IsEnable
        {
            get => IsEnabled;
            set
            {
                IsEnabled = value;
            }
        }
        #endregion

        /// <summary>
        /// The facility column is dropped when only one facility exists. The Windows user column is
        /// dropped unless the security mode is Classic.
        /// </summary>
        private void _employeesGridUC_Loaded(object sender, RoutedEventArgs e)
        {
            GridColumn facilityColumnIdGridColumn = _onlineUsersDxGrid.Columns["Employee.Facility.Name"];

            // The column is looked up by its bound field path and is removed only if that lookup
            // found it.
            if (ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().HasSingleFacility() && facilityColumnIdGridColumn != null)
            {
                _onlineUsersDxGrid.Columns.Remove(facilityColumnIdGridColumn);
            }

            // When SecuritySettings is null the Windows user column stays visible.
            if (_onlineUsersDxGrid != null && _windowsUserColumn != null && ApplicationModel.SecuritySettings != null && ApplicationModel.SecuritySettings.SecurityMode != SecurityMode.Classic)
            {
                _onlineUsersDxGrid.Columns.Remove(_windowsUserColumn);
            }
        }

        #region ICustomizationControlPersister 

        public void PersistCustomizationControlsByEntity()
        {
            _customizationService.SaveCustomizations(this._onlineUsersDxGrid, _gridCustomizationsId);
        }

        public void RestoreCustomizationControlsByEntity()
        {
            _customizationService.LoadCustomizationControlSettings(_gridCustomizationsId, this._onlineUsersDxGrid);
        }
        #endregion
    }
}
