/*
 * Builds an IFC model with Xbim. The constructor stores the units converter, creates the
 * guid-to-element map and then calls the derived CreateModel, whose IfcStore is exposed by Model.
 * The abstract CreateAndAdd methods form a chain: the project feeds the site, the site feeds the
 * building, and the building feeds each storey. Each element method then adds parts such as walls,
 * beams, posts or planes to a given storey, and receives a visibility checker and a property
 * exporter along with it. The helpers here fill in the owning application data, build default
 * placements and set building elevations for the derived factories.
 */
using LormeNix.Plugin.IFCExporter.Helper_Classes;
using LormeNix.Plugin.IFCExporter.Interfaces;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.IFCExporter;
using Daldaren.ServiceInterfaces.IFCExporter.Beams;
using Daldaren.ServiceInterfaces.IFCExporter.Complex;
using Daldaren.ServiceInterfaces.IFCExporter.Decking;
using Daldaren.ServiceInterfaces.IFCExporter.GangBox;
using Daldaren.ServiceInterfaces.IFCExporter.Obstructions;
using Daldaren.ServiceInterfaces.IFCExporter.Planes;
using PlaneType = Daldaren.ServiceInterfaces.IFCExporter.Planes.PlaneType;
using Daldaren.ServiceInterfaces.IFCExporter.Posts;
using Daldaren.ServiceInterfaces.IFCExporter.Proxy;
using Daldaren.ServiceInterfaces.IFCExporter.Walls;
using System;
using System.Collections.Generic;
using Xbim.Common;
using Xbim.Ifc;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.MeasureResource;

namespace LormeNix.Plugin.IFCExporter.Factories
{
    /// <summary>
    /// Base factory for the IFC export. Its responsible for creating the
    /// IfcSite, IfcProject and IfcBuilding.
    /// </summary>
    public abstract class IFCExportFactoryBase
    {
        /// <summary>
        /// Set from CreateModel during construction and returned by Model.
        /// </summary>
        protected IfcStore model;

        /// <summary>
        /// Converts internal values into the export units, and offers
        /// IntializeProjectConversionUnits to declare those units on a project.
        /// </summary>
        protected IfcUnitsExportConverterBase unitsConverter;

        /// <summary>
        /// Maps a source entity guid to the IFC element created for it, and is read through Mapping
        /// and GetElement.
        /// </summary>
        protected IDictionary<Guid, IIfcElement> mapping;

        /// <summary>
        /// Field initializers run before the constructor body, so these localized texts are
        /// resolved once per factory and before CreateModel runs. The first two feed
        /// IFCModel_PopulateCommonData.
        /// </summary>
        protected readonly string LORMENIX = Strings.Text(Strings.ID.IFC_ROOT_LORMENIX); //Developer name
        protected readonly string APPLICATIONNAME = Strings.Text(Strings.ID.IFC_ROOT_APPLICATIONNAME); //Application name
        protected readonly string MISSINGINFO = Strings.Text(Strings.ID.IFC_PROPERTIES_MISSINGINFO); //Missing Info
        protected readonly string MATERIAL = Strings.Text(Strings.ID.IFC_PROPERTIES_MATERIAL);        
        protected readonly string GRADE = Strings.Text(Strings.ID.IFC_PROPERTIES_GRADE);
        protected readonly string MITEKPROPERTIES = Strings.Text(Strings.ID.IFC_PROPERTYSET_MITEKPROPERTIES);

        protected const string BREP = "Brep";
        protected const string BODY = "Body";

        /// <summary>
        /// Being internal, only types in this assembly can derive from it. The converter and the
        /// map are assigned before CreateModel, so an override can already use them.
        /// </summary>
        internal IFCExportFactoryBase(IfcUnitsExportConverterBase unitsConverter, string version)
        {
            this.unitsConverter = unitsConverter;
            this.mapping = new Dictionary<Guid, IIfcElement>();

            // CreateModel runs from the base constructor, before any derived constructor body, so
            // an override must not rely on fields that the derived constructor sets. The model
            // field itself stays null until this call returns.
            model = CreateModel(version);
        }

        /// <summary>
        /// Returns the model that was created with the CreateModel method.
        /// </summary>
        public IfcStore Model
        {
            get { return model; }
        }

        /// <summary>
        /// The constructor always creates the map, so the null check only rebuilds an empty map if
        /// derived code has set the field to null.
        /// </summary>
        protected IDictionary<Guid, IIfcElement> Mapping
        {
            get
            {
                if (mapping == null)
                {
                    mapping = new Dictionary<Guid, IIfcElement>();
                }
                return mapping;
            }
        }

        /// <summary>
        /// Takes the store as a parameter because the model field is still null while CreateModel
        /// runs. With a version of 2.1, the application identifier becomes the application name, a
        /// space and 2.1, and the same version goes into the file header.
        /// </summary>
        protected void IFCModel_PopulateCommonData(IfcStore model, string version)
        {
            //Some of those properties are stored by default in the new model
            //All the library need is a new IfcOwningUser to initialize it
            model.DefaultOwningUser.ThePerson.FamilyName = string.Empty;
            model.DefaultOwningUser.ThePerson.GivenName = string.Empty;
            model.DefaultOwningUser.TheOrganization.Name = string.Empty;
            model.DefaultOwningApplication.ApplicationDeveloper.Name = LORMENIX;
            model.DefaultOwningApplication.ApplicationFullName = APPLICATIONNAME;
            model.DefaultOwningApplication.ApplicationIdentifier = string.Format("{0} {1}", APPLICATIONNAME, version);
            model.DefaultOwningApplication.Version = version;
            model.Header.FileName.OriginatingSystem = APPLICATIONNAME;
            model.Header.FileName.PreprocessorVersion = version;
        }

        /// <summary>
        /// Both short overloads end in the abstract four-argument version. A missing origin becomes
        /// a default Point3D, and the axes are always UnitX for local X and UnitZ for local Z.
        /// </summary>
        protected IIfcObjectPlacement CreatePlacement(IIfcObjectPlacement parent = null)
        {
            return CreatePlacement(new Point3D(), parent);
        }

        protected IIfcObjectPlacement CreatePlacement(Point3D localOrigin, IIfcObjectPlacement parent = null)
        {
            return CreatePlacement(localOrigin, Vector3D.UnitX, Vector3D.UnitZ, parent);
        }

        /// <summary>
        /// Creates the Object Placement of the Model, where the Origin X,Y,Z will be specified.
        /// (If you want to change the model origin in the UI)
        /// </summary>
        /// <param name="origin">Geometry Point3D with the X, Y, Z coordinates of the new model origin point.</param>
        /// <param name="parent"></param>
        /// <param name="localX">Vector3D that specifies the X axis direction.</param>
        /// <param name="localZ">Vector3D that specifies the Z axis direction.</param>
        /// <returns></returns>
        protected abstract IIfcObjectPlacement CreatePlacement(Point3D origin, Vector3D localX, Vector3D localZ, IIfcObjectPlacement parent = null);

        /// <summary>
        /// Takes a whole transform instead of an origin and axes, and returns a local placement.
        /// </summary>
        protected abstract IIfcLocalPlacement CreatePlacement(Transform3D transform);

        protected abstract IfcStore CreateModel(string version);

        /// <summary>
        /// Returns the corresponding IfcElement of the input guid id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected IIfcElement GetElement(Guid id)
        {
            // An unknown id returns null rather than throwing, so callers must check the result.
            IIfcElement element;
            if (Mapping.TryGetValue(id, out element))
                return element;
            return null;
        }

        /// <summary>
        /// Names the building and sets both its reference height and its terrain elevation to a
        /// zero length measure.
        /// </summary>
        protected void IIfcBuilding_PopulateCommonData(IIfcBuilding building, string name)
        {
            building.Name = name;
            building.ElevationOfRefHeight = new IfcLengthMeasure(0d);
            building.ElevationOfTerrain = new IfcLengthMeasure(0d);
        }

        /// <summary>
        /// The project comes first: its result goes to CreateAndAdd_Site, the site goes to
        /// CreateAndAdd_Building, and the building goes to CreateAndAdd_BuildingStorey.
        /// </summary>
        public abstract IIfcProject CreateAndAdd_Project(string projectName);

        public abstract IIfcSite CreateAndAdd_Site(IIfcProject project);

        public abstract IIfcBuilding CreateAndAdd_Building(string name, IIfcSite ifcSite);

        public abstract IIfcBuildingStorey CreateAndAdd_BuildingStorey(IIfcBuilding ifcBuilding, string levelName, float bottomElevation);

        /// <summary>
        /// Each element method from here on takes a storey from CreateAndAdd_BuildingStorey, along
        /// with the visibility checker and property exporter passed through to the derived
        /// implementation.
        /// </summary>
        public abstract void CreateAndAdd_Beam(BeamCollectionIFCExportArgs args, IIfcBuildingStorey storey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        public abstract void CreateAndAdd_Beam(BeamIFCExportArgs args, IIfcBuildingStorey storey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        public abstract void CreateAndAdd_Wall(WallCollectionIFCExportArgs wallExportArgs, IIfcBuildingStorey ifcStorey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        public abstract void CreateAndAdd_ComplexSystem(ComplexIfcExportArgs complexArgs, IIfcBuildingStorey story, bool includeMaterials, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        public abstract void CreateAndAdd_Post(PostCollectionIfcExportArgs args, IIfcBuildingStorey story, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        public abstract void CreateAndAdd_Connectors(ConnectorIfcExportArgs args, IIfcBuildingStorey story, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        public abstract void CreateAndAdd_FloorReplacementDecking(DeckingCollectionIfcExportArgs args, IIfcBuildingStorey story, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        public abstract void CreateAndAdd_FloorPanel(Daldaren.ServiceInterfaces.IFCExporter.Floors.FloorPanelCollectionIfcExportArgs panelExportArgs, IIfcBuildingStorey story, bool includeTrussMaterials, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        public abstract void CreateAndAdd_FloorContainer(Daldaren.ServiceInterfaces.IFCExporter.Floors.FloorContainerCollectionIFCExportArgs floorContainerExportArgs, IIfcBuildingStorey story, bool includeMaterials, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        /// <summary>
        /// Only the plane method also receives the level name and the building, in addition to the
        /// storey.
        /// </summary>
        public abstract void CreateAndAdd_Planes(IEnumerable<PlaneIFCExportArgs> planeExportArgs, string levelName, IIfcBuildingStorey story, IIfcBuilding building, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        public abstract void CreateAndAdd_Obstruction(ObstructionsIFCExportArgs args, IIfcBuildingStorey storey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        public abstract void CreateAndAdd_BuildingElementProxy(ProxyIfcExportArgs args, IIfcBuildingStorey ifcStorey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        public abstract void CreateAndAdd_GangBox(GangBoxIFCExportArgs args,  IIfcBuildingStorey ifcStorey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter);

        /// <summary>
        /// Returns fixed English names for the three handled plane types, and string.Empty for any
        /// other PlaneType.
        /// </summary>
        protected string ConvertRoofType(PlaneType type)
        {
            string sTypeName = string.Empty;
            switch (type)
            {
                case PlaneType.Ceiling:
                    sTypeName = "Ceiling";
                    break;
                case PlaneType.Piggyback:
                    sTypeName = "Piggyback";
                    break;
                case PlaneType.Roof:
                    sTypeName = "Roof";
                    break;

            }
            return sTypeName;
        }

        /// <summary>
        /// Commits the given transaction, so the changes made inside it are kept in the store.
        /// </summary>
        protected void CheckAndCommit(ITransaction txn)
        {
            txn.Commit();
        }
    }
}
