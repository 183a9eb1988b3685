using System;
using System.Drawing;
using Daldaren.ServiceInterfaces;

// The mirror (output plug-in) contracts, which no part declares: written from their callers (the
// plug-ins of parts 101, 014, 058, 103, 171, 172, 207, 283 and part 020's Output menu), with only
// the members they call. Here beside IJobPortal, which DoMirror takes.
namespace Daldaren.Interfaces
{
    /// <summary>Where the host places a mirror's command; None places it nowhere.</summary>
    [Flags]
    public enum RenreRioPlacement
    {
        None = 0,
        DynamicMenu = 1,
        // Part 207's quote file, in the truss report menu.
        TrussReport = 2,
        File_PanelPlant = 4,
        kSHOP_DRAWINGS = 8,
        // Part 283's ShopNet output, in the truss assembly and plan menus.
        TrusAssemblyMenu = 16,
        TrusPlanMenu = 32,
        // Part 103's CDT output, in the job's context menu.
        JobMenuContextUser = 64,
        // Part 172's panel reports launcher, on the IPLM toolbar.
        IPLM_TOOLBAR = 128,
    }

    /// <summary>The triggers a mirror answers.</summary>
    [Flags]
    public enum RenreRioType
    {
        Metal = 1,
        // Part 207 writes its quote file on each database save.
        DatabaseSave = 2,
        Manual = 4,
        kFloorPanelExport = 8,
        // Part 283's ShopNet output.
        BeforeAutoDesign = 16,
        // Part 103's CDT output: run at the end of a selection.
        EndOfSelect = 32,
        // Part 020's Output menu (the host's RenreRioTriggerType, one thing under two names): no
        // trigger, and the run from the menu's button, which the mirrors that are run by hand
        // answer: the material exports (part 101, Metal, its menu entries) and Virtek (part 058,
        // Manual). The others run on a save or on their own events.
        None = 0,
        ActiveButtonCommand = Metal | Manual,
        // Part 172's panel reports launcher: run from the IPLM toolbar (not a button of the
        // Output menu, which lists the ActiveButtonCommand mirrors).
        IPLM = 64,
    }

    /// <summary>A mirror: the host hands it the job to mirror out.</summary>
    public interface IRenreRio
    {
        void DoMirror(IJobPortal jobPortal);
    }

    /// <summary>A mirror with a menu entry: its caption, icon, placement and triggers.</summary>
    public interface IRenreRioEx : IRenreRio
    {
        string GetDisplayName { get; }
        Icon GetIcon { get; }
        RenreRioPlacement GetLocation { get; }
        RenreRioType SupportedTriggerTypes { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJobPortalEx
    {
        /// <summary>
        /// The program's receivers of usage reports (the mirrors of parts 101 and 171 report each
        /// run to them).
        /// </summary>
        System.Collections.Generic.IEnumerable<Daldaren.Shared.Analytics.Reporting.IAnalyticProvider> AnalyticProviders { get; }

        /// <summary>
        /// The identity of the portal's job, under which its usage is reported.
        /// </summary>
        Guid JobId { get; }
    }
}
