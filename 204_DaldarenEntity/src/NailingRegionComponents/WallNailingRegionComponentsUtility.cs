/*
 * Builds nailing-region descriptions for the framing pieces of a wood wall and passes each one to
 * a callback along with an ID, region properties and the wall's StartsAtRightEnd flag. Each public
 * Create method walks one kind of wall entity: sheets, headers, junctions, beam pockets, openings,
 * blocking, plates or custom components. It filters that entity's members with an IsValid
 * predicate and turns their polygons into a NailingRegionPolygonComponents, which is a region
 * polygon plus top, bottom, left, right and field support polygons. Empty results are skipped.
 * Sub-regions of one parent get Guids from CreateSubComponentRegionID, keyed by region type and a
 * running count, and opening processing ends by trimming jack-stud regions against the window and
 * door regions already stored on the wall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Member;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Persistence.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity.NailingRegionComponents
{
    /// <summary>
    /// Every member is static and the class has no fields, so each call recomputes its results only
    /// from the wall and entities passed in; nothing carries over between calls.
    /// </summary>
    public static class WallNailingRegionComponentsUtility
    {
        /// <summary>
        /// Kinds of sub-region that share a parent entity's ID. Each member's numeric value is used
        /// by CreateSubComponentRegionID both as the starting byte index and as an added offset, so
        /// renumbering or reordering these members changes every derived region ID.
        /// </summary>
        private enum SubComponentRegionType
        {
            OpeningAssemblyHeader = 1,
            Window,
            Door,
            LeftShoulderAssembly,
            RightShoulderAssembly,
            CrippleRegion,
            VeryTopPlateRegion,
            VeryBottomPlateRegion,
            KingStudRegion,
            JackStudRegion
        };


        #region Wall Sheet Assembly

        /// <summary>
        /// Only sheets that implement IFactoryFitted and report IsFactoryFitted are forwarded. Each
        /// sheet supplies its own support polygons and properties, so nothing is computed here, and
        /// the sheet's own ID is passed unchanged.
        /// </summary>
        public static void CreateSheetMemberNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback, IWoodWall wall)
        {
            if (updateComponentsCallback == null || wall == null) { return; }
            foreach (ISheetMember sheet in wall.GetAllEntitiesOfType(typeof(ISheetMember), true))
            {
                if (sheet is IFactoryFitted && ((IFactoryFitted) sheet).IsFactoryFitted)
                {
                    updateComponentsCallback(((Daldaren.ServiceInterfaces.IEntity)sheet).ID, sheet.NailingRegionSupportPolygons, sheet.NailingRegionProperties, wall.StartsAtRightEnd);
                }
            }
        }

        #endregion



        #region Wall Header Assembly

        /// <summary>
        /// Handles wall-level headers: free-form header members whose parent component is not an
        /// Opening. Each header is reported under its own member ID, with WallHeaderRegion
        /// properties named after the wall.
        /// </summary>
        public static void CreateWallHeaderNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback, IWoodWall wall)
        {
            if (updateComponentsCallback == null || wall == null) { return; }
            IEnumerable<IWoodWallMember> wallHeaders = GetValidNailingMembers(wall, IsValidWallHeaderNailingMember);
            foreach (IWoodWallMember header in wallHeaders)
            {
                // Passing null opening properties selects the branch of
                // GetHeaderRegionPolygonComponenets that makes the whole header polygon a single
                // field region, with no trimmer edge strips.
                NailingRegionPolygonComponents nailingRegionComponents = GetHeaderRegionPolygonComponenets(null, header);
                if (!nailingRegionComponents.Any()) { continue; }
                NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(wall.Properties.SheathingProps.SheetZoneProps, NailingRegionType.WallHeaderRegion, wall.EntityName);
                updateComponentsCallback(header.ID, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
            }
        }
        #endregion


        #region Wall Junction Assembly

        /// <summary>
        /// Reports one region per junction, keyed by the junction's ID. It then calls AddFTAOStuds,
        /// which adds strip-bracing regions that reuse the JunctionMemberRegion type.
        /// </summary>
        public static void CreateWallJunctionNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback, IWoodWall wall)
        {
            if (updateComponentsCallback == null || wall == null) { return; }
            foreach (Junction junction in wall.InternalEntities.Filter(true, typeof(Junction)))
            {
                NailingRegionPolygonComponents nailingRegionComponents = GetJunctionPolygonComponenets(junction, wall);
                if (!nailingRegionComponents.Any()) { continue; }
                NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(wall.Properties.SheathingProps.SheetZoneProps, NailingRegionType.JunctionMemberRegion, junction.EntityName);
                updateComponentsCallback(junction.ID, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
            }
            AddFTAOStuds(updateComponentsCallback, wall);
        }

        /// <summary>
        /// Each StripBracingComponent that holds exactly one wood wall member yields a region whose
        /// polygon is that member's polygon, which is also the only field support. Components with
        /// zero or several members produce nothing. The single member is not run through
        /// IsValidForNailing on this path.
        /// </summary>
        private static void AddFTAOStuds(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback, IWoodWall wall)
        {
            foreach (StripBracingComponent stripBracing in wall.InternalEntities.Filter(false, typeof(StripBracingComponent)))
            {
                List<IWoodWallMember> woodMembers = stripBracing.InternalEntities.Filter(false, typeof(IWoodWallMember)).Cast<IWoodWallMember>().ToList();
                if (woodMembers.Count == 1)
                {
                    List<PolygonN> polygons = new List<PolygonN>();
                    polygons.Add(woodMembers[0].Poly);
                    NailingRegionPolygonComponents nailingRegionComponents = new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd) { RegionPolygon = woodMembers[0].Poly, FieldNailingSupportPolygons = polygons };
                    NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(wall.Properties.SheathingProps.SheetZoneProps, NailingRegionType.JunctionMemberRegion, stripBracing.EntityName);
                    updateComponentsCallback(stripBracing.ID, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
                }
            }
        }
        #endregion


        #region Beam Pocket Assembly

        /// <summary>
        /// Each beam pocket yields one region keyed by its own ID. The region comes from the union
        /// of its king and sole-plate members, with the outermost members as left and right edges
        /// and the members between them as field support.
        /// </summary>
        public static void CreateBeamPocketNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback, IWoodWall wall)
        {
            if (updateComponentsCallback == null || wall == null) { return; }
            foreach (BeamPocket beamPocket in wall.InternalEntities.Filter(true, typeof(BeamPocket)))
            {
                NailingRegionPolygonComponents nailingRegionComponents = GetBeamPocketPolygonComponenets(beamPocket, wall);
                if (!nailingRegionComponents.Any()) { continue; }
                NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(wall.Properties.SheathingProps.SheetZoneProps, NailingRegionType.BeamPocketRegion, beamPocket.EntityName);
                updateComponentsCallback(beamPocket.ID, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
            }
        }
        #endregion


        #region Opening Assembly

        /// <summary>
        /// Drives all opening-related regions. For each rough opening of each OpeningAssembly it
        /// reports the window or door region, the king-stud and jack-stud groups, the opening
        /// headers and the cripple bands. After all assemblies are done it trims jack-stud regions
        /// against the stored window and door regions.
        /// </summary>
        public static void CreateOpeningAssemblyNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback, IWoodWall wall)
        {
            if (updateComponentsCallback == null || wall == null) { return; }

            // The window and door counters are reset for each container, so the 1, 2, … sequence
            // used to derive sub-region IDs restarts per assembly and stays tied to that
            // assembly's ID.
            foreach (IContainRoughOpenings entity in wall.Entities.Filter(true, typeof(IContainRoughOpenings)))
            {
                uint windowsCount = 0;
                uint doorsCount = 0;

                foreach (IRoughOpening roughOpening in entity.ContainedRoughOpenings)
                {
                    // The cast depends only on the container, so a container that is not an
                    // OpeningAssembly skips every one of its rough openings.
                    OpeningAssembly openingAssembly = entity as OpeningAssembly;
                    if (openingAssembly == null) { continue; }

                    // This absolute hole polygon feeds both the window/door region and the cripple
                    // pipeline further down, so both start from the same opening rectangle.
                    PolygonN uncrippledRoughOpeningPolygon = roughOpening.CalcAbsoluteOpeningHolePolygon(wall as CommonWall, true);
                    if (!NailingRegionPolygonComponents.IsValidFastenerSupportPolygon(uncrippledRoughOpeningPolygon)) { continue; }

                    // Grows the opening outward by the trimmer, sill and filler widths and splits
                    // the added margin into header, sill and jamb strips; an invalid adjusted
                    // polygon gives empty components.
                    NailingRegionPolygonComponents nailingRegionComponents = GetWindowAndDoorPolygonComponenets(openingAssembly, uncrippledRoughOpeningPolygon, wall);
                    if (nailingRegionComponents.Any())
                    {
                        SheetZoneProperties sheetZoneProps = wall.Properties.SheathingProps.SheetZoneProps;
                        // The type comes from the assembly's ContainedRoughOpening. Any type other
                        // than Window takes the door path.
                        if (openingAssembly.ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Window)
                        {
                            windowsCount++;
                            NailingRegionProperties windowNailingRegionProperties = NailingRegionProperties.New(sheetZoneProps, NailingRegionType.WindowRegion, openingAssembly.EntityName);
                            // For example, the first window of an assembly uses count 1 and the
                            // second uses count 2, which gives two distinct derived IDs. Doors use
                            // their own counter and the Door type, so a window and a door can both
                            // use count 1.
                            Guid windowRegionID = CreateSubComponentRegionID(openingAssembly.ID, SubComponentRegionType.Window, windowsCount);
                            updateComponentsCallback(windowRegionID, nailingRegionComponents, windowNailingRegionProperties, wall.StartsAtRightEnd);
                        }
                        else
                        {
                            doorsCount++;
                            NailingRegionProperties doorNailingRegionProperties = NailingRegionProperties.New(sheetZoneProps, NailingRegionType.DoorRegion, openingAssembly.EntityName);
                            Guid doorRegionID = CreateSubComponentRegionID(openingAssembly.ID, SubComponentRegionType.Door, doorsCount);
                            updateComponentsCallback(doorRegionID, nailingRegionComponents, doorNailingRegionProperties, wall.StartsAtRightEnd);
                        }

                        // KING STUDS
                        CreateComponentStudRegion(updateComponentsCallback, IsValidKingStudNailingMember,
                            openingAssembly, wall, NailingRegionType.KingStudRegion, SubComponentRegionType.KingStudRegion);

                        // JACK STUDS
                        CreateComponentStudRegion(updateComponentsCallback, IsValidJackStudNailingMember,
                            openingAssembly, wall, NailingRegionType.JackStudRegion, SubComponentRegionType.JackStudRegion);
                    }

                    // Headers and cripple bands are created for every rough opening whose hole
                    // polygon is valid, even when the window/door components above came back
                    // empty.
                    CreateOpeningHeaderNailingRegionComponents(updateComponentsCallback, openingAssembly, wall);
                    CreateOpeningAssemblyCrippleRegionComponents(updateComponentsCallback, uncrippledRoughOpeningPolygon, openingAssembly, wall);
                }
            }
            // This runs once, after all assemblies. It reads the wall's own
            // NailingRegionComponents collection, so it only sees components that are already held
            // there at this point.
            AdjustShoulderAssemblyRegions(wall);
        }
        #endregion


        #region Wall Blocking

        /// <summary>
        /// Each AccessoryBlocking reports one region under its own ID. Its Blocking members are the
        /// field support, their polygons are also kept as ComplexRegionPolygons, and their bounding
        /// box is the region.
        /// </summary>
        public static void CreateWallBlockingNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback, IWoodWall wall)
        {
            if (updateComponentsCallback == null || wall == null) { return; }
            foreach (AccessoryBlocking blocking in wall.InternalEntities.Filter(true, typeof(AccessoryBlocking)))
            {
                NailingRegionPolygonComponents nailingRegionComponents = GetWallBlockingPolygonComponenets(blocking, wall);
                if (!nailingRegionComponents.Any()) { continue; }
                NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(wall.Properties.SheathingProps.SheetZoneProps, NailingRegionType.BlockingRegion, blocking.EntityName);
                updateComponentsCallback(blocking.ID, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
            }
        }
        #endregion


        #region Plates

        /// <summary>
        /// Each Plates entity gives one region under the Plates ID. IsTopPlate picks between
        /// TopPlateRegion and BottomPlateRegion, and the matching predicate also picks which edge
        /// list receives the first plate row.
        /// </summary>
        public static void CreateWallPlatesNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback, IWoodWall wall)
        {
            if (updateComponentsCallback == null || wall == null) { return; }
            foreach (Plates plates in wall.InternalEntities.Filter(true, typeof(Plates)))
            {
                NailingRegionPolygonComponents nailingRegionComponents = GetWallPlatesPolygonComponenets(plates, wall);
                if (!nailingRegionComponents.Any()) { continue; }
                SheetZoneProperties sheetZoneProps = wall.Properties.SheathingProps.SheetZoneProps;
                NailingRegionType regionType = plates.IsTopPlate() ? NailingRegionType.TopPlateRegion : NailingRegionType.BottomPlateRegion;
                NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(sheetZoneProps, regionType, plates.EntityName);
                updateComponentsCallback(plates.ID, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
            }
        }

        /// <summary>
        /// The outermost plates are reported separately. Only VeryTopPlate or VeryBottomPlate
        /// pieces are used, and the ID is derived from the Plates ID with count 1. Because the
        /// derivation always changes at least one byte, this region never shares the ID of the
        /// ordinary plate region reported for the same Plates entity.
        /// </summary>
        public static void CreateWallVeryTopBottomPlatesNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback, IWoodWall wall)
        {
            if (updateComponentsCallback == null || wall == null) { return; }
            foreach (Plates plates in wall.InternalEntities.Filter(true, typeof(Plates)))
            {
                NailingRegionPolygonComponents nailingRegionComponents = GetWallVeryTopBottomPlatesPolygonComponenets(plates, wall);
                if (!nailingRegionComponents.Any()) { continue; }
                SheetZoneProperties sheetZoneProps = wall.Properties.SheathingProps.SheetZoneProps;
                NailingRegionType regionType = plates.IsTopPlate() ? NailingRegionType.VeryTopPlateRegion : NailingRegionType.VeryBottomPlateRegion;
                NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(sheetZoneProps, regionType, plates.EntityName);
                SubComponentRegionType subComponentRegionType = plates.IsTopPlate() ? SubComponentRegionType.VeryTopPlateRegion : SubComponentRegionType.VeryBottomPlateRegion;
                Guid customRegionIDForVeryPlate = CreateSubComponentRegionID(plates.ID, subComponentRegionType, 1);
                updateComponentsCallback(customRegionIDForVeryPlate, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
            }
        }
        #endregion




        #region OpeningAssembly

        /// <summary>
        /// Reports free-form headers that belong to this assembly, each under an ID derived from
        /// the assembly ID and a header count. The count is incremented before the empty check, so
        /// a skipped header still uses up its number and the headers after it keep the same IDs.
        /// </summary>
        private static void CreateOpeningHeaderNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback, OpeningAssembly openingAssembly, IWoodWall wall)
        {
            if (updateComponentsCallback == null || openingAssembly == null || wall == null) { return; }
            uint headerCount = 0;
            IEnumerable<IWoodWallMember> headerMembers = GetValidNailingMembers(openingAssembly, IsValidOpeningHeaderNailingMember);
            foreach (IWoodWallMember header in headerMembers)
            {
                headerCount++;
                // Passing the assembly's properties lets a free-form header be split into left and
                // right trimmer strips, sized from the trimmer ply counts, around a field strip.
                NailingRegionPolygonComponents nailingRegionComponents = GetHeaderRegionPolygonComponenets(openingAssembly.Properties, header);
                if (!nailingRegionComponents.Any()) { continue; }
                NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(wall.Properties.SheathingProps.SheetZoneProps,
                    NailingRegionType.WallHeaderRegion, openingAssembly.EntityName);
                Guid headerRegionID = CreateSubComponentRegionID(openingAssembly.ID, SubComponentRegionType.OpeningAssemblyHeader, headerCount);
                updateComponentsCallback(headerRegionID, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
            }
        }

        /// <summary>
        /// Cripple pipeline. It first builds the cripple-adjusted opening rectangle, then cuts
        /// rectangular candidate bands below the opening, between stacked headers and above the top
        /// header. It fills those bands with cripple members, drops the bands that stayed empty and
        /// reports the rest with 1-based counts.
        /// </summary>
        private static void CreateOpeningAssemblyCrippleRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback,
            PolygonN roughOpeningPolygon, OpeningAssembly openingAssembly, IWoodWall wall)
        {
            if (updateComponentsCallback == null || roughOpeningPolygon == null || openingAssembly == null || wall == null) { return; }
            PolygonN crippleAdjustedRoughOpeningPolygon = GetCrippleAdjustedRoughOpeningPolygon(roughOpeningPolygon, openingAssembly, wall);
            // An adjusted rectangle that fails the support-polygon check stops the whole pipeline,
            // so no cripple regions are reported for this opening.
            if (!NailingRegionPolygonComponents.IsValidFastenerSupportPolygon(crippleAdjustedRoughOpeningPolygon)) { return; }

            List<NailingRegionPolygonComponents> crippleRegionComponents = GetOpeningAssemblyCrippleRegionComponents(crippleAdjustedRoughOpeningPolygon, openingAssembly, wall);
            // Each qualifying cripple member is added to every band that completely contains it,
            // classed as top, bottom, left, right or field support.
            PopulateCrippleRegionNailingSupportPolygons(openingAssembly, ref crippleRegionComponents);
            RemoveEmptyPolygonComponents(crippleRegionComponents);

            // The count advances only for regions that are actually reported, so cripple IDs use
            // consecutive numbers starting at 1.
            uint crippleCount = 0;
            foreach (NailingRegionPolygonComponents regionComponents in crippleRegionComponents)
            {
                if (!regionComponents.Any()) { continue; }
                crippleCount++;
                NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(wall.Properties.SheathingProps.SheetZoneProps, NailingRegionType.CrippleRegion, openingAssembly.EntityName);
                Guid crippleRegionID = CreateSubComponentRegionID(openingAssembly.ID, SubComponentRegionType.CrippleRegion, crippleCount);
                updateComponentsCallback(crippleRegionID, regionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
            }
        }
        #endregion





        #region Wall CustomComponents

        /// <summary>
        /// For each custom component it first reports the king-stud and jack-stud groups, then
        /// makes one pass over the elevation blobs, handling header blobs and window or door
        /// rough-opening blobs. All reported regions share the wall's sheet-zone properties.
        /// </summary>
        public static void CreateCustomComponentNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback, IWoodWall wall)
        {
            if (updateComponentsCallback == null || wall == null) { return; }
            SheetZoneProperties sheetZoneProps = wall.Properties.SheathingProps.SheetZoneProps;
            foreach (CustomComponent customComponent in wall.Entities.Filter(true, typeof(CustomComponent)))
            {
                // KING STUDS
                CreateComponentStudRegion(updateComponentsCallback, IsValidKingStudNailingMember,
                    customComponent, wall, NailingRegionType.KingStudRegion, SubComponentRegionType.KingStudRegion);

                // JACK STUDS
                CreateComponentStudRegion(updateComponentsCallback, IsValidJackStudNailingMember,
                    customComponent, wall, NailingRegionType.JackStudRegion, SubComponentRegionType.JackStudRegion);

                // The header counter rises for every header blob, including ones whose components
                // come back empty. The window and door counters rise only after a non-empty
                // result, so those numbers stay consecutive.
                uint headerCount = 0, windowCount = 0, doorCount = 0;
                foreach (ICustomComponentElevationBlob customComponentBlob in customComponent.InternalEntities.Filter(true, typeof(ICustomComponentElevationBlob)))
                {

                    CustomComponentHeader customComponentHeader = customComponentBlob as CustomComponentHeader;
                    if (customComponentHeader != null)
                    {
                        headerCount++;
                        NailingRegionPolygonComponents nailingRegionComponents = GetCustomComponentHeaderPolygons(customComponent, customComponentHeader, wall);
                        if (!nailingRegionComponents.Any()) { continue; }
                        NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(sheetZoneProps, NailingRegionType.WallHeaderRegion, customComponentBlob.MemberName);
                        Guid headerRegionID = CreateSubComponentRegionID(customComponent.ID, SubComponentRegionType.OpeningAssemblyHeader, headerCount);
                        updateComponentsCallback(headerRegionID, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
                        // The continue keeps a header blob from also being tested as a rough
                        // opening.
                        continue;
                    }

                    CustomComponentRoughOpening customComponentRoughOpening = customComponentBlob as CustomComponentRoughOpening;
                    if (customComponentRoughOpening != null)
                    {
                        // A rough opening whose component type is neither Window nor Door produces
                        // no region. Blobs that are neither headers nor rough openings are ignored
                        // as well.
                        if (customComponentRoughOpening.Properties.ComponentType == ComponentBuilderOpeningType.Window)
                        {
                            NailingRegionPolygonComponents nailingRegionComponents = GetCustomComponentRoughOpeningPolygons(customComponent, customComponentRoughOpening, wall);
                            if (!nailingRegionComponents.Any()) { continue; }
                            windowCount++;
                            NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(sheetZoneProps, NailingRegionType.WindowRegion, customComponentBlob.MemberName);
                            Guid windowRegionID = CreateSubComponentRegionID(customComponent.ID, SubComponentRegionType.Window, windowCount);
                            updateComponentsCallback(windowRegionID, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
                        }
                        else if (customComponentRoughOpening.Properties.ComponentType == ComponentBuilderOpeningType.Door)
                        {
                            NailingRegionPolygonComponents nailingRegionComponents = GetCustomComponentRoughOpeningPolygons(customComponent, customComponentRoughOpening, wall);
                            if (!nailingRegionComponents.Any()) { continue; }
                            doorCount++;
                            NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(sheetZoneProps, NailingRegionType.DoorRegion, customComponentBlob.MemberName);
                            Guid doorRegionID = CreateSubComponentRegionID(customComponent.ID, SubComponentRegionType.Door, doorCount);
                            updateComponentsCallback(doorRegionID, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits a custom component header into a left shoulder strip, a right shoulder strip and
        /// a field strip, all at the header's full height. Empty components are returned unless the
        /// header has exactly one used region. For example, a header spanning 0–48 with shoulders
        /// spanning −3–3 and 45–51 gives a left strip 0–3, a right strip 45–48 and a field strip
        /// 3–45.
        /// </summary>
        public static NailingRegionPolygonComponents GetCustomComponentHeaderPolygons(CustomComponent customComponent, CustomComponentHeader customComponentHeader, IWoodWall wall)
        {
            if (customComponent == null || customComponentHeader == null || wall == null || customComponentHeader.UsedRegions.Count() != 1)
            {
                return new NailingRegionPolygonComponents();
            }
            PolygonN customComponentHeaderPoly = new PolygonN(customComponentHeader.UsedRegions.BoundingRegion.RegionPolygon);
            float headerTopY = customComponentHeaderPoly.Top();
            float headerBottomY = customComponentHeaderPoly.Bottom();
            float headerLeftX = customComponentHeaderPoly.Left();
            float headerRightX = customComponentHeaderPoly.Right();

            PolygonN leftNailingRegion;
            // The shoulder justification for each side is flipped when the wall starts at its
            // right end.
            ComponentShoulderJustification leftShoulderJustification = wall.StartsAtRightEnd ? ComponentShoulderJustification.Left : ComponentShoulderJustification.Right;
            float leftCShoulderStartX, leftCShoulderEndX;
            if (TryGetCustomShoulderExtents(customComponent, leftShoulderJustification, headerLeftX, headerRightX, true, out leftCShoulderStartX, out leftCShoulderEndX)
                && leftCShoulderStartX.IsNotEqual(leftCShoulderEndX, Units.ToleranceDistance))
            {
                leftNailingRegion = new PolygonN(GetPointArrayFromRegionExtents(headerLeftX, headerTopY, leftCShoulderEndX, headerBottomY));
            }
            else
            {
                leftNailingRegion = new PolygonN();
            }

            PolygonN rightNailingRegion;
            ComponentShoulderJustification rightShoulderJustification = wall.StartsAtRightEnd ? ComponentShoulderJustification.Right : ComponentShoulderJustification.Left;
            float rightCShoulderStartX, rightCShoulderEndX;
            if (TryGetCustomShoulderExtents(customComponent, rightShoulderJustification, headerLeftX, headerRightX, false, out rightCShoulderStartX, out rightCShoulderEndX)
                && rightCShoulderStartX.IsNotEqual(rightCShoulderEndX, Units.ToleranceDistance))
            {
                rightNailingRegion = new PolygonN(GetPointArrayFromRegionExtents(rightCShoulderStartX, headerTopY, headerRightX, headerBottomY));
            }
            else
            {
                rightNailingRegion = new PolygonN();
            }

            // When a side has no shoulder strip, the field strip runs to that end of the header.
            // For example, with no shoulders at all the field strip equals the whole header width.
            float fieldStudSupportRegionLeftX = leftNailingRegion.Points.Any() ? leftNailingRegion.Right() : headerLeftX;
            float fieldStudSupportRegionRightX = rightNailingRegion.Points.Any() ? rightNailingRegion.Left() : headerRightX;
            PolygonN fieldNailingRegion = new PolygonN(GetPointArrayFromRegionExtents(fieldStudSupportRegionLeftX, headerTopY, fieldStudSupportRegionRightX, headerBottomY));

            return new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
            {
                RegionPolygon = customComponentHeaderPoly,
                LeftEdgeNailingSupportPolygons = new List<PolygonN>() { leftNailingRegion },
                RightEdgeNailingSupportPolygons = new List<PolygonN>() { rightNailingRegion },
                FieldNailingSupportPolygons = new List<PolygonN>() { fieldNailingRegion }
            };
        }

        /// <summary>
        /// Groups the qualifying members of wallEntity into clusters that touch each other and
        /// reports each cluster as a field-only region, with its bounding box as the region
        /// polygon. Each group key (1, 2, … in left-to-right order of the first member) is the
        /// count used for the derived ID, so the same stud layout gives the same IDs on each run.
        /// One properties object is built and shared by every group.
        /// </summary>
        private static void CreateComponentStudRegion(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback,
            Predicate<IWoodWallMember> isValidNailingMember, IEntityContainer wallEntity, IWoodWall wall, NailingRegionType nailingRegionType, SubComponentRegionType openingAssemblyRegionType)
        {
            NailingRegionProperties nailingRegionProperties = NailingRegionProperties.New(wall.Properties.SheathingProps.SheetZoneProps, nailingRegionType, ((IEntity) wallEntity).EntityName);
            // The member polygons have already been de-duplicated within tolerance, so two members
            // with the same outline count as one.
            Dictionary<uint, List<PolygonN>> validComponentStudPolygonGroups = GroupPolygonRegions(GetValidNailingMemberPolygons(wallEntity, isValidNailingMember));
            foreach (uint regionKey in validComponentStudPolygonGroups.Keys)
            {
                List<PolygonN> studAssemblyComponents = validComponentStudPolygonGroups[regionKey];
                NailingRegionPolygonComponents nailingRegionComponents = new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
                {
                    FieldNailingSupportPolygons = studAssemblyComponents,
                    RegionPolygon = GetBoundingPolygon(studAssemblyComponents)
                };
                if (!nailingRegionComponents.Any()) { continue; }
                Guid regionID = CreateSubComponentRegionID(((IEntity) wallEntity).ID, openingAssemblyRegionType, regionKey);
                updateComponentsCallback(regionID, nailingRegionComponents, nailingRegionProperties, wall.StartsAtRightEnd);
            }
        }

        /// <summary>
        /// Chains polygons into groups ordered by left X and returns them under keys 1, 2, … . For
        /// example, studs at X 0–1.5, 1.5–3 and 20–21.5 give key 1 for the first two and key 2 for
        /// the third. An empty input list gives an empty dictionary.
        /// </summary>
        private static Dictionary<uint, List<PolygonN>> GroupPolygonRegions(List<PolygonN> sourcePolygons)
        {
            // Sorting happens in place, so the caller's list is reordered.
            sourcePolygons.Sort((p1, p2) => p1.Left().CompareTo(p2.Left()));
            Dictionary<uint, List<PolygonN>> regionPolygons = new Dictionary<uint, List<PolygonN>>();
            uint regionCount = 0;
            List<PolygonN> addedPolygons = new List<PolygonN>();
            foreach (PolygonN sourcePolygon in sourcePolygons)
            {
                // A polygon already placed in a group is not used to start a new group.
                if (!addedPolygons.Contains(sourcePolygon))
                {
                    regionCount++;
                    List<PolygonN> newRegion = new List<PolygonN>();
                    newRegion.Add(sourcePolygon);
                    regionPolygons.Add(regionCount, newRegion);
                    addedPolygons.Add(sourcePolygon);
                    PolygonN regionMemberPoly = sourcePolygon;
                    foreach (PolygonN additionalPolygon in sourcePolygons)
                    {
                        if (ReferenceEquals(regionMemberPoly, additionalPolygon)) { continue; }
                        PolygonN additionalInflatedPoly;
                        // Inflating by a quarter inch lets members that only touch, or have a
                        // small gap between them, count as adjacent.
                        additionalPolygon.Inflate(Units.TolQuarterInchToInternal, out additionalInflatedPoly);
                        if (additionalInflatedPoly.Overlaps(regionMemberPoly))
                        {
                            regionPolygons[regionCount].Add(additionalPolygon);
                            addedPolygons.Add(additionalPolygon);
                            // The chain then continues from the newly added polygon, so a row of
                            // studs that touch each other ends up in one group even when the studs
                            // at its two ends are far apart.
                            regionMemberPoly = additionalPolygon;
                        }
                    }
                }
            }
            return regionPolygons;
        }

        /// <summary>
        /// Builds a custom component's window or door region from its single blob polygon, widening
        /// each side to the framing member that sits against it. Empty components are returned
        /// unless the blob has exactly one polygon.
        /// </summary>
        private static NailingRegionPolygonComponents GetCustomComponentRoughOpeningPolygons(CustomComponent customComponent, CustomComponentRoughOpening customComponentRoughOpeing, IWoodWall wall)
        {
            if (customComponent == null || customComponentRoughOpeing == null || wall == null || customComponentRoughOpeing.BlobPolys.Count() != 1)
            {
                return new NailingRegionPolygonComponents();
            }
            float sillToHeaderHeight, wallBottomY;
            // The out values arrive in the order top, then bottom, so sillToHeaderHeight holds the
            // bottom Y of the plate-trimmed wall area.
            GetInnerWallRegionVerticalExtents(out wallBottomY, out sillToHeaderHeight, wall);
            bool openingHasSill = customComponentRoughOpeing.Properties.IsWindow;
            PolygonN unalteredOpeningPoly = customComponentRoughOpeing.BlobPolys[0];
            float openingTopY = unalteredOpeningPoly.Top();
            // For a non-window, the region's bottom is the blob bottom plus that second value, and
            // no sill member is searched for later.
            float openingBottomY = openingHasSill ? unalteredOpeningPoly.Bottom() : unalteredOpeningPoly.Bottom() + sillToHeaderHeight;
            float openingLeftX = unalteredOpeningPoly.Left();
            float openingRightX = unalteredOpeningPoly.Right();
            List<PolygonN> openingTopEdgePolygon = new List<PolygonN>();
            List<PolygonN> openingBottomEdgePolygon = new List<PolygonN>();
            List<PolygonN> openingLeftEdgePolygon = new List<PolygonN>();
            List<PolygonN> openingRightEdgePolygon = new List<PolygonN>();
            // Check each CustomComponentMember for Overlap
            foreach (IWoodWallMember customComponentMember in customComponent.InternalEntities.Filter(true, typeof(IWoodWallMember)))
            {
                // Free-form header and multi-ply members are never used as jambs, header or sill
                // here.
                if (customComponentMember.Type == MemberType.FreeFormHeaderMember || customComponentMember.Type == MemberType.MultiPlyMember) { continue; }
                if (customComponentMember.IsVertical)
                {
                    // A vertical member whose right edge lies on the opening's left edge is the
                    // left jamb. The region's left X moves to the member's left side. If several
                    // members match, the last one found wins.
                    if (LeftAndRightEdgesOverlap(customComponentMember.Poly, unalteredOpeningPoly))
                    {
                        openingLeftX = customComponentMember.Poly.Left();
                        openingLeftEdgePolygon = new List<PolygonN>() { customComponentMember.Poly };
                    }
                    else if (LeftAndRightEdgesOverlap(unalteredOpeningPoly, customComponentMember.Poly))
                    {
                        openingRightX = customComponentMember.Poly.Right();
                        openingRightEdgePolygon = new List<PolygonN>() { customComponentMember.Poly };
                    }
                    continue;
                }
                // A horizontal member whose bottom edge lies on the opening's top edge becomes the
                // header support, and the region's top moves up to the member's top.
                if (TopAndBottomEdgesOverlap(customComponentMember.Poly, unalteredOpeningPoly))
                {
                    openingTopY = customComponentMember.Poly.Top();
                    openingTopEdgePolygon = new List<PolygonN>() { customComponentMember.Poly };
                }
                else if (openingHasSill && TopAndBottomEdgesOverlap(unalteredOpeningPoly, customComponentMember.Poly))
                {
                    openingBottomY = customComponentMember.Poly.Bottom();
                    openingBottomEdgePolygon = new List<PolygonN>() { customComponentMember.Poly };
                }
            }
            return new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
            {
                RegionPolygon = new PolygonN(new FRect(openingLeftX, openingTopY, openingRightX, openingBottomY)),
                TopEdgeNailingSupportPolygons = openingTopEdgePolygon,
                BottomEdgeNailingSupportPolygons = openingBottomEdgePolygon,
                LeftEdgeNailingSupportPolygons = openingLeftEdgePolygon,
                RightEdgeNailingSupportPolygons = openingRightEdgePolygon
            };
        }
        #endregion



        #region NailingRegionComponent Helpers

        /// <summary>
        /// Builds a junction region from its qualifying studs, trimmers and flat user-defined
        /// members. Touching members are merged into blocks, and the outer blocks supply edge
        /// support.
        /// </summary>
        private static NailingRegionPolygonComponents GetJunctionPolygonComponenets(Junction junction, IWoodWall wall)
        {
            if (junction == null || wall == null) { return new NailingRegionPolygonComponents(); }
            List<PolygonN> polygons = GetValidNailingMemberPolygons(junction, IsValidJunctionNailingMember);
            if (!polygons.Any()) { return new NailingRegionPolygonComponents(); }
            // A copy is passed because CreateSortedUnionPolygons removes entries from the list it
            // is given, and the original member polygons are still needed below for the
            // containment tests.
            List<PolygonN> sourceRegionPolygons = CreateSortedUnionPolygons(new List<PolygonN>(polygons));
            // When all members merge into one block, that block is both the region and the only
            // field support, and no edges are set.
            if (sourceRegionPolygons.Count() == 1)
            {
                return new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
                {
                    RegionPolygon = sourceRegionPolygons[0],
                    FieldNailingSupportPolygons = sourceRegionPolygons
                };
            }

            // CreateSortedUnionPolygons walks the sorted list backwards, so its output is
            // re-sorted by ascending left X here.
            sourceRegionPolygons.Sort((p1, p2) => p1.Left().CompareTo(p2.Left()));
            // With two or more blocks sorted by left X, this holds whenever the leftmost block
            // starts strictly left of the rightmost. In that case the members inside the outer
            // blocks are the edges. For example, with three blocks, the members inside block 1 are
            // the left edge, the members inside block 3 are the right edge and block 2 is field;
            // with two blocks the field is empty.
            bool startsAtRightEdge = sourceRegionPolygons.First().Left() < sourceRegionPolygons.Last().Left();
            if (startsAtRightEdge)
            {
                List<PolygonN> polygonComponentsLeftEdge = GetPolygonsContainedInRegion(polygons, sourceRegionPolygons.First());
                List<PolygonN> polygonComponentsRightEdge = GetPolygonsContainedInRegion(polygons, sourceRegionPolygons.Last());
                List<PolygonN> polygonComponentsField = sourceRegionPolygons.Count() > 2 ? sourceRegionPolygons.GetRange(1, sourceRegionPolygons.Count() - 2) : new List<PolygonN>();

                return new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
                {
                    RegionPolygon = GetBoundingPolygon(sourceRegionPolygons),
                    LeftEdgeNailingSupportPolygons = polygonComponentsLeftEdge,
                    RightEdgeNailingSupportPolygons = polygonComponentsRightEdge,
                    FieldNailingSupportPolygons = polygonComponentsField,
                    ComplexRegionPolygons = sourceRegionPolygons
                };
            }
            else
            {
                // When the leftmost and rightmost blocks share a left X, every block is treated as
                // field and no edge support is set.
                return new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
                {
                    RegionPolygon = GetBoundingPolygon(sourceRegionPolygons),
                    FieldNailingSupportPolygons = sourceRegionPolygons,
                    ComplexRegionPolygons = sourceRegionPolygons
                };
            }
        }

        /// <summary>
        /// Uses Blocking-type members only. The members are not merged, so each member polygon is
        /// its own field and complex polygon.
        /// </summary>
        private static NailingRegionPolygonComponents GetWallBlockingPolygonComponenets(AccessoryBlocking accessoryBlocking, IWoodWall wall)
        {
            if (accessoryBlocking == null || wall == null) { return new NailingRegionPolygonComponents(); }
            List<PolygonN> polygons = GetValidNailingMemberPolygons(accessoryBlocking, IsValidBlockingNailingMember);
            if (!polygons.Any()) { return new NailingRegionPolygonComponents(); }
            return new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
            {
                FieldNailingSupportPolygons = polygons,
                RegionPolygon = GetBoundingPolygon(polygons),
                ComplexRegionPolygons = polygons
            };
        }

        /// <summary>
        /// Empty components are returned for null inputs or when no plate pieces qualify. Top
        /// plates put their first row into TopEdgeNailingSupportPolygons, and bottom plates put it
        /// into BottomEdgeNailingSupportPolygons.
        /// </summary>
        private static NailingRegionPolygonComponents GetWallPlatesPolygonComponenets(Plates wallPlates, IWoodWall wall)
        {
            NailingRegionPolygonComponents nailingPolygonComponents = new NailingRegionPolygonComponents();
            if (wallPlates != null && wall != null)
            {
                bool isTopPlate = wallPlates.IsTopPlate();
                List<PolygonN> edgePlatePolygons;
                List<PolygonN> fieldPlatePolygons;
                List<PolygonN> platePolygons;

                if (isTopPlate)
                {
                    platePolygons = GetPlatePolygons(wallPlates, IsValidTopPlateNailingMember, out edgePlatePolygons, out fieldPlatePolygons);
                }
                else
                {
                    platePolygons = GetPlatePolygons(wallPlates, IsValidBottomPlateNailingMember, out edgePlatePolygons, out fieldPlatePolygons);
                }
                if (platePolygons.Any())
                {
                    if (isTopPlate)
                    {
                        nailingPolygonComponents = new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
                        {
                            TopEdgeNailingSupportPolygons = edgePlatePolygons,
                            FieldNailingSupportPolygons = fieldPlatePolygons,
                            RegionPolygon = GetBoundingPolygon(platePolygons)
                        };
                    }
                    else
                    {
                        nailingPolygonComponents = new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
                        {
                            BottomEdgeNailingSupportPolygons = edgePlatePolygons,
                            FieldNailingSupportPolygons = fieldPlatePolygons,
                            RegionPolygon = GetBoundingPolygon(platePolygons)
                        };
                    }
                }
            }
            return nailingPolygonComponents;
        }

        /// <summary>
        /// Returns every qualifying plate polygon and splits the rows into edge and field support.
        /// Rows of type Field are excluded from the split. The remaining rows are ordered by
        /// PlateType; the first one supplies the edge polygons and every later one adds field
        /// polygons. Pieces in Field-type rows only appear in the returned overall list, which the
        /// caller uses for the bounding region.
        /// </summary>
        private static List<PolygonN> GetPlatePolygons(Plates wallPlates, Predicate<IWoodWallMember> isValidNailingMember, out List<PolygonN> edgePlatesPolygons, out List<PolygonN> fieldPlatesPolygons)
        {
            fieldPlatesPolygons = new List<PolygonN>();
            edgePlatesPolygons = new List<PolygonN>();

            List<PolygonN> platePolygons = GetValidNailingMemberPolygons(wallPlates, isValidNailingMember);
            List<PlateRow> wallPlateRows = new List<PlateRow>();
            foreach (PlateRow plateRow in wallPlates.Entities.Filter<PlateRow>(true).OrderBy(r => r.PlateType).Where(r => r.PlateType != PlateType.Field))
            {
                wallPlateRows.Add(plateRow);
            }
            // When no rows qualify, both out lists stay empty, so the caller gets a region with no
            // edge or field support.
            if (wallPlateRows.Any())
            {
                edgePlatesPolygons = GetValidNailingMemberPolygons(wallPlateRows[0], isValidNailingMember);
                for (int i = 1; i < wallPlateRows.Count; i++)
                {
                    fieldPlatesPolygons.AddRange(GetValidNailingMemberPolygons(wallPlateRows[i], isValidNailingMember));
                }
            }
            return platePolygons;
        }

        /// <summary>
        /// Every VeryTopPlate or VeryBottomPlate piece becomes field support, with the bounding box
        /// as the region; no edge lists are set.
        /// </summary>
        private static NailingRegionPolygonComponents GetWallVeryTopBottomPlatesPolygonComponenets(Plates wallPlates, IWoodWall wall)
        {
            if (wallPlates == null || wall == null) { return new NailingRegionPolygonComponents(); }
            List<PolygonN> polygons = wallPlates.IsTopPlate() ? GetValidNailingMemberPolygons(wallPlates, IsValidVeryTopPlateNailingMember) : GetValidNailingMemberPolygons(wallPlates, IsValidVeryBottomPlateNailingMember);

            if (!polygons.Any()) { return new NailingRegionPolygonComponents(); }
            return new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
            {
                FieldNailingSupportPolygons = polygons,
                RegionPolygon = GetBoundingPolygon(polygons)
            };
        }

        private static NailingRegionPolygonComponents GetBeamPocketPolygonComponenets(BeamPocket beamPocket, IWoodWall wall)
        {
            if (beamPocket == null || wall == null) { return new NailingRegionPolygonComponents(); }
            // When there are several shoulder members, their polygons are merged into blocks that
            // touch; a single member is kept as it is.
            List<PolygonN> polygons = GetShoulderAssemblyUnionPolygons(beamPocket);
            if (!polygons.Any()) { return new NailingRegionPolygonComponents(); }
            NailingRegionPolygonComponents nailingRegionComponents = new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
            {
                RegionPolygon = polygons.Count() > 0 ? polygons[0] : new PolygonN(),
                LeftEdgeNailingSupportPolygons = GetShoulderAssemblyLeftEdgePolygon(beamPocket)
            };
            List<PolygonN> beamPocketRightEdgePolygons = new List<PolygonN>();
            foreach (PolygonN rightEdgePolygon in GetShoulderAssemblyRightEdgePolygon(beamPocket))
            {
                if (!NailingRegionPolygonComponents.IsValidFastenerSupportPolygon(rightEdgePolygon)) { continue; }
                // A right-edge candidate equal within tolerance to the left edge is dropped. A
                // pocket with a single member therefore keeps it only as the left edge, and its
                // right-edge list and field stay empty.
                if (!nailingRegionComponents.LeftEdgeNailingSupportPolygons.Exists(p => p.Equals(rightEdgePolygon, Units.ToleranceDistance)))
                {
                    beamPocketRightEdgePolygons.Add(rightEdgePolygon);
                }
            }
            nailingRegionComponents.RightEdgeNailingSupportPolygons = beamPocketRightEdgePolygons;
            // The field is built from the edges just chosen, so it must be set after both edge
            // lists are filled.
            nailingRegionComponents.FieldNailingSupportPolygons = GetStudAssemblyCenterPolygons(beamPocket, nailingRegionComponents.LeftEdgeNailingSupportPolygons, nailingRegionComponents.RightEdgeNailingSupportPolygons, wall);
            return nailingRegionComponents;
        }

        /// <summary>
        /// Grows the rough opening outward and splits the added margin into strips. Example: an
        /// opening spanning X 0–36 and Y 0–48, with 2-ply 1.5 trimmers on each side, a 3 sill and a
        /// 1.5 filler, becomes −3–39 by −3–49.5. The header strip is 0–36 by 48–49.5, the sill
        /// strip 0–36 by −3–0, and the jambs are −3–0 and 36–39 at full adjusted height.
        /// </summary>
        private static NailingRegionPolygonComponents GetWindowAndDoorPolygonComponenets(OpeningAssembly openingAssembly, PolygonN openingPolygon, IWoodWall wall)
        {
            if (openingAssembly == null || wall == null || !NailingRegionPolygonComponents.IsValidFastenerSupportPolygon(openingPolygon)) { return new NailingRegionPolygonComponents(); }
            (float newTopY, float newBotY, float newLeftX, float newRightX) = GetOpeningNailingRegionAdjustments(openingAssembly, openingPolygon);
            PolygonN adjustedOpeningPolygon = AdjustRectangularPolygon(openingPolygon, newTopY, newBotY, newLeftX, newRightX);
            if (!NailingRegionPolygonComponents.IsValidFastenerSupportPolygon(adjustedOpeningPolygon)) { return new NailingRegionPolygonComponents(); }
            // The header and sill strips span only the opening's width, while the jamb strips span
            // the full adjusted height, so the corner squares belong to the jambs.
            PolygonN headerNailingRegion = new PolygonN(GetPointArrayFromRegionExtents(openingPolygon.Left(), adjustedOpeningPolygon.Top(), openingPolygon.Right(), openingPolygon.Top()));
            PolygonN sillNailingRegion = new PolygonN(GetPointArrayFromRegionExtents(openingPolygon.Left(), openingPolygon.Bottom(), openingPolygon.Right(), adjustedOpeningPolygon.Bottom()));
            PolygonN leftNailingRegion = new PolygonN(GetPointArrayFromRegionExtents(adjustedOpeningPolygon.Left(), adjustedOpeningPolygon.Top(), openingPolygon.Left(), adjustedOpeningPolygon.Bottom()));
            PolygonN rightNailingRegion = new PolygonN(GetPointArrayFromRegionExtents(openingPolygon.Right(), adjustedOpeningPolygon.Top(), adjustedOpeningPolygon.Right(), adjustedOpeningPolygon.Bottom()));
            NailingRegionPolygonComponents nailingRegionComponents = new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
            {
                RegionPolygon = adjustedOpeningPolygon,
                TopEdgeNailingSupportPolygons = new List<PolygonN>() { headerNailingRegion },
                LeftEdgeNailingSupportPolygons = new List<PolygonN>() { leftNailingRegion },
                RightEdgeNailingSupportPolygons = new List<PolygonN>() { rightNailingRegion }
            };
            // Only windows get bottom-edge support; for doors the sill strip is computed but not
            // assigned.
            if (openingAssembly.ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Window)
            {
                nailingRegionComponents.BottomEdgeNailingSupportPolygons = new List<PolygonN>() { sillNailingRegion };
            }
            return nailingRegionComponents;
        }

        /// <summary>
        /// Builds a region for the shoulder on one side of an opening. The chosen side's edge comes
        /// from all shoulder members of the assembly. The opposite edge is limited to members
        /// inside the shoulder region (inflated by tolerance) that are not equal to the chosen
        /// edge, and the field is the members between the two edges.
        /// </summary>
        private static NailingRegionPolygonComponents GetShoulderAssemblyPolygonComponenets(OpeningAssembly openingAssembly, PolygonN openingPolygon, PolygonN shoulderAssemblyRegion, IWoodWall wall, bool isLeftStudAssemblyRegion)
        {
            if (openingAssembly == null || wall == null
                || !NailingRegionPolygonComponents.IsValidFastenerSupportPolygon(openingPolygon)
                || !NailingRegionPolygonComponents.IsValidFastenerSupportPolygon(shoulderAssemblyRegion))
            {
                return new NailingRegionPolygonComponents();
            }
            List<PolygonN> shoulderAssemblyLeftEdgePolygons = new List<PolygonN>();
            List<PolygonN> shoulderAssemblyRightEdgePolygons = new List<PolygonN>();
            if (isLeftStudAssemblyRegion)
            {
                shoulderAssemblyLeftEdgePolygons = GetShoulderAssemblyLeftEdgePolygon(openingAssembly);
                List<PolygonN> shouldersAssemblyOnlyPlyRightEdgePolygons = new List<PolygonN>();
                foreach (PolygonN rightEdgePolygon in GetShoulderAssemblyRightEdgePolygon(openingAssembly, shoulderAssemblyRegion))
                {
                    if (!shoulderAssemblyLeftEdgePolygons.Exists(p => p.Equals(rightEdgePolygon, Units.ToleranceDistance)))
                    {
                        shouldersAssemblyOnlyPlyRightEdgePolygons.Add(rightEdgePolygon);
                    }
                }
                shoulderAssemblyRightEdgePolygons = shouldersAssemblyOnlyPlyRightEdgePolygons;
            }
            else
            {
                shoulderAssemblyRightEdgePolygons = GetShoulderAssemblyRightEdgePolygon(openingAssembly);
                List<PolygonN> shouldersAssemblyOnlyPlyLeftEdgePolygons = new List<PolygonN>();
                foreach (PolygonN leftEdgePolygon in GetShoulderAssemblyLeftEdgePolygon(openingAssembly, shoulderAssemblyRegion))
                {
                    if (!shoulderAssemblyRightEdgePolygons.Exists(p => p.Equals(leftEdgePolygon, Units.ToleranceDistance)))
                    {
                        shouldersAssemblyOnlyPlyLeftEdgePolygons.Add(leftEdgePolygon);
                    }
                }
                shoulderAssemblyLeftEdgePolygons = shouldersAssemblyOnlyPlyLeftEdgePolygons;
            }

            return new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
            {
                RegionPolygon = shoulderAssemblyRegion,
                LeftEdgeNailingSupportPolygons = shoulderAssemblyLeftEdgePolygons,
                RightEdgeNailingSupportPolygons = shoulderAssemblyRightEdgePolygons,
                FieldNailingSupportPolygons = GetStudAssemblyCenterPolygons(openingAssembly, shoulderAssemblyLeftEdgePolygons, shoulderAssemblyRightEdgePolygons, wall)
            };
        }

        /// <summary>
        /// Splits a header into edge and field support. With no opening properties the whole
        /// polygon is field. A free-form header with properties gets trimmer strips taken off each
        /// end. Any other case returns empty components, and a null member returns null.
        /// </summary>
        public static NailingRegionPolygonComponents GetHeaderRegionPolygonComponenets(OpeningAssemblyProperties openingAssemblyProperties, IWoodWallMember headerMember)
        {
            if (headerMember == null) { return null; }
            // The header's ParentWall is cast directly to IWoodWall to get the mirror line and
            // StartsAtRightEnd.
            IWoodWall wall = (IWoodWall) headerMember.ParentWall;
            if (openingAssemblyProperties == null)
            {
                return new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
                {
                    RegionPolygon = headerMember.Poly,
                    FieldNailingSupportPolygons = new List<PolygonN>() { headerMember.Poly }
                };
            }
            if (headerMember.Type == MemberType.FreeFormHeaderMember)
            {
                // Trimmer widths are the ply count times the material's actual width. Example: a
                // header spanning 0–40 with a 2-ply 1.5 left trimmer and a 1-ply 1.5 right trimmer
                // gives a field strip 3–38.5, a left strip 0–3 and a right strip 38.5–40.
                int leftTrimmerPly = openingAssemblyProperties.TrimmerPly.StartPly;
                int rightTrimmerPly = openingAssemblyProperties.TrimmerPly.EndPly;
                float leftTrimmerMaterialWidth = openingAssemblyProperties.TrimmerMat.Startmost.SelectedInventoryMaterial.ActualWidth;
                float rightTrimmerMaterialWidth = openingAssemblyProperties.TrimmerMat.Endmost.SelectedInventoryMaterial.ActualWidth;
                float leftTrimmerWidth = leftTrimmerPly * leftTrimmerMaterialWidth;
                float rightTrimmerWidth = rightTrimmerPly * rightTrimmerMaterialWidth;

                PolygonN headerPoly = headerMember.Poly;
                PolygonN fieldStudSupportPolygon = new PolygonN(GetPointArrayFromRegionExtents(headerPoly.Left() + leftTrimmerWidth, headerPoly.Top(), headerPoly.Right() - rightTrimmerWidth, headerPoly.Bottom()));
                PolygonN leftTrimmerRegion = new PolygonN();
                // A ply count of zero leaves that trimmer polygon with no points, but it is still
                // placed in the edge list.
                if (leftTrimmerPly != 0)
                {
                    leftTrimmerRegion.AddPoint(new FPoint(headerPoly.Left(), headerPoly.Bottom()));
                    leftTrimmerRegion.AddPoint(new FPoint(headerPoly.Left(), headerPoly.Top()));
                    leftTrimmerRegion.AddPoint(new FPoint(fieldStudSupportPolygon.Left(), headerPoly.Top()));
                    leftTrimmerRegion.AddPoint(new FPoint(fieldStudSupportPolygon.Left(), headerPoly.Bottom()));
                }
                PolygonN rightTrimmerRegion = new PolygonN();
                if (rightTrimmerPly != 0)
                {
                    rightTrimmerRegion.AddPoint(new FPoint(fieldStudSupportPolygon.Right(), headerPoly.Bottom()));
                    rightTrimmerRegion.AddPoint(new FPoint(fieldStudSupportPolygon.Right(), headerPoly.Top()));
                    rightTrimmerRegion.AddPoint(new FPoint(headerPoly.Right(), headerPoly.Top()));
                    rightTrimmerRegion.AddPoint(new FPoint(headerPoly.Right(), headerPoly.Bottom()));
                }
                return new NailingRegionPolygonComponents(GetWallMirrorLine(wall), wall.StartsAtRightEnd)
                {
                    RegionPolygon = headerPoly,
                    FieldNailingSupportPolygons = new List<PolygonN>() { fieldStudSupportPolygon },
                    LeftEdgeNailingSupportPolygons = new List<PolygonN>() { leftTrimmerRegion },
                    RightEdgeNailingSupportPolygons = new List<PolygonN>() { rightTrimmerRegion }
                };
            }
            return new NailingRegionPolygonComponents();
        }

        /// <summary>
        /// Cuts the opening's width into horizontal candidate bands: one below the opening, one
        /// between the opening and each header stacked above it, and one above the top header. Each
        /// band only has a RegionPolygon at this stage, and bands with no height are skipped.
        /// </summary>
        private static List<NailingRegionPolygonComponents> GetOpeningAssemblyCrippleRegionComponents(PolygonN openingRegionPolygon, OpeningAssembly openingAssembly, IWoodWall wall)
        {
            if (openingRegionPolygon == null || openingAssembly == null || wall == null) { return new List<NailingRegionPolygonComponents>(); }
            List<NailingRegionPolygonComponents> crippleRegionPolygons = new List<NailingRegionPolygonComponents>();
            // The first out value is the top Y of the plate-trimmed wall area and the second is
            // its bottom, so wallBottomY here holds the top and wallTopY holds the bottom.
            GetInnerWallRegionVerticalExtents(out float wallBottomY, out float wallTopY, wall);
            LineEq wallMirrorLine = GetWallMirrorLine(wall);

            // This band runs from the bottom of the plate-trimmed area up to the bottom of the
            // opening.
            if (TryGetCrippleRegionBetweenHorizontalExtents(openingRegionPolygon, wallTopY, openingRegionPolygon.Bottom(), out PolygonN wallBottomCrippleRegion))
            {
                NailingRegionPolygonComponents wallBottomRegionComponents = new NailingRegionPolygonComponents(wallMirrorLine, wall.StartsAtRightEnd) { RegionPolygon = wallBottomCrippleRegion };
                crippleRegionPolygons.Add(wallBottomRegionComponents);
            }

            // Finds the opening headers of every assembly in the wall, then keeps only those that
            // belong to this assembly.
            List<IWoodWallMember> headersAboveOpening = GetValidNailingMembers(wall, IsValidOpeningHeaderNailingMember).ToList();
            // Iterating backwards means that removing an item does not shift the ones still to be
            // visited.
            for (int i = headersAboveOpening.Count - 1; i >= 0; i--)
            {
                IWoodWallMember header = headersAboveOpening[i];
                if (!openingAssembly.InternalEntities.Contains(header)) { headersAboveOpening.Remove(header); }
            }
            if (headersAboveOpening.Any())
            {
                // Sorting by bottom Y in ascending order makes the bands stack upward without
                // overlapping.
                headersAboveOpening.Sort((w1, w2) => w1.Poly.Bottom().CompareTo(w2.Poly.Bottom()));
                float bottomRegionTopY = openingRegionPolygon.Top();
                foreach (IWoodWallMember headerAboveOpening in headersAboveOpening)
                {
                    float headerBottomY = headerAboveOpening.Poly.Bottom();
                    // Example: opening top 84, headers with bottom/top 90/96 and 100/112. This
                    // gives bands 84–90 and 96–100, then 112 up to the top of the plate-trimmed
                    // area. Bands whose height is within tolerance of zero are skipped.
                    if (TryGetCrippleRegionBetweenHorizontalExtents(openingRegionPolygon, bottomRegionTopY, headerBottomY, out PolygonN crippleRegionPolygon))
                    {
                        NailingRegionPolygonComponents regionComponents = new NailingRegionPolygonComponents(wallMirrorLine, wall.StartsAtRightEnd) { RegionPolygon = crippleRegionPolygon };
                        crippleRegionPolygons.Add(regionComponents);
                    }
                    bottomRegionTopY = headerAboveOpening.Poly.Top();
                }
                if (TryGetCrippleRegionBetweenHorizontalExtents(openingRegionPolygon, bottomRegionTopY, wallBottomY, out PolygonN topWallCrippleRegion))
                {
                    NailingRegionPolygonComponents topWallRegionComponents = new NailingRegionPolygonComponents(wallMirrorLine, wall.StartsAtRightEnd) { RegionPolygon = topWallCrippleRegion };
                    crippleRegionPolygons.Add(topWallRegionComponents);
                }
            }
            else
            {
                // With no headers in this assembly, a single band runs from the opening top to the
                // top of the plate-trimmed area.
                if (TryGetCrippleRegionBetweenHorizontalExtents(openingRegionPolygon, openingRegionPolygon.Top(), wallBottomY, out PolygonN topWallCrippleRegion))
                {
                    NailingRegionPolygonComponents topWallRegionComponents = new NailingRegionPolygonComponents(wallMirrorLine, wall.StartsAtRightEnd) { RegionPolygon = topWallCrippleRegion };
                    crippleRegionPolygons.Add(topWallRegionComponents);
                }
            }
            return crippleRegionPolygons;
        }

        /// <summary>
        /// Removes by index from the end so that later removals still point at the right entries.
        /// </summary>
        private static void RemoveEmptyPolygonComponents(List<NailingRegionPolygonComponents> nailingRegionPolygonComponents)
        {
            for (int i = nailingRegionPolygonComponents.Count - 1; i >= 0; i--)
            {
                if (!nailingRegionPolygonComponents[i].Any()) { nailingRegionPolygonComponents.RemoveAt(i); }
            }
        }

        /// <summary>
        /// The tests run in the order top, bottom, left, right, field, and the first match decides
        /// the slot within a region. A member that several bands contain completely is added to
        /// each of them.
        /// </summary>
        private static void PopulateCrippleRegionNailingSupportPolygons(OpeningAssembly openingAssembly, ref List<NailingRegionPolygonComponents> possibleCrippleRegions)
        {
            if (openingAssembly == null || possibleCrippleRegions == null) { return; }
            foreach (IWoodWallMember crippleMember in GetValidNailingMembers(openingAssembly, IsValidCrippleNailingMember))
            {
                foreach (NailingRegionPolygonComponents regionComponents in possibleCrippleRegions)
                {
                    // A band with no polygon, or one that only partly contains the member, is
                    // skipped for that member.
                    if (regionComponents.RegionPolygon == null || !regionComponents.RegionPolygon.CompletelyContains(crippleMember.Poly)) { continue; }
                    if (MemberIsOnTopRegionEdge(regionComponents.RegionPolygon, crippleMember))
                    {
                        regionComponents.AddNailingSupportPolygon(crippleMember.Poly, NailingSupportRegionType.TOP);
                    }
                    else if (MemberIsOnBottomRegionEdge(regionComponents.RegionPolygon, crippleMember))
                    {
                        regionComponents.AddNailingSupportPolygon(crippleMember.Poly, NailingSupportRegionType.BOTTOM);
                    }
                    else if (MemberIsOnLeftRegionEdge(regionComponents.RegionPolygon, crippleMember))
                    {
                        regionComponents.AddNailingSupportPolygon(crippleMember.Poly, NailingSupportRegionType.LEFT_VERT);
                    }
                    else if (MemberIsOnRightRegionEdge(regionComponents.RegionPolygon, crippleMember))
                    {
                        regionComponents.AddNailingSupportPolygon(crippleMember.Poly, NailingSupportRegionType.RIGHT_VERT);
                    }
                    else
                    {
                        regionComponents.AddNailingSupportPolygon(crippleMember.Poly, NailingSupportRegionType.FIELD);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the rectangle of the opening's width between the lower Y (bottomY) and the upper
        /// Y (topY). It succeeds only if the opening polygon is valid and the span is larger than
        /// the tolerance. Example: opening X 10–46, lower 80, upper 96 gives the rectangle 10–46 by
        /// 80–96; if upper minus lower is within tolerance, the result is false with an empty
        /// polygon.
        /// </summary>
        private static bool TryGetCrippleRegionBetweenHorizontalExtents(PolygonN openingRegionPolygon, float bottomY, float topY, out PolygonN crippleRegion)
        {
            bool isValidCrippleRegion = NailingRegionPolygonComponents.IsValidFastenerSupportPolygon(openingRegionPolygon)
                && topY - bottomY > Units.ToleranceDistance;
            crippleRegion = isValidCrippleRegion
                ? new PolygonN(GetPointArrayFromRegionExtents(openingRegionPolygon.Left(), topY, openingRegionPolygon.Right(), bottomY))
                : new PolygonN();
            return isValidCrippleRegion;
        }
        /// <summary>
        /// Windows get the same outward growth as their window region. For any other opening type,
        /// the bottom adjustment is recomputed from this wall's plate-trimmed bottom and the
        /// opening bottom. The negated sum passed in makes the adjusted bottom equal the opening
        /// bottom plus that sum.
        /// </summary>
        private static PolygonN GetCrippleAdjustedRoughOpeningPolygon(PolygonN roughOpeningPolygon, OpeningAssembly openingAssembly, IWoodWall wall)
        {
            (float newTopY, float newBotY, float newLeftX, float newRightX) = GetOpeningNailingRegionAdjustments(openingAssembly, roughOpeningPolygon);
            if (openingAssembly.ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Window)
            {
                return AdjustRectangularPolygon(roughOpeningPolygon, newTopY, newBotY, newLeftX, newRightX);
            }
            GetInnerWallRegionVerticalExtents(out float wallBottomY, out float wallTopY, wall);
            newBotY = roughOpeningPolygon.Bottom() + wallTopY;
            return AdjustRectangularPolygon(roughOpeningPolygon, newTopY, -newBotY, newLeftX, newRightX);
        }

        /// <summary>
        /// Returns the king and sole-plate polygons of the component, merged into touching blocks
        /// when there is more than one.
        /// </summary>
        private static List<PolygonN> GetShoulderAssemblyUnionPolygons(WoodWallComponentEntity componentEntity)
        {
            List<PolygonN> shoulderAssemblyComponents = GetValidNailingMemberPolygons(componentEntity, IsValidShoulderNailingMember);
            if (shoulderAssemblyComponents.Count() > 1) { return CreateSortedUnionPolygons(shoulderAssemblyComponents); }
            return shoulderAssemblyComponents;
        }

        /// <summary>
        /// Picks the shoulder member with the smallest left X and always returns a one-item list,
        /// which holds an empty polygon when nothing qualifies. With a containing region, a
        /// candidate is accepted only if the tolerance-inflated region completely contains it.
        /// Otherwise the previous choice is kept, so a member further left but outside the region
        /// never replaces it.
        /// </summary>
        private static List<PolygonN> GetShoulderAssemblyLeftEdgePolygon(WoodWallComponentEntity componentEntity, PolygonN containingRegion = null)
        {
            PolygonN leftEdgePolygon = null;
            PolygonN inflatedContainingRegion = new PolygonN();
            if (containingRegion != null) { containingRegion.Inflate(Units.ToleranceDistance, out inflatedContainingRegion); }
            foreach (IWoodWallMember entity in GetValidNailingMembers(componentEntity, IsValidShoulderNailingMember))
            {
                if (leftEdgePolygon == null || entity.Poly.Left() < leftEdgePolygon.Left())
                {
                    if (containingRegion != null)
                    {
                        leftEdgePolygon = inflatedContainingRegion.CompletelyContains(entity.Poly) ? entity.Poly : leftEdgePolygon;
                    }
                    else
                    {
                        leftEdgePolygon = entity.Poly;
                    }
                }
            }
            if (leftEdgePolygon == null) { leftEdgePolygon = new PolygonN(); }
            return new List<PolygonN>() { leftEdgePolygon };
        }

        /// <summary>
        /// Mirrors the left-edge search, picking the largest right X. The containing region is only
        /// applied if it has at least four points and an area above the squared tolerance; any
        /// other region is ignored and every member can be chosen.
        /// </summary>
        private static List<PolygonN> GetShoulderAssemblyRightEdgePolygon(WoodWallComponentEntity componentEntity, PolygonN containingRegion = null)
        {
            PolygonN rightEdgePolygon = null;
            PolygonN inflatedContainingRegion = new PolygonN();
            if (containingRegion != null && containingRegion.Points.Count() >= 4 && containingRegion.Area() > Units.ToleranceDistance * Units.ToleranceDistance)
            {
                containingRegion.Inflate(Units.ToleranceDistance, out inflatedContainingRegion);
            }
            foreach (IWoodWallMember entity in GetValidNailingMembers(componentEntity, IsValidShoulderNailingMember))
            {
                if (rightEdgePolygon == null || entity.Poly.Right() > rightEdgePolygon.Right())
                {
                    if (inflatedContainingRegion.Points.Count() >= 4)
                    {
                        rightEdgePolygon = inflatedContainingRegion.CompletelyContains(entity.Poly) ? entity.Poly : rightEdgePolygon;
                    }
                    else
                    {
                        rightEdgePolygon = entity.Poly;
                    }
                }
            }
            if (rightEdgePolygon == null) { rightEdgePolygon = new PolygonN(); }
            return new List<PolygonN>() { rightEdgePolygon };
        }

        /// <summary>
        /// Collects shoulder members that lie between the two edges. A member qualifies if it is
        /// not equal to either edge within tolerance, reaches right of the left edge's left X,
        /// starts left of the right edge's right X, and is not already collected. Only the first
        /// polygon of each edge list is used.
        /// </summary>
        private static List<PolygonN> GetStudAssemblyCenterPolygons(WoodWallComponentEntity componentEntity, List<PolygonN> leftEdgePolygons, List<PolygonN> rightEdgePolygons, IWoodWall wall)
        {
            List<PolygonN> studCenterPolygons = new List<PolygonN>();
            if (!leftEdgePolygons.Any() || !rightEdgePolygons.Any()) { return studCenterPolygons; }
            PolygonN leftMostEdge = leftEdgePolygons[0];
            PolygonN rightMostEdge = rightEdgePolygons[0];
            // For walls that start at the right end, the edge polygons are reflected across the
            // wall's vertical mirror line before they are compared with the members' own polygons.
            if (wall.StartsAtRightEnd)
            {
                LineEq wallMirrorLine = GetWallMirrorLine(wall);
                leftMostEdge = leftMostEdge.Reflect(wallMirrorLine);
                rightMostEdge = rightMostEdge.Reflect(wallMirrorLine);
            }
            foreach (IWoodWallMember entity in GetValidNailingMembers(componentEntity, IsValidShoulderNailingMember))
            {
                PolygonN studPolygon = entity.Poly;
                if (!studPolygon.Equals(leftMostEdge, Units.ToleranceDistance)
                    && !studPolygon.Equals(rightMostEdge, Units.ToleranceDistance)
                    && studPolygon.Right() > leftMostEdge.Left()
                    && studPolygon.Left() < rightMostEdge.Right()
                    && !studCenterPolygons.Exists(p => p.Equals(studPolygon, Units.ToleranceDistance)))
                {
                    studCenterPolygons.Add(studPolygon);
                }
            }
            return studCenterPolygons;
        }

        /// <summary>
        /// Returns outward growth distances for the opening (top, bottom, left, right), starting
        /// from zero. A null assembly returns all zeros.
        /// </summary>
        private static (float, float, float, float) GetOpeningNailingRegionAdjustments(OpeningAssembly openingAssembly, PolygonN openingPolygon)
        {
            (float newTopY, float newBotY, float newLeftX, float newRightX) adjustments = (0.0f, 0.0f, 0.0f, 0.0f);
            if (openingAssembly == null) { return adjustments; }
            bool isWindow = openingAssembly.ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Window;
            if (openingAssembly.Properties.IncludeFillerBottomNailer && openingAssembly.Properties.FillerBottomNailerPly > 0)
            {
                // A filler bottom nailer with a positive ply count grows the top by the multi-ply
                // width reported for that ply count.
                adjustments.newTopY = openingAssembly.Properties.FillerBottomMultiPlyMaterialMap.MultiPlyMaterialWidth(openingAssembly.Properties.FillerBottomNailerPly);
            }
            // An inboard header resets the top growth to zero, even when a filler nailer was
            // counted above.
            if (openingAssembly.Properties.HeaderLocation == MemberWallFacingSide.Inboard)
            {
                adjustments.newTopY = 0.0f;
            }
            // Only windows with a sill included and a positive sill ply count get bottom growth
            // from the sill's multi-ply width.
            if (isWindow && openingAssembly.Properties.IncludeSill && openingAssembly.Properties.SillPly > 0)
            {
                adjustments.newBotY = openingAssembly.Properties.SillMultiPlyMaterialMap.MultiPlyMaterialWidth(openingAssembly.Properties.SillPly);
            }
            else if (!isWindow)
            {
                // Non-windows get a bottom value equal to minus the sum of the opening bottom and
                // the plate-trimmed bottom Y. The value stays zero if the parent wall is not an
                // IWoodWall.
                if (openingAssembly.ParentWall is IWoodWall wall)
                {
                    GetInnerWallRegionVerticalExtents(out float wallBottomY, out float wallTopY, wall);
                    adjustments.newBotY = -(openingPolygon.Bottom() + wallTopY);
                }
            }
            if (openingAssembly.Properties.TrimmerPly.StartPly > 0)
            {
                NonDesignMaterialSelection leftTrimmerMat = openingAssembly.Properties.TrimmerMat.Startmost;
                // Example: StartPly 2 with a material ActualWidth of 1.5 gives a left growth of 3.
                adjustments.newLeftX = openingAssembly.Properties.TrimmerPly.StartPly * leftTrimmerMat.SelectedInstanceMaterial.ActualWidth;
            }
            if (openingAssembly.Properties.TrimmerPly.EndPly > 0)
            {
                NonDesignMaterialSelection rightTrimmerMat = openingAssembly.Properties.TrimmerMat.Endmost;
                adjustments.newRightX = openingAssembly.Properties.TrimmerPly.EndPly * rightTrimmerMat.SelectedInstanceMaterial.ActualWidth;
            }
            return adjustments;
        }

        /// <summary>
        /// Returns the extents of the first custom shoulder that covers the requested header end.
        /// For the left end, the shoulder must start at or before the header's left X and end past
        /// it; for the right end, it must end at or after the header's right X and start before it.
        /// On failure the out values hold the last shoulder checked, or zero, so callers read them
        /// only when the result is true.
        /// </summary>
        private static bool TryGetCustomShoulderExtents(CustomComponent customComponent, ComponentShoulderJustification shoulderJustification, float headerLeftX, float headerRightX, bool areGettingLeftShoulderExtents, out float leftX, out float rightX)
        {
            leftX = rightX = 0.0f;
            foreach (CustomComponentShoulder customShoulder in customComponent.InternalEntities.Filter(true, typeof(CustomComponentShoulder)))
            {
                leftX = customShoulder.UsedRegions.StartMostX;
                rightX = customShoulder.UsedRegions.EndMostX;
                if (areGettingLeftShoulderExtents && leftX.IsLessThanOrEqual(headerLeftX, Units.ToleranceDistance) && rightX.IsGreaterThan(headerLeftX, Units.ToleranceDistance))
                {
                    return true;
                }
                else if (!areGettingLeftShoulderExtents && rightX.IsGreaterThanOrEqual(headerRightX, Units.ToleranceDistance) && leftX.IsLessThan(headerRightX, Units.ToleranceDistance))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion


        #region Bounding Polygon Helpers

        /// <summary>
        /// This is a lazy iterator, so the null checks and filtering run only when the result is
        /// enumerated, and they run again on each enumeration. A null container or a null predicate
        /// yields nothing.
        /// </summary>
        private static IEnumerable<IWoodWallMember> GetValidNailingMembers(IEntityContainer wallEntity, Predicate<IWoodWallMember> isValidNailingMember)
        {
            if (wallEntity != null)
            {
                if (isValidNailingMember == null) { yield break; }
                foreach (IWoodWallMember validMember in wallEntity.InternalEntities.Filter(true, typeof(IWoodWallMember)).Where(m => isValidNailingMember((IWoodWallMember) m)))
                    yield return validMember;
            }
        }

        /// <summary>
        /// Returns the polygons of qualifying members in enumeration order. A polygon equal within
        /// tolerance to one already collected is skipped, so the first of any duplicate outlines is
        /// kept.
        /// </summary>
        private static List<PolygonN> GetValidNailingMemberPolygons(IEntityContainer wallEntity, Predicate<IWoodWallMember> isValidNailingMember)
        {
            if (wallEntity == null || isValidNailingMember == null) { return new List<PolygonN>(); }
            List<PolygonN> regionPolygons = new List<PolygonN>();
            foreach (IWoodWallMember validMember in GetValidNailingMembers(wallEntity, isValidNailingMember))
            {
                if (regionPolygons.Exists(p => p.Equals(validMember.Poly, Units.ToleranceDistance))) { continue; }
                regionPolygons.Add(validMember.Poly);
            }
            return regionPolygons;
        }

        /// <summary>
        /// Base test used by every predicate: the member must be non-null, touch the primary side,
        /// not be loose, be deep enough to hold a fastener, and have a valid support polygon.
        /// </summary>
        private static bool IsValidForNailing(IWoodWallMember woodWallMember)
        {
            // Subtracting the tolerance lets a depth equal to the required depth, within rounding,
            // still pass.
            float minimumRequiredFastenerSupportDepth = DefaultConstants.Walls.RequiredMemberDepthForNailing - Units.ToleranceDistance;
            return woodWallMember != null
                && woodWallMember.TouchesPrimarySide
                && !woodWallMember.IsLooseMember
                && woodWallMember.Properties.ThinDepth >= minimumRequiredFastenerSupportDepth
                && NailingRegionPolygonComponents.IsValidFastenerSupportPolygon(woodWallMember.Poly);
        }

        /// <summary>
        /// Junctions accept studs, trimmer pieces, and user-defined polygon members that report
        /// IsOnFlat. Every other member type is rejected.
        /// </summary>
        private static bool IsValidJunctionNailingMember(IWoodWallMember woodWallMember)
        {
            if (IsValidForNailing(woodWallMember))
            {
                if (woodWallMember.Type == MemberType.Stud)
                {
                    return true;
                }
                if (woodWallMember is LormeNix.FabricatedItems.IMemberPiece memberPiece && memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.Trimmer)
                {
                    return true;
                }
                if (woodWallMember.Type == MemberType.UserDefinedPoly && woodWallMember is LormeNix.ModeledWall.IModeledWallMember modeledMember)
                {
                    return modeledMember.IsOnFlat;
                }
            }
            return false;
        }

        /// <summary>
        /// Cripple support accepts the listed cripple, reinforcement, inset and header piece types.
        /// A member that is not an IMemberPiece is rejected even if it passes the base test.
        /// </summary>
        private static bool IsValidCrippleNailingMember(IWoodWallMember woodWallMember)
        {
            if (IsValidForNailing(woodWallMember) && woodWallMember is LormeNix.FabricatedItems.IMemberPiece memberPiece)
            {
                return memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.Cripple || memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.MultiCripple
                     || memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.SlabLedgerCripple
                     || memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.WBCShearPanelCripple
                     || memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.WBCShearPanelMultiCripple
                     || memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.CementBoardInset
                     || memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.AluminumWindowReinforcement
                     || memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.SteelFinishReinforcement
                     || memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.FinishReinforcement
                     || memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.Header;
            }
            return false;
        }

        /// <summary>
        /// Each of the four plate predicates accepts exactly one piece type on top of the base
        /// test, which keeps ordinary plates and very top or bottom plates in separate regions.
        /// </summary>
        private static bool IsValidBottomPlateNailingMember(IWoodWallMember woodWallMember)
        {
            if (IsValidForNailing(woodWallMember) && woodWallMember is LormeNix.FabricatedItems.IMemberPiece memberPiece)
            {
                return memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.BasePlate;
            }
            return false;
        }

        private static bool IsValidTopPlateNailingMember(IWoodWallMember woodWallMember)
        {
            if (IsValidForNailing(woodWallMember) && woodWallMember is LormeNix.FabricatedItems.IMemberPiece memberPiece)
            {
                return memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.TopPlate;
            }
            return false;
        }

        private static bool IsValidVeryBottomPlateNailingMember(IWoodWallMember woodWallMember)
        {
            if (IsValidForNailing(woodWallMember) && woodWallMember is LormeNix.FabricatedItems.IMemberPiece memberPiece)
            {
                return memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.VeryBottomPlate;
            }
            return false;
        }

        private static bool IsValidVeryTopPlateNailingMember(IWoodWallMember woodWallMember)
        {
            if (IsValidForNailing(woodWallMember) && woodWallMember is LormeNix.FabricatedItems.IMemberPiece memberPiece)
            {
                return memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.VeryTopPlate;
            }
            return false;
        }

        /// <summary>
        /// This test and the opening-header test below differ only in whether the parent component
        /// is an Opening. A free-form header therefore goes to exactly one of the two paths.
        /// </summary>
        private static bool IsValidWallHeaderNailingMember(IWoodWallMember woodWallMember)
        {
            return IsValidForNailing(woodWallMember) 
                && woodWallMember.Type == MemberType.FreeFormHeaderMember && !(woodWallMember.ParentComponent.ComponentTypeName == WoodWallComponent.Opening);
        }

        private static bool IsValidOpeningHeaderNailingMember(IWoodWallMember woodWallMember)
        {
            return IsValidForNailing(woodWallMember) 
                && woodWallMember.Type == MemberType.FreeFormHeaderMember && woodWallMember.ParentComponent.ComponentTypeName == WoodWallComponent.Opening;
        }

        /// <summary>
        /// Shoulder assemblies take both King and SolePlate members; the king-stud and jack-stud
        /// predicates below each take one of those two types.
        /// </summary>
        private static bool IsValidShoulderNailingMember(IWoodWallMember woodWallMember)
        {
            return IsValidForNailing(woodWallMember) 
                && (woodWallMember.Type == MemberType.King || woodWallMember.Type == MemberType.SolePlate);
        }

        private static bool IsValidKingStudNailingMember(IWoodWallMember woodWallMember)
        {
            return IsValidForNailing(woodWallMember) 
                && woodWallMember.Type == MemberType.King;
        }

        /// <summary>
        /// Jack-stud regions are built from members of type SolePlate.
        /// </summary>
        private static bool IsValidJackStudNailingMember(IWoodWallMember woodWallMember)
        {
            return IsValidForNailing(woodWallMember) 
                && woodWallMember.Type == MemberType.SolePlate;
        }

        private static bool IsValidBlockingNailingMember(IWoodWallMember woodWallMember)
        {
            if (IsValidForNailing(woodWallMember))
            {
                return woodWallMember is LormeNix.FabricatedItems.IMemberPiece memberPiece && memberPiece.EntityMemberType == LormeNix.EntityTypes.EntityTypeMember.Blocking;
            }
            return false;
        }
        #endregion




        #region Basic Polygon Geometry Helpers

        /// <summary>
        /// Corner order is bottom-left, top-left, top-right, bottom-right. Y grows upward, so topY
        /// should be the larger value for the rectangle to have positive height.
        /// </summary>
        private static FPoint[] GetPointArrayFromRegionExtents(float leftX, float topY, float rightX, float bottomY)
        {
            return new FPoint[]
            {
                new FPoint(leftX, bottomY),
                new FPoint(leftX, topY),
                new FPoint(rightX, topY),
                new FPoint(rightX, bottomY)
            };
        }

        /// <summary>
        /// Merges polygons that touch or nearly touch into blocks. The list is sorted by left X and
        /// walked from the right, so the output starts with the rightmost block. Example: studs
        /// with left X 0, 1.5 and 20 give [S20], then [S20, S1.5], then [S20, union 0–3]. The input
        /// list is emptied as polygons are consumed.
        /// </summary>
        private static List<PolygonN> CreateSortedUnionPolygons(List<PolygonN> sourcePolygons)
        {
            List<PolygonN> sortedUnionPolygons = new List<PolygonN>();
            sourcePolygons.Sort((p1, p2) => p1.Left().CompareTo(p2.Left()));
            for (int i = sourcePolygons.Count() - 1; i >= 0; i--)
            {
                PolygonN sourcePolygon = sourcePolygons[i];
                bool foundUnion = false;
                if (sortedUnionPolygons.Count() == 0)
                {
                    sortedUnionPolygons.Add(sourcePolygon);
                    sourcePolygons.RemoveAt(i);
                }
                else
                {
                    PolygonN inflatedPoly;
                    sourcePolygon.Inflate(Units.TolQuarterInchToInternal, out inflatedPoly);
                    // Only the first output block that overlaps is merged with, so a polygon that
                    // bridges two existing blocks joins the first one and does not join the two
                    // together.
                    for (int j = 0; j < sortedUnionPolygons.Count(); j++)
                    {
                        PolygonN memberPoly = sortedUnionPolygons[j];
                        if (inflatedPoly.Overlaps(memberPoly))
                        {
                            foundUnion = true;
                            System.Collections.ArrayList unionPolygons = PolygonN.Union(sourcePolygon, memberPoly, true);
                            // If the union returns nothing, the loop ends with foundUnion already
                            // set, so this polygon is neither merged nor added and stays in the
                            // source list.
                            if (unionPolygons.Count <= 0) { break; }
                            sortedUnionPolygons[j] = (PolygonN) unionPolygons[0];
                            sourcePolygons.RemoveAt(i);
                            break;
                        }
                    }
                    if (!foundUnion)
                    {
                        sortedUnionPolygons.Add(sourcePolygon);
                        sourcePolygons.RemoveAt(i);
                    }
                }
            }
            return sortedUnionPolygons;
        }

        /// <summary>
        /// Returns the axis-aligned bounding rectangle of all the polygons, or an empty polygon for
        /// an empty list. Example: polygons spanning X 0–1.5 and 3–4.5, both Y 0–96, give 0–4.5 by
        /// 0–96.
        /// </summary>
        public static PolygonN GetBoundingPolygon(List<PolygonN> polygons)
        {
            if (polygons.Count == 0) { return new PolygonN(); }
            float topY = float.MinValue;
            float bottomY = float.MaxValue;
            float leftX = float.MaxValue;
            float rightX = float.MinValue;

            foreach (PolygonN component in polygons)
            {
                topY = component.Top() > topY ? component.Top() : topY;
                bottomY = component.Bottom() < bottomY ? component.Bottom() : bottomY;
                leftX = component.Left() < leftX ? component.Left() : leftX;
                rightX = component.Right() > rightX ? component.Right() : rightX;
            }
            return new PolygonN(GetPointArrayFromRegionExtents(leftX, topY, rightX, bottomY));
        }

        /// <summary>
        /// Uses full containment, so a polygon that only partly lies inside the region is left out.
        /// </summary>
        public static List<PolygonN> GetPolygonsContainedInRegion(List<PolygonN> polygons, PolygonN region)
        {
            return polygons.Where(p => region.CompletelyContains(p)).ToList();
        }
        #endregion


        #region NailingRegionComponents

        /// <summary>
        /// The mirror line is vertical and passes through the centre of the wall's elevation
        /// polygon, built from that centre and a point one unit above it.
        /// </summary>
        public static LineEq GetWallMirrorLine(IWoodWall wall)
        {
            PolygonN wallElevationPolygon = wall.GetWallElevPolygon(0.0f);
            return new LineEq(wallElevationPolygon.Centre(), wallElevationPolygon.Centre() + new FPoint(0.0f, 1.0f));
        }

        /// <summary>
        /// Lines outboard of the wall and lines not valid for nailing are left unchanged. For an
        /// edge that the sheet-zone settings exclude, it assigns a new fastener material instance
        /// and sets FastenerMaterialIsNone.
        /// </summary>
        public static void SetFastenerPropertiesIfWallEdgeIsIncluded(NailingLine nailingLine, IWoodWall wall)
        {
            if (nailingLine.Properties.NailingLineLocation == NailingLineLocation.OutboardOfWall || !nailingLine.ValidForNailing) return;
            if (IsExcludedNailingEdge(nailingLine, wall))
            {
                nailingLine.Properties.FastenerMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Fasteners, Facilities.RootOrganization.Id);
                nailingLine.Properties.FastenerMaterialIsNone = true;
            }
        }

        /// <summary>
        /// Compares the line's support region with the wall polygon that excludes the plates. A
        /// region sitting on top of it is the top edge, one sitting below it is the bottom edge,
        /// one against its left side is the left edge and one against its right side is the right
        /// edge. The edge is excluded when the matching Include flag in the sheet-zone properties
        /// is false.
        /// </summary>
        private static bool IsExcludedNailingEdge(NailingLine nailingLine, IWoodWall wall)
        {
            PolygonN wallPlatesPoly = GetWallPolygonWithoutPlates(wall);
            PolygonN lineSegPoly = nailingLine.NailingSupportRegion;
            if ((TopAndBottomEdgesOverlap(lineSegPoly, wallPlatesPoly) && !wall.Properties.SheathingProps.SheetZoneProps.IncludeTopEdge) ||
                (TopAndBottomEdgesOverlap(wallPlatesPoly, lineSegPoly) && !wall.Properties.SheathingProps.SheetZoneProps.IncludeBottomEdge) ||
                (LeftAndRightEdgesOverlap(lineSegPoly, wallPlatesPoly) && !wall.Properties.SheathingProps.SheetZoneProps.IncludeLeftEdge) ||
                (LeftAndRightEdgesOverlap(wallPlatesPoly, lineSegPoly) && !wall.Properties.SheathingProps.SheetZoneProps.IncludeRightEdge))
            {
                return true;
            }
            return false;
        }

        private static PolygonN GetWallPolygonWithoutPlates(IWoodWall wall)
        {
            // The top and bottom Y of the plate-trimmed area are passed, negated, to
            // CalcSheathingPolygon to produce the reference polygon used in the edge tests.
            GetInnerWallRegionVerticalExtents(out float topHeight, out float bottomHeight, wall);
            return wall.CalcSheathingPolygon(0, 0, -topHeight, -bottomHeight, false);
        }

        /// <summary>
        /// Returns the top and bottom Y of the wall's sheathing polygon after the plate stacks are
        /// trimmed off. Each stack height is the plate material width times the plate count, plus
        /// one when an outer plate is present. Example: 2 plates plus an outer plate at 1.5 give
        /// 4.5. The top count is multiplied by the width from GetPlateComponent(true), and the
        /// bottom count by the width from GetPlateComponent(false).
        /// </summary>
        private static void GetInnerWallRegionVerticalExtents(out float topY, out float bottomY, IWoodWall wall)
        {
            IEditablePlates wallBottomPlates = wall.GetPlateComponent(true);
            int topPlateCount = wall.Properties.TopPlateProps.PlateCount;
            if (wall.Properties.TopPlateProps.OuterPlateProps.Type != OuterPlateProperties.OPType.None) { topPlateCount += 1; }
            float topHeight = wallBottomPlates.PlateMaterialWidth * topPlateCount;

            IEditablePlates wallTopPlates = wall.GetPlateComponent(false);
            int bottomPlateCount = wall.Properties.BottomPlateProps.PlateCount;
            if (wall.Properties.BottomPlateProps.OuterPlateProps.Type != OuterPlateProperties.OPType.None) { bottomPlateCount += 1; }
            float bottomHeight = wallTopPlates.PlateMaterialWidth * bottomPlateCount;
            PolygonN wallPlatesPoly = wall.CalcSheathingPolygon(0, 0, -bottomHeight, -topHeight, false);

            topY = wallPlatesPoly.Top();
            bottomY = wallPlatesPoly.Bottom();
        }

        /// <summary>
        /// Positive values grow the rectangle outward (top and right up and right, bottom and left
        /// down and left). A null or non-rectangular polygon is returned as it is, without a copy.
        /// </summary>
        private static PolygonN AdjustRectangularPolygon(PolygonN sourcePolygon, float topAdjustment, float bottomAdjustment, float leftAdjustment, float rightAdjustment)
        {
            if (sourcePolygon == null || !sourcePolygon.IsRectangular(Units.ToleranceDistance)) { return sourcePolygon; }
            float adjustedTopY = sourcePolygon.Top() + topAdjustment;
            float adjustedBottomY = sourcePolygon.Bottom() - bottomAdjustment;
            float adjustedRightX = sourcePolygon.Right() + rightAdjustment;
            return new PolygonN(GetPointArrayFromRegionExtents(sourcePolygon.Left() - leftAdjustment, adjustedTopY, adjustedRightX, adjustedBottomY));
        }

        /// <summary>
        /// A non-vertical side of the polygon counts as top-facing if its midpoint, offset by a
        /// sixteenth of an inch through ParallelDis with a negative distance, falls inside the
        /// polygon. The bottom-facing test differs only in the sign of the offset, and the left and
        /// right tests do the same for non-horizontal sides.
        /// </summary>
        private static bool IsTopFacingSide(LineSeg side, PolygonN polygon)
        {
            if (side == null || polygon == null) { return false; }
            // Contains requires the side to be one of this polygon's own sides, so a side taken
            // from another polygon returns false.
            if (!side.IsVertical(Units.ToleranceDistance) && polygon.Sides.Contains(side))
            {
                LineSeg segLine = side.ParallelDis(-Units.TolSixteenthInchToInternal);
                FPoint topSidePoint = new FPoint(segLine.MidPoint.X, segLine.MidPoint.Y);
                if (polygon.IsPointInside(topSidePoint)) { return true; }
            }
            return false;
        }

        private static bool IsBottomFacingSide(LineSeg side, PolygonN polygon)
        {
            if (side == null || polygon == null) { return false; }
            if (!side.IsVertical(Units.ToleranceDistance) && polygon.Sides.Contains(side))
            {
                LineSeg segLine = side.ParallelDis(Units.TolSixteenthInchToInternal);
                FPoint bottomSidePoint = new FPoint(segLine.MidPoint.X, segLine.MidPoint.Y);
                if (polygon.IsPointInside(bottomSidePoint)) { return true; }
            }
            return false;
        }

        private static bool IsRightFacingSide(LineSeg side, PolygonN polygon)
        {
            if (side == null || polygon == null) { return false; }
            if (!side.IsHorizontal(Units.ToleranceDistance) && polygon.Sides.Contains(side))
            {
                LineSeg segLine = side.ParallelDis(-Units.TolSixteenthInchToInternal);
                FPoint rightSidePoint = new FPoint(segLine.MidPoint.X, segLine.MidPoint.Y);
                if (polygon.IsPointInside(rightSidePoint)) { return true; }
            }
            return false;
        }

        private static bool IsLeftFacingSide(LineSeg side, PolygonN polygon)
        {
            if (side == null || polygon == null) { return false; }
            if (!side.IsHorizontal(Units.ToleranceDistance) && polygon.Sides.Contains(side))
            {
                LineSeg segLine = side.ParallelDis(Units.TolSixteenthInchToInternal);
                FPoint leftSidePoint = new FPoint(segLine.MidPoint.X, segLine.MidPoint.Y);
                if (polygon.IsPointInside(leftSidePoint)) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Only members with a horizontal center line can be on a top edge. Any side of the member
        /// that overlaps a top-facing side of the region within tolerance counts as a match. The
        /// bottom, left and right variants follow the same pattern.
        /// </summary>
        private static bool MemberIsOnTopRegionEdge(PolygonN regionPolygon, IWoodWallMember woodWallMember)
        {
            if (regionPolygon == null || woodWallMember == null) { return false; }
            if (woodWallMember.CenterLine.IsHorizontal())
            {
                foreach (LineSeg regionSide in regionPolygon.Sides)
                {
                    if (IsTopFacingSide(regionSide, regionPolygon))
                    {
                        foreach (LineSeg memberSide in woodWallMember.Poly.Sides)
                        {
                            if (memberSide.Overlap(regionSide, Units.ToleranceDistance)) { return true; }
                        }
                    }
                }
            }
            return false;
        }

        private static bool MemberIsOnBottomRegionEdge(PolygonN regionPolygon, IWoodWallMember woodWallMember)
        {
            if (regionPolygon == null || woodWallMember == null) { return false; }
            if (woodWallMember.CenterLine.IsHorizontal())
            {
                foreach (LineSeg regionSide in regionPolygon.Sides)
                {
                    if (IsBottomFacingSide(regionSide, regionPolygon))
                    {
                        foreach (LineSeg memberSide in woodWallMember.Poly.Sides)
                        {
                            if (memberSide.Overlap(regionSide, Units.ToleranceDistance)) { return true; }
                        }
                    }
                }
            }
            return false;
        }

        private static bool MemberIsOnLeftRegionEdge(PolygonN regionPolygon, IWoodWallMember woodWallMember)
        {
            if (regionPolygon == null || woodWallMember == null) { return false; }
            // Left and right edge tests apply only to members with a vertical center line, so a
            // horizontal cripple can only be classed as top, bottom or field.
            if (woodWallMember.CenterLine.IsVertical())
            {
                foreach (LineSeg regionSide in regionPolygon.Sides)
                {
                    if (IsLeftFacingSide(regionSide, regionPolygon))
                    {
                        foreach (LineSeg memberSide in woodWallMember.Poly.Sides)
                        {
                            if (memberSide.Overlap(regionSide, Units.ToleranceDistance)) { return true; }
                        }
                    }
                }
            }
            return false;
        }

        private static bool MemberIsOnRightRegionEdge(PolygonN regionPolygon, IWoodWallMember woodWallMember)
        {
            if (regionPolygon == null || woodWallMember == null) { return false; }
            if (woodWallMember.CenterLine.IsVertical())
            {
                foreach (LineSeg regionSide in regionPolygon.Sides)
                {
                    if (IsRightFacingSide(regionSide, regionPolygon))
                    {
                        foreach (LineSeg memberSide in woodWallMember.Poly.Sides)
                        {
                            if (memberSide.Overlap(regionSide, Units.ToleranceDistance)) { return true; }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when the bottom edge of topPolygon lies on the top edge of bottomPolygon, meaning
        /// the first polygon sits directly on the second.
        /// </summary>
        private static bool TopAndBottomEdgesOverlap(PolygonN topPolygon, PolygonN bottomPolygon)
        {
            return TopAndBottomEdgesOverlap(topPolygon, bottomPolygon, out LineSeg overlapSeg);
        }

        internal static bool TopAndBottomEdgesOverlap(PolygonN topPolygon, PolygonN bottomPolygon, out LineSeg overlapSeg)
        {
            overlapSeg = null;
            // The side's start Y must equal the polygon's bottom exactly, with no tolerance, while
            // only the horizontal check uses the tolerance.
            LineSeg topSeg = topPolygon.Sides.Where(s => s.IsHorizontal(Units.ToleranceDistance) && s.StartPoint.Y == topPolygon.Bottom()).FirstOrDefault();
            LineSeg bottomSeg = bottomPolygon.Sides.Where(s => s.IsHorizontal(Units.ToleranceDistance) && s.StartPoint.Y == bottomPolygon.Top()).FirstOrDefault();
            return topSeg != null && bottomSeg != null && topSeg.Overlap(bottomSeg, Units.ToleranceDistance, out overlapSeg);
        }

        /// <summary>
        /// True when the right edge of leftPolygon lies against the left edge of rightPolygon. The
        /// X match to the polygon's edge is exact, as in the top/bottom test.
        /// </summary>
        private static bool LeftAndRightEdgesOverlap(PolygonN leftPolygon, PolygonN rightPolygon)
        {
            return LeftAndRightEdgesOverlap(leftPolygon, rightPolygon, out LineSeg overlapSeg);
        }

        internal static bool LeftAndRightEdgesOverlap(PolygonN leftPolygon, PolygonN rightPolygon, out LineSeg overlapSeg)
        {
            overlapSeg = null;
            LineSeg leftEdgeSeg = leftPolygon.Sides.Where(s => s.IsVertical(Units.ToleranceDistance) && s.StartPoint.X == leftPolygon.Right()).FirstOrDefault();
            LineSeg rightEdgeSeg = rightPolygon.Sides.Where(s => s.IsVertical(Units.ToleranceDistance) && s.StartPoint.X == rightPolygon.Left()).FirstOrDefault();
            return leftEdgeSeg != null && rightEdgeSeg != null && leftEdgeSeg.Overlap(rightEdgeSeg, Units.ToleranceDistance, out overlapSeg);
        }

        #endregion

        #region SubComponent NailingRegion IDs

        /// <summary>
        /// Derives a sub-region Guid from the parent ID by changing bytes of its 16-byte array.
        /// Starting at the type's value, each iteration moves to the next index (wrapping modulo
        /// 16) and adds the iteration number plus the type value. Example: Window (2) with count 2
        /// adds 2 to byte 3 and 3 to byte 4. Because the result depends only on its inputs, the
        /// same parent, type and count give the same ID on every run.
        /// </summary>
        private static Guid CreateSubComponentRegionID(Guid openingAssemblyID, SubComponentRegionType openingAssemblyRegionType, uint numberOfSameType)
        {
            byte[] openingAssemblyIDArray = openingAssemblyID.ToByteArray();
            int changeArrayIndex = (int) openingAssemblyRegionType;
            // A count of zero is treated as 1.
            uint numberOfIterations = numberOfSameType > 0 ? numberOfSameType : 1;
            for (int i = 0; i < numberOfIterations; i++)
            {
                changeArrayIndex += 1;
                // Example: JackStudRegion (10) with count 7 visits indices 11 to 16, and 16 wraps
                // to 0.
                changeArrayIndex = changeArrayIndex >= openingAssemblyIDArray.Length ? changeArrayIndex % openingAssemblyIDArray.Length : changeArrayIndex;
                int currentArrayIndexValue = openingAssemblyIDArray[changeArrayIndex];
                currentArrayIndexValue += i + (int) openingAssemblyRegionType;
                // Sums above 255 are reduced modulo 255, so 254 plus 3 gives 2.
                byte newArrayIndexValue = currentArrayIndexValue > byte.MaxValue ? (byte) (currentArrayIndexValue % byte.MaxValue) : (byte) currentArrayIndexValue;
                openingAssemblyIDArray[changeArrayIndex] = newArrayIndexValue;
            }
            return new Guid(openingAssemblyIDArray);
        }
        #endregion

        /// <summary>
        /// Checks each jack-stud region against every window and door region held by the wall. When
        /// they overlap and subtracting the opening leaves exactly one piece, that piece replaces
        /// the stud region polygon. Overlaps that split the stud into several pieces, or leave
        /// nothing, keep the original polygon.
        /// </summary>
        private static void AdjustShoulderAssemblyRegions(IWoodWall wall)
        {
            if (wall is IProvideNailingRegionComponents woodWall)
            {
                NailingRegionComponentCollection nailingRegionComponentCollection = woodWall.NailingRegionComponents;
                foreach (NailingRegionComponent studComponent in nailingRegionComponentCollection.Where(c => c.Properties.RegionType == NailingRegionType.JackStudRegion))
                {
                    foreach (NailingRegionComponent openingComponent in nailingRegionComponentCollection.Where(c => c.Properties.RegionType == NailingRegionType.DoorRegion || c.Properties.RegionType == NailingRegionType.WindowRegion))
                    {
                        PolygonN studRegion = studComponent.PolygonComponents.RegionPolygon;
                        PolygonN openingRegion = openingComponent.PolygonComponents.RegionPolygon;
                        if (studRegion.Overlaps(openingRegion))
                        {
                            System.Collections.ArrayList differenceRegions = PolygonN.Difference(studRegion, openingRegion);
                            if (differenceRegions.Count == 1)
                            {
                                PolygonN adjustedStudRegion = differenceRegions[0] as PolygonN;
                                // On walls that start at the right end, the remaining piece is
                                // reflected across the wall's vertical mirror line before it is
                                // stored.
                                if (wall.StartsAtRightEnd)
                                {
                                    adjustedStudRegion = adjustedStudRegion.Reflect(GetWallMirrorLine(wall));
                                }
                                studComponent.PolygonComponents.RegionPolygon = adjustedStudRegion;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the properties of every stored nailing-region component with the result of
        /// GetMirroredProperties. Walls that do not provide nailing-region components are left
        /// unchanged.
        /// </summary>
        public static void MirrorNailingRegionProperties(IWoodWall wall)
        {
            if (wall is IProvideNailingRegionComponents woodWall)
            {
                foreach (var nrc in woodWall.NailingRegionComponents)
                {
                    nrc.Properties = nrc.Properties.GetMirroredProperties();
                }
            }
        }
    }
}
