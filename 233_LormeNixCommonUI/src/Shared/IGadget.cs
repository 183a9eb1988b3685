using System;
using System.Data;
using System.Windows;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using Prism;

namespace LormeNix.Common.UI.Shared
{
    /// <summary>
    /// Common implementation for gadgets.
    /// This interface (and implementations) MUST be MEF Exported
    /// </summary>
    public interface IGadget : IDisposable, IActiveAware
    {
        /// <summary>
        /// Gadget view
        /// </summary>
        FrameworkElement View { get; }

        /// <summary>
        /// Gadget settings
        /// </summary>
        UserSelectedGadget Settings { get; set; }

        /// <summary>
        /// Request gadget closing 
        /// </summary>
        ICommand CloseCommand { get; }

        /// <summary>
        /// Lets a refresh be triggered from the view through a command; the Refresh method below
        /// does the data load.
        /// </summary>
        ICommand RefreshCommand { get; }

        /// <summary>
        /// Gadget current refresh rate
        /// </summary>
        RefreshRate RefreshRate { get; set; }

        /// <summary>
        /// Gadget refresh on focus setting
        /// </summary>
        bool RefreshOnFocus { get; set; }

        /// <summary>
        /// Gadget type
        /// </summary>
        GadgetType GadgetType { get; }

        /// <summary>
        /// Sets construction of gadgets for preview
        /// </summary>
        bool IsPreview { get; set; }
        
        /// <summary>
        /// Data.
        /// </summary>
        DataTable DataSourceView { get; }

        /// <summary>
        /// When set, a refresh is deferred until the gadget next gains focus, unlike
        /// RefreshOnFocus, which applies every time.
        /// </summary>
        bool RefreshNextFocus { get; set; }

        /// <summary>
        /// Asset's gadget is loaded
        /// </summary>
        bool IsLoaded { get; set; }

        /// <summary>
        /// Indicates the max number of results per gadget.
        /// </summary>
        int? MaxNumberOfResults { get; }

        /// <summary>
        /// Indicates the max number to fetch per page.
        /// </summary>
        int? PageOfMaxNumberOfResults { get; set; }
        
        /// <summary>
        /// The initializer supplies the gadget's setup; call this before Refresh so data loading
        /// has what it needs.
        /// </summary>
        void Initialize(IGadgetInitializer initializer);

        /// <summary>
        /// Perform data load action
        /// </summary>
        void Refresh();

        /// <summary>
        /// Saves the gadget's settings - i.e, its refresh rate and refresh on focus options.
        /// </summary>
        void Save();
        
        /// <summary>
        /// Resets the refresh rates to default.
        /// </summary>
        void ResetRefreshRatesToDefault();
    }
}
