using Xbim.Common;
using Xbim.Ifc4.GeometryResource;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.Kernel;
using Xbim.Ifc4.MeasureResource;
using Xbim.Ifc4.RepresentationResource;

namespace LormeNix.Plugin.IFCExporter.Factories
{
    public partial class IFC4ExportFactory
    {
        /// <summary>
        /// Creates the project with its 3D model context, which every element's shape refers to,
        /// and its units: the SI defaults (millimetres, square and cubic metres, kilograms,
        /// radians), then the export units of the converter in place of those it changes.
        /// </summary>
        public override IIfcProject CreateAndAdd_Project(string projectName)
        {
            IfcProject project;
            using (ITransaction txn = model.BeginTransaction("Create Project"))
            {
                project = model.Instances.New<IfcProject>();
                project.Name = projectName;

                project.UnitsInContext = model.Instances.New<IfcUnitAssignment>();
                AddSIUnit(project, IfcUnitEnum.LENGTHUNIT, IfcSIUnitName.METRE, IfcSIPrefix.MILLI);
                AddSIUnit(project, IfcUnitEnum.AREAUNIT, IfcSIUnitName.SQUARE_METRE, null);
                AddSIUnit(project, IfcUnitEnum.VOLUMEUNIT, IfcSIUnitName.CUBIC_METRE, null);
                AddSIUnit(project, IfcUnitEnum.MASSUNIT, IfcSIUnitName.GRAM, IfcSIPrefix.KILO);
                AddSIUnit(project, IfcUnitEnum.PLANEANGLEUNIT, IfcSIUnitName.RADIAN, null);
                unitsConverter.IntializeProjectConversionUnits(model, project);

                var context = model.Instances.New<IfcGeometricRepresentationContext>();
                context.ContextType = "Model";
                context.CoordinateSpaceDimension = 3;
                context.WorldCoordinateSystem = model.Instances.New<IfcAxis2Placement3D>();
                context.WorldCoordinateSystem.Location = (IfcCartesianPoint)CreateIfcCartesianPoint(new Daldaren.Geometry.Point3D());
                project.RepresentationContexts.Add(context);

                CheckAndCommit(txn);
            }
            return project;
        }

        private void AddSIUnit(IfcProject project, IfcUnitEnum unitType, IfcSIUnitName name, IfcSIPrefix? prefix)
        {
            project.UnitsInContext.Units.Add(model.Instances.New<IfcSIUnit>(u =>
            {
                u.UnitType = unitType;
                u.Name = name;
                u.Prefix = prefix;
            }));
        }
    }
}
