/*
 * Adapts floor-system FEM data to the design-engine interfaces and back. Going out, thin wrapper
 * classes hold the floor-system objects and read them on every property access, wrapping nested
 * collections in fresh lists of new wrappers each time. Coming back, design results are copied
 * into new floor-system objects, with point coordinates scaled from inches to internal units. Enum
 * values cross between the two sides by name through ToString and Enum.TryParse. Values with no
 * matching name are dropped on the way in and become -1 on the way out.
 */
using BoiseDesignEngine.Interfaces;
using Lormenix.Design;
using LormeNix.Foundation.Extensions;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Support;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using Daldaren.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FloorSystems.FloorSystemAssemblers
{
    /// <summary>
    /// Moving FEM objects from the floor system interface to the design engine interface or back again
    /// </summary>
    public static class FloorSystemBoiseConversionHelper
    {
        /// <summary>
        /// Wraps the system rather than copying it, so later changes to the floor-system object
        /// show through the returned interface.
        /// </summary>
        public static IFEMSystem ConvertFEMSystemToBoise(FEMFloorSystem system)
        {
            return new FEMFloorSystemBoise(system);
        }

        /// <summary>
        /// Also a live wrapper; results are converted lazily, each time one of its properties is
        /// read.
        /// </summary>
        public static IFEMSystemDesignResults ConvertFEMDesignResultsToBoise(FEMSystemDesignResults results)
        {
            return new FEMSystemDesignResultsBoise(results);
        }

        /// <summary>
        /// Builds a detached copy, unlike the outward methods. Both point maps are scaled to
        /// internal units, recommendations and diagnostics are filtered by enum name, and the notes
        /// go through without conversion.
        /// </summary>
        public static FEMSystemDesignResults ConvertFEMDesignResultsFromBoise(IFEMSystemDesignResults result)
        {
            return new FEMSystemDesignResults(result.GeneralNotes, 
                ConvertFEMPointsFromBoise(result.DeflectionMap), 
                ConvertFEMPointsFromBoise(result.NodalDisplacementMap),
                ConvertFEMRecommendationsFromBoise(result.Recommendations), 
                ConvertFEMDiagnosticsFromBoise(result.Diagnostics));
        }

        /// <summary>
        /// This and the private helpers below build a new list in input order, wrapping each item
        /// without copying it. A null input throws when foreach starts, and an empty input gives an
        /// empty list.
        /// </summary>
        private static List<IFEMDiagnostic> ConvertFEMDiagnostics(IEnumerable<FEMDiagnostic> diagnostics) 
        {
            List<IFEMDiagnostic> retVal = new List<IFEMDiagnostic>();
            foreach(FEMDiagnostic diag in diagnostics)
            {
                retVal.Add(new FEMDiagnosticsBoise(diag));
            }  
            return retVal;
        }

        private static List<IFEMResultRecommendation> ConvertFEMResultRecommendations(IEnumerable<FEMResultRecommendation> recommendations)
        {
            List<IFEMResultRecommendation> retVal = new List<IFEMResultRecommendation>();
            foreach (FEMResultRecommendation rec in recommendations)
            {
                retVal.Add(new FEMResultRecommendationBoise(rec));
            }  
            return retVal;
        }

        private static List<IFEMConnection> ConvertFEMConnections(IEnumerable<FEMConnection> connections)
        {
            List<IFEMConnection> retVal = new List<IFEMConnection>();
            foreach (FEMConnection connection in connections)
            {
                retVal.Add(new FEMConnectionBoise(connection));
            }
            return retVal;
        }

        private static List<IFEMLinearElement> ConvertFEMLinearElements(IEnumerable<FEMLinearElement> elements)
        {
            List<IFEMLinearElement> retVal = new List<IFEMLinearElement>();
            foreach (FEMLinearElement element in elements)
            {
                retVal.Add(new FEMLinearElementBoise(element));
            }
            return retVal;
        }

        /// <summary>
        /// The declared return type is IEnumerable, but the value is a List, matching the
        /// IEnumerable-typed Supports and CombinedSupports properties.
        /// </summary>
        private static IEnumerable<IFEMSupport> ConvertFEMSupports(IEnumerable<FEMSupport> supports)
        {
            List<IFEMSupport> retVal = new List<IFEMSupport>();
            foreach (FEMSupport support in supports)
            {
                retVal.Add(new FEMSupportBoise(support));
            }
            return retVal;
        }

        private static List<IFEMFloorContainer> ConvertFEMFloorContainer(List<FEMFloor> floors)
        {
            var retVal = new List<IFEMFloorContainer>();
            foreach (var floor in floors)
            {
                retVal.Add(new FEMFloorContainerBoise(floor));
            }
            return retVal;
        }

        private static List<IFEMPoint> ConvertFEMPoints(IEnumerable<FEMPoint> points)
        {
            List<IFEMPoint> retVal = new List<IFEMPoint>();
            foreach (FEMPoint point in points)
            {
                retVal.Add(new FEMPointBoise(point));
            }
            return retVal;
        }

        /// <summary>
        /// Used for openings: each inner sequence becomes its own list, so the grouping and order
        /// of openings survive, and an empty opening stays an empty list.
        /// </summary>
        private static  List<List<IFEMPoint>> ConvertFEMPoints(IEnumerable<IEnumerable<FEMPoint>> points)
        {
            List<List<IFEMPoint>> retVal = new List<List<IFEMPoint>>();
            foreach (IEnumerable<FEMPoint> pointList in points)
            {
                List<IFEMPoint> list = new List<IFEMPoint>();
                foreach (FEMPoint point in pointList)
                {
                    list.Add(new FEMPointBoise(point));
                }
                retVal.Add(list);
            }
            return retVal;
        }

        /// <summary>
        /// The array overload is picked for array arguments such as FramingStartLine, so the caller
        /// gets an array of the same length with element x wrapping points[x].
        /// </summary>
        private static IFEMPoint[] ConvertFEMPoints(FEMPoint[] points)
        {
            IFEMPoint[] retVal = new IFEMPoint[points.Count()];
            for(int x = 0; x < points.Count(); x++)
            {
                retVal[x] = new FEMPointBoise(points[x]);
            }
            return retVal;
        }

        /// <summary>
        /// Incoming coordinates are taken to be in inches and are multiplied by the size of one
        /// inch in internal units. If the internal unit were feet, the factor would be 1/12, and X
        /// = 24 would become 2.
        /// </summary>
        private static List<FEMPoint> ConvertFEMPointsFromBoise(IEnumerable<IFEMPoint> points)
        {
            List<FEMPoint> retVal = new List<FEMPoint>();
            foreach (var point in points)
            {
                // The factor is the same on every pass; it is recomputed per point but does not
                // depend on the point.
                var conversionValue = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.Inches);
                retVal.Add(new FEMPoint(point.X * conversionValue, point.Y * conversionValue, point.Z * conversionValue));
            }
            return retVal;
        }

        /// <summary>
        /// The returned list can be shorter than the input, because recommendations whose type name
        /// is missing from the target enum are skipped without notice.
        /// </summary>
        private static List<FEMResultRecommendation> ConvertFEMRecommendationsFromBoise(IEnumerable<IFEMResultRecommendation> recommendations)
        {
            List<FEMResultRecommendation> retVal = new List<FEMResultRecommendation>();
            foreach (IFEMResultRecommendation rec in recommendations)
            {
                Daldaren.ServiceInterfaces.FloorSystems.RecommendationType type;
                // A value undefined in the source enum formats as its number, which TryParse also
                // accepts. Such values pass through numerically instead of being dropped.
                if (Enum.TryParse<Daldaren.ServiceInterfaces.FloorSystems.RecommendationType>(rec.Type.ToString(), out type))
                {
                    retVal.Add(new FEMResultRecommendation(rec.Material, rec.Bucket, rec.ExpectedFrequency, rec.MaximumNodalDisplacement, type, rec.Reference));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Works like the recommendation filter: diagnostics whose status name has no counterpart
        /// in the floor-system enum are left out.
        /// </summary>
        private static List<FEMDiagnostic> ConvertFEMDiagnosticsFromBoise(IEnumerable<IFEMDiagnostic> diags)
        {
            List<FEMDiagnostic> retVal = new List<FEMDiagnostic>();
            foreach (IFEMDiagnostic diag in diags)
            {
                Daldaren.ServiceInterfaces.FloorSystems.FEMDiagnosticCode code;
                if (Enum.TryParse<Daldaren.ServiceInterfaces.FloorSystems.FEMDiagnosticCode>(diag.Status.ToString(), out code))
                {
                    retVal.Add(new FEMDiagnostic(diag.Description, code));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Presents a floor system to the engine, reading Name directly and re-converting every
        /// collection on each access.
        /// </summary>
        public class FEMFloorSystemBoise : IFEMSystem
        {
            /// <summary>
            /// The constructor does not check for null, so a null DTO makes every getter throw a
            /// NullReferenceException.
            /// </summary>
            private FEMFloorSystem _retObj;

            public FEMFloorSystemBoise(FEMFloorSystem dto)
            {
                _retObj = dto;
            }

            public string Name
            {
                get { return _retObj.Name; }
            }

            public List<IFEMFloorContainer> SheetElements
            {
                get { 
                    // Each read allocates a new list of new wrappers. Two reads give lists that
                    // are not the same object, and editing a returned list does not change the
                    // floor system.
                    return ConvertFEMFloorContainer(_retObj.SheetElements); 
                }
            }

            public List<IFEMLinearElement> LinearElements
            {
                get
                {
                    return ConvertFEMLinearElements(_retObj.LinearElements);
                }
            }

            public List<IFEMConnection> Connections
            {
                get
                {
                    return ConvertFEMConnections(_retObj.Connections);
                }
            }
        }

        /// <summary>
        /// Wraps one floor sheet; point collections are converted on read, and the other members
        /// pass straight through.
        /// </summary>
        public class FEMFloorContainerBoise : IFEMFloorContainer
        {
          

            private FEMFloor _retObj;

            public FEMFloorContainerBoise(FEMFloor dto)
            {
                _retObj = dto;
            }

            public IFloorPerformance FloorPerformance
            {
                // The value already has the interface type the engine needs, so it is returned
                // unwrapped.
                get { return _retObj.FloorPerformance; }
            }

            public List<IFEMPoint> EdgePoints
            {
                get { return ConvertFEMPoints(_retObj.EdgePoints); }
            }

            public List<List<IFEMPoint>> Openings
            {
                // Each opening is a separate polygon of points, kept apart through the nested-list
                // overload.
                get { return ConvertFEMPoints(_retObj.Openings); }
            }

            public string Reference
            {
                get { return _retObj.Reference; }
            }

            public string Name
            {
                get { return _retObj.Name; }
            }

            public IFEMPoint[] FramingStartLine
            {
                get { return ConvertFEMPoints(_retObj.FramingStartLine); }
            }

            public IEnumerable<IProduct> ConsiderList
            {
                // Passed through as the same sequence, with no copying or filtering.
                get { return _retObj.ConsiderList; }
            }
        }

        /// <summary>
        /// Wraps a linear member. Scalar sizes and angles are returned as stored, with no unit
        /// scaling here.
        /// </summary>
        public class FEMLinearElementBoise : IFEMLinearElement
        {
            private FEMLinearElement _retObj;

            public FEMLinearElementBoise(FEMLinearElement dto)
            {
                _retObj = dto;
            }

            public IMemberPayload MemberPayload
            {
                get { return _retObj.MemberPayload; }
            }

            public IFEMPoint ConversionPoint
            {
                // A new point wrapper is created on each read, wrapping the element's current
                // conversion point.
                get { return new FEMPointBoise(_retObj.ConversionPoint); }
            }

            public float ConversionAngle
            {
                get { return _retObj.ConversionAngle; }
            }

            public float RollAngle
            {
                get { return _retObj.RollAngle; }
            }

            public string Reference
            {
                get { return _retObj.Reference; }
            }

            public string Name
            {
                get { return _retObj.Name; }
            }

            public StructuralType StructuralType
            {
                get { return _retObj.StructuralType; }
            }

            public IEnumerable<IFEMSupport> Supports
            {
                // Supports are wrapped one level at a time; nested combined supports are wrapped
                // only when CombinedSupports is read on these wrappers.
                get { return ConvertFEMSupports(_retObj.Supports); }
            }

            public float Weight
            {
                get { return _retObj.Weight; }
            }

            public float Depth
            {
                get { return _retObj.Depth; }
            }

            public float Width
            {
                get { return _retObj.Width; }
            }

            public float FlangeThickness
            {
                get { return _retObj.FlangeThickness; }
            }

            public float WebThickness
            {
                get { return _retObj.WebThickness; }
            }
        }

        /// <summary>
        /// Wraps a connection between two elements, named by the strings Element1 and Element2;
        /// only the point list needs conversion.
        /// </summary>
        public class FEMConnectionBoise : IFEMConnection
        {
            private FEMConnection _retObj;

            public FEMConnectionBoise(FEMConnection dto)
            {
                _retObj = dto;
            }

            public string Element1
            {
                get { return _retObj.Element1; }
            }

            public string Element2
            {
                get { return _retObj.Element2; }
            }

            public List<IFEMPoint> Points
            {
                // Resolves to the IEnumerable overload, so a new list of point wrappers is built
                // on each read.
                get { return ConvertFEMPoints(_retObj.Points); }
            }

            public bool ConnectorPresent
            {
                get { return _retObj.ConnectorPresent; }
            }

            public string ConnectorProduct
            {
                get { return _retObj.ConnectorProduct; }
            }
        }

        /// <summary>
        /// Wraps one support together with the supports combined into it.
        /// </summary>
        public class FEMSupportBoise : IFEMSupport
        {
            private FEMSupport _retObj;

            public FEMSupportBoise(FEMSupport dto)
            {
                _retObj = dto;
            }

            public ISupport Support
            {
                get { return _retObj.Support; }
            }

            public string SupportMemberId
            {
                get { return _retObj.SupportMemberId; }
            }

            public IEnumerable<IFEMSupport> CombinedSupports
            {
                // Recursion is lazy: each level converts only its own children when read, so the
                // depth followed matches the depth the caller actually walks.
                get { return ConvertFEMSupports(_retObj.CombinedSupports); }
            }
        }

        /// <summary>
        /// Exposes X, Y and Z exactly as stored. Only the inbound path applies the inch-to-internal
        /// factor.
        /// </summary>
        public class FEMPointBoise : IFEMPoint
        {
            private FEMPoint _retObj;

            public FEMPointBoise(FEMPoint dto)
            {
                _retObj = dto;
            }

            public float X
            {
                get { return _retObj.X; }
            }

            public float Y
            {
                get { return _retObj.Y; }
            }

            public float Z
            {
                get { return _retObj.Z; }
            }
        }

        /// <summary>
        /// Presents floor-system results to the engine. This is the counterpart of
        /// ConvertFEMDesignResultsFromBoise, but it wraps instead of copying.
        /// </summary>
        public class FEMSystemDesignResultsBoise : IFEMSystemDesignResults
        {
            private FEMSystemDesignResults _retObj;

            public FEMSystemDesignResultsBoise(FEMSystemDesignResults dto)
            {
                _retObj = dto;
            }

            public List<string> GeneralNotes
            {
                // Returns the same notes list, so changes through either side show in both.
                get { return _retObj.GeneralNotes; }
            }

            public List<IFEMPoint> DeflectionMap
            {
                get { return ConvertFEMPoints(_retObj.DeflectionMap); }
            }

            public List<IFEMPoint> NodalDisplacementMap
            {
                get { return ConvertFEMPoints(_retObj.NodalDisplacementMap); }
            }

            public List<IFEMResultRecommendation> Recommendations
            {
                get { return ConvertFEMResultRecommendations(_retObj.Recommendations); }
            }

            public List<IFEMDiagnostic> Diagnostics
            {
                // Each diagnostic is wrapped, and its status is mapped only when Status is read.
                get { return ConvertFEMDiagnostics(_retObj.Diagnostics); }
            }
        }

        /// <summary>
        /// Maps a floor-system diagnostic outward. The description passes through, and the status
        /// is translated by enum name on each read.
        /// </summary>
        public class FEMDiagnosticsBoise : IFEMDiagnostic
        {
            FEMDiagnostic _retObj;

            public FEMDiagnosticsBoise(FEMDiagnostic dto)
            {
                _retObj = dto;
            }
            public string Description
            {
                get { return _retObj.Description; }
            }

            public BoiseDesignEngine.Interfaces.FEMDiagnosticCode Status
            {
                get
                {
                    BoiseDesignEngine.Interfaces.FEMDiagnosticCode code;
                    // Matching goes by member name, so both enums must spell the same codes the
                    // same way for a value to carry over.
                    if (Enum.TryParse<BoiseDesignEngine.Interfaces.FEMDiagnosticCode>(_retObj.Status.ToString(), out code))
                    {
                        return code;
                    }
                    // No exception is thrown for an unmatched name; callers get -1, which needs
                    // checking against defined members before use.
                    return (BoiseDesignEngine.Interfaces.FEMDiagnosticCode)(-1);
                }
            }
        }

        /// <summary>
        /// Maps a recommendation outward. Material, bucket, frequency and displacement pass
        /// through, and only Type is translated.
        /// </summary>
        public class FEMResultRecommendationBoise : IFEMResultRecommendation
        {
            FEMResultRecommendation _retObj;

            public FEMResultRecommendationBoise(FEMResultRecommendation dto)
            {
                _retObj = dto;
            }
            
            public IProduct Material
            {
                get { return _retObj.Material; }
            }

            public int Bucket
            {
                // Bucket is the integer rating that DeckingRatings.MaterialRatingAtSpacing returns
                // for a material match.
                get { return _retObj.Bucket; }
            }

            public double ExpectedFrequency
            {
                get { return _retObj.ExpectedFrequency; }
            }

            public double MaximumNodalDisplacement
            {
                get { return _retObj.MaximumNodalDisplacement; }
            }

            public BoiseDesignEngine.Interfaces.RecommendationType Type
            {
                get
                {
                    BoiseDesignEngine.Interfaces.RecommendationType type;
                    // Uses the same by-name mapping as diagnostic Status: a name missing from the
                    // engine enum yields -1 rather than an exception.
                    if (Enum.TryParse<BoiseDesignEngine.Interfaces.RecommendationType>(_retObj.Type.ToString(), out type))
                    {
                        return type;
                    }
                    return (BoiseDesignEngine.Interfaces.RecommendationType)(-1);
                }
            }

            /// <summary>
            /// Carried through unchanged, and copied back the same way by
            /// ConvertFEMRecommendationsFromBoise.
            /// </summary>
            public string Reference
            {
                get { return _retObj.Reference; }
            }
        }
    }
}
