/*
 * Builds an IFC4 model in memory with the Xbim toolkit and fills it from export argument objects.
 * A site, a building and storeys form the spatial tree, and the public CreateAndAdd_ methods turn
 * each kind of argument into IFC elements that are added to a storey or nested under a parent
 * through aggregation. Most elements follow the same path: a GlobalId from the source ID, which is
 * recorded in Mapping so a repeated ID is skipped or given a fresh GUID; a faceted B-rep built
 * from the mesh and coloured; a local placement derived from the transform; a type object whose
 * predefined type comes from one of the enum conversion switches; then material, creation tags and
 * optional extra properties. Every helper creates instances through the model field that
 * CreateModel assigns, and each public method wraps its work in an Xbim transaction that it hands
 * to CheckAndCommit. Parent containers are committed before their child components are created.
 */
using Daldaren.ServiceInterfaces.IFCExporter;
using Daldaren.ServiceInterfaces.IFCExporter.Beams;
using Daldaren.ServiceInterfaces.IFCExporter.Complex;
using Daldaren.ServiceInterfaces.IFCExporter.Decking;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.ServiceInterfaces.IFCExporter.Floors;
using Daldaren.ServiceInterfaces.IFCExporter.GangBox;
using Daldaren.ServiceInterfaces.IFCExporter.MetalTiePlates;
using Daldaren.ServiceInterfaces.IFCExporter.Obstructions;
using Daldaren.ServiceInterfaces.IFCExporter.Planes;
using Daldaren.ServiceInterfaces.IFCExporter.Posts;
using Daldaren.ServiceInterfaces.IFCExporter.Proxy;
using Daldaren.ServiceInterfaces.IFCExporter.Walls;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using Xbim.Common;
using Xbim.Common.Step21;
using Xbim.Ifc;
using Xbim.IO;
using Xbim.Ifc4.GeometricConstraintResource;
using Xbim.Ifc4.GeometricModelResource;
using Xbim.Ifc4.GeometryResource;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.Kernel;
using Xbim.Ifc4.MaterialResource;
using Xbim.Ifc4.MeasureResource;
using Xbim.Ifc4.ProductExtension;
using Xbim.Ifc4.PropertyResource;
using Xbim.Ifc4.RepresentationResource;
using Xbim.Ifc4.SharedBldgElements;
using Xbim.Ifc4.SharedComponentElements;
using Xbim.Ifc4.TopologyResource;
using AGeometry = Daldaren.Geometry;
using Xbim.Ifc4.SharedBldgServiceElements;
using Xbim.Ifc4.PresentationAppearanceResource;
using System.Drawing;
using Xbim.Ifc4.ElectricalDomain;
using LormeNix.Plugin.IFCExporter.Helper_Classes;
using LormeNix.Plugin.IFCExporter.Interfaces;
using Xbim.Ifc4.UtilityResource;

namespace LormeNix.Plugin.IFCExporter.Factories
{
    /// <summary>
    /// IFC4 VERSION
    /// </summary>
    public partial class IFC4ExportFactory : IFCExportFactoryBase
    {
        /// <summary>
        /// Passes the unit converter and version string straight to the base factory; every
        /// distance conversion below goes through that converter as unitsConverter.
        /// </summary>
        internal IFC4ExportFactory(Ifc4UnitsExportConverter unit, string version) : base(unit, version) { }

        #region IfcFactoryMethods

        /// <summary>
        /// Creates an empty in-memory IFC4 store and assigns it to the model field before anything
        /// else, because every factory method here creates its instances through that field. The
        /// common data is written inside a single "Create Model" transaction; if CheckAndCommit is
        /// never reached, the using block disposes the transaction without it.
        /// </summary>
        protected override IfcStore CreateModel(string version)
        {
            var editor = new XbimEditorCredentials();
            // XbimStoreType.InMemoryModel keeps the whole model in memory rather than in a
            // database file; the editor credentials keep their default values.
            model = IfcStore.Create(editor, XbimSchemaVersion.Ifc4, XbimStoreType.InMemoryModel);
            using (var txn = model.BeginTransaction("Create Model"))
            {
                IFCModel_PopulateCommonData(model, version);
                CheckAndCommit(txn);
            }
            return model;
        }

        /// <summary>
        /// Builds an IfcLocalPlacement whose origin CreateIfcCartesianPoint converts to export
        /// units. The two axis directions are copied unscaled, since directions carry no length.
        /// The X axis becomes RefDirection and the Z axis becomes Axis, which together imply the Y
        /// axis. When parent is null, PlacementRelTo stays null and the placement is absolute.
        /// Otherwise it is relative to the parent, which must be the concrete IfcObjectPlacement
        /// class for the cast to succeed.
        /// </summary>
        protected override IIfcObjectPlacement CreatePlacement(AGeometry.Point3D origin, AGeometry.Vector3D localX, AGeometry.Vector3D localZ, IIfcObjectPlacement parent = null)
        {
            var loc = model.Instances.New<IfcLocalPlacement>();
            var axis = model.Instances.New<IfcAxis2Placement3D>();
            axis.Location = (IfcCartesianPoint)CreateIfcCartesianPoint(origin);
            axis.RefDirection = model.Instances.New<IfcDirection>();
            axis.RefDirection.SetXYZ(localX.A, localX.B, localX.C);
            axis.Axis = model.Instances.New<IfcDirection>();
            axis.Axis.SetXYZ(localZ.A, localZ.B, localZ.C);
            loc.RelativePlacement = axis;
            loc.PlacementRelTo = (IfcObjectPlacement)parent;
            return loc;
        }

        /// <summary>
        /// Turns a transform into a placement by mapping three probe points: the origin, the tip of
        /// the unit X vector and the tip of the unit Z vector. Subtracting the transformed origin
        /// from each transformed tip removes the translation and leaves only the rotated axes.
        /// Example: a transform that rotates 90° about Z and then moves by (10, 0, 0) sends (1,0,0)
        /// to (10,1,0) and the origin to (10,0,0). That gives RefDirection (0,1,0), Axis (0,0,1)
        /// and Location (10,0,0) in export units. No PlacementRelTo is set, so the result is
        /// absolute.
        /// </summary>
        protected override IIfcLocalPlacement CreatePlacement(AGeometry.Transform3D transform)
        {
            AGeometry.Point3D localX = transform.Transform(new AGeometry.Point3D(AGeometry.Vector3D.UnitX)) - transform.Transform(new AGeometry.Point3D());
            AGeometry.Point3D localZ = transform.Transform(new AGeometry.Point3D(AGeometry.Vector3D.UnitZ)) - transform.Transform(new AGeometry.Point3D());
            var loc = model.Instances.New<IfcLocalPlacement>();
            var axis = model.Instances.New<IfcAxis2Placement3D>();
            axis.Location = (IfcCartesianPoint)CreateIfcCartesianPoint(new AGeometry.Point3D(), transform);
            axis.RefDirection = model.Instances.New<IfcDirection>();
            axis.RefDirection.SetXYZ(localX.X, localX.Y, localX.Z);
            axis.Axis = model.Instances.New<IfcDirection>();
            axis.Axis.SetXYZ(localZ.X, localZ.Y, localZ.Z);
            loc.RelativePlacement = axis;
            return loc;
        }

        /// <summary>
        /// Returns a new IfcCartesianPoint in export units on every call. Points are never shared,
        /// so two faces that touch the same mesh vertex each get their own point instance. A null
        /// or identity transform leaves the input point unchanged. Any other transform maps the
        /// point first, and only then is each coordinate converted separately with
        /// InternalToExportDistance.
        /// </summary>
        private IIfcCartesianPoint CreateIfcCartesianPoint(AGeometry.Point3D pt3D, AGeometry.Transform3D transform = null)
        {
            // The identity test lets the common no-transform case skip the point mapping entirely.
            if (transform != null && !transform.IsIdentity())
            {
                pt3D = transform.Transform(pt3D);
            }
            var ifcCartesianPoint = model.Instances.New<IfcCartesianPoint>();
            ifcCartesianPoint.SetXYZ(
                unitsConverter.InternalToExportDistance(pt3D.X),
                unitsConverter.InternalToExportDistance(pt3D.Y),
                unitsConverter.InternalToExportDistance(pt3D.Z));
            return ifcCartesianPoint;
        }

        /// <summary>
        /// Convert meshes into a brep representing a solid shape.
        /// If a non-identity transform is given, the mesh vertices will be transformed before being converted to IFC.
        /// </summary>
        private IIfcFacetedBrep CreateBrepFromMesh(Mesh mesh, Color colour, AGeometry.Transform3D transform = null)
        {
            // Each mesh face becomes one IfcFace with a single outer bound. Its IfcPolyLoop lists
            // the face's vertices in the mesh's index order, so the mesh winding decides which way
            // the face points. All faces go into one shell that is declared closed whether or not
            // the mesh is watertight. Every caller in this class passes no transform, so vertices
            // are written in the element's local coordinates and positioned only by the element's
            // placement.
            var brep = model.Instances.New<IfcFacetedBrep>();
            brep.Outer = model.Instances.New<IfcClosedShell>();

            foreach (var face in mesh.Faces)
            {
                var topoFace = model.Instances.New<IfcFace>();
                var bound = model.Instances.New<IfcFaceOuterBound>();
                var loop = model.Instances.New<IfcPolyLoop>();
                foreach (var i in face.VertexIndices)
                {
                    // Face indices index straight into mesh.Vertices. A vertex used by several
                    // faces is converted again for each face, which gives separate but equal
                    // points.
                    var p = mesh.Vertices[i];
                    loop.Polygon.Add((IfcCartesianPoint)CreateIfcCartesianPoint(p, transform));
                }
                // Orientation true means the loop is used in its own direction and is not
                // reversed.
                bound.Orientation = true;
                bound.Bound = loop;
                topoFace.Bounds.Add(bound);
                brep.Outer.CfsFaces.Add(topoFace);
            }
            // Assign color
            AssignIfcColourToBRep(brep, colour);

            return brep;
        }

        /// <summary>
        /// Attaches a colour to a representation item through the IFC4 style chain. An
        /// IfcStyledItem points at the item and holds an IfcPresentationStyleAssignment. That
        /// assignment holds an IfcSurfaceStyle, whose IfcSurfaceStyleShading carries the
        /// IfcColourRgb. The styled item is linked only through its Item, so nothing needs to be
        /// returned. Every call creates a new set of style entities, even when many breps share the
        /// same colour.
        /// </summary>
        private void AssignIfcColourToBRep(IIfcRepresentationItem brep, Color color)
        {
            var assignedStyles = model.Instances.New<IfcPresentationStyleAssignment>();
            var ifcSurStyle = model.Instances.New<IfcSurfaceStyle>();

            var ifcSurRendering = model.Instances.New<IfcColourRgb>();
            // Each channel is scaled from the 0–255 byte range to the 0–1 ratio that IFC uses. For
            // example, R = 128 becomes 128 / 255 ≈ 0.502, and 255 becomes exactly 1.0. Only R, G
            // and B are read, so the alpha of the Color has no effect on the export. Dividing by
            // 255.0 keeps the division in floating point.
            ifcSurRendering.Red = (IfcNormalisedRatioMeasure)(color.R / 255.0);
            ifcSurRendering.Green = (IfcNormalisedRatioMeasure)(color.G / 255.0);
            ifcSurRendering.Blue = (IfcNormalisedRatioMeasure)(color.B / 255.0);

            assignedStyles.Styles.Add(ifcSurStyle);

            var surfaceStyleRendering = model.Instances.New<IfcSurfaceStyleShading>();
            surfaceStyleRendering.SurfaceColour = ifcSurRendering;
            ifcSurStyle.Styles.Add(surfaceStyleRendering);

            var styledItem = model.Instances.New<IfcStyledItem>();
            styledItem.Styles.Add(assignedStyles);
            // The cast needs the item to be the concrete IFC4 IfcRepresentationItem class, which
            // every IfcFacetedBrep built here is.
            styledItem.Item = (IfcRepresentationItem)brep;
        }

        /// <summary>
        /// Gives an element its GlobalId and registers the source ID in Mapping the first time that
        /// ID is seen. An empty Guid, or one already in Mapping, gets a newly generated Guid
        /// instead and is not registered. So the first element exported for an ID keeps it, and
        /// later ones stay distinct. Example: if two objects both carry ID A, the first gets
        /// GlobalId A plus the Mapping entry A → first element, and the second gets a random Guid.
        /// </summary>
        private void CreateGlobalId(Guid id, IIfcElement element)
        {
            IfcGloballyUniqueId globalId;
            if (id == Guid.Empty || Mapping.ContainsKey(id))
            {
                globalId = (IfcGloballyUniqueId)Guid.NewGuid();
            }
            else
            {
                Mapping.Add(id, element);
                globalId = (IfcGloballyUniqueId)id;
            }
            element.GlobalId = globalId;
        }

        /// <summary>
        /// Copies creation tags onto an IFC element. The first tag whose name contains the
        /// localized building-tag text supplies Tag, and the first whose name contains the
        /// localized location-tag text supplies Description. Matching is a substring test, so a tag
        /// name only has to include that text. Objects that are not IIfcElement are left untouched,
        /// as are null args and null or empty tag lists.
        /// </summary>
        public void ExtractCreationTags(IIfcObject obj, IFCExportArgs args)
        {
            var element = obj as IIfcElement;
            if (element != null)
            {
                // When tags exist but none matches, FirstOrDefault returns null and the
                // null-conditional sets Tag or Description to null rather than throwing.
                if (args != null && args.CreationTags != null && args.CreationTags.Any())
                {
                    element.Tag = args.CreationTags.FirstOrDefault(m => m.Name.Contains(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.BUILDINGTAG)))?.Value.ToString();
                    element.Description = args.CreationTags.FirstOrDefault(m => m.Name.Contains(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.LOCATIONTAG)))?.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Creates a site in its own transaction, places it at the origin and adds it to the
        /// project when one is given; a null project still yields a committed site that is not
        /// attached to anything. The explicit cast to IfcProject throws if the project is some
        /// other implementation of the interface; only null passes through the null-conditional.
        /// </summary>
        public override IIfcSite CreateAndAdd_Site(IIfcProject project)
        {
            IfcSite ifcSite;
            using (ITransaction txn = model.BeginTransaction("Create Site"))
            {
                ifcSite = model.Instances.New<IfcSite>();
                // ELEMENT marks the site as a complete spatial element, not a complex or partial
                // one.
                ifcSite.CompositionType = IfcElementCompositionEnum.ELEMENT;
                ifcSite.Name = "Site";
                // The site placement has no parent, so it is the root frame for the building
                // placement below.
                ifcSite.ObjectPlacement = (IfcObjectPlacement)CreatePlacement(new AGeometry.Point3D(), null);
                IfcProject ipctProject = (IfcProject)project;
                ipctProject?.AddSite(ifcSite);
                CheckAndCommit(txn);
            }
            return ifcSite;
        }

        /// <summary>
        /// Creates a building and passes it and the name to IIfcBuilding_PopulateCommonData. Its
        /// placement is relative to the site's placement, so moving the site moves the building.
        /// With a null site, the parent placement is null and the building is not attached. The
        /// building is returned from inside the using block, after CheckAndCommit has run.
        /// </summary>
        public override IIfcBuilding CreateAndAdd_Building(string name, IIfcSite ifcSite)
        {
            using (ITransaction txn = model.BeginTransaction("Create Building"))
            {
                IfcBuilding ifcBuilding = model.Instances.New<IfcBuilding>();
                IIfcBuilding_PopulateCommonData(ifcBuilding, name);
                ifcBuilding.CompositionType = IfcElementCompositionEnum.ELEMENT;
                ifcBuilding.ObjectPlacement = (IfcObjectPlacement)CreatePlacement(new AGeometry.Point3D(), ifcSite?.ObjectPlacement);
                IfcSite ipctSite = (IfcSite)ifcSite;
                ipctSite?.AddBuilding(ifcBuilding);
                CheckAndCommit(txn);
                return ifcBuilding;
            }
        }

        /// <summary>
        /// Creates a storey at bottomElevation. The elevation appears twice: in the Elevation
        /// attribute, converted to export units here, and as the Z value of the point passed to
        /// CreatePlacement. The storey goes into the building's spatial decomposition, so elements
        /// later added to it with AddElement are placed in this building. A null building leaves
        /// the storey detached.
        /// </summary>
        public override IIfcBuildingStorey CreateAndAdd_BuildingStorey(IIfcBuilding ifcBuilding, string levelName, float bottomElevation)
        {
            IfcBuildingStorey ifcBuildingStorey;
            using (ITransaction txn = model.BeginTransaction("Creating story"))
            {
                ifcBuildingStorey = model.Instances.New<IfcBuildingStorey>();
                ifcBuildingStorey.Elevation = unitsConverter.InternalToExportDistance(bottomElevation);
                ifcBuildingStorey.Name = levelName;
                ifcBuildingStorey.CompositionType = IfcElementCompositionEnum.ELEMENT;
                ifcBuildingStorey.ObjectPlacement = (IfcObjectPlacement)CreatePlacement(new AGeometry.Point3D(0.0f, 0.0f, bottomElevation), null);
                IfcBuilding ipct = (IfcBuilding)ifcBuilding;
                ipct?.AddToSpatialDecomposition(ifcBuildingStorey);
                CheckAndCommit(txn);
            }
            return ifcBuildingStorey;
        }

        /// <summary>
        /// Exports each member of a beam collection separately, so each beam has its own
        /// transaction and is added directly to the storey. The collection itself produces no IFC
        /// object. Visibility is checked here and again in the single-beam overload.
        /// </summary>
        public override void CreateAndAdd_Beam(BeamCollectionIFCExportArgs args, IIfcBuildingStorey storey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            foreach (BeamIFCExportArgs bm in args.Members)
            {
                if (visibilityChecker.IsVisible(bm.Mask, bm.ID))
                {
                    CreateAndAdd_Beam(bm, storey, visibilityChecker, propertyExporter);
                }
            }
        }

        /// <summary>
        /// Exports one visible beam and adds it to the storey's contained elements. Unlike most
        /// entry points it does not check Mapping first. A beam whose ID was already exported is
        /// therefore created again and receives a fresh GlobalId from CreateGlobalId.
        /// </summary>
        public override void CreateAndAdd_Beam(BeamIFCExportArgs args, IIfcBuildingStorey storey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            if (visibilityChecker.IsVisible(args.Mask, args.ID))
            {
                using (ITransaction txn = model.BeginTransaction("Create Beam"))
                {
                    // Create_Beam builds the whole beam, and this method only adds it to the
                    // storey and commits. If anything inside throws, the using block disposes the
                    // transaction before the commit.
                    IfcBeam beam = Create_Beam(args, propertyExporter);
                    ((IfcBuildingStorey)storey).AddElement(beam);
                    CheckAndCommit(txn);
                }
            }
        }

        /// <summary>
        /// Builds a beam but attaches it to nothing, so callers decide whether it goes into a
        /// storey or a floor container. It has to run inside an open transaction, because every
        /// instance it makes is added to the model. The steps, in order: name and GlobalId,
        /// geometry from all member meshes, placement from the transform, a beam type, materials
        /// with an optional ply suffix, creation tags and extra properties.
        /// </summary>
        private IfcBeam Create_Beam(BeamIFCExportArgs args, IIFCPropertyExportFactory propertyExporter)
        {
            IfcBeam beam = model.Instances.New<IfcBeam>();
            beam.Name = new IfcLabel((string)args.Name);
            // The GlobalId follows the source ID when that ID is unique and is random otherwise;
            // the beam itself is never skipped.
            CreateGlobalId(args.ID, beam);
            IfcObjectPlacement ifcLocalPlacement;
            #region Geometry

            // All meshes of the beam go into one shape representation as separate faceted breps,
            // so a beam made of several pieces is still one IfcBeam. If MemberMeshes is null the
            // beam has no representation; an empty list gives a representation with no items.
            if (args.MemberMeshes != null)
            {
                IfcShapeRepresentation geometryRepr = model.Instances.New<IfcShapeRepresentation>();
                geometryRepr.RepresentationType = BREP;
                geometryRepr.RepresentationIdentifier = BODY;
                foreach (Mesh mesh in args.MemberMeshes)
                {
                    IfcFacetedBrep body = (IfcFacetedBrep)CreateBrepFromMesh(mesh, args.Color);
                    // The context is the model context of the first IfcProject in the model, and
                    // the same value is assigned on each pass. Without a project the
                    // null-conditional gives a null context. Every other shape representation in
                    // this class uses the same lookup.
                    geometryRepr.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                    geometryRepr.Items.Add(body);
                }
                IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                geometry.Representations.Add(geometryRepr);
                beam.Representation = geometry;
            }

            #endregion Geometry

            #region Placement
            // The transform reaches the beam only through its placement; the mesh vertices were
            // written untransformed and are read in the beam's local frame.
            ifcLocalPlacement = (IfcObjectPlacement)CreatePlacement(args.Transform);
            beam.ObjectPlacement = ifcLocalPlacement;

            #endregion Placement

            #region Ifc Material and layering
            IfcBeamType beamType = model.Instances.New<IfcBeamType>();
            // The type name falls back to the enum member name when TypeName is null, empty or
            // whitespace. For example, a Girder beam with no TypeName gets a type named "Girder",
            // and GetBeamType gives it the predefined type JOIST. Each beam gets its own new
            // IfcBeamType, even when several beams share a type name.
            string ifcBeamTypeName = string.IsNullOrWhiteSpace(args.TypeName) ? args.Type.ToString() : args.TypeName;
            beamType.PredefinedType = GetBeamType(args.Type);
            beamType.ElementType = args.ElementTypeName;
            beamType.Name = ifcBeamTypeName;
            // AddDefiningType attaches the new type object to the beam through a type
            // relationship.
            beam.AddDefiningType(beamType);

            if (args.Material != null)
            {
                AddIFCMaterial(beam, args.Material);
                // Multi-ply beams get the ply count appended to their name. For example, a beam
                // labelled "B12" with Ply 3 becomes "B12 - 3 Ply". A Ply of 1 or less leaves the
                // name unchanged.
                if (args.Material.Ply > 1)
                {
                    string ifcLabelString = "{0} - {1} Ply";
                    beam.Name = String.Format(ifcLabelString, beam.Name, args.Material.Ply);
                }
            }

            // A capping plate material is added through a second, separate material association,
            // so a beam can carry two material associations.
            if (args.CappingPlateMaterial != null)
            {
                AddIFCMaterial(beam, args.CappingPlateMaterial);
            }
            #endregion

            #region Tags
            ExtractCreationTags(beam, args);
            #endregion
            #region PropertyExport
            // The property exporter is optional; when it is null, no extra properties are added.
            if (propertyExporter != null)
            {
                propertyExporter.AddIFCExportProperties(beam, args);
            }
            #endregion
            return beam;
        }

        /// <summary>
        /// Exports a wall and then its components. The wall is built in one transaction: name,
        /// load-bearing flag, primary-side point, GlobalId, type, geometry, placement, material
        /// layers, tags and properties. It is then added to the storey and committed. Only after
        /// that are the components processed, each opening or sub-assembly in a transaction of its
        /// own. If the wall's ID is already in Mapping nothing is done, and the components are
        /// skipped too.
        /// </summary>
        public override void CreateAndAdd_Wall(WallCollectionIFCExportArgs wallExportArgs, IIfcBuildingStorey ifcStorey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            // The check uses the wall's source ID, so exporting the same wall arguments a second
            // time does nothing.
            if (!Mapping.ContainsKey(wallExportArgs.ID))
            {
                IfcWallStandardCase ifcWall;
                using (ITransaction txn = model.BeginTransaction("Create Wall"))
                {
                    ifcWall = model.Instances.New<IfcWallStandardCase>();
                    // absTrans only positions the wall through its placement further down; the
                    // wall mesh is read in that local frame.
                    AGeometry.Transform3D absTrans = wallExportArgs.Transform;

                    // The primary side is given as a transform. Mapping the origin through it
                    // gives the point it describes, which is stored as three text properties in
                    // export units rather than as geometry.
                    AGeometry.Point3D wallPrimarySidePoint = wallExportArgs.PrimarySide.Transform(new AGeometry.Point3D());

                    ifcWall.Name = new IfcLabel((string)wallExportArgs.Name);
                    // LoadBearing goes into the standard Pset_WallCommon set, while the
                    // primary-side coordinates go into a custom set.
                    ifcWall.SetPropertySingleValue("Pset_WallCommon", "LoadBearing", new IfcBoolean(wallExportArgs.IsLoadBearing));
                    ifcWall.SetPropertySingleValue("LormeNix_PSet_WallPrimarySide", "X", new IfcText(unitsConverter.InternalToExportDistance(wallPrimarySidePoint.X).ToString()));
                    ifcWall.SetPropertySingleValue("LormeNix_PSet_WallPrimarySide", "Y", new IfcText(unitsConverter.InternalToExportDistance(wallPrimarySidePoint.Y).ToString()));
                    ifcWall.SetPropertySingleValue("LormeNix_PSet_WallPrimarySide", "Z", new IfcText(unitsConverter.InternalToExportDistance(wallPrimarySidePoint.Z).ToString()));

                    // Because of the Mapping check above, the wall's ID is normally new here and
                    // becomes its GlobalId, unless it is empty.
                    CreateGlobalId(wallExportArgs.ID, ifcWall);

                    // Ifc Wall Type
                    IfcWallType ifcWallType = model.Instances.New<IfcWallType>();
                    // GetWallTypeEnum maps the source wall type. For example, StraightWall becomes
                    // STANDARD and an unlisted value becomes NOTDEFINED; a blank TypeName falls
                    // back to the enum member name.
                    ifcWallType.PredefinedType = GetWallTypeEnum(wallExportArgs.Type);
                    string ifcWallTypeName = string.IsNullOrWhiteSpace(wallExportArgs.TypeName) ? wallExportArgs.Type.ToString() : wallExportArgs.TypeName;
                    ifcWallType.Name = ifcWallTypeName;
                    ifcWallType.ElementType = wallExportArgs.ElementTypeName;
                    ifcWall.AddDefiningType(ifcWallType);

                    // Geometry
                    if (wallExportArgs.Mesh != null)
                    {
                        // A wall without a mesh has no shape representation, but it is still
                        // exported with its placement, type and material layers.
                        IfcFacetedBrep body = (IfcFacetedBrep)CreateBrepFromMesh(wallExportArgs.Mesh, wallExportArgs.Color);
                        IfcShapeRepresentation bodyRepr = model.Instances.New<IfcShapeRepresentation>();
                        bodyRepr.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                        bodyRepr.RepresentationType = BREP;
                        bodyRepr.RepresentationIdentifier = BODY;
                        bodyRepr.Items.Add(body);
                        IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                        geometry.Representations.Add(bodyRepr);
                        ifcWall.Representation = geometry;
                    }


                    // Placement
                    ifcWall.ObjectPlacement = (IfcObjectPlacement)CreatePlacement(absTrans);

                    // Wall layers are laid along AXIS2, the wall's local Y axis, with NEGATIVE
                    // sense, so the layer stack runs toward negative Y from the reference-line
                    // offset. The same helper is used for floor containers with AXIS3/POSITIVE and
                    // roof planes with AXIS3/NEGATIVE.
                    if (wallExportArgs.MaterialLayerCollection != null)
                    {
                        CreateAndAdd_MaterialLayers(
                            matLayersArgs: wallExportArgs.MaterialLayerCollection,
                            layerAxis: IfcLayerSetDirectionEnum.AXIS2,
                            dirSense: IfcDirectionSenseEnum.NEGATIVE,
                            element: ifcWall
                      );
                    }

                    #region Tags
                    ExtractCreationTags(ifcWall, wallExportArgs);
                    #endregion
                    #region PropertyExport
                    if (propertyExporter != null)
                    {
                        propertyExporter.AddIFCExportProperties(ifcWall, wallExportArgs);
                    }

                    #endregion

                    ((IfcBuildingStorey)ifcStorey).AddElement(ifcWall);
                    CheckAndCommit(txn);
                }

                // Components come from enumerating the wall arguments themselves. Openings become
                // doors or windows that cut the wall, and every other component becomes an element
                // assembly nested under the wall. ifcWall is used here, after its transaction was
                // committed, as the parent for these new objects.
                foreach (WallComponentIFCExportArgs wallComponentArg in wallExportArgs)
                {
                    // Visibility is checked for the component as a whole here, and each of its
                    // parts is checked again inside the helpers.
                    if (visibilityChecker.IsVisible(wallComponentArg.Mask, wallComponentArg.ID))
                    {
                        if (wallComponentArg is OpeningIFCExportArgs)
                        {
                            CreateWallOpening((OpeningIFCExportArgs)wallComponentArg, ifcWall, ifcStorey, visibilityChecker, propertyExporter);
                        }
                        else
                        {
                            CreateBaseWallSubAssembly(wallComponentArg, ifcWall, visibilityChecker, propertyExporter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates an element assembly for a wall component, in its own transaction, and decomposes
        /// the parent element by it. Components without building elements, or whose ID is already
        /// in Mapping, produce nothing. The parts are collected in a new IfcRelAggregates whose
        /// relating object is the assembly. Only wall members and plates are created here; any
        /// other part type in BuildingElements is passed over.
        /// </summary>
        private void CreateBaseWallSubAssembly(WallComponentIFCExportArgs wallComponentExportArgs, IIfcElement ifcParent, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            // An ID already exported is skipped, so a component reached twice is created only
            // once.
            if (!Mapping.ContainsKey(wallComponentExportArgs.ID))
            {
                if (wallComponentExportArgs.HasBuildingElements)
                {
                    using (ITransaction txn = model.BeginTransaction("Create Wall Sub Component"))
                    {
                        // This aggregation ties the parts to the assembly. CreateWallMember and
                        // CreatePlate fill its RelatedObjects as each part is made.
                        IfcRelAggregates ifcGrouping = model.Instances.New<IfcRelAggregates>();
                        IfcElementAssembly ifcAssembly = model.Instances.New<IfcElementAssembly>();

                        // CreateGlobalId also registers the component ID in Mapping, so the check
                        // above skips it next time, unless the ID is empty.
                        CreateGlobalId(wallComponentExportArgs.ID, ifcAssembly);
                        ifcAssembly.Name = new IfcLabel((string)wallComponentExportArgs.Name);

                        ifcGrouping.RelatingObject = ifcAssembly;

                        ((IfcElement)ifcParent).AddDecomposingObjectToFirstAggregation(model, ifcAssembly);

                        foreach (BuildingElementExportArgs part in wallComponentExportArgs.BuildingElements)
                        {
                            if (visibilityChecker.IsVisible(part.Mask, part.ID))
                            {
                                if (part is WallMemberIFCExportArgs)
                                {
                                    CreateWallMember(part as WallMemberIFCExportArgs, ifcGrouping, propertyExporter);
                                }
                                else if (part is PlateIFCExportArgs)
                                {
                                    CreatePlate(part as PlateIFCExportArgs, ifcGrouping, propertyExporter);
                                }
                            }
                        }
                        // Tags and extra properties are applied to the assembly after its parts
                        // exist, inside the same transaction, so the component and its parts are
                        // committed together.
                        ExtractCreationTags(ifcAssembly, wallComponentExportArgs);
                        #region PropertyExport
                        if (propertyExporter != null)
                        {
                            propertyExporter.AddIFCExportProperties(ifcAssembly, wallComponentExportArgs);
                        }

                        #endregion

                        CheckAndCommit(txn);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an assembly the same way as CreateBaseWallSubAssembly, but opens no transaction,
        /// so the caller must already hold one. The new assembly is appended to an existing
        /// aggregation rather than attached to an element. This variant also accepts panel
        /// obstructions as parts and creates them through CreateWallObstructions.
        /// </summary>
        private void CreateSubAssembly(WallComponentIFCExportArgs wallComponentExportArgs, IIfcRelAggregates ifcParent, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            if (!Mapping.ContainsKey(wallComponentExportArgs.ID))
            {
                // A component with no building elements produces no assembly.
                if (wallComponentExportArgs.HasBuildingElements)
                {
                    IfcRelAggregates ifcGrouping = model.Instances.New<IfcRelAggregates>();
                    IfcElementAssembly ifcAssembly = model.Instances.New<IfcElementAssembly>();

                    CreateGlobalId(wallComponentExportArgs.ID, ifcAssembly);
                    ifcAssembly.Name = new IfcLabel((string)wallComponentExportArgs.Name);

                    ifcGrouping.RelatingObject = ifcAssembly;

                    // Appending to the parent's RelatedObjects makes the new assembly a child of
                    // whatever object that aggregation relates.
                    ifcParent.RelatedObjects.Add(ifcAssembly);

                    foreach (BuildingElementExportArgs part in wallComponentExportArgs.BuildingElements)
                    {
                        if (visibilityChecker.IsVisible(part.Mask, part.ID))
                        {
                            if (part is WallMemberIFCExportArgs)
                            {
                                CreateWallMember(part as WallMemberIFCExportArgs, ifcGrouping, propertyExporter);
                            }
                            else if (part is PlateIFCExportArgs)
                            {
                                CreatePlate(part as PlateIFCExportArgs, ifcGrouping, propertyExporter);
                            }
                            else if (part is PanelObstructionIFCExportArgs)
                            {
                                CreateWallObstructions(part as PanelObstructionIFCExportArgs, ifcGrouping, propertyExporter);
                            }
                        }
                    }
                    ExtractCreationTags(ifcAssembly, wallComponentExportArgs);

                    #region PropertyExport
                    if (propertyExporter != null)
                    {
                        propertyExporter.AddIFCExportProperties(ifcAssembly, wallComponentExportArgs);
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Creates one member of a wall component and adds it to componentGroup. A MemberType of
        /// exactly "Sheet Member" becomes an IfcBuildingElementPart with a USERDEFINED part type;
        /// any other value becomes an IfcMember typed through GetMemberTypeEnum. Both branches run
        /// in the same order: name and object type, GlobalId, geometry, type object, placement,
        /// grouping, material, tags and properties. IDs already in Mapping are skipped.
        /// </summary>
        private void CreateWallMember(WallMemberIFCExportArgs memberArg, IIfcRelAggregates componentGroup, IIFCPropertyExportFactory propertyExporter)
        {
            if (!Mapping.ContainsKey(memberArg.ID))
            {
                // string.Equals here is ordinal and case-sensitive, so "sheet member" takes the
                // IfcMember branch; a null MemberType throws at this call.
                if (memberArg.MemberType.Equals("Sheet Member"))
                {
                    IfcBuildingElementPart ifcPlate = model.Instances.New<IfcBuildingElementPart>();
                    ifcPlate.Name = new IfcLabel((string)memberArg.Name);
                    // ObjectType keeps the raw member type string, so the exact source category is
                    // kept next to the generic type object.
                    ifcPlate.ObjectType = memberArg.MemberType;

                    CreateGlobalId(memberArg.ID, ifcPlate);

                    IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(memberArg.Mesh, memberArg.Color);
                    if (geometryRepr == null)
                    {
                        model.Delete(ifcPlate);
                        return;
                    }

                    IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                    geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                    geometryShape.RepresentationType = BREP;
                    geometryShape.RepresentationIdentifier = BODY;
                    geometryShape.Items.Add(geometryRepr);

                    IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                    geometry.Representations.Add(geometryShape);

                    ifcPlate.Representation = geometry;

                    if (ifcPlate.Representation == null)
                    {
                        model.Delete(ifcPlate);
                        return;
                    }

                    // Ifc Plate Type
                    IfcBuildingElementPartType ifcPlateType = model.Instances.New<IfcBuildingElementPartType>();
                    ifcPlateType.PredefinedType = IfcBuildingElementPartTypeEnum.USERDEFINED;
                    // For sheet members the type name falls back to the MemberType string, which
                    // in this branch is always "Sheet Member", not to an enum name.
                    string ifcPlateTypeName = string.IsNullOrWhiteSpace(memberArg.TypeName) ? memberArg.MemberType : memberArg.TypeName;
                    ifcPlateType.Name = ifcPlateTypeName;
                    ifcPlateType.ElementType = memberArg.ElementTypeName;
                    ifcPlate.AddDefiningType(ifcPlateType);

                    //Placement
                    var ifcPlacement = (IfcObjectPlacement)CreatePlacement(memberArg.Transform);

                    ifcPlate.ObjectPlacement = ifcPlacement;

                    // Adding the part to componentGroup links it to the assembly, window or door
                    // that the caller set as the relationship's relating object.
                    componentGroup.RelatedObjects.Add(ifcPlate);

                    if (memberArg.Material != null)
                    {
                        AddIFCMaterial(ifcPlate, memberArg.Material);
                    }

                    #region Tags
                    ExtractCreationTags(ifcPlate, memberArg);
                    #endregion
                    #region PropertyExport
                    if (propertyExporter != null)
                    {
                        propertyExporter.AddIFCExportProperties(ifcPlate, memberArg);
                    }

                    #endregion
                }
                else
                {
                    IfcMember ifcMember = model.Instances.New<IfcMember>();
                    ifcMember.Name = new IfcLabel((string)memberArg.Name);
                    ifcMember.ObjectType = memberArg.MemberType;

                    CreateGlobalId(memberArg.ID, ifcMember);

                    IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(memberArg.Mesh, memberArg.Color);
                    if (geometryRepr == null)
                    {
                        model.Delete(ifcMember);
                        return;
                    }

                    IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                    geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                    geometryShape.RepresentationType = BREP;
                    geometryShape.RepresentationIdentifier = BODY;
                    geometryShape.Items.Add(geometryRepr);

                    IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                    geometry.Representations.Add(geometryShape);

                    ifcMember.Representation = geometry;

                    if (ifcMember.Representation == null)
                    {
                        model.Delete(ifcMember);
                        return;
                    }

                    // Ifc Member Type
                    IfcMemberType ifcMemberType = model.Instances.New<IfcMemberType>();
                    // GetMemberTypeEnum maps the member category: a Stud becomes MEMBER and a
                    // GableStud becomes STUD. A blank TypeName falls back to the enum name, such
                    // as "Stud".
                    ifcMemberType.PredefinedType = GetMemberTypeEnum(memberArg.Type);
                    string ifcMemberTypeName = string.IsNullOrWhiteSpace(memberArg.TypeName) ? memberArg.Type.ToString() : memberArg.TypeName;
                    ifcMemberType.Name = ifcMemberTypeName;
                    ifcMemberType.ElementType = memberArg.ElementTypeName;
                    ifcMember.AddDefiningType(ifcMemberType);

                    //Placement
                    var ifcPlacement = (IfcObjectPlacement)CreatePlacement(memberArg.Transform);

                    ifcMember.ObjectPlacement = ifcPlacement;

                    // Blocking members carry four extra values in a custom property set: three as
                    // text and one, Is Flat, as a boolean. The pattern match tests the runtime
                    // type and binds the typed variable in one step.
                    if (memberArg is WallBlockingMemberIFCExportArgs blockingMemberExportArg)
                    {
                        ifcMember.SetPropertySingleValue("LormeNix_PSet_WallBlocking", "Full Display Material Name", new IfcText(blockingMemberExportArg.FullMaterialDisplayName));
                        ifcMember.SetPropertySingleValue("LormeNix_PSet_WallBlocking", "Consider List", new IfcText(blockingMemberExportArg.ConsiderList));
                        ifcMember.SetPropertySingleValue("LormeNix_PSet_WallBlocking", "Is Flat", new IfcBoolean(blockingMemberExportArg.IsFlat));
                        ifcMember.SetPropertySingleValue("LormeNix_PSet_WallBlocking", "Board Material", new IfcText(blockingMemberExportArg.BoardMaterial));
                    }

                    componentGroup.RelatedObjects.Add(ifcMember);

                    if (memberArg.Material != null)
                    {
                        AddIFCMaterial(ifcMember, memberArg.Material);
                    }

                    #region Tags
                    ExtractCreationTags(ifcMember, memberArg);
                    #endregion
                    #region PropertyExport
                    if (propertyExporter != null)
                    {
                        propertyExporter.AddIFCExportProperties(ifcMember, memberArg);
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Creates a plate and adds it to componentGroup. Metal tie plates also get their
        /// attachment data and a link to the element they connect to. Plates whose ID is already in
        /// Mapping are skipped. GetPlateTypeEnum sets the plate type, so Shearwall becomes SHEET,
        /// and a blank type name falls back to the enum name.
        /// </summary>
        private void CreatePlate(PlateIFCExportArgs plateArg, IIfcRelAggregates componentGroup, IIFCPropertyExportFactory propertyExporter)
        {
            if (!Mapping.ContainsKey(plateArg.ID))
            {
                IfcPlate ifcPlate = model.Instances.New<IfcPlate>();
                ifcPlate.Name = new IfcLabel((string)plateArg.Name);

                CreateGlobalId(plateArg.ID, ifcPlate);

                IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                    plateArg.Mesh,
                    plateArg.Color
                );
                if (geometryRepr == null)
                {
                    model.Delete(ifcPlate);
                    return;
                }

                IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                geometryShape.RepresentationType = BREP;
                geometryShape.RepresentationIdentifier = BODY;
                geometryShape.Items.Add(geometryRepr);

                IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                geometry.Representations.Add(geometryShape);

                ifcPlate.Representation = geometry;

                if (ifcPlate.Representation == null)
                {
                    model.Delete(ifcPlate);
                    return;
                }

                // Ifc Plate Type
                IfcPlateType ifcPlateType = model.Instances.New<IfcPlateType>();
                ifcPlateType.PredefinedType = GetPlateTypeEnum(plateArg.Type);
                string ifcPlateTypeName = string.IsNullOrWhiteSpace(plateArg.TypeName) ? plateArg.Type.ToString() : plateArg.TypeName;
                ifcPlateType.Name = ifcPlateTypeName;
                ifcPlateType.ElementType = plateArg.ElementTypeName;
                ifcPlate.AddDefiningType(ifcPlateType);

                //Placement
                var ifcPlacement = (IfcObjectPlacement)CreatePlacement(plateArg.Transform);

                ifcPlate.ObjectPlacement = ifcPlacement;

                componentGroup.RelatedObjects.Add(ifcPlate);

                // Tie-plate attributes are stored as text; Orientation is written through
                // ToString, so its stored text is whatever that value's ToString returns.
                if (plateArg is MetalTiePlateIFCExportArgs eqTieArg)
                {
                    ifcPlate.SetPropertySingleValue("LormeNix_PSet_MetalTiePlate", "Plate Face Application", new IfcText(eqTieArg.PlateFaceApplication));
                    ifcPlate.SetPropertySingleValue("LormeNix_PSet_MetalTiePlate", "Attached Plate", new IfcText(eqTieArg.AttachedPlate));
                    ifcPlate.SetPropertySingleValue("LormeNix_PSet_MetalTiePlate", "Orientation", new IfcText(eqTieArg.Orientation.ToString()));
                    ifcPlate.SetPropertySingleValue("LormeNix_PSet_MetalTiePlate", "Attachment", new IfcText(eqTieArg.Attachment));

                    // A connection is made only when ConnectsTo is set and GetElement returns an
                    // element for it; otherwise the plate is exported with no connection. In the
                    // IfcRelConnectsElements the tie plate is the relating element and the found
                    // element is the related one.
                    if (eqTieArg.ConnectsTo != Guid.Empty)
                    {
                        IfcElement element = (IfcElement)GetElement(eqTieArg.ConnectsTo);
                        if (element != null)
                        {
                            IfcRelConnectsElements connection = model.Instances.New<IfcRelConnectsElements>();
                            connection.RelatedElement = element;
                            connection.RelatingElement = ifcPlate;
                        }
                    }
                }

                // Material is added after the tie-plate data; AddIFCMaterial repeats the null and
                // blank-name checks itself.
                if (plateArg.Material != null)
                {
                    AddIFCMaterial(ifcPlate, plateArg.Material);
                }

                #region Tags

                ExtractCreationTags(ifcPlate, plateArg);

                #endregion
                #region PropertyExport

                if (propertyExporter != null)
                {
                    propertyExporter.AddIFCExportProperties(ifcPlate, plateArg);
                }

                #endregion
            }
        }

        /// <summary>
        /// Exports a panel obstruction as an IfcFlowSegment with geometry, placement, material,
        /// tags and properties, and adds it to componentGroup. No type object is created for it.
        /// IDs already in Mapping are skipped.
        /// </summary>
        private void CreateWallObstructions(PanelObstructionIFCExportArgs panelObstructionElementArgs, IIfcRelAggregates componentGroup, IIFCPropertyExportFactory propertyExporter)
        {
            if (!Mapping.ContainsKey(panelObstructionElementArgs.ID))
            {
                IfcFlowSegment ifcObstruction = model.Instances.New<IfcFlowSegment>();
                ifcObstruction.Name = new IfcLabel((string)panelObstructionElementArgs.Name);

                CreateGlobalId(panelObstructionElementArgs.ID, ifcObstruction);

                IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                    panelObstructionElementArgs.Mesh,
                    panelObstructionElementArgs.Color
                );

                if (geometryRepr == null)
                {
                    model.Delete(ifcObstruction);
                    return;
                }

                IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                geometryShape.RepresentationType = BREP;
                geometryShape.RepresentationIdentifier = BODY;
                geometryShape.Items.Add(geometryRepr);

                IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                geometry.Representations.Add(geometryShape);

                ifcObstruction.Representation = geometry;

                if (ifcObstruction.Representation == null)
                {
                    model.Delete(ifcObstruction);
                    return;
                }

                var ifcPlacement = (IfcObjectPlacement)CreatePlacement(panelObstructionElementArgs.Transform);

                ifcObstruction.ObjectPlacement = ifcPlacement;

                componentGroup.RelatedObjects.Add(ifcObstruction);

                if (panelObstructionElementArgs.Material != null)
                {
                    AddIFCMaterial(ifcObstruction, panelObstructionElementArgs.Material);
                }
                #region Tags

                ExtractCreationTags(ifcObstruction, panelObstructionElementArgs);

                #endregion
                #region PropertyExport

                if (propertyExporter != null)
                {
                    propertyExporter.AddIFCExportProperties(ifcObstruction, panelObstructionElementArgs);
                }

                #endregion
            }
        }

        /// <summary>
        /// Exports an opening as a window or a door in its own transaction, cuts it into the wall,
        /// and then exports any wall components attached to the opening. OpeningType WINDOW gives
        /// an IfcWindow with a WINDOW type, and any other value gives an IfcDoor with a DOOR type.
        /// A blank TypeName falls back to the predefined type's name, "WINDOW" or "DOOR". IDs
        /// already in Mapping are skipped, and their components are skipped with them.
        /// </summary>
        private void CreateWallOpening(OpeningIFCExportArgs openingArgs, IIfcWall ifcWall, IIfcBuildingStorey ifcStorey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            if (!Mapping.ContainsKey(openingArgs.ID))
            {
                IfcBuildingElement ifcWindow;
                using (ITransaction txn = model.BeginTransaction("Create Window"))
                {
                    if (openingArgs.OpeningType == IfcOpeningType.WINDOW)
                    {
                        var window = model.Instances.New<IfcWindow>();
                        // Overall height and width are the only dimensions converted to export
                        // units here; the actual shape comes from the mesh.
                        window.OverallHeight = unitsConverter.InternalToExportDistance(openingArgs.OverallHeight);
                        window.OverallWidth = unitsConverter.InternalToExportDistance(openingArgs.OverallWidth);
                        ifcWindow = window;

                        IfcWindowType ifcWindowType = model.Instances.New<IfcWindowType>();
                        ifcWindowType.PredefinedType = IfcWindowTypeEnum.WINDOW;
                        string ifcWindowTypeName = string.IsNullOrWhiteSpace(openingArgs.TypeName) ? ifcWindowType.PredefinedType.ToString() : openingArgs.TypeName;
                        ifcWindowType.Name = ifcWindowTypeName;
                        ifcWindowType.ElementType = openingArgs.ElementTypeName;
                        window.AddDefiningType(ifcWindowType);
                    }
                    else
                    {
                        var door = model.Instances.New<IfcDoor>();
                        door.OverallHeight = unitsConverter.InternalToExportDistance(openingArgs.OverallHeight);
                        door.OverallWidth = unitsConverter.InternalToExportDistance(openingArgs.OverallWidth);
                        ifcWindow = door;

                        IfcDoorType ifcDoorType = model.Instances.New<IfcDoorType>();
                        ifcDoorType.PredefinedType = IfcDoorTypeEnum.DOOR;
                        string ifcDoorTypeName = string.IsNullOrWhiteSpace(openingArgs.TypeName) ? ifcDoorType.PredefinedType.ToString() : openingArgs.TypeName;
                        ifcDoorType.Name = ifcDoorTypeName;
                        ifcDoorType.ElementType = openingArgs.ElementTypeName;
                        door.AddDefiningType(ifcDoorType);
                    }

                    // Name and GlobalId are set after the branch on the shared base type, so doors
                    // and windows both get them.
                    ifcWindow.Name = new IfcLabel((string)openingArgs.Name);

                    CreateGlobalId(openingArgs.ID, ifcWindow);

                    // The opening is placed relative to the wall, so the wall must already have
                    // its ObjectPlacement; CreateAndAdd_Wall sets it before calling this method.
                    IfcObjectPlacement parentObjectPlacement = (IfcObjectPlacement)ifcWall.ObjectPlacement;

                    IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                        openingArgs.Mesh,
                        openingArgs.Color);

                    IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                    geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                    geometryShape.RepresentationType = BREP;
                    geometryShape.RepresentationIdentifier = BODY;
                    geometryShape.Items.Add(geometryRepr);

                    IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                    geometry.Representations.Add(geometryShape);

                    // The window or door mesh is read in the opening's own placement frame, which
                    // the next lines tie to the wall.
                    ifcWindow.Representation = geometry;

                    // A placement is built from a default Transform3D and then made relative to
                    // the wall's placement, so the window or door is positioned within the wall's
                    // frame rather than absolutely.
                    IfcLocalPlacement IfcChildOpeningLocalPlacement = (IfcLocalPlacement)CreatePlacement(new AGeometry.Transform3D());
                    IfcChildOpeningLocalPlacement.PlacementRelTo = parentObjectPlacement;

                    ifcWindow.ObjectPlacement = IfcChildOpeningLocalPlacement;
                    #region Tags

                    ExtractCreationTags(ifcWindow, openingArgs);

                    #endregion
                    #region PropertyExport

                    if (propertyExporter != null)
                    {
                        propertyExporter.AddIFCExportProperties(ifcWindow, openingArgs);
                    }

                    #endregion

                    ((IfcBuildingStorey)ifcStorey).AddElement(ifcWindow);

                    // Assign window to Opening Element
                    var ifcOpeningElem = model.Instances.New<IfcOpeningElement>();
                    // Besides being added to the storey above, the window or door gets an
                    // IfcOpeningElement that carries only a name copied from it; the opening
                    // element has no geometry or placement of its own.
                    ifcOpeningElem.Name = ifcWindow.Name;

                    // IfcRelFillsElement says the window or door fills the opening, and
                    // IfcRelVoidsElement says the opening cuts the wall. Together they form the
                    // wall–opening–filling chain.
                    IfcRelFillsElement fillsVoidRel = model.Instances.New<IfcRelFillsElement>();
                    fillsVoidRel.RelatingOpeningElement = ifcOpeningElem;
                    fillsVoidRel.RelatedBuildingElement = (IfcElement)ifcWindow;

                    var relVoidsElement = model.Instances.New<IfcRelVoidsElement>();
                    relVoidsElement.RelatedOpeningElement = ifcOpeningElem;
                    relVoidsElement.RelatingBuildingElement = (IfcElement)ifcWall;

                    // Parts of the opening, such as framing members and plates, are aggregated
                    // directly under the window or door, not under a separate assembly.
                    if (openingArgs.HasBuildingElements)
                    {
                        // Assign parts to the IfcWindow
                        var ifcGrouping = model.Instances.New<IfcRelAggregates>();
                        ifcGrouping.RelatingObject = ifcWindow;

                        foreach (BuildingElementExportArgs part in openingArgs.BuildingElements)
                        {
                            if (visibilityChecker.IsVisible(part.Mask, part.ID))
                            {
                                if (part is WallMemberIFCExportArgs)
                                {
                                    CreateWallMember(part as WallMemberIFCExportArgs, ifcGrouping, propertyExporter);
                                }
                                else if (part is PlateIFCExportArgs)
                                {
                                    CreatePlate(part as PlateIFCExportArgs, ifcGrouping, propertyExporter);
                                }
                            }
                        }
                    }

                    // The window or door, its opening element, both relationships and all its
                    // parts are committed together.
                    CheckAndCommit(txn);
                }

                // After that commit, each visible wall component listed on the opening becomes an
                // assembly nested under the window or door, in its own transaction. Entries in
                // WallComponents that are not WallComponentIFCExportArgs are passed over.
                foreach (IFCExportArgs optionalWallArgs in openingArgs.WallComponents)
                {
                    if (visibilityChecker.IsVisible(optionalWallArgs.Mask, optionalWallArgs.ID))
                    {
                        if (optionalWallArgs is WallComponentIFCExportArgs)
                        {
                            CreateBaseWallSubAssembly((WallComponentIFCExportArgs)optionalWallArgs, ifcWindow, visibilityChecker, propertyExporter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an element assembly for a complex system such as a truss and creates its members.
        /// It opens no transaction and attaches the assembly to nothing; callers do both. It
        /// returns null when the system's ID is already in Mapping, and callers then skip the
        /// commit. The assembly and its type both take their predefined type from
        /// GetElementAssemblyTypeEnum; for example, GableTruss becomes BEAM_GRID.
        /// </summary>
        private IIfcElementAssembly CreateComplexSystemContainer(ComplexIfcExportArgs complexArgs, bool includeMaterials, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            IfcElementAssembly ifcElementAssembly = null;

            // A null result therefore means "already exported", not a failure.
            if (!Mapping.ContainsKey(complexArgs.ID))
            {
                ifcElementAssembly = model.Instances.New<IfcElementAssembly>();
                ifcElementAssembly.Name = new IfcLabel((string)complexArgs.Name);
                CreateGlobalId(complexArgs.ID, ifcElementAssembly);
                ifcElementAssembly.PredefinedType = GetElementAssemblyTypeEnum(complexArgs.Type);

                // Ifc Element Type
                IfcElementAssemblyType ifcElementAssemblyType = model.Instances.New<IfcElementAssemblyType>();
                ifcElementAssemblyType.PredefinedType = GetElementAssemblyTypeEnum(complexArgs.Type);
                string ifcElementAssemblyTypeName = string.IsNullOrWhiteSpace(complexArgs.TypeName) ? complexArgs.Type.ToString() : complexArgs.TypeName;
                ifcElementAssemblyType.Name = ifcElementAssemblyTypeName;
                ifcElementAssemblyType.ElementType = complexArgs.ElementTypeName;
                ifcElementAssembly.AddDefiningType(ifcElementAssemblyType);

                ExtractCreationTags(ifcElementAssembly, complexArgs);

                // Members are tied to the assembly through this aggregation, which carries the
                // assembly's name.
                IfcRelAggregates ifcGrouping = model.Instances.New<IfcRelAggregates>();
                ifcGrouping.RelatingObject = ifcElementAssembly;

                ifcGrouping.Name = ifcElementAssembly.Name;

                // A system without a transform gets no ObjectPlacement, while each of its members
                // still gets an absolute placement of its own.
                if (complexArgs.Transform != null)
                {
                    var ifcPlacement = (IfcObjectPlacement)CreatePlacement(complexArgs.Transform);
                    ifcElementAssembly.ObjectPlacement = ifcPlacement;
                }

                // The origin of the primary-side transform gives a left-end point, stored as three
                // text values rather than geometry.
                AGeometry.Transform3D ps = complexArgs.PrimarySide;
                if (ps != null)
                {
                    AGeometry.Point3D psPoint = ps.Transform(new AGeometry.Point3D());
                    // These LeftEnd coordinates are written in export units.
                    ifcElementAssembly.SetPropertySingleValue("LormeNix_PSet_LeftEnd", "X", new IfcText(unitsConverter.InternalToExportDistance(psPoint.X).ToString()));
                    ifcElementAssembly.SetPropertySingleValue("LormeNix_PSet_LeftEnd", "Y", new IfcText(unitsConverter.InternalToExportDistance(psPoint.Y).ToString()));
                    ifcElementAssembly.SetPropertySingleValue("LormeNix_PSet_LeftEnd", "Z", new IfcText(unitsConverter.InternalToExportDistance(psPoint.Z).ToString()));
                }

                // Extra properties are added before the members exist, so the exporter sees the
                // assembly without its parts.
                if (propertyExporter != null)
                {
                    propertyExporter.AddIFCExportProperties(ifcElementAssembly, complexArgs);
                }

                // Iterate over each truss member and create its geometry
                foreach (ComponentIfcExportArgs componentArgs in complexArgs.Members)
                {
                    // Each visible member becomes an IfcMember with geometry and a placement. No
                    // type object or creation tags are set on members here.
                    if (visibilityChecker.IsVisible(componentArgs.Mask, componentArgs.ID))
                    {
                        // If building one member fails, the exception is caught and a warning
                        // naming the member is recorded on the system's arguments. The loop then
                        // continues, so one bad member does not stop the rest of the system.
                        try
                        {
                            // A member ID that repeats within a system, or was exported before,
                            // gets a random GlobalId instead of its source ID.
                            IfcMember ifcMember = model.Instances.New<IfcMember>();
                            ifcMember.Name = new IfcLabel((string)componentArgs.Name);
                            CreateGlobalId(componentArgs.ID, ifcMember);
                            IfcProductDefinitionShape geometry = null;

                            IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                                componentArgs.Mesh,
                                componentArgs.Color
                            );
                            IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                            geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                            geometryShape.RepresentationType = BREP;
                            geometryShape.RepresentationIdentifier = BODY;
                            geometryShape.Items.Add(geometryRepr);

                            AGeometry.Transform3D componentTransform = componentArgs.Transform;
                            // A member without its own transform falls back to a default
                            // Transform3D.
                            if (componentTransform == null)
                            {
                                componentTransform = new AGeometry.Transform3D();
                            }

                            geometry = model.Instances.New<IfcProductDefinitionShape>();
                            geometry.Representations.Add(geometryShape);
                            ifcMember.Representation = geometry;

                            var ifcPlacement = (IfcObjectPlacement)CreatePlacement(componentTransform);
                            ifcMember.ObjectPlacement = ifcPlacement;

                            // Grouping happens only after geometry and placement succeed, so a
                            // member whose creation threw before this point is not added to the
                            // assembly.
                            ifcGrouping.RelatedObjects.Add(ifcMember);

                            // Member materials are written only when includeMaterials is set;
                            // AddIFCMaterial ignores a null material or a blank name.
                            if (includeMaterials)
                            {
                                AddIFCMaterial(ifcMember, componentArgs.Material);
                            }
                        }
                        catch
                        {
                            // The error record carries only the member name, in its fourth
                            // position, with the other text fields blank, at WARNING level.
                            complexArgs.AddError("", "", "", componentArgs.Name, IFCExceptionTypeEnum.WARNING);
                        }
                    }
                }
            }

            return ifcElementAssembly;
        }

        /// <summary>
        /// Adds a visible complex system to an existing aggregation, such as a floor panel's
        /// grouping, in a "Create Truss" transaction. When the container helper returns null
        /// because the ID was already exported, nothing is committed and the using block disposes
        /// the transaction.
        /// </summary>
        private void CreateComplexSystem(
            ComplexIfcExportArgs complexArgs,
            IIfcRelAggregates grouping,
            bool includeMaterials,
            IIFCVisibilityChecker visibilityChecker,
            IIFCPropertyExportFactory propertyExporter)
        {
            if (visibilityChecker.IsVisible(complexArgs.Mask, complexArgs.ID))
            {
                using (ITransaction txn = model.BeginTransaction("Create Truss"))
                {
                    IfcElementAssembly ifcElementAssembly = (IfcElementAssembly)CreateComplexSystemContainer(complexArgs, includeMaterials, visibilityChecker, propertyExporter);
                    if (ifcElementAssembly != null)
                    {
                        // Joining the aggregation makes the assembly a child of that
                        // relationship's relating object, for example the floor panel slab.
                        grouping.RelatedObjects.Add(ifcElementAssembly);
                        CheckAndCommit(txn);
                    }
                }
            }
        }

        /// <summary>
        /// Works like CreateComplexSystem, but adds the assembly directly to the storey and records
        /// the ply count in a truss property set. Systems that are not visible and IDs already
        /// exported produce nothing.
        /// </summary>
        public override void CreateAndAdd_ComplexSystem(ComplexIfcExportArgs complexArgs, IIfcBuildingStorey story, bool includeMaterials, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            if (visibilityChecker.IsVisible(complexArgs.Mask, complexArgs.ID))
            {
                using (ITransaction txn = model.BeginTransaction("Create Truss"))
                {
                    IfcElementAssembly ifcElementAssembly = (IfcElementAssembly)CreateComplexSystemContainer(complexArgs, includeMaterials, visibilityChecker, propertyExporter);
                    if (ifcElementAssembly != null)
                    {
                        // Ply is written as text through ToString, and only on newly created
                        // assemblies, since the helper returns null otherwise.
                        ifcElementAssembly.SetPropertySingleValue("LormeNix_Pset_TrussCommon", "Ply", new IfcText(complexArgs.Ply.ToString()));
                        ((IfcBuildingStorey)story).AddElement(ifcElementAssembly);
                        CheckAndCommit(txn);
                    }
                }
            }
        }

        /// <summary>
        /// Exports each visible post of a collection in its own transaction. The collection is
        /// passed along because the type, type name, element type name, material and extra
        /// properties all come from it, so every post in a collection shares them.
        /// </summary>
        public override void CreateAndAdd_Post(PostCollectionIfcExportArgs args, IIfcBuildingStorey storey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            foreach (PostIfcExportArgs bm in args.Members)
            {
                if (visibilityChecker.IsVisible(bm.Mask, bm.ID))
                {
                    CreateAndAdd_Post(bm, storey, visibilityChecker, propertyExporter, args);
                }
            }
        }

        /// <summary>
        /// Checks visibility and Mapping, then builds the column and adds it to the storey in one
        /// transaction.
        /// </summary>
        public void CreateAndAdd_Post(PostIfcExportArgs args, IIfcBuildingStorey storey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter, PostCollectionIfcExportArgs collectionArgs)
        {
            if (visibilityChecker.IsVisible(args.Mask, args.ID))
            {
                if (!Mapping.ContainsKey(args.ID))
                {
                    using (ITransaction txn = model.BeginTransaction("Create Post"))
                    {
                        IfcColumn post = Create_Post(args, propertyExporter, collectionArgs);
                        ((IfcBuildingStorey)storey).AddElement(post);
                        CheckAndCommit(txn);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an IfcColumn for one post. Name, GlobalId, mesh, placement and tags come from the
        /// post; the column type, material and extra properties come from the collection. For
        /// example, a Pole collection gives every post a PILASTER column type. Any exception is
        /// caught and becomes a warning on the post's arguments. The column is still returned and
        /// added to the storey, even if not all of it was built.
        /// </summary>
        private IfcColumn Create_Post(PostIfcExportArgs args, IIFCPropertyExportFactory propertyExporter, PostCollectionIfcExportArgs collectionArgs)
        {
            IfcColumn ifcColumn = model.Instances.New<IfcColumn>();
            try
            {
                ifcColumn.Name = new IfcLabel((string)args.Name);
                CreateGlobalId(args.ID, ifcColumn);
                // Ifc Column Type
                IfcColumnType ifcColumnType = model.Instances.New<IfcColumnType>();
                // The collection's Type is read here, not the post's own type.
                ifcColumnType.PredefinedType = GetColumnTypeEnum(collectionArgs.Type);
                string ifcColumnTypeName = string.IsNullOrWhiteSpace(collectionArgs.TypeName) ? collectionArgs.Type.ToString() : collectionArgs.TypeName;
                ifcColumnType.Name = ifcColumnTypeName;
                ifcColumnType.ElementType = collectionArgs.ElementTypeName;
                ifcColumn.AddDefiningType(ifcColumnType);

                // Geometry
                IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                    args.Mesh,
                    args.Color
                );
                IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                geometryShape.RepresentationType = BREP;
                geometryShape.RepresentationIdentifier = BODY;
                geometryShape.Items.Add(geometryRepr);

                IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                geometry.Representations.Add(geometryShape);
                ifcColumn.Representation = geometry;

                var ifcPlacement = (IfcObjectPlacement)CreatePlacement(args.Transform);
                ifcColumn.ObjectPlacement = ifcPlacement;

                ExtractCreationTags(ifcColumn, args);

                if (collectionArgs.Material != null)
                {
                    AddIFCMaterial(ifcColumn, collectionArgs.Material);
                }
                if (propertyExporter != null)
                {
                    propertyExporter.AddIFCExportProperties(ifcColumn, collectionArgs);
                }

            }
            catch
            {
                // If the exception happened before Name was set, the warning is recorded with a
                // null name.
                args.AddError(ifcColumn.Name.HasValue ? (string)ifcColumn.Name.Value : null, "", "", "", IFCExceptionTypeEnum.WARNING);
            }

            return ifcColumn;
        }

        /// <summary>
        /// Exports a connector as an IfcFastener with geometry, placement, fastener type, material
        /// and properties, then adds it to the storey, all in one transaction. IDs already in
        /// Mapping are skipped. The fastener type comes from GetFastenerTypeEnum; for example,
        /// NailGang becomes MORTAR.
        /// </summary>
        public override void CreateAndAdd_Connectors(ConnectorIfcExportArgs args, IIfcBuildingStorey story, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            // Output the Connectors to the file
            if (!Mapping.ContainsKey(args.ID))
            {
                using (ITransaction txn = model.BeginTransaction("Create Connector"))
                {
                    // Create a IfcFastener
                    IfcFastener ifcFastener = model.Instances.New<IfcFastener>();
                    ifcFastener.Name = new IfcLabel((string)args.Name);
                    CreateGlobalId(args.ID, ifcFastener);

                    // Create geometry
                    IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                        args.Mesh,
                        args.Color
                    );
                    IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                    geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                    geometryShape.RepresentationType = BREP;
                    geometryShape.RepresentationIdentifier = BODY;
                    geometryShape.Items.Add(geometryRepr);

                    IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                    geometry.Representations.Add(geometryShape);
                    ifcFastener.Representation = geometry;

                    // Create Ifc Local Placement
                    ifcFastener.ObjectPlacement = (IfcObjectPlacement)CreatePlacement(args.Transform);

                    // Create Ifc Fastener Type
                    IfcFastenerType fastenerType = model.Instances.New<IfcFastenerType>();
                    fastenerType.PredefinedType = GetFastenerTypeEnum(args.Type);
                    string ifcFastenerTypeName = string.IsNullOrWhiteSpace(args.TypeName) ? args.Type.ToString() : args.TypeName;
                    fastenerType.Name = ifcFastenerTypeName;
                    fastenerType.ElementType = args.ElementTypeName;

                    ifcFastener.AddDefiningType(fastenerType);

                    if (args.Material != null)
                    {
                        AddIFCMaterial(ifcFastener, args.Material);
                    }

                    #region PropertyExport
                    if (propertyExporter != null)
                    {
                        propertyExporter.AddIFCExportProperties(ifcFastener, args);
                    }

                    #endregion
                    IfcRelAggregates ifcGrouping = model.Instances.New<IfcRelAggregates>();
                    ifcGrouping.RelatingObject = ifcFastener;

                    ifcGrouping.Name = ifcFastener.Name;

                    ((IfcBuildingStorey)story).AddElement(ifcFastener);
                    CheckAndCommit(txn);
                }
            }
        }

        /// <summary>
        /// Builds a covering for floor replacement decking only. Any other decking type, a
        /// collection that is not visible, or an already exported ID returns null. Like the
        /// container helpers, it needs an open transaction and attaches the covering to nothing.
        /// Each visible decking board becomes an IfcMember child with its own mesh and absolute
        /// placement. Since only FloorReplacementDecking gets this far, GetCoveringTypeEnum always
        /// returns FLOORING here.
        /// </summary>
        private IIfcCovering CreateFloorCovering(DeckingCollectionIfcExportArgs args, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            IfcCovering ifcCovering = null;

            // Both conditions must hold: the collection must be visible, and its type must be
            // FloorReplacementDecking.
            if (visibilityChecker.IsVisible(args.Mask, args.ID) && args.Type == DeckingType.FloorReplacementDecking)
            {
                if (!Mapping.ContainsKey(args.ID))
                {
                    ifcCovering = model.Instances.New<IfcCovering>();
                    ifcCovering.Name = new IfcLabel((string)args.Name);
                    CreateGlobalId(args.ID, ifcCovering);
                    // The covering itself has no shape representation, and its placement comes
                    // from a default Transform3D; the boards carry the geometry.
                    ifcCovering.ObjectPlacement = (IfcObjectPlacement)CreatePlacement(new AGeometry.Transform3D());
                    IfcCoveringType ifcCoveringType = model.Instances.New<IfcCoveringType>();
                    ifcCoveringType.PredefinedType = GetCoveringTypeEnum(args.Type);
                    string ifcCoveringTypeName = string.IsNullOrWhiteSpace(args.TypeName) ? args.Type.ToString() : args.TypeName;
                    ifcCoveringType.Name = ifcCoveringTypeName;
                    ifcCoveringType.ElementType = args.ElementTypeName;
                    ifcCovering.AddDefiningType(ifcCoveringType);

                    IfcRelAggregates ifcGroup = model.Instances.New<IfcRelAggregates>();
                    ifcGroup.RelatingObject = ifcCovering;
                    ifcGroup.Name = ifcCovering.Name;

                    // The collection is enumerated directly for its boards, and each board's
                    // visibility is checked on its own.
                    foreach (DeckingIfcExportArgs arg in args)
                    {
                        if (visibilityChecker.IsVisible(arg.Mask, arg.ID))
                        {
                            IfcMember ifcMember = model.Instances.New<IfcMember>();
                            ifcMember.Name = new IfcLabel((string)arg.Name);

                            CreateGlobalId(arg.ID, ifcMember);

                            IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                                arg.Mesh,
                                arg.Color
                            );
                            IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                            geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                            geometryShape.RepresentationType = BREP;
                            geometryShape.RepresentationIdentifier = BODY;
                            geometryShape.Items.Add(geometryRepr);

                            IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                            geometry.Representations.Add(geometryShape);
                            ifcMember.Representation = geometry;

                            var ifcPlacement = (IfcObjectPlacement)CreatePlacement(arg.Transform);
                            ifcMember.ObjectPlacement = ifcPlacement;

                            ifcGroup.RelatedObjects.Add(ifcMember);
                        }
                    }

                    // Material is attached to the covering only; individual boards get none.
                    if (args.Material != null)
                    {
                        AddIFCMaterial(ifcCovering, args.Material);
                    }

                    #region PropertyExport
                    if (propertyExporter != null)
                    {
                        propertyExporter.AddIFCExportProperties(ifcCovering, args);
                    }

                    #endregion
                }
            }
            return ifcCovering;
        }

        /// <summary>
        /// Adds floor replacement decking to an existing aggregation in its own transaction, and
        /// commits only when a covering was created.
        /// </summary>
        private void CreateFloorReplacementDecking(
            DeckingCollectionIfcExportArgs args,
            IIfcRelAggregates grouping,
            IIFCVisibilityChecker visibilityChecker,
            IIFCPropertyExportFactory propertyExporter)
        {
            using (ITransaction txn = model.BeginTransaction("Create Floor Replacement Decking"))
            {
                IfcCovering ifcCovering = (IfcCovering)CreateFloorCovering(args, visibilityChecker, propertyExporter);
                if (ifcCovering != null)
                {
                    grouping.RelatedObjects.Add(ifcCovering);
                    CheckAndCommit(txn);
                }
            }
        }

        /// <summary>
        /// Works like CreateFloorReplacementDecking, but adds the covering to the storey instead of
        /// an aggregation.
        /// </summary>
        public override void CreateAndAdd_FloorReplacementDecking(DeckingCollectionIfcExportArgs args, IIfcBuildingStorey story, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            using (ITransaction txn = model.BeginTransaction("Create Floor Replacement Decking"))
            {
                IfcCovering ifcCovering = (IfcCovering)CreateFloorCovering(args, visibilityChecker, propertyExporter);
                if (ifcCovering != null)
                {
                    ((IfcBuildingStorey)story).AddElement(ifcCovering);
                    CheckAndCommit(txn);
                }
            }
        }

        /// <summary>
        /// Exports a floor panel as an IfcSlab in two passes. The first pass runs in one
        /// transaction. It creates the slab, its type and an aggregation named after the slab, and
        /// adds the visible members, including those of nested member collections, to that
        /// aggregation. The slab then goes into the storey. After the commit, a second pass over
        /// the same children runs each item in its own transaction. Beam collections go straight
        /// into the storey, while complex systems and floor replacement decking join the slab's
        /// aggregation. IDs already in Mapping skip the whole panel.
        /// </summary>
        public override void CreateAndAdd_FloorPanel(FloorPanelCollectionIfcExportArgs panelExportArgs, IIfcBuildingStorey story, bool includeTrussMaterials, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            if (!Mapping.ContainsKey(panelExportArgs.ID))
            {
                IfcRelAggregates ifcGrouping;
                using (ITransaction txn = model.BeginTransaction("Create Floor Panel"))
                {
                    IfcSlab ifcFloor = model.Instances.New<IfcSlab>();
                    AGeometry.Transform3D absTrans = panelExportArgs.Transform;
                    ifcFloor.Name = new IfcLabel((string)panelExportArgs.Name);
                    CreateGlobalId(panelExportArgs.ID, ifcFloor);
                    // The slab gets a placement but no shape representation; its parts carry the
                    // geometry.
                    ifcFloor.ObjectPlacement = (IfcObjectPlacement)CreatePlacement(absTrans);

                    IfcSlabType ifcFloorType = model.Instances.New<IfcSlabType>();
                    // GetSlabTypeEnum maps the panel type; for example, Landing becomes FLOOR and
                    // an unlisted value becomes NOTDEFINED. A blank type name falls back to the
                    // enum name.
                    ifcFloorType.PredefinedType = GetSlabTypeEnum(panelExportArgs.Type);
                    ifcFloorType.ElementType = panelExportArgs.ElementTypeName;
                    string ifcFloorTypeName = string.IsNullOrWhiteSpace(panelExportArgs.TypeName) ? panelExportArgs.Type.ToString() : panelExportArgs.TypeName;
                    ifcFloorType.Name = ifcFloorTypeName;
                    ifcFloor.AddDefiningType(ifcFloorType);

                    ifcGrouping = model.Instances.New<IfcRelAggregates>();
                    ifcGrouping.RelatingObject = ifcFloor;
                    ifcGrouping.Name = ifcFloor.Name;

                    foreach (IFCExportArgs member in panelExportArgs)
                    {
                        if (visibilityChecker.IsVisible(member.Mask, member.ID))
                        {
                            if (member is FloorPanelMemberIfcExportArgs)
                            {
                                CreateFloorPanelMember((FloorPanelMemberIfcExportArgs)member, ifcGrouping, propertyExporter);
                            }
                            else if (member is FloorPanelMemberCollectionIfcExportArgs)
                            {
                                // A nested member collection is reached only when the collection
                                // itself is visible, and each of its members is then checked
                                // again.
                                foreach (FloorPanelMemberIfcExportArgs metalplate in (FloorPanelMemberCollectionIfcExportArgs)member)
                                {
                                    if (visibilityChecker.IsVisible(metalplate.Mask, metalplate.ID))
                                    {
                                        CreateFloorPanelMember(metalplate, ifcGrouping, propertyExporter);
                                    }

                                }

                            }
                        }
                    }

                    #region PropertyExport

                    if (propertyExporter != null)
                    {
                        propertyExporter.AddIFCExportProperties(ifcFloor, panelExportArgs);
                    }

                    #endregion
                    ((IfcBuildingStorey)story).AddElement(ifcFloor);
                    CheckAndCommit(txn);
                }
                // ifcGrouping is reused here after the first transaction committed. Beams are not
                // grouped under the slab; only complex systems and decking join it. Other child
                // kinds are ignored in this pass, just as kinds other than members were ignored in
                // the first.
                foreach (IFCExportArgs floorComponent in panelExportArgs)
                {
                    if (visibilityChecker.IsVisible(floorComponent.Mask, floorComponent.ID))
                    {
                        if (floorComponent is BeamCollectionIFCExportArgs)
                        {
                            CreateAndAdd_Beam((BeamCollectionIFCExportArgs)floorComponent, story, visibilityChecker, propertyExporter);
                        }
                        else if (floorComponent is ComplexIfcExportArgs)
                        {
                            // Complex systems join the slab's aggregation, so they are nested in
                            // the panel and not placed directly in the storey.
                            CreateComplexSystem((ComplexIfcExportArgs)floorComponent, ifcGrouping, includeTrussMaterials, visibilityChecker, propertyExporter);
                        }
                        else if (floorComponent is DeckingCollectionIfcExportArgs && ((DeckingCollectionIfcExportArgs)floorComponent).Type == DeckingType.FloorReplacementDecking)
                        {
                            CreateFloorReplacementDecking((DeckingCollectionIfcExportArgs)floorComponent, ifcGrouping, visibilityChecker, propertyExporter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one floor panel member as an IfcMember with geometry, an absolute placement and
        /// extra properties, and adds it to grouping. There is no Mapping check, tag, type or
        /// material here, so a repeated ID still creates a member, with a fresh GlobalId.
        /// </summary>
        private void CreateFloorPanelMember(FloorPanelMemberIfcExportArgs panelArgs, IIfcRelAggregates grouping, IIFCPropertyExportFactory propertyExporter)
        {
            IfcMember ifcFloorMember = model.Instances.New<IfcMember>();
            ifcFloorMember.Name = new IfcLabel((string)panelArgs.Name);
            CreateGlobalId(panelArgs.ID, ifcFloorMember);

            IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                panelArgs.Mesh,
                panelArgs.Color
            );
            IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
            geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
            geometryShape.RepresentationType = BREP;
            geometryShape.RepresentationIdentifier = BODY;
            geometryShape.Items.Add(geometryRepr);

            IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
            geometry.Representations.Add(geometryShape);
            ifcFloorMember.Representation = geometry;

            var ifcPlacement = (IfcObjectPlacement)CreatePlacement(panelArgs.Transform);
            ifcFloorMember.ObjectPlacement = ifcPlacement;
            if (propertyExporter != null)
            {
                propertyExporter.AddIFCExportProperties(ifcFloorMember, panelArgs);
            }

            // The member joins the aggregation last, after its properties are applied.
            grouping.RelatedObjects.Add(ifcFloorMember);
        }

        /// <summary>
        /// Exports a floor container as an elemented slab of FLOOR type with its own mesh,
        /// placement, material layers, tags and properties, adds it to the storey and commits. Its
        /// children are then dispatched: each visible complex system, single beam and proxy is
        /// created in its own transaction and nested under the slab through the slab's first
        /// aggregation. The three type tests are independent ifs, not an else chain. Already
        /// exported IDs skip the container and all its children.
        /// </summary>
        public override void CreateAndAdd_FloorContainer(FloorContainerCollectionIFCExportArgs floorContainerExportArgs, IIfcBuildingStorey story, bool includeMaterials, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            if (!Mapping.ContainsKey(floorContainerExportArgs.ID))
            {
                using (ITransaction txn = model.BeginTransaction("Create Floor Container"))
                {
                    // IfcSlabElementedCase is the IFC slab variant for slabs made up of separate
                    // parts, which the children below provide.
                    IfcSlabElementedCase ifcFloorContainer = model.Instances.New<IfcSlabElementedCase>();
                    AGeometry.Transform3D absTrans = floorContainerExportArgs.Transform;

                    ifcFloorContainer.Name = new IfcLabel((string)floorContainerExportArgs.Name);
                    CreateGlobalId(floorContainerExportArgs.ID, ifcFloorContainer);

                    IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                        floorContainerExportArgs.Mesh,
                        floorContainerExportArgs.Color
                    );
                    IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                    geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                    geometryShape.RepresentationType = BREP;
                    geometryShape.RepresentationIdentifier = BODY;
                    geometryShape.Items.Add(geometryRepr);

                    IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                    geometry.Representations.Add(geometryShape);
                    ifcFloorContainer.Representation = geometry;

                    ifcFloorContainer.ObjectPlacement = (IfcObjectPlacement)CreatePlacement(absTrans);
                    ifcFloorContainer.PredefinedType = IfcSlabTypeEnum.FLOOR;

                    IfcSlabType ifcFloorType = model.Instances.New<IfcSlabType>();
                    ifcFloorType.PredefinedType = IfcSlabTypeEnum.FLOOR;
                    ifcFloorType.ElementType = floorContainerExportArgs.ElementTypeName;
                    // A blank TypeName falls back to "FLOOR", the name of the predefined type, not
                    // to a source enum name.
                    string ifcFloorTypeName = string.IsNullOrWhiteSpace(floorContainerExportArgs.TypeName) ? IfcSlabTypeEnum.FLOOR.ToString() : floorContainerExportArgs.TypeName;
                    ifcFloorType.Name = ifcFloorTypeName;
                    ifcFloorContainer.AddDefiningType(ifcFloorType);

                    ExtractCreationTags(ifcFloorContainer, floorContainerExportArgs);

                    // Floor layers run along AXIS3, the slab's local Z axis, with POSITIVE sense,
                    // so they stack upward from the reference offset.
                    if (floorContainerExportArgs.MaterialLayerCollection != null)
                    {
                        CreateAndAdd_MaterialLayers(
                            matLayersArgs: floorContainerExportArgs.MaterialLayerCollection,
                            layerAxis: IfcLayerSetDirectionEnum.AXIS3,
                            dirSense: IfcDirectionSenseEnum.POSITIVE,
                            element: ifcFloorContainer
                      );
                    }

                    #region PropertyExport
                    if (propertyExporter != null)
                    {
                        propertyExporter.AddIFCExportProperties(ifcFloorContainer, floorContainerExportArgs);
                    }

                    #endregion
                    ((IfcBuildingStorey)story).AddElement(ifcFloorContainer);
                    CheckAndCommit(txn);

                    foreach (IFCExportArgs floorComponent in floorContainerExportArgs)
                    {
                        if (visibilityChecker.IsVisible(floorComponent.Mask, floorComponent.ID))
                        {
                            // The pattern variables give typed access to each child kind without a
                            // second cast.
                            if (floorComponent is ComplexIfcExportArgs complexIfcExportArgs)
                            {
                                CreateAndAdd_ComplexSystemToFloorContainer(complexIfcExportArgs, ifcFloorContainer, includeMaterials, visibilityChecker, propertyExporter);
                            }
                            if (floorComponent is BeamIFCExportArgs beamIfcExportArgs)
                            {
                                CreateAndAdd_BeamToFloorContainer(beamIfcExportArgs, ifcFloorContainer, propertyExporter);
                            }
                            if (floorComponent is ProxyIfcExportArgs proxyIfcExportArgs)
                            {
                                CreateAndAdd_BuildingElementProxyToFloorContainer(proxyIfcExportArgs, ifcFloorContainer, propertyExporter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a complex system and nests it under the slab through the slab's first
        /// aggregation. It commits only when the container helper returned an assembly, so an
        /// already exported ID leads to no commit.
        /// </summary>
        private void CreateAndAdd_ComplexSystemToFloorContainer(
            ComplexIfcExportArgs complexArgs, IfcSlab slab,
            bool includeMaterials, IIFCVisibilityChecker visibilityChecker,
            IIFCPropertyExportFactory propertyExporter)
        {
            using (ITransaction txn = model.BeginTransaction("Create Truss"))
            {
                IfcElementAssembly truss = (IfcElementAssembly)CreateComplexSystemContainer(complexArgs, includeMaterials, visibilityChecker, propertyExporter);
                if (truss != null)
                {

                    // AddDecomposingObjectToFirstAggregation receives the model and the child, and
                    // the truss is added under the slab.
                    slab.AddDecomposingObjectToFirstAggregation(Model, truss);
                    CheckAndCommit(txn);
                }
            }
        }

        /// <summary>
        /// Creates a proxy and nests it under the slab, in its own transaction. No Mapping check is
        /// made, so a repeated ID still creates a proxy with a fresh GlobalId.
        /// </summary>
        private void CreateAndAdd_BuildingElementProxyToFloorContainer(ProxyIfcExportArgs args, IfcSlab slab, IIFCPropertyExportFactory propertyExporter)
        {
            using (ITransaction txn = model.BeginTransaction("Create Proxy"))
            {
                IfcBuildingElementProxy proxy = Create_BuildingElementProxy(args, propertyExporter);
                slab.AddDecomposingObjectToFirstAggregation(Model, proxy);
                CheckAndCommit(txn);
            }
        }

        /// <summary>
        /// Creates a beam through Create_Beam and nests it under the slab. Visibility is checked by
        /// the caller, and no Mapping check happens here.
        /// </summary>
        private void CreateAndAdd_BeamToFloorContainer(BeamIFCExportArgs args, IfcSlab slab, IIFCPropertyExportFactory propertyExporter)
        {
            using (ITransaction txn = model.BeginTransaction("Create Beam"))
            {

                IfcBeam proxy = Create_Beam(args, propertyExporter);
                slab.AddDecomposingObjectToFirstAggregation(Model, proxy);
                CheckAndCommit(txn);
            }
        }

        /// <summary>
        /// Exports roof planes as slabs grouped under one IfcRoof named after the level, all in a
        /// single transaction. Each visible plane not yet in Mapping becomes a ROOF slab with
        /// geometry, placement, type, tags, an optional connection to another element, a plane-type
        /// text property, material layers and properties. The roof is added to the storey and the
        /// transaction committed only if at least one plane was created. Otherwise the roof and its
        /// aggregation are disposed with the transaction, uncommitted.
        /// </summary>
        public override void CreateAndAdd_Planes(IEnumerable<PlaneIFCExportArgs> planeExportArgs, string levelName, IIfcBuildingStorey story, IIfcBuilding building, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            using (ITransaction txn = model.BeginTransaction("Create Roof"))
            {
                var ifcRoof = model.Instances.New<IfcRoof>();
                ifcRoof.Name = levelName;

                var ifcGrouping = model.Instances.New<IfcRelAggregates>();
                ifcGrouping.Name = ifcRoof.Name;
                ifcGrouping.RelatingObject = ifcRoof;

                // skip starts true and is cleared by the first plane actually exported, so a level
                // whose planes are all not visible or already exported leaves no empty roof.
                bool skip = true;
                foreach (PlaneIFCExportArgs roofPanelArg in planeExportArgs)
                {
                    if (visibilityChecker.IsVisible(roofPanelArg.Mask, roofPanelArg.ID))
                    {
                        // Already exported planes are skipped one by one, and the remaining planes
                        // of the level still join the same roof.
                        if (!Mapping.ContainsKey(roofPanelArg.ID))
                        {
                            var ifcRoofPanel = model.Instances.New<IfcSlab>();
                            ifcRoofPanel.Name = new IfcLabel((string)roofPanelArg.Name);

                            CreateGlobalId(roofPanelArg.ID, ifcRoofPanel);

                            // Roof panel vertices stay untransformed, like other elements, which
                            // rely only on placement.
                            IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(roofPanelArg.Mesh, roofPanelArg.Color);
                            IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                            geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                            geometryShape.RepresentationType = BREP;
                            geometryShape.RepresentationIdentifier = BODY;
                            geometryShape.Items.Add(geometryRepr);

                            IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                            geometry.Representations.Add(geometryShape);

                            ifcRoofPanel.Representation = geometry;

                            var ifcPlacement = (IfcObjectPlacement)CreatePlacement(roofPanelArg.Transform);
                            ifcRoofPanel.ObjectPlacement = ifcPlacement;

                            // The slab is marked ROOF both on itself and on its type; a blank
                            // TypeName falls back to "ROOF".
                            ifcRoofPanel.PredefinedType = IfcSlabTypeEnum.ROOF;

                            IfcSlabType ifcRoofPanelType = model.Instances.New<IfcSlabType>();
                            ifcRoofPanelType.PredefinedType = IfcSlabTypeEnum.ROOF;
                            ifcRoofPanelType.ElementType = roofPanelArg.ElementTypeName;
                            string ifcRoofPanelTypeName = string.IsNullOrWhiteSpace(roofPanelArg.TypeName) ? IfcSlabTypeEnum.ROOF.ToString() : roofPanelArg.TypeName;
                            ifcRoofPanelType.Name = ifcRoofPanelTypeName;
                            ifcRoofPanel.AddDefiningType(ifcRoofPanelType);

                            #region Tags
                            ExtractCreationTags(ifcRoofPanel, roofPanelArg);

                            string roofType;
                            // As with tie plates, a connection is made only when ConnectsTo is set
                            // and GetElement returns an element; the roof plane is the relating
                            // side.
                            if (roofPanelArg.ConnectsTo != Guid.Empty)
                            {
                                IfcElement element = (IfcElement)GetElement(roofPanelArg.ConnectsTo);
                                if (element != null)
                                {
                                    IfcRelConnectsElements connection = model.Instances.New<IfcRelConnectsElements>();
                                    connection.RelatedElement = element;
                                    connection.RelatingElement = ifcRoofPanel;
                                }
                            }
                            // ConvertRoofType turns the plane's type into text, stored in a custom
                            // property set, so the source category is kept next to the generic
                            // ROOF predefined type.
                            roofType = ConvertRoofType(roofPanelArg.Type);
                            ifcRoofPanel.SetPropertySingleValue("LormeNix_PSet_PlaneType", "PlaneType", new IfcText(roofType));
                            #endregion

                            // Roof layers use AXIS3 with NEGATIVE sense, so they stack downward
                            // along the plane's local Z axis from the reference offset, the
                            // opposite of floor containers.
                            if (roofPanelArg.MaterialLayerCollection != null)
                            {
                                CreateAndAdd_MaterialLayers(
                                    matLayersArgs: roofPanelArg.MaterialLayerCollection,
                                    layerAxis: IfcLayerSetDirectionEnum.AXIS3,
                                    dirSense: IfcDirectionSenseEnum.NEGATIVE,
                                    element: ifcRoofPanel
                              );
                            }

                            #region PropertyExport
                            if (propertyExporter != null)
                            {
                                propertyExporter.AddIFCExportProperties(ifcRoofPanel, roofPanelArg);
                            }

                            #endregion
                            ifcGrouping.RelatedObjects.Add(ifcRoofPanel);
                            skip = false;
                        }
                    }
                }

                if (!skip)
                {
                    ((IfcBuildingStorey)story).AddElement(ifcRoof);
                    CheckAndCommit(txn);
                }
            }
        }

        /// <summary>
        /// Associates a named material with an object. A null material, or a null, empty or
        /// whitespace name, adds nothing. Each call creates a new IfcMaterial and a new
        /// association, so ten studs with material "Pine" produce ten materials that share that
        /// name. The cast needs the object to be a concrete IFC4 definition class.
        /// </summary>
        private void AddIFCMaterial(IIfcObject o, MaterialIfcExportArgs materialInfo)
        {
            if (materialInfo == null)
                return;

            string material = materialInfo.Material;
            if (string.IsNullOrWhiteSpace(material))
            {
                return;
            }
            // The material carries only its name, with no properties or colour.
            IfcMaterial ifcMaterial = model.Instances.New<IfcMaterial>();
            ifcMaterial.Name = material;

            IfcRelAssociatesMaterial ifcRelMaterial = model.Instances.New<IfcRelAssociatesMaterial>();
            ifcRelMaterial.RelatedObjects.Add((IfcDefinitionSelect)o);
            ifcRelMaterial.RelatingMaterial = ifcMaterial;
        }

        /// <summary>
        /// Builds an IfcMaterialLayerSetUsage from the layer collection and associates it with the
        /// element. Layers are added in the order given by Layers, and that order is the stacking
        /// order along layerAxis in the direction of dirSense. Each layer gets its own new material
        /// with name and description, and a thickness in export units. The offset from the
        /// reference line is converted in the same way, so an offset of zero stays zero and the
        /// first layer starts on the reference line.
        /// </summary>
        private void CreateAndAdd_MaterialLayers(MaterialLayerIFCExportArgsCollection matLayersArgs, IfcLayerSetDirectionEnum layerAxis, IfcDirectionSenseEnum dirSense, IIfcBuildingElement element)
        {
            IfcMaterialLayerSetUsage ifcMatLayerSetUsage = model.Instances.New<IfcMaterialLayerSetUsage>();
            IfcMaterialLayerSet ifcMatLayerSet = model.Instances.New<IfcMaterialLayerSet>();

            foreach (MaterialLayerIFCExportArgs matLayerArg in matLayersArgs.Layers)
            {
                IfcMaterial ifcMaterial = model.Instances.New<IfcMaterial>();
                ifcMaterial.Name = (IfcLabel)matLayerArg.Name;
                ifcMaterial.Description = (IfcText)matLayerArg.Description;

                IfcMaterialLayer ifcMaterialLayer = model.Instances.New<IfcMaterialLayer>();
                // The cast marks the converted thickness as an IFC non-negative length measure.
                ifcMaterialLayer.LayerThickness = (IfcNonNegativeLengthMeasure)unitsConverter.InternalToExportDistance(matLayerArg.Thickness);
                ifcMaterialLayer.Material = ifcMaterial;

                ifcMatLayerSet.MaterialLayers.Add(ifcMaterialLayer);
            }

            ifcMatLayerSetUsage.ForLayerSet = ifcMatLayerSet;
            ifcMatLayerSetUsage.LayerSetDirection = layerAxis;
            ifcMatLayerSetUsage.DirectionSense = dirSense;
            // The offset is the only value on the usage that needs unit conversion; the axis and
            // sense are taken from the caller.
            ifcMatLayerSetUsage.OffsetFromReferenceLine = unitsConverter.InternalToExportDistance(matLayersArgs.OffsetFromReferenceLine);

            IfcRelAssociatesMaterial ifcAssocMat = model.Instances.New<IfcRelAssociatesMaterial>();
            ifcAssocMat.RelatedObjects.Add((IfcDefinitionSelect)element);
            ifcAssocMat.RelatingMaterial = ifcMatLayerSetUsage;
        }

        /// <summary>
        /// Exports an obstruction as a building element proxy. The localized obstruction text is
        /// used as both Name and ObjectType. Geometry, placement and type are built in a try block.
        /// If any of that fails, an error is recorded on args, and the proxy still gets its
        /// properties and is still added to the storey, possibly without geometry. IDs already in
        /// Mapping are skipped.
        /// </summary>
        public override void CreateAndAdd_Obstruction(ObstructionsIFCExportArgs args, IIfcBuildingStorey story, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            if (!Mapping.ContainsKey(args.ID))
            {
                using (ITransaction txn = model.BeginTransaction("Create Obstruction"))
                {
                    // The proxy's name does not come from args.Name, so every obstruction has the
                    // same localized name; args.Name appears only in the error records below.
                    IfcBuildingElementProxy ifcObstruction = model.Instances.New<IfcBuildingElementProxy>();
                    ifcObstruction.Name = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.OBSTRUCTION);
                    ifcObstruction.ObjectType = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.OBSTRUCTION);
                    CreateGlobalId(args.ID, ifcObstruction);

                    try
                    {
                        IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                            args.Mesh,
                            args.Color
                        );
                        IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                        geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                        geometryShape.RepresentationType = BREP;
                        geometryShape.RepresentationIdentifier = BODY;
                        geometryShape.Items.Add(geometryRepr);

                        IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                        geometry.Representations.Add(geometryShape);
                        ifcObstruction.Representation = geometry;

                        var ifcPlacement = (IfcObjectPlacement)CreatePlacement(args.Transform);
                        ifcObstruction.ObjectPlacement = ifcPlacement;

                        IfcBuildingElementProxyType constructionEquipmentType = model.Instances.New<IfcBuildingElementProxyType>();
                        constructionEquipmentType.PredefinedType = GetBuildingElementProxyTypeEnum(args.Type);
                        constructionEquipmentType.ElementType = args.ElementTypeName;
                        string ifcObstructionTypeName = string.IsNullOrWhiteSpace(args.TypeName) ? args.Type.ToString() : args.TypeName;
                        constructionEquipmentType.Name = ifcObstructionTypeName;
                        ifcObstruction.AddDefiningType(constructionEquipmentType);
                    }
                    catch (IFCExportException exc)
                    {
                        // An IFCExportException of type INFORMATION is recorded with the localized
                        // obstruction text and keeps its own type. Any other export exception is
                        // recorded as a WARNING naming the obstruction, and so is every other
                        // exception through the general catch.
                        if (exc.ExceptionType == IFCExceptionTypeEnum.INFORMATION)
                        {
                            string obstructionText = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.OBSTRUCTION);
                            args.AddError(
                                obstructionText,
                                "",
                                "",
                                "",
                                exc.ExceptionType
                            );
                        }
                        else
                        {
                            args.AddError(
                                args.Name,
                                "",
                                "",
                                "",
                                IFCExceptionTypeEnum.WARNING
                            );
                        }
                    }
                    catch
                    {
                        args.AddError(
                            args.Name,
                            "",
                            "",
                            "",
                            IFCExceptionTypeEnum.WARNING
                        );
                    }

                    #region PropertyExport
                    // Properties and storey containment come after the try block, so they run
                    // whether the geometry succeeded or not.
                    if (propertyExporter != null)
                    {
                        propertyExporter.AddIFCExportProperties(ifcObstruction, args);
                    }

                    #endregion
                    ((IfcBuildingStorey)story).AddElement(ifcObstruction);
                    CheckAndCommit(txn);
                }
            }
        }

        /// <summary>
        /// Creates a proxy through Create_BuildingElementProxy and adds it to the storey in one
        /// transaction; a repeated ID still creates a proxy, with a fresh GlobalId.
        /// </summary>
        public override void CreateAndAdd_BuildingElementProxy(ProxyIfcExportArgs args, IIfcBuildingStorey ifcStorey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            using (ITransaction txn = model.BeginTransaction("Create Proxy"))
            {
                IfcBuildingElementProxy proxy = Create_BuildingElementProxy(args, propertyExporter);

                ((IfcBuildingStorey)ifcStorey).AddElement(proxy);
                CheckAndCommit(txn);
            }
        }

        /// <summary>
        /// Builds a proxy with geometry, an absolute placement and a type from
        /// GetBuildingElementProxyTypeEnum; for example, TowerCrane becomes USERDEFINED. It then
        /// adds material, with the same ply suffix as beams, and properties. It attaches the proxy
        /// to nothing and needs an open transaction. Unlike Create_Beam, it sets no creation tags.
        /// </summary>
        private IfcBuildingElementProxy Create_BuildingElementProxy(ProxyIfcExportArgs args, IIFCPropertyExportFactory propertyExporter)
        {
            IfcBuildingElementProxy proxy = model.Instances.New<IfcBuildingElementProxy>();
            proxy.Name = new IfcLabel((string)args.Name);
            CreateGlobalId(args.ID, proxy);

            IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                args.Mesh,
                args.Color
            );
            IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
            geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
            geometryShape.RepresentationType = BREP;
            geometryShape.RepresentationIdentifier = BODY;
            geometryShape.Items.Add(geometryRepr);

            IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
            geometry.Representations.Add(geometryShape);
            proxy.Representation = geometry;

            var ifcPlacement = (IfcObjectPlacement)CreatePlacement(args.Transform);
            proxy.ObjectPlacement = ifcPlacement;

            IfcBuildingElementProxyType ifcProxyType = model.Instances.New<IfcBuildingElementProxyType>();
            ifcProxyType.PredefinedType = GetBuildingElementProxyTypeEnum(args.Type);
            ifcProxyType.ElementType = args.ElementTypeName;
            string ifcProxyTypeName = string.IsNullOrWhiteSpace(args.TypeName) ? args.Type.ToString() : args.TypeName;
            ifcProxyType.Name = ifcProxyTypeName;
            proxy.AddDefiningType(ifcProxyType);

            if (args.Material != null)
            {
                AddIFCMaterial(proxy, args.Material);
                // Example: a proxy labelled "Hoist" with Ply 2 becomes "Hoist - 2 Ply", while Ply
                // 1 leaves it as "Hoist".
                if (args.Material.Ply > 1)
                {
                    string ifcLabelString = "{0} - {1} Ply";
                    proxy.Name = String.Format(ifcLabelString, proxy.Name, args.Material.Ply);
                }
            }

            #region PropertyExport
            if (propertyExporter != null)
            {
                propertyExporter.AddIFCExportProperties(proxy, args);
            }

            #endregion
            return proxy;
        }

        /// <summary>
        /// Exports a gang box as an IfcJunctionBox, in one transaction. Its geometry, material name
        /// and receptacle settings are all stored, the settings and material name as text
        /// properties. The box is then added to the storey and its tags are applied. IDs already in
        /// Mapping are skipped, and no type object is created.
        /// </summary>
        public override void CreateAndAdd_GangBox(GangBoxIFCExportArgs args, IIfcBuildingStorey ifcStorey, IIFCVisibilityChecker visibilityChecker, IIFCPropertyExportFactory propertyExporter)
        {
            if (!Mapping.ContainsKey(args.ID))
            {
                using (ITransaction txn = model.BeginTransaction("Create Receptacle"))
                {
                    // The variable is typed as IfcElement, but the instance is an IFC4
                    // IfcJunctionBox, the electrical element used for junction boxes.
                    IfcElement ifcGangBox = model.Instances.New<IfcJunctionBox>();
                    ifcGangBox.Name = new IfcLabel((string)args.Name);
                    CreateGlobalId(args.ID, ifcGangBox);

                    IfcFacetedBrep geometryRepr = (IfcFacetedBrep)CreateBrepFromMesh(
                        args.Mesh,
                        args.Color
                    );
                    IfcShapeRepresentation geometryShape = model.Instances.New<IfcShapeRepresentation>();
                    geometryShape.ContextOfItems = (IfcRepresentationContext)model.Instances.FirstOrDefault<IfcProject>()?.ModelContext;
                    geometryShape.RepresentationType = BREP;
                    geometryShape.RepresentationIdentifier = BODY;
                    geometryShape.Items.Add(geometryRepr);

                    IfcProductDefinitionShape geometry = model.Instances.New<IfcProductDefinitionShape>();
                    geometry.Representations.Add(geometryShape);
                    ifcGangBox.Representation = geometry;

                    // The material name goes into a property set named by class constants, not
                    // into an IfcMaterial association.
                    ifcGangBox.SetPropertySingleValue(MITEKPROPERTIES, MATERIAL, new IfcText(args.MaterialName));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Wall Side", new IfcText(args.WallSide));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Justification", new IfcText(args.Justification));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Vertical Offset", new IfcText(args.VerticalOffset));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Adjacent Member Placement", new IfcText(args.AdjacentMemberPlacement));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Shift To Nearest Member", new IfcText(args.ShiftToNearestMember));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Shift Tolerance", new IfcText(args.ShiftTolerance));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Attachment", new IfcText(args.Attachment));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Color and Line Style", new IfcText(args.ColorAndLineStyle));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Layout Symbol", new IfcText(args.LayoutSymbol));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Stud Marking Text", new IfcText(args.StudMarkingText));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Routing Tolerance", new IfcText(args.RoutingTolerance));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Vertical Tolerance", new IfcText(args.VerticalTolerance));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Horizontal Tolerance", new IfcText(args.HorizontalTolerance));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Tolerance Vertical Offset", new IfcText(args.ToleranceVerticalOffset));
                    ifcGangBox.SetPropertySingleValue("LormeNix_PSet_Receptacle", "Tolerance Horizontal Offset", new IfcText(args.ToleranceHorizontalOffset));

                    ((IfcBuildingStorey)ifcStorey).AddElement(ifcGangBox);
                    // Tags are applied after the box is added to the storey; both happen in the
                    // same transaction, so the order does not change what is committed.
                    ExtractCreationTags(ifcGangBox, args);
                    CheckAndCommit(txn);
                }
            }
        }

        #endregion

        #region Enum Conversions

        /// <summary>
        /// Maps the source beam type to IfcBeamTypeEnum through a fixed table: NotDefined → BEAM,
        /// Girder → JOIST, Joist → LINTEL, Header → T_BEAM, Purlin → USERDEFINED. Stringer shares
        /// the default branch with any unlisted value and gives NOTDEFINED. The result becomes the
        /// beam type's PredefinedType.
        /// </summary>
        private IfcBeamTypeEnum GetBeamType(BeamType strEnum)
        {
            switch (strEnum)
            {
                case BeamType.NotDefined:
                    return IfcBeamTypeEnum.BEAM;
                case BeamType.Girder:
                    return IfcBeamTypeEnum.JOIST;
                case BeamType.Joist:
                    return IfcBeamTypeEnum.LINTEL;
                case BeamType.Header:
                    return IfcBeamTypeEnum.T_BEAM;
                case BeamType.Purlin:
                    return IfcBeamTypeEnum.USERDEFINED;
                case BeamType.Stringer:
                default:
                    return IfcBeamTypeEnum.NOTDEFINED;
            }
        }

        //Conversion method
        private IfcWallTypeEnum GetWallTypeEnum(WallTypeEnum strEnum)
        {
            // Fixed table from source wall type to IfcWallTypeEnum: ShearWallExterior → MOVABLE,
            // ShearWallInterior → PARAPET, ExteriorNonBearingWall → SHEAR, InteriorNonBearingWall
            // → SOLIDWALL, StraightWall → STANDARD, PonyWall → POLYGONAL, MonolithicWall →
            // ELEMENTEDWALL, UserDefined → USERDEFINED. Any value not listed gives NOTDEFINED.
            switch (strEnum)
            {
                case WallTypeEnum.ShearWallExterior:
                    return IfcWallTypeEnum.MOVABLE;
                case WallTypeEnum.ShearWallInterior:
                    return IfcWallTypeEnum.PARAPET;
                case WallTypeEnum.ExteriorLoadbearingWall:
                    return IfcWallTypeEnum.PARTITIONING;
                case WallTypeEnum.InteriorLoadbearingWall:
                    return IfcWallTypeEnum.PLUMBINGWALL;
                case WallTypeEnum.ExteriorNonBearingWall:
                    return IfcWallTypeEnum.SHEAR;
                case WallTypeEnum.InteriorNonBearingWall:
                    return IfcWallTypeEnum.SOLIDWALL;
                case WallTypeEnum.StraightWall:
                    return IfcWallTypeEnum.STANDARD;
                case WallTypeEnum.PonyWall:
                    return IfcWallTypeEnum.POLYGONAL;
                case WallTypeEnum.MonolithicWall:
                    return IfcWallTypeEnum.ELEMENTEDWALL;
                case WallTypeEnum.UserDefined:
                    return IfcWallTypeEnum.USERDEFINED;
                default:
                    return IfcWallTypeEnum.NOTDEFINED;
            }
        }

        /// <summary>
        /// Fixed table for complex systems: BoxTruss → ACCESSORY_ASSEMBLY, FloorJoist → ARCH,
        /// OpenWebTruss → GIRDER, StickFrameWall → SLAB_FIELD, Girder → TRUSS, Toothpick →
        /// USERDEFINED. FlatTruss shares the default NOTDEFINED. The same result is used for the
        /// assembly and for its type.
        /// </summary>
        private IfcElementAssemblyTypeEnum GetElementAssemblyTypeEnum(ComplexType input)
        {
            switch (input)
            {
                case ComplexType.BoxTruss:
                    return IfcElementAssemblyTypeEnum.ACCESSORY_ASSEMBLY;
                case ComplexType.FloorJoist:
                    return IfcElementAssemblyTypeEnum.ARCH;
                case ComplexType.GableTruss:
                    return IfcElementAssemblyTypeEnum.BEAM_GRID;
                case ComplexType.InvertedTruss:
                    return IfcElementAssemblyTypeEnum.BRACED_FRAME;
                case ComplexType.OpenWebTruss:
                    return IfcElementAssemblyTypeEnum.GIRDER;
                case ComplexType.RafterTruss:
                    return IfcElementAssemblyTypeEnum.REINFORCEMENT_UNIT;
                case ComplexType.StickFrameWall:
                    return IfcElementAssemblyTypeEnum.SLAB_FIELD;
                case ComplexType.Girder:
                    return IfcElementAssemblyTypeEnum.TRUSS;
                case ComplexType.Toothpick:
                    return IfcElementAssemblyTypeEnum.USERDEFINED;
                case ComplexType.FlatTruss:
                default:
                    return IfcElementAssemblyTypeEnum.NOTDEFINED;
            }
        }

        /// <summary>
        /// Fixed table for building element parts: Decking → INSULATION, RidgeDecking →
        /// PRECASTPANEL, FooterDecking → USERDEFINED. AnchoredPlate and any unlisted value give
        /// NOTDEFINED.
        /// </summary>
        private IfcBuildingElementPartTypeEnum GetBuildingElementPartEnum(BuildingElementPartTypeEnum strEnum)
        {
            switch (strEnum)
            {
                case BuildingElementPartTypeEnum.Decking:
                    return IfcBuildingElementPartTypeEnum.INSULATION;
                case BuildingElementPartTypeEnum.RidgeDecking:
                    return IfcBuildingElementPartTypeEnum.PRECASTPANEL;
                case BuildingElementPartTypeEnum.FooterDecking:
                    return IfcBuildingElementPartTypeEnum.USERDEFINED;
                case BuildingElementPartTypeEnum.AnchoredPlate:
                default:
                    return IfcBuildingElementPartTypeEnum.NOTDEFINED;
            }
        }

        /// <summary>
        /// Fixed table for plates: MTruss → CURTAIN_PANEL, Shearwall → SHEET, LateralSheet →
        /// USERDEFINED. PlateArray and any unlisted value give NOTDEFINED.
        /// </summary>
        private IfcPlateTypeEnum GetPlateTypeEnum(PlateTypeEnum strEnum)
        {
            switch (strEnum)
            {
                case PlateTypeEnum.MTruss:
                    return IfcPlateTypeEnum.CURTAIN_PANEL;
                case PlateTypeEnum.Shearwall:
                    return IfcPlateTypeEnum.SHEET;
                case PlateTypeEnum.LateralSheet:
                    return IfcPlateTypeEnum.USERDEFINED;
                case PlateTypeEnum.PlateArray:
                default:
                    return IfcPlateTypeEnum.NOTDEFINED;
            }
        }

        /// <summary>
        /// Fixed table for columns: Column → COLUMN, Pole → PILASTER, TubularBuilding →
        /// USERDEFINED, anything else NOTDEFINED. Create_Post calls it with the collection's type,
        /// so all posts in a collection share the result.
        /// </summary>
        private IfcColumnTypeEnum GetColumnTypeEnum(ColumnTypeEnum strEnum)
        {
            switch (strEnum)
            {
                case ColumnTypeEnum.Column:
                    return IfcColumnTypeEnum.COLUMN;
                case ColumnTypeEnum.Pole:
                    return IfcColumnTypeEnum.PILASTER;
                case ColumnTypeEnum.TubularBuilding:
                    return IfcColumnTypeEnum.USERDEFINED;
                default:
                    return IfcColumnTypeEnum.NOTDEFINED;
            }
        }

        /// <summary>
        /// Fixed table for fasteners: ScrewNailSheetRock → GLUE, NailGang → MORTAR,
        /// ScrewRebarConnection → WELD, ScrewNailGirder → USERDEFINED, anything else NOTDEFINED.
        /// </summary>
        private IfcFastenerTypeEnum GetFastenerTypeEnum(FastenerTypeEnum strEnum)
        {
            switch (strEnum)
            {
                case FastenerTypeEnum.ScrewNailSheetRock:
                    return IfcFastenerTypeEnum.GLUE;
                case FastenerTypeEnum.NailGang:
                    return IfcFastenerTypeEnum.MORTAR;
                case FastenerTypeEnum.ScrewRebarConnection:
                    return IfcFastenerTypeEnum.WELD;
                case FastenerTypeEnum.ScrewNailGirder:
                    return IfcFastenerTypeEnum.USERDEFINED;
                default:
                    return IfcFastenerTypeEnum.NOTDEFINED;
            }
        }

        /// <summary>
        /// Fixed table for decking: RidgeDecking and FloorReplacementDecking both give FLOORING,
        /// Decking gives USERDEFINED, anything else NOTDEFINED. CreateFloorCovering only gets this
        /// far for FloorReplacementDecking, so FLOORING is the value it receives.
        /// </summary>
        private IfcCoveringTypeEnum GetCoveringTypeEnum(DeckingType strEnum)
        {
            switch (strEnum)
            {
                case DeckingType.RidgeDecking:
                case DeckingType.FloorReplacementDecking:
                    return IfcCoveringTypeEnum.FLOORING;
                case DeckingType.Decking:
                    return IfcCoveringTypeEnum.USERDEFINED;
                default:
                    return IfcCoveringTypeEnum.NOTDEFINED;
            }
        }

        /// <summary>
        /// Fixed table for floor panels: Landing → FLOOR, Ceiling → ROOF, Roof → LANDING, LevelOne
        /// → BASESLAB, Basement → USERDEFINED. OverheadOne and any unlisted value give NOTDEFINED.
        /// Floor containers and roof planes set FLOOR and ROOF directly instead of using this
        /// table.
        /// </summary>
        private IfcSlabTypeEnum GetSlabTypeEnum(SlabTypeEnum strEnum)
        {
            switch (strEnum)
            {
                case SlabTypeEnum.Landing:
                    return IfcSlabTypeEnum.FLOOR;
                case SlabTypeEnum.Ceiling:
                    return IfcSlabTypeEnum.ROOF;
                case SlabTypeEnum.Roof:
                    return IfcSlabTypeEnum.LANDING;
                case SlabTypeEnum.LevelOne:
                    return IfcSlabTypeEnum.BASESLAB;
                case SlabTypeEnum.Basement:
                    return IfcSlabTypeEnum.USERDEFINED;
                case SlabTypeEnum.OverheadOne:
                default:
                    return IfcSlabTypeEnum.NOTDEFINED;
            }
        }

        /// <summary>
        /// Fixed table for wall members: Filler → BRACE, EndCut → CHORD, CriptStud → COLLAR, Stud →
        /// MEMBER, Brace → MULLION, WallChord → PLATE, ShearStud → RAFTER, GableStud → STUD,
        /// FilterHeader → USERDEFINED. CornerHeader and any unlisted value give NOTDEFINED.
        /// </summary>
        private IfcMemberTypeEnum GetMemberTypeEnum(MemberTypeEnum strEnum)
        {
            switch (strEnum)
            {
                case MemberTypeEnum.Filler:
                    return IfcMemberTypeEnum.BRACE;
                case MemberTypeEnum.EndCut:
                    return IfcMemberTypeEnum.CHORD;
                case MemberTypeEnum.CriptStud:
                    return IfcMemberTypeEnum.COLLAR;
                case MemberTypeEnum.Stud:
                    return IfcMemberTypeEnum.MEMBER;
                case MemberTypeEnum.Brace:
                    return IfcMemberTypeEnum.MULLION;
                case MemberTypeEnum.WallChord:
                    return IfcMemberTypeEnum.PLATE;
                case MemberTypeEnum.StackChord:
                    return IfcMemberTypeEnum.POST;
                case MemberTypeEnum.EaveChord:
                    return IfcMemberTypeEnum.PURLIN;
                case MemberTypeEnum.ShearStud:
                    return IfcMemberTypeEnum.RAFTER;
                case MemberTypeEnum.StackStud:
                    return IfcMemberTypeEnum.STRINGER;
                case MemberTypeEnum.CollarBrace:
                    return IfcMemberTypeEnum.STRUT;
                case MemberTypeEnum.GableStud:
                    return IfcMemberTypeEnum.STUD;
                case MemberTypeEnum.FilterHeader:
                    return IfcMemberTypeEnum.USERDEFINED;
                case MemberTypeEnum.CornerHeader:
                default:
                    return IfcMemberTypeEnum.NOTDEFINED;
            }
        }

        /// <summary>
        /// Fixed table shared by obstructions and proxies: Mobilization → COMPLEX, Manhauling →
        /// ELEMENT, ConstructionEquipment → PARTIAL, TemporaryHoistingDevice → PROVISIONFORVOID,
        /// ProtectiveEquipment → PROVISIONFORSPACE, TowerCrane → USERDEFINED, anything else
        /// NOTDEFINED.
        /// </summary>
        private IfcBuildingElementProxyTypeEnum GetBuildingElementProxyTypeEnum(BuildingElementProxyTypeEnum strEnum)
        {
            switch (strEnum)
            {
                case BuildingElementProxyTypeEnum.Mobilization:
                    return IfcBuildingElementProxyTypeEnum.COMPLEX;
                case BuildingElementProxyTypeEnum.Manhauling:
                    return IfcBuildingElementProxyTypeEnum.ELEMENT;
                case BuildingElementProxyTypeEnum.ConstructionEquipment:
                    return IfcBuildingElementProxyTypeEnum.PARTIAL;
                case BuildingElementProxyTypeEnum.TemporaryHoistingDevice:
                    return IfcBuildingElementProxyTypeEnum.PROVISIONFORVOID;
                case BuildingElementProxyTypeEnum.ProtectiveEquipment:
                    return IfcBuildingElementProxyTypeEnum.PROVISIONFORSPACE;
                case BuildingElementProxyTypeEnum.TowerCrane:
                    return IfcBuildingElementProxyTypeEnum.USERDEFINED;
                default:
                    return IfcBuildingElementProxyTypeEnum.NOTDEFINED;
            }
        }

        #endregion
    }
}
