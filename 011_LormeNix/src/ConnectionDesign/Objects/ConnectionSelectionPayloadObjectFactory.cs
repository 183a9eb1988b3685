/*
 * Builds connector-selection inputs without exposing the internal classes behind them. Callers
 * receive only the interface types, backed by internal sealed implementations.
 */
using LormeNix.ConnectorSelectionEngine.Interfaces;
using System;

namespace LormeNix.ConnectionDesign.Objects
{
    public static class ConnectionSelectionPayloadObjectFactory
    {
        /// <summary>
        /// The problem it returns starts with an empty supporting member made by that member's
        /// parameterless constructor.
        /// </summary>
        public static IInputDesignProblem NewInputDesignProblem(DesignMethodology methodology, Region region, ConnectorType type)
        {
            return new InputDesignProblem(methodology, region, type);
        }

        /// <summary>
        /// The supported member gets an I-shape properties object only when the type is
        /// RafterOrJoist and the shape is IShape.
        /// </summary>
        public static ISupportedMember NewSupportedMember(SupportedMemberType type, SupportedMemberShape shape, SupportedMaterialType materialType, Single width, Single depth)
        {
            return new SupportedMember(type, shape, materialType, width, depth);
        }

        /// <summary>
        /// The supporting member gets an I-shape properties object only when the type is
        /// GirderOrBeam and the shape is IShape.
        /// </summary>
        public static ISupportingMember NewSupportingMember(SupportingMemberType type, SupportingMemberShape shape, SupportingMaterialType materialType, Single width, Single depth)
        {
            return new SupportingMember(type, shape, materialType, width, depth);
        }
    }
}
