using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Root of an exchanged model: levels, excluded levels, shopping carts and the top groups.
    /// </summary>
    public interface IFramingModel
    {
        IEnumerable<BribeLio> Levels { get; }
        IEnumerable<BribeLio> ExcludedLevels { get; }
        IList<BribeLio> LevelList { get; }
        IEnumerable<IShoppingCart> ShoppingCarts { get; }
        IGroup ProductionGroup { get; }
        IGroup DeliveryGroup { get; }
        IGroup ReleaseGroup { get; }
        IGroup BandingGroup { get; }
        List<IFramingBundle> DeliveryBundles { get; }
        IGroup MasterVariantGroup { get; }
        IGroup ModelOnlyGroup { get; }
        IGroup NonModelGroup { get; }
        IGroup TrussPackages { get; }
        bool CombineTrusses { get; }
        bool RetainSelectedOrder { get; }
        bool IsSapphire { get; }
        IJobInformation JobInfo { get; }
        bool HasSiteSpecificOptions { get; }

        /// <summary>
        /// The top options of an options (tract) model, each with its framing model and sub-options
        /// (the model extractor, part 185, fills them; the options model import, part 182, reads them).
        /// </summary>
        IEnumerable<ITractOption> AssociatedOptions { get; }
    }
}
