using System;

using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.Common.UI.UpdateChecker
{
    /// <summary>
    /// Update Checker options.
    /// </summary>
    public sealed class UpdateCheckOptions
    {
        /// <summary>
        /// Gets or sets whether product utilizes user settings file to
        /// persist/consume update notification settings between sessions.
        /// </summary>
        public bool UtilizesUserSettings { get { return _utilizesUserSettings; } set { _utilizesUserSettings = value; } }
        /// <summary>
        /// This defaults to true when not set.
        /// </summary>
        private bool _utilizesUserSettings = true;

        /// <summary>
        /// Gets or sets valid product identifier. (See suite product list.)
        /// </summary>
        public string Product { get { return _product; } set { _product = value?.Trim() ?? String.Empty; } }
        /// <summary>
        /// The setter trims and maps null to empty, so Product is never null. An empty value is
        /// rejected by the UpdateCheckerWebApi constructor.
        /// </summary>
        private string _product = String.Empty;

        /// <summary>
        /// Gets or sets displayable name of product being used.
        /// </summary>
        public string ProductDisplayName { get { return _productDisplayName; } set { _productDisplayName = value?.Trim() ?? String.Empty; } }
        /// <summary>
        /// This is normalised the same way as Product.
        /// </summary>
        private string _productDisplayName = String.Empty;
    }
}
