/*
 * Groups output assembly and member type values into shared static lists that other code can check
 * a type against.
 */
using System.Collections.Generic;

using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.CDT.Utilities;

namespace LormeNix.Production.Output.EvsaDex.Utilities
{
    public static class CDTTypeSpecification
    {
        /// <summary>
        /// Contains only the framing layer type.
        /// </summary>
        public static readonly List<OutputAssemblyType> FramingLayer = new List<OutputAssemblyType>()
        {
            OutputAssemblyType.FramingLayer,
        };

        /// <summary>
        /// Member types grouped as sheathing, including custom sheathing, covering below braceable
        /// and corner assembly types.
        /// </summary>
        public static readonly List<OutputMemberType> Sheathing = new List<OutputMemberType>()
        {
            OutputMemberType.AssemblyTypeSheathing,
            OutputMemberType.SheathingWoodPaper,
            OutputMemberType.SheathingWoodShingle,
            OutputMemberType.CustomSheathing,
            OutputMemberType.AssemblyTypeCoveringBelowBraceable,
            OutputMemberType.AssemblyTypeCorners
        };

        /// <summary>
        /// Assembly layer types that are not the framing layer.
        /// </summary>
        public static readonly List<OutputAssemblyType> OtherLayer = new List<OutputAssemblyType>()
        {
            OutputAssemblyType.OtherLayer,
            OutputAssemblyType.BracingLayer,
            OutputAssemblyType.CoreLayer,
            OutputAssemblyType.DRLayer,
            OutputAssemblyType.FascialLayerFront,
            OutputAssemblyType.FascialLayerBack
        };

        /// <summary>
        /// Every entry here also appears in OtherLayer, so a routable layer is always also an other
        /// layer.
        /// </summary>
        public static readonly List<OutputAssemblyType> RoutableLayer = new List<OutputAssemblyType>()
        {
            OutputAssemblyType.OtherLayer,
            OutputAssemblyType.DRLayer
        };
    }
}
