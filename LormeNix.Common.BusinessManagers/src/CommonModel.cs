using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers
{
    /// <summary>
    /// The application model a program registers when it has none of its own: its selection list
    /// categories and items are those loaded in the process, each joining its list as the id
    /// mapper reports it (AppModelBase).
    /// </summary>
    public class CommonModel : AppModelBase, ICommonModel
    {
        private readonly ObservableCollection<ApplicationSelectionListCategory> _categories = new ObservableCollection<ApplicationSelectionListCategory>();
        private readonly ObservableCollection<ApplicationSelectionListItem> _items = new ObservableCollection<ApplicationSelectionListItem>();
        private readonly Dictionary<string, IList> _typeLists;

        public CommonModel()
        {
            _typeLists = new Dictionary<string, IList>
            {
                { typeof(ApplicationSelectionListCategory).FullName, _categories },
                { typeof(ApplicationSelectionListItem).FullName, _items },
            };
        }

        public IList<ApplicationSelectionListCategory> ApplicationSelectionListCategories => _categories;

        public IList<ApplicationSelectionListItem> ApplicationSelectionListItems => _items;

        public override Dictionary<string, IList> TypeListDictionary => _typeLists;

        public override T GetModelInterface<T>() => this as T;

        public override IOrganization RootOrganization =>
            ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetRootOrganization();

        /// <summary>
        /// Selection lists belong to no configuration block, so no list changes.
        /// </summary>
        public override void Remove(Guid blockId)
        {
        }
    }
}
