using System;
using System.Collections.ObjectModel;

namespace LormeNix.SortEngine.Config.Entities
{
    /// <summary>
    /// A scheme by which the sort engine orders items: its ids (the scheme's and its stored row's),
    /// name, provider and category, whether the facility it was read for uses it, and its sorts.
    /// </summary>
    public class SortScheme
    {
        public Guid SchemeId { get; set; } = Guid.NewGuid();

        public int SchemeDbId { get; set; }

        public string Name { get; set; }

        public Guid SortProviderId { get; set; }

        public bool IsActive { get; set; }

        public SchemeCategory SchemeCategory { get; set; }

        public ObservableCollection<Sort> Sorts { get; } = new ObservableCollection<Sort>();
    }

    /// <summary>
    /// One sort of a scheme: its ids, name and place among its siblings, its rules and activities,
    /// and its child sorts.
    /// </summary>
    public class Sort
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public int SortDBId { get; set; }

        public string Name { get; set; }

        public int Index { get; set; }

        public Guid ParentSortId { get; set; }

        public ObservableCollection<SortRulesContainer> SortRulesContainers { get; } = new ObservableCollection<SortRulesContainer>();

        public ObservableCollection<ActivityInformation> Activities { get; } = new ObservableCollection<ActivityInformation>();

        public ObservableCollection<Sort> ChildSorts { get; } = new ObservableCollection<Sort>();
    }

    /// <summary>
    /// The rules of a sort, stored with it as XML.
    /// </summary>
    [Serializable]
    public class SortRulesContainer
    {
    }

    /// <summary>
    /// An activity a sort runs, stored with it as XML.
    /// </summary>
    [Serializable]
    public class ActivityInformation
    {
        /// <summary>
        /// Which activity it is (the projects shell, part 182, finds its production and delivery
        /// group activities by it).
        /// </summary>
        public Guid ActivityId { get; set; }

        /// <summary>
        /// The activity's configuration the sort runs it with (the projects shell reads a
        /// production group activity's settings by it).
        /// </summary>
        public Guid ConfigurationId { get; set; }
    }

    /// <summary>
    /// What a sort stores as XML: its rules and activities.
    /// </summary>
    [Serializable]
    public class SortProperties
    {
        public SortRulesContainer[] SortRulesContainers { get; set; } = new SortRulesContainer[0];

        public ActivityInformation[] ActivityInformations { get; set; } = new ActivityInformation[0];
    }

    /// <summary>
    /// A category of schemes that a sort provider offers.
    /// </summary>
    public class SchemeCategory
    {
        public Guid Id { get; set; }

        public string DisplayName { get; set; }

        /// <summary>Whether the provider defines the category (the user cannot change it).</summary>
        public bool IsSystemDefined { get; set; }
    }

    /// <summary>
    /// A kind of product that a sort provider sorts.
    /// </summary>
    public class SortProductType
    {
        public SortProductType(Guid id, string displayName)
        {
            Id = id;
            DisplayName = displayName;
        }

        public Guid Id { get; }

        public string DisplayName { get; }
    }
}
