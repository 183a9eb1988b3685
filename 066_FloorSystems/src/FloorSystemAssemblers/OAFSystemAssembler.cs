/*
 * Builds the in-memory floor system for one floor container from its decking outline, its openings
 * from the hole calculator, its horizontal obstructions, its supports and its loads. It can also
 * serialize a system to an XML file and post a file for upload. Assemble hands straight to
 * CreateSystem, which calls each gathering helper in turn and then constructs the system with an
 * empty list of additional members. Loads come from three sources, joined in this order: bearings
 * on the container's decking, user loads it supports, and the container's own dead and live area
 * loads. When debug tracing is on, the built system is also written to an XML file, and any write
 * failure is ignored.
 */
using Daldaren.ServiceInterfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LormeNix.Foundation.Utilities.Xml;
using LormeNix.LoadingDefinitions;
using FloorSystems.OAFFloorSystems;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Lormenix.Design;

namespace FloorSystems.FloorSystemAssemblers
{
    public class OAFSystemAssembler : IOAFSystemAssembler
    {
        public string GenerateOAFExportXML(IOAFSystem system, IJobPortal jobPortal, string fcName)
        {
            // The .mmdl extension is stripped from the portal name, and the result is used in both
            // the XML comment and the file name.
            string entityName = jobPortal.FullName.Replace(".mmdl", string.Empty);

            var serializer = new XmlRepresentationBuilder();
            var payloadElement = serializer.CreateElement("Payload", system);
            string xmlComment = "Member payload data for entity " + entityName;
            payloadElement.SetAttributeValue("Type", system.GetType().Name);
            var payload = new XDocument(
                new XComment(xmlComment),
                payloadElement
                );
            
            // For example, entity "Job1" with floor container name "FC2" gives "Job1 FC2
            // BCAF.bcaf". The returned name can then be passed to UploadXMLToTalmeRa.
            var filename = entityName + " " + fcName + " BCAF.bcaf";
            // Unlike OutputToTrace, this method does not catch a write failure, so it reaches the
            // caller.
            FileWriter.Write(FileWriter.ContentType.File, filename, payload.ToString());

            return filename;
        }
        
        public void UploadXMLToTalmeRa(string fileName, IJobPortal jobPortal)
        {
            string localFile = fileName;
            // The file is posted with an empty display name as a CreativeData attachment through
            // the service held in program settings. That service is cast to the integration
            // interface, and the cast throws if the service is of another type.
            string displayName = string.Empty;
            ((LormeNix.TalmeRa.WebIntegration.IBCCIntegrationService)LormeNix.DisplayProperties.ProgramSettings.TalmeRaProperties.BCCIntegrationService).PostToUploader(jobPortal, LormeNix.ModelApp.Interfaces.TalmeRaInterfaces.BCCAttachmentType.CreativeData, localFile, displayName, true);
        }
        
        public IOAFSystem Assemble(IJobPortalEx jp, IEngineeringEngineHandler engineHandler, IFloorContainer fc, 
            HoleCalculator holeCalculator, IEnumerable<IStructural> fcSupports, 
            BearingsCollection allBearings, EntityCollection allObstructions, EntityCollection allUserLoads,
            IOAFFloorProperties floorProps, bool debugTrace)
        {
            return CreateSystem(jp, engineHandler, fc, holeCalculator, fcSupports, allBearings, allObstructions, allUserLoads, floorProps, debugTrace);
        }
        

        private static OAFFloorSystems.OAFFloorSystem CreateSystem(IJobPortalEx jp, IEngineeringEngineHandler engineHandler, IFloorContainer fc,
            HoleCalculator holeCalculator, IEnumerable<IStructural> fcSupports, BearingsCollection allBearings,
            EntityCollection allObstructions, EntityCollection allUserLoads,
            IOAFFloorProperties floorProps, bool debugTrace)
        {
            // The hole calculator returns opening outlines as PolygonN items in an ArrayList. They
            // are raised to the decking top height so that the openings and the deck outline lie
            // in one plane.
            ArrayList openingPolys = holeCalculator(jp, (IPlanarLoaded)fc, allBearings);
            IEnumerable<IOAFObstruction> obsts = GetObstructions(allObstructions, fc);
            var openings = GetOAFOpenings(FloorSystemsAssemblersUtility.ConvertOpeningPoints(openingPolys, fc.Decking.TopHeight));
            IEnumerable<IOAFLoad> loads = GetOAFLoads(allBearings, allUserLoads, fc);
            var supports = GetOAFSupports(fcSupports, engineHandler);

            // The deck outline is also placed at decking top height. The additional-member list
            // passed in here is always empty.
            var system = new OAFFloorSystems.OAFFloorSystem(fc.EntityName, FloorSystemsAssemblersUtility.ConvertPoints(fc.Decking.PlanPolygon, fc.Decking.TopHeight), openings, obsts, supports, loads, new List<IOAFAdditionalMember>(), floorProps);

            //For Debuging
            if (debugTrace)
            {
                // The trace file name uses jp.Job.Name, not the portal FullName that
                // GenerateOAFExportXML uses.
                OutputToTrace(jp.Job.Name.Replace(".mmdl", string.Empty), system, fc.EntityName);
            }
            return system;
        }
        
        private static IEnumerable<IOAFSupportingBearing> GetOAFSupports(IEnumerable<IStructural> fcSupports,
            IEngineeringEngineHandler engineHandler)
        {
            var results = new List<IOAFSupportingBearing>();
            // Supports are output grouped by structure type. Only supports that expose a member
            // problem solid get a member payload from the engine; all others carry null.
            foreach (var support in fcSupports.OrderBy(s=> s.StructureType))
            {
                var supportType = support.StructureType;
                var problemSolid = support as IExposesMemberProblemSolid;
                var memberPayload = problemSolid != null ? engineHandler.CreateMemberPayload(problemSolid) : null;

                // The bearing line joins the midpoints of the shortest side and the side opposite
                // it, so it runs along the support's length. The width is the distance between the
                // longest side and its opposite. For a 200 by 40 rectangle, the width is 40 and
                // the line is 200 long through the centre.
                var footprint = new PolygonN(support.PlanPolygon);
                var footprintSideA = footprint.Side(footprint.iIndexStartOfLongestSide());
                var footprintSideB = footprint.Side(footprint.iIndexStartOfSideOppLongest());
                var width = footprintSideA.Distance(footprintSideB);
                var footprintSideC = footprint.Side(footprint.iIndexStartOfShortestSide());
                var footprintSideD = footprint.Side(footprint.iIndexStartOfSideOppShortest());
                var seg = new LineSeg(footprintSideC.MidPoint, footprintSideD.MidPoint);
                // Both ends of the bearing line are lifted to the support's top height.
                var p1 = new FEMPoint(seg.StartPoint, support.TopHeight);
                var p2 = new FEMPoint(seg.EndPoint, support.TopHeight);
                results.Add(new OAFFloorSystems.OAFSupportingBearing(supportType, p1, p2, width, memberPayload));
            }
            return results;
        }

        private static IEnumerable<IOAFOpening> GetOAFOpenings(List<List<FEMPoint>> openings)
        {
            return openings.Select(o => new OAFFloorSystems.OAFOpening(o)).ToList();
        }

        private static IEnumerable<IOAFLoad> GetOAFLoads(BearingsCollection allBearings, 
            EntityCollection allUserLoads, IFloorContainer relevantFC)
        {
            var bearingLoads = GetBearingLoads(allBearings, relevantFC);
            var userLoads = GetUserLoads(allUserLoads, relevantFC);
            var floorContainerLoads = GetContainerLoads(relevantFC);
            // The three source lists are already built, so enumerating this lazy concatenation
            // more than once does not gather the loads again.
            return bearingLoads.Concat(userLoads).Concat(floorContainerLoads);
        }

        private static IEnumerable<IOAFLoad> GetBearingLoads(BearingsCollection allBearings, IFloorContainer relevantFC)
        {
            var retVal = new List<IOAFLoad>();
            // A bearing is used only if its supporter's parent is this container and the
            // supporter's type name contains "Floor Decking". The type check is a substring match.
            var TJIBearings = allBearings.Where(b => b.ISupporter.Parent == relevantFC && b.ISupporter.EntityTypeName.Contains("Floor Decking"));

            foreach (var bearing in TJIBearings)
            {
                Daldaren.Geometry.Point3D centroid = bearing.Contact.Centroid;
                
                List<Daldaren.ServiceInterfaces.IBearingLoad> loads = new List<Daldaren.ServiceInterfaces.IBearingLoad>();
                // Bearings whose catalogue cannot evaluate loads are skipped without error.
                if (bearing.Catalogue.TryEvaluateLoads(bearing.Connection, out loads))
                {
                    foreach (IBearingLoad load in loads)
                    {
                        // Each bearing load becomes a LiveReducible line load, 100 units long in Y
                        // and centred on the contact centroid, carrying the point load value. For
                        // example, a centroid at (10, 200, 5) gives ends at (10, 150, 5) and (10,
                        // 250, 5). The bearing load's own type is not used.
                        OAFLoad iOAFload = new OAFLoad(LoadType.LiveReducible, new List<FEMPoint>() { new FEMPoint(centroid.X, centroid.Y - 50, centroid.Z), new FEMPoint(centroid.X, centroid.Y + 50, centroid.Z) }, new List<float>() { load.PointLoadValue });
                        retVal.Add(iOAFload);
                    }
                }
            }
            return retVal;
        }

        private static IEnumerable<IOAFLoad> GetUserLoads(EntityCollection allUserLoads, IFloorContainer relevantFC)
        {
            var retVal = new List<IOAFLoad>();
            var locationPts = new List<FEMPoint>();
            // Line and area load points carry only plan coordinates, so they take the container's
            // top height.
            var topHeight = relevantFC.TopHeight;


            foreach (IUserLoad usrLoad in allUserLoads)
            {
                // A user load counts if the parent of its first supporting entity is this
                // container, or if the container itself is one of its supporters. With no
                // supporters, the ?. yields null and the check falls through to Contains.
                if (usrLoad.SupportingEntities.FirstOrDefault()?.Parent == relevantFC || usrLoad.SupportingEntities.Contains((IEntity)relevantFC))
                {
                    // The location is chosen in this order: the point location if one is reported,
                    // else both ends of a line load, else every vertex of every area load polygon.
                    // A load of none of these kinds gets no points.
                    if (usrLoad.GetPointLoadLocation(out var location))
                    {
                        locationPts.Add(new FEMPoint(location));
                    }
                    else
                    {
                        var ptLoad = usrLoad as ILineLoadEx;
                        if (ptLoad != null)
                        {
                            locationPts.Add(new FEMPoint(ptLoad.Point1,topHeight));
                            locationPts.Add(new FEMPoint(ptLoad.Point2,topHeight));
                        }
                        else
                        {
                            var AreaLoad = usrLoad as IAreaLoadEx;
                            if (AreaLoad != null)
                            {
                                var areaLoadPolys = AreaLoad.LoadPolygons;
                                foreach (var p in areaLoadPolys)
                                {
                                    foreach (var pt in p.Poly.Points)
                                    {
                                        locationPts.Add(new FEMPoint(pt,topHeight));
                                    }
                                }
                            }
                        }
                    }

                    var reactions = usrLoad.UserLoadReactions;
                    foreach (var reaction in reactions)
                    {
                        // Zero reactions are skipped. Each nonzero reaction whose type name parses
                        // to a LoadType becomes a load, and all of them share this one point list.
                        if (reaction.PointLoadValue != 0)
                        {
                            if (Enum.TryParse(reaction.TypeOfLoad.ToString(), out LormeNix.LoadingDefinitions.LoadType loadType))
                            {
                                retVal.Add(new OAFLoad(loadType, locationPts, new List<float>() { reaction.PointLoadValue }));
                            }
                        }
                    }
                    // A new list is started for each user load because the loads just created
                    // still hold the previous list object.
                    locationPts = new List<FEMPoint>();
                }
            }
            return retVal;
        }

        private static IEnumerable<IOAFLoad> GetContainerLoads(IFloorContainer relevantFC)
        {
            var retVal = new List<IOAFLoad>();
            var loadPoly = new List<FEMPoint>();
            // The container's outline is raised to its top height and used for both area loads.
            var topHeight = relevantFC.TopHeight;

            foreach (var pt in relevantFC.PlanPolygon.Points)
            {
                loadPoly.Add(new FEMPoint(pt, topHeight));
            }

            // Both loads share one point list and flip the sign of the floor load, so a floor dead
            // load of 10 becomes an intensity of -10.
            retVal.Add(new OAFLoad(LoadType.Dead, loadPoly, new List<float>() { relevantFC.FloorDeadLoad * -1 }));
            retVal.Add(new OAFLoad(LoadType.Live, loadPoly, new List<float>() { relevantFC.FloorLiveLoad * -1 }));

            return retVal;
        }
        
        /// <summary>
        /// For each bearing, a load is kept only if its type name parses to a LoadType, ignoring
        /// case. A kept load's points come from the bearing's connection polygon and its
        /// intensities from its values; loads with unknown type names are dropped.
        /// </summary>
        private static IEnumerable<OAFLoad> ConvertLoads(Dictionary<IBearing, List<IBearingLoad>> bearingsAndLoads)
        {
            var retVal = new List<OAFLoad>();
            foreach (var bearingsAndLoad in bearingsAndLoads)
            {
                foreach (var load in bearingsAndLoad.Value)
                {
                    LoadType localType;
                    if (Enum.TryParse(load.TypeOfLoad.ToString(), true, out localType))
                    {
                        var pts = new List<FEMPoint>();
                        foreach (var pt in bearingsAndLoad.Key.Connection.PolyThing)
                        {
                            pts.Add(new FEMPoint(pt));
                        }

                        retVal.Add(new OAFLoad(localType, pts, load.Values().ToList()));
                    }
                }
            }
            return retVal;
        }

        private static IEnumerable<OAFObstruction> GetObstructions(EntityCollection obstructions, IFloorContainer fc)
        {
            var retVal = new List<OAFObstruction>();

            // Only entries that implement IObstructionBase are examined. Vertical obstructions and
            // all other kinds are skipped, so only horizontal obstructions can be returned.
            var obs = obstructions.OfType<IObstructionBase>();
            foreach (IObstructionBase iob in obs)
            {
                OAFObstructionOrientation orientation;
                float l;
                float w;
                float z;
                float radius;
                float roundedRectangleRadius;

                if (iob is IHorizontalObstructionBase obst)
                {
                    orientation = OAFObstructionOrientation.Horizontal;
                    l = obst.Depth;
                    w = obst.Width;
                    radius = obst.Radius;
                    roundedRectangleRadius = obst.RoundedRectangleRadius;
                }
                else if (iob is IIdentifyVerticalObstruction)
                {
                    orientation = OAFObstructionOrientation.Vertical;
                    continue;
                }
                else
                    continue;

                OAFObstructionType obstructionType;
                // The cross-section string must name an obstruction type, ignoring case; otherwise
                // the obstruction is dropped.
                if (Enum.TryParse(obst.CrossSectionString, true, out obstructionType))
                {
                    var structuralObstruction = iob as IStructural;
                    var entity = iob as IEntity;
                    // The obstruction must be on the same level as the container, compared by
                    // sorted number, and its plan outline must overlap the container's.
                    if (structuralObstruction.ContainingLevel.SortedNumber == fc.ContainingLevel.SortedNumber &&
                        fc.PlanPolygon.Overlaps(structuralObstruction.PlanPolygon))
                    {
                        // z is how far the obstruction top lies below the decking top. For
                        // example, a deck top at 3000 and an obstruction top at 2700 give z = 300.
                        z = fc.Decking.TopHeight - structuralObstruction.TopHeight;
                        // Every shape takes the two ends of the reference edge. Circles add the
                        // radius, rectangle-like shapes add depth as length plus width, and
                        // rounded rectangles combine length, width and corner radius. Any other
                        // type is dropped.
                        switch (obstructionType)
                        {
                            case OAFObstructionType.Circular:
                                retVal.Add(new OAFCircularObstruction(entity.EntityName, obstructionType, 
                                    orientation, new FEMPoint(structuralObstruction.ReferenceEdge.StartPoint),
                                    new FEMPoint(structuralObstruction.ReferenceEdge.EndPoint), z, radius));
                                break;
                            case OAFObstructionType.Rectangle:
                            case OAFObstructionType.SquareHSS:
                            case OAFObstructionType.TShape:
                                retVal.Add(new OAFRectangularObstruction(entity.EntityName, obstructionType, 
                                    orientation, new FEMPoint(structuralObstruction.ReferenceEdge.StartPoint),
                                    new FEMPoint(structuralObstruction.ReferenceEdge.EndPoint), z, l, w));
                                break;
                            case OAFObstructionType.RoundedRectangle:
                                retVal.Add(new OAFRoundedRectangularObstruction(entity.EntityName, obstructionType, 
                                    orientation, new FEMPoint(structuralObstruction.ReferenceEdge.StartPoint),
                                    new FEMPoint(structuralObstruction.ReferenceEdge.EndPoint), z, new OAFRectangularObstruction(l, w),
                                    new OAFCircularObstruction(roundedRectangleRadius)));
                                break;
                            default:
                                break;
                           
                        }
                    }
                }
            }

            return retVal;
        }
        
        private static void OutputToTrace(string jobName, IOAFSystem payload, string fcName)
        {
            // Builds the same document as GenerateOAFExportXML. Here, though, the comment appends
            // the system name directly after the job name with no separator.
            var serializer = new XmlRepresentationBuilder();
            var payloadElement = serializer.CreateElement("Payload", payload);
            string xmlComment = "Member payload data for entity " + jobName + payload.Name;
            payloadElement.SetAttributeValue("Type",payload.GetType().Name);
            var xPayload = new XDocument(
                new XComment(xmlComment),
                payloadElement
                );
            
            var filename = jobName + " " + fcName + " BCAF.bcaf";
            // Write failures are ignored so that debug tracing cannot stop the system from being
            // returned.
            try
            {
                FileWriter.Write(FileWriter.ContentType.File, filename, xPayload.ToString());
            }
            catch (Exception)
            {
                //Ignore
            }
           
        }
    }
}
