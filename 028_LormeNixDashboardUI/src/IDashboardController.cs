/*
 * Contract for the object that manages a dashboard's gadgets: it exposes observable display
 * settings and the user's selected gadgets, and offers methods to restore, refresh, remove, delete
 * and save them.
 */
namespace LormeNix.Dashboard.UI
{
    using Common.BusinessEntities.FilterConfiguration;
    using Common.UI.Docking;
    using Docking;
    using Prism.Common;
    using Reporting.ReportEngine.DataContext;
    using System.Collections.Generic;

    public interface IDashboardController
    {		
        ObservableObject<MdiType> MdiType { get; }

        ObservableObject<bool> ShowGadgetToolbars { get; }

        ObservableObject<bool> ShowInteractiveConditions { get; }

        ObservableObject<bool> HideGadgetCloseButtons { get; }

        /// <summary>
        /// Unlike the neighbouring settings, these two are plain strings with setters rather than
        /// ObservableObject wrappers.
        /// </summary>
        string AlternateRowBackgrounds { get; set; }

        string ShowGroupedColumns { get; set; }

        ObservableObject<bool> HasUserSelectedGadgets { get; }

        IEnumerable<GadgetDockingItemViewModel> UserSelectedGadgets { get;}

        IEnumerable<ExternalDataContext> ReportingContexts { get; }

        void OnShellClosed();

        void RestoreSelectedGadgets();

        /// <summary>
        /// RefreshGadget is overloaded: one form takes a UserSelectedGadget, the other a
        /// QueryModel.
        /// </summary>
        void RefreshGadget(UserSelectedGadget userGadget);

        void RefreshGadget(QueryModel model);

        void RemoveGadget(UserSelectedGadget userGadget);

        void DeleteGadget(QueryModel gadget, FilterType filterType);

        void RemoveUserGadgets();

        bool SaveChanges();

        void RefreshAllGadgets();
    }
}
