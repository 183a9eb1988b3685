using System;
using System.Collections.Generic;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// What part 020's views, explorer and tree ask of ServiceInterfaces.dll: the portal's shortcut and
// view change members (the application portal is built here), the job's identity and images, the
// selection count and reports of a job portal, a router's alternate members, a change token's
// name and redraw, a solid member's label and design items. Written from their callers; no part
// declares them.
namespace Daldaren.Interfaces
{
    public partial interface IAppPortal
    {
        /// <summary>
        /// The active view is about to change from the router's: the portal asks the job's managers,
        /// and any of them may refuse (args.Cancel).
        /// </summary>
        void BeforeCurrentViewChange(ViewChangingEventArgs args, IViewRouter viewRouter);

        /// <summary>
        /// The command whose shortcut is the key in the router's view; false when none is.
        /// </summary>
        bool TryGetShortcutKeyCommand(UserKeyInput keyInput, IViewRouter viewRouter, out Command command);
    }

    public partial interface IServices
    {
        /// <summary>
        /// Draws every view of the open jobs anew (a display setting they all show changed).
        /// </summary>
        void RedrawJobs();
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJobInformationProvider
    {
        /// <summary>
        /// The identity of the router's job (the main window keeps the last one viewed).
        /// </summary>
        Guid JobId { get; }

        /// <summary>
        /// The bounds of the job's selected entities in the view type (empty for no selection).
        /// </summary>
        CubeF GetSelectedEntityBounds(ViewType viewType);
    }

    public partial interface IJobPortal
    {
        /// <summary>
        /// The identity of the portal's job (the truss synchronization list keeps its layout by it).
        /// </summary>
        Guid JobId { get; }
    }

    public partial interface IJobPortalEx
    {
        /// <summary>
        /// How many entities of the job are selected now.
        /// </summary>
        int SelectedItemCount { get; }

        /// <summary>
        /// Runs the command of the id in the job's active view, as if the user started it there.
        /// </summary>
        void RouteExternalCommand(int commandID);

        /// <summary>
        /// Shows the member report of the selected members (the Dordatix report).
        /// </summary>
        void ShowMemberReportDordatix();

        /// <summary>
        /// Shows the member report of the selected members (the Sapphire report).
        /// </summary>
        void ShowMemberReportSapphire();
    }

    public partial interface IJob
    {
        /// <summary>
        /// The pictures saved with the job (its preview first); empty when it has none.
        /// </summary>
        IEnumerable<LormeNix.Common.BusinessEntities.IModelImage> LoadImages();
    }

    public partial interface IEngineeringProcessManager
    {
        /// <summary>
        /// The command that designs the alternate members of the selected member; null when the
        /// manager offers none.
        /// </summary>
        Command DesignAlternateMembersCommand();
    }

    public partial interface IViewRouterEx
    {
        /// <summary>
        /// The alternate members of the viewed entity (the profile window highlights them beside it).
        /// </summary>
        Guid[] AlternateEntityIDs { get; }
    }

    public partial interface IEntityChangeTokenUI
    {
        /// <summary>
        /// Whether the change needs the views (and the job tree) drawn anew.
        /// </summary>
        bool RequiresRedraw { get; }

        /// <summary>
        /// The changed entity's name (its label).
        /// </summary>
        string EntityName { get; }
    }

    public partial interface IMemberProblemSolid
    {
        /// <summary>
        /// The member's design results: whether it passed, its moments, shear, deflections,
        /// reactions, combined value, hole checks, notes and unbraced lengths. False when the member
        /// has no design results (the outputs are then empty).
        /// </summary>
        bool GetDesignItems(out bool passed,
            out DesignSummaryProperties.DesignSummaryItem posMoment,
            out DesignSummaryProperties.DesignSummaryItem negMoment,
            out DesignSummaryProperties.DesignSummaryItem shear,
            out DesignSummaryProperties.DesignSummaryItem llDeflection,
            out DesignSummaryProperties.DesignSummaryItem tlDeflection,
            out DesignSummaryProperties.DesignSummaryItem posCriticalReact,
            out DesignSummaryProperties.DesignSummaryItem negCriticalReact,
            out DesignSummaryProperties.DesignSummaryItem brgCriticalReact,
            out DesignSummaryProperties.DesignSummaryItem cvc,
            out DesignSummaryProperties.DesignSummaryItem holeShear,
            out DesignSummaryProperties.DesignSummaryItem holeGeo,
            out Lormenix.Design.Note[] notes,
            out float topUnbracedLength,
            out float bottomUnbracedLength);
    }
}

namespace Daldaren.ServiceInterfaces
{
    public static class MemberProblemSolidLabels
    {
        extension(IExposesMemberProblemSolid member)
        {
            /// <summary>
            /// The member's label as its design problem names it: the reportable member's own,
            /// else the entity's name.
            /// </summary>
            public string MemberProblemLabel
            {
                get
                {
                    var reportable = member as IMemberReportable;
                    return reportable != null ? reportable.MemberProblemLabel : (member as IEntity)?.EntityName;
                }
            }
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial class OpenJobOptions
    {
        /// <summary>
        /// The options of a job opened only to print or export it (the print session): it opens
        /// whatever program holds its lock, from the cache where it was read before, and a failure
        /// to open is reported by the caller, not in a dialog.
        /// </summary>
        public static OpenJobOptions CreateJobExportOptions()
        {
            return new OpenJobOptions
            {
                IsLockFileIgnored = true,
                UseCacheForJobOpening = true,
                IsFailureDialogEnabled = false
            };
        }
    }

    public static class JobPortalPrinting
    {
        /// <summary>
        /// The job's layout sheets as they were last drawn for printing; null for a portal that
        /// draws none.
        /// </summary>
        public static Daldaren.Shared.Printing.LayoutSheetPrimitiveCollection GetPrintingBuffer(this IJobPortal portal)
        {
            return (portal as IJobPortalEx)?.GetPrintingBuffer();
        }
    }
}

namespace Daldaren.Interfaces
{
    public partial class CloseJobOptions
    {
        /// <summary>
        /// The options of closing a job opened only to print or export it: it closes whatever
        /// program holds its lock, and the design engine is not told (it never opened the job).
        /// </summary>
        public static CloseJobOptions CreateJobExportOptions()
        {
            return new CloseJobOptions
            {
                IsLockFileIgnored = true,
                SuppressEngineNotifications = true
            };
        }
    }
}
