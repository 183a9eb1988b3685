using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Integration.FramingModel
{
    #region IFramingModel

    /// <summary>
    /// Root of the model: the levels, the excluded levels, the special-purpose groups and the
    /// job-wide flags.
    /// </summary>
    [Serializable()]
    public class FramingModel : IFramingModel
    {
        private List<BribeLio> levels = new List<BribeLio>();
        private List<BribeLio> excludedLevels = new List<BribeLio>();

        /// <summary>
        /// The delivery bundles of the model, in their sequence.
        /// </summary>
        public List<IFramingBundle> DeliveryBundles { get; } = new List<IFramingBundle>();

        #region IFramingModel Members

        public IEnumerable<BribeLio> Levels
        {
            // Backed by _levels, the same list LevelList returns, so levels added through
            // LevelList appear here.
            get { return this._levels; }
        }

        public IEnumerable<BribeLio> ExcludedLevels
        {
            // Shares its list with ExcludedLevelList.
            get { return this.excludedLevels; }
        }

         private List<BribeLio> _levels = new List<BribeLio>();

        /// <summary>
        /// Starts empty rather than null. The setter accepts whatever is assigned, null included.
        /// </summary>
        private IEnumerable<IShoppingCart> shoppingCarts = Enumerable.Empty<IShoppingCart>();

        /// <summary>
        /// Gets/sets the shopping carts of the model.
        /// </summary>
        public IEnumerable<IShoppingCart> ShoppingCarts
        {
            get { return this.shoppingCarts; }
            set { this.shoppingCarts = value; }
        }

        #endregion

        #region IFramingObject Members

        /// <summary>
        /// The interface members hand out the Group-typed properties below. Each one stays null
        /// until it is set.
        /// </summary>
        IGroup IFramingModel.ProductionGroup
        {
            get { return ProductionGroup; }
        }

        IGroup IFramingModel.DeliveryGroup
        {
            get { return DeliveryGroup; }
        }

        IGroup IFramingModel.ReleaseGroup
        {
            get { return ReleaseGroup; }
        }

        IGroup IFramingModel.BandingGroup
        {
            get { return BandingGroup; }
        }

        IGroup IFramingModel.MasterVariantGroup
        {
            get { return MasterVariantGroup; }
        }

        IGroup IFramingModel.ModelOnlyGroup
        {
            get { return ModelOnlyGroup; }
        }

        IGroup IFramingModel.NonModelGroup
        {
            get { return NonModelGroup; }
        }

        IGroup IFramingModel.TrussPackages
        {
            get { return TrussPackages; }
        }

        private bool _combineTrusses;

        /// <summary>
        /// Read-only through the interface and settable only on the concrete class. The same
        /// applies to the flags below.
        /// </summary>
        bool IFramingModel.CombineTrusses
        {
            get { return this.CombineTrusses; }
        }

        private bool _retainSelectedOrder;

        bool IFramingModel.RetainSelectedOrder
        {
            get { return this.RetainSelectedOrder; }
        }

        bool IFramingModel.IsSapphire
        {
            get { return IsSapphire; }
        }

        IJobInformation IFramingModel.JobInfo
        {
            get { return this.JobInfo; }
        }

        private bool _hasSiteSpecificOptions;
        bool IFramingModel.HasSiteSpecificOptions
        {
            get { return this._hasSiteSpecificOptions; }
        }

        #endregion

        #region IStructuralModel

        public IList<BribeLio> LevelList
        {
            get
            {
                return this._levels;
            }
        }

        public IList<BribeLio> ExcludedLevelList
        {
            get
            {
                return this.excludedLevels;
            }
        }

        public Group ProductionGroup
        {
            get;
            set;
        }

        public Group DeliveryGroup
        {
            get;
            set;
        }

        public Group BandingGroup
        {
            get;
            set;
        }

        public Group MasterVariantGroup
        {
            get;
            set;
        }

        public Group ReleaseGroup
        {
            get;
            set;
        }

        public Group ModelOnlyGroup
        {
            get;
            set;
        }

        public Group NonModelGroup
        {
            get;
            set;
        }

        public Group TrussPackages
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a flag that indicates if trusses can be combined with
        /// other truss packages for delivery.
        /// </summary>
        public bool CombineTrusses
        {
            get { return this._combineTrusses; }
            set { this._combineTrusses = value; }
        }

        /// <summary>
        /// Gets or sets a flag that indicates if the relative order of truss
        /// deliveries should be maintained during any delivery optimizations.
        /// </summary>
        public bool RetainSelectedOrder
        {
            get { return this._retainSelectedOrder; }
            set { this._retainSelectedOrder = value; }
        }

        /// <summary>
        /// Defaults to true, so a new model applies truss connectors as ModelTrusses unless this is
        /// turned off.
        /// </summary>
        private bool _isSapphire = true;

        /// <summary>
        /// Gets or sets a flag that indicates if truss connectors are applied
        /// as ModelTrusses (Sapphire), or as connectors in CrossSection.
        /// </summary>
        public bool IsSapphire
        {
            get { return this._isSapphire; }
            set { this._isSapphire = value; }
        }

        /// <summary>
        /// Some project related info
        /// </summary>
        public JobInformation JobInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the model contains site-specific options (level, beam arrows etc...).
        /// </summary>
        public bool HasSiteSpecificOptions
        {
            get { return this._hasSiteSpecificOptions; }
            set { this._hasSiteSpecificOptions = value; }
        }

        /// <summary>
        /// The top options of an options (tract) model, with their framing models; null for a
        /// model without options.
        /// </summary>
        public IEnumerable<ITractOption> AssociatedOptions { get; set; }

        #endregion

    }

    #endregion

}
