/*
 * Converts plan polygons, 3D points and plane loads into the FEM point and deck load lists used by
 * floor system assembly. Plan points take a height supplied by the caller, opening polygons pass
 * one by one through the same point conversion, and load intensities are unboxed to floats.
 */
using System.Collections.Generic;
using System.Collections;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;

namespace FloorSystems.FloorSystemAssemblers
{
    internal static class FloorSystemsAssemblersUtility
    {
        /// <summary>
        /// Each plan point keeps its X and Y and takes the given z, so a flat outline becomes a
        /// horizontal ring at that height.
        /// </summary>
        internal static List<FEMPoint> ConvertPoints(PolygonN planPoly, float z)
        {
            var returnVal = new List<FEMPoint>();
            foreach (var p in planPoly.Points)
            {
                returnVal.Add(new FEMPoint(p.X, p.Y ,z));
            }

            return returnVal;
        }

        internal static List<List<FEMPoint>> ConvertOpeningPoints(ArrayList planPolys, float z)
        {
            var returnVal = new List<List<FEMPoint>>();
            // The foreach casts each ArrayList element to PolygonN, so an element of any other
            // type throws InvalidCastException.
            foreach (PolygonN p in planPolys)
            {
                returnVal.Add(ConvertPoints(p, z));
            }

            return returnVal;
        }
        
        internal static List<FEMDeckLoad> ConvertLoads(IEnumerable<IPlaneLoad> sheetLoads)
        {
            var retVal = new List<FEMDeckLoad>();
            foreach (var load in sheetLoads)
            {
                var newLoad = new FEMDeckLoad(load.LoadCaseComponent.ConvertToLoadType(), Convert3DPoints(load.LoadPositions), ConvertIntensities(load.LoadIntensities));
                retVal.Add(newLoad);
            }

            return retVal;
        }

        internal static List<FEMPoint> Convert3DPoints(IEnumerable<Point3D> pts)
        {
            var returnVal = new List<FEMPoint>();
            foreach (var p in pts)
            {
                returnVal.Add(new FEMPoint(p.X, p.Y, p.Z));
            }

            return returnVal;
        }

        private static List<float> ConvertIntensities(ArrayList values)
        {
            var retVal = new List<float>();
            foreach (var value in values)
            {
                // This is an unboxing cast, so each element must be a boxed float; a boxed double
                // or int throws instead of converting.
                retVal.Add((float)value);
            }

            return retVal;
        }
    }
}
