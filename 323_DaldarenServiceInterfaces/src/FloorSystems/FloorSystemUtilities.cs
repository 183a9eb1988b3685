using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Materials;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    public partial class BearingsCollection
    {
        /// <summary>
        /// The bearings the structural takes part in, as supporter or as supported.
        /// </summary>
        public BearingsCollection Filter(IStructural structural)
        {
            BearingsCollection result = new BearingsCollection();
            result.AddRange(this.Where(b => b.ISupporter == structural || b.ISupported == structural));
            return result;
        }

        /// <summary>
        /// The bearings by which supporter carries supported.
        /// </summary>
        public BearingsCollection Filter(IStructural supporter, IStructural supported)
        {
            BearingsCollection result = new BearingsCollection();
            result.AddRange(this.Where(b => b.ISupporter == supporter && b.ISupported == supported));
            return result;
        }

        /// <summary>
        /// The bearings that carry the structural (its supports).
        /// </summary>
        public IEnumerable<IBearing> GetConstantSupportedBearings(IStructural structural)
        {
            return this.Where(b => b.ISupported == structural).ToList();
        }
    }

    public partial class ConnectionObject
    {
        /// <summary>
        /// The points where the two touch (the contact path).
        /// </summary>
        public IEnumerable<Daldaren.Geometry.Point3D> PolyThing => WorldIntersectionObject();
    }

    public static partial class EntityEnumerableUtilities
    {
        /// <summary>
        /// The job's entity of the id, searched through the entities that hold entities.
        /// </summary>
        public static IEntity FindChildEntity(this IJob job, Guid id)
        {
            return job.FindChildEntity(id, true);
        }
    }

    /// <summary>
    /// Material look-ups for floor containers.
    /// </summary>
    public static class FloorContainerUtilities
    {
        /// <summary>
        /// The first material of the design selection whose depth is depthInches (within the
        /// distance tolerance), or null.
        /// </summary>
        public static IMaterial MaterialMatchAtDepth(float depthInches, DesignMaterialSelection selection)
        {
            if (selection == null)
                return null;
            float depth = UnitsFactory.DefaultInstance.DistanceToInternal(depthInches, Units.LengthUnits.Inches);
            foreach (IDesignMaterial designMaterial in selection.GetDesignMaterials())
            {
                IMaterial material = designMaterial.ContainedMaterial;
                if (material?.InventoryMaterial != null && Math.Abs(material.InventoryMaterial.ActualDepth - depth) <= Units.ToleranceDistance)
                    return material;
            }
            return null;
        }
    }
}

namespace Daldaren.ServiceManager.Reporting
{
    using Daldaren.ServiceInterfaces;

    /// <summary>
    /// Shows the program's reports. The reporting part hands in how the floor performance report is
    /// shown; until it does, nothing is shown.
    /// </summary>
    public static class ReportDisplayUtility
    {
        public static Action<IJobPortalEx> FloorPerformanceReportViewer { get; set; }

        public static void ShowFloorPerformanceReport(IJobPortalEx jobPortal)
        {
            FloorPerformanceReportViewer?.Invoke(jobPortal);
        }

        /// <summary>
        /// The reports the program offers at run time, by category; the reporting part hands them
        /// in (none until it does).
        /// </summary>
        public static Func<IEnumerable<RuntimeCategoryResourceData>> RuntimeReportResources { get; set; }

        /// <summary>
        /// Runs a report of the job without showing it (part 332 reads the data it gathered); the
        /// reporting part hands in how (none runs until it does). The portal is reporting while it
        /// runs.
        /// </summary>
        public static Action<IJobPortalEx, string> RuntimeReportRunner { get; set; }

        public static IEnumerable<RuntimeCategoryResourceData> GetRuntimeReportResources()
        {
            return RuntimeReportResources?.Invoke() ?? Enumerable.Empty<RuntimeCategoryResourceData>();
        }

        public static void TestRuntimeReport(IJobPortalEx jobPortal, string reportResource)
        {
            RuntimeReportRunner?.Invoke(jobPortal, reportResource);
        }
    }
}
