using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces.Packages;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;

namespace Daldaren.Entity
{
    /// <summary>
    /// The groups the truss belongs to: the grouping knows it by its ID and sets its package and
    /// its production, delivery and option groups on it (as part 204's truss header keeps them).
    /// </summary>
    public partial class RoofTrussEntity
    {
        private IPackageEntity _selectedPackage;
        private ITrussGroupEntity _parentProductionTrussGroup;
        private ITrussGroupEntity _parentDeliveryTrussGroup;
        private IList<IOptionTrussGroup> _parentOptionTrussGroups = new List<IOptionTrussGroup>();

        Guid IGroupedTruss.GroupedTrussID
        {
            get { return ID; }
        }

        IPackageEntity IGroupedTruss.SelectedPackage
        {
            get { return _selectedPackage; }
            set { _selectedPackage = value; }
        }

        ITrussGroupEntity IGroupedTruss.ParentProductionTrussGroup
        {
            get { return _parentProductionTrussGroup; }
            set { _parentProductionTrussGroup = value; }
        }

        ITrussGroupEntity IGroupedTruss.ParentDeliveryTrussGroup
        {
            get { return _parentDeliveryTrussGroup; }
            set { _parentDeliveryTrussGroup = value; }
        }

        IList<IOptionTrussGroup> IGroupedTruss.ParentOptionTrussGroups
        {
            get { return _parentOptionTrussGroups; }
            set { _parentOptionTrussGroups = value; }
        }
    }
}
