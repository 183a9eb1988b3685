using System.Runtime.CompilerServices;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// Members of the assistants that their own files call and no file holds (written from their
// callers).
namespace Daldaren.EntityManager.Assistant
{
    /// <summary>
    /// The assistant managers a job portal holds: one of each per portal, made through the
    /// factories' CreateInstance when first asked for and started as the portal starts its managers
    /// (their commands, then their own assistants: the UDLR manager's abort ends its heads-up
    /// cursor's command).
    /// </summary>
    public static class JobPortalAssistantInstances
    {
        private sealed class Instances
        {
            public object Assistant;
            public object ReferenceLine;
            public object UDLR;
        }

        private static readonly ConditionalWeakTable<IJobPortalEx, Instances> held = new ConditionalWeakTable<IJobPortalEx, Instances>();

#pragma warning disable 618 // the factories' CreateInstance is meant for the portal's own use
        public static object GetAssistantManagerInstance(this IJobPortalEx jobPortal)
        {
            Instances instances = held.GetOrCreateValue(jobPortal);
            return instances.Assistant ?? Start(instances.Assistant = new AssistantManagerFactory().CreateInstance(jobPortal));
        }

        public static IReferenceLineManager GetReferenceLineManagerInstance(this IJobPortalEx jobPortal)
        {
            Instances instances = held.GetOrCreateValue(jobPortal);
            return (IReferenceLineManager)(instances.ReferenceLine ?? Start(instances.ReferenceLine = new ReferenceLineManagerFactory().CreateInstance(jobPortal)));
        }

        public static object GetUDLRManagerInstance(this IJobPortalEx jobPortal)
        {
            Instances instances = held.GetOrCreateValue(jobPortal);
            return instances.UDLR ?? Start(instances.UDLR = new UDLRManagerFactory().CreateInstance(jobPortal));
        }

        private static object Start(object manager)
        {
            (manager as LocalCommandHandlerBase)?.AddCommands();
            (manager as EntityManagerBase)?.AddSubEntityManagers();
            return manager;
        }
#pragma warning restore 618
    }

    public partial class ReferenceLineManagerUtilities
    {
        /// <summary>
        /// A work line along the whole reference line (its equation drawn as far as an endless
        /// line is).
        /// </summary>
        private static void CreateWorldBoundsWorkline(IJobPortalEx jobPortal, IReferenceLine referenceLine)
        {
            IWorklineManager manager = (IWorklineManager)jobPortal.AllManagers.FindManager(typeof(IWorklineManager));
            LineEq line = referenceLine.ReferenceLineEq;
            if (manager != null && line != null)
                manager.CreateWorkline(new LineEquation(Mask.EmptyMask, line.A, line.B, line.C).GetDefaultLineSeg());
        }
    }

    internal partial class SmartMoveManager
    {
        /// <summary>
        /// Auto-selects each area joined to the moved entity (all its sides).
        /// </summary>
        private void AutoSelectAreaSegments(ISmartMove movedEntity, EntityCollection allSmartMoveAreas)
        {
            foreach (ISmartMove area in allSmartMoveAreas)
            {
                if (area != movedEntity && IsValidSmartMoveConnection(null, movedEntity, area))
                    AddAutoSelection(area);
            }
        }
    }

    internal partial class UDLRManager
    {
        /// <summary>
        /// Gives the view its own cursor back: the assistant's primitives are dropped and the
        /// tracing cursor hidden.
        /// </summary>
        private void RestoreHardwareCursor()
        {
            JobPortal.Cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Assistant, (PrimitiveBuffer)null);
            TurnOffUDLRTracing();
            JobPortal.SetCursorChanged();
        }
    }
}
