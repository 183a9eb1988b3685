/*
 * Declares the enums that identify the concrete family, its label line and its line, with each
 * value tagged with the view types it is valid in and a localized display name.
 */
using System;
using LormeNix.AddIn.Resources;
using LormeNix.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.EntityManager.Concrete
{
    /// <summary>
    /// Type of concrete
    /// </summary>
    public enum ConcreteFamily
    {
        [ValidViewType(ViewType.DesignSpace)]
        [LocDisplayName(ConcreteStrings.Concrete_EntityType)]
        Concrete
    }

    //-------------------------------------------------------------
    /// <summary>
    /// All lineIDs that could be in the Concrete range 
    /// </summary>
    public enum ConcreteLabelLineIDs
    {
        /// <summary>
        /// Uses the same display-name resource as ConcreteFamily.Concrete, and adds the Lines
        /// switch category with the TrusServices subcategory.
        /// </summary>
        [ValidViewType(ViewType.DesignSpace)]
        [LocDisplayName(ConcreteStrings.Concrete_EntityType)]
        [SwitchCategory(SwitchCategory.Lines, SwitchSubCategory.TrusServices)]
        ConcreteLabel
    }

    public enum ConcreteLineIDs
    {
        /// <summary>
        /// The view types are combined with bitwise OR. Because the SlaveLineIDs member strings
        /// come from nameof, they stay in step when those enum members are renamed.
        /// </summary>
        [ValidViewType(ViewType.DesignSpace | ViewType.MemberLayout | ViewType.Load | ViewType.Print)]
        [SlaveLineIDs(typeof(ConcreteFamily), 
                      nameof(ConcreteFamily.Concrete), 
                      typeof(ConcreteLabelLineIDs), 
                      nameof(ConcreteLabelLineIDs.ConcreteLabel))]
        [LocDisplayName(ConcreteStrings.Switch_Family_ConcreteLines)]
        [ShowInVectorBasedView]
        // the line
        ConcreteLine
    }
}
