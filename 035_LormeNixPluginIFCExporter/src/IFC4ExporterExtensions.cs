/*
 * Adds a child to the first IfcRelAggregates whose RelatingObject is the parent, and creates one
 * when none exists. Repeated calls therefore gather all children of a parent under a single
 * aggregation relationship.
 */
using System.Linq;
using Xbim.Common;
using Xbim.Ifc4.Kernel;

namespace LormeNix.Plugin.IFCExporter
{
    public static class IFC4ExporterExtensions
    {
        public static void AddDecomposingObjectToFirstAggregation(this IfcObjectDefinition parent, IModel model, IfcObjectDefinition child)
        {
            var aggregation = model.Instances.Where<IfcRelAggregates>(r => r.RelatingObject == parent).FirstOrDefault();

            if (aggregation == null)
            {
                aggregation = model.Instances.New<IfcRelAggregates>();
                aggregation.RelatingObject = parent;
            }

            aggregation.RelatedObjects.Add(child);
        }
    }
}
