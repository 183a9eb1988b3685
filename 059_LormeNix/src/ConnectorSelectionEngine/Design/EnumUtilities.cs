/*
 * Extension methods that translate one kind of value into another: a mount into a connector group,
 * a product filter into a connector type, and a fixing design record's flange types into connector
 * option flags.
 */
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectorSelectionEngine.Interfaces;

namespace LormeNix.ConnectorSelectionEngine.Design
{
    public static class EnumUtilities
    {
        /// <summary>
        /// Top maps to Even and Face maps to Odd; every other Mount value falls through to None
        /// rather than throwing.
        /// </summary>
        public static ConnectorGroup ToConnectorGroup(this Mount mount)
        {
            switch (mount)
            {
                case Mount.Top:
                    return ConnectorGroup.Even;
                case Mount.Face:
                    return ConnectorGroup.Odd;
                default:
                    return ConnectorGroup.None;
            }
        }

        /// <summary>
        /// Each of the four filter values maps to its singular connector type. Any other value
        /// throws System.Exception, so callers get an exception rather than Undefined for an
        /// unmapped filter.
        /// </summary>
        public static ConnectorType ToConnectorType(this ConnectorProductFilterType connectorProductType)
        {
            var ret = ConnectorType.Undefined;

            switch(connectorProductType)
            {
                case ConnectorProductFilterType.Hangers:
                    ret = ConnectorType.Hanger;
                    break;
                case ConnectorProductFilterType.Straps:
                    ret = ConnectorType.Strap;
                    break;
                case ConnectorProductFilterType.Joists:
                    ret = ConnectorType.Joist;
                    break;
                case ConnectorProductFilterType.Clips:
                    ret = ConnectorType.Clip;
                    break;
                default:
                    throw new System.Exception("Invalid ConnectorType");
            }

            return ret;
        }

        /// <summary>
        /// Only the concrete FixingDesignRecord is inspected, so null or another implementation
        /// gives None. A vertical left flange sets StubSide and a vertical right flange sets
        /// ConnectingSide, so two vertical flanges yield StubSide | ConnectingSide.
        /// </summary>
        public static ConnectorOption ToConnectorOption(this IFixingDesignRecord iFixingDesignRecord)
        {
            var ret = ConnectorOption.None;

            if (iFixingDesignRecord is LormeNix.ConnectionDesign.Objects.FixingDesignRecord fixingDesignRecord)
            {
                if (fixingDesignRecord.LeftFlangeType == LormeNix.ConnectionDesign.Objects.FlangeType.VerticalFlange)
                    ret |= ConnectorOption.StubSide;

                if (fixingDesignRecord.RightFlangeType == LormeNix.ConnectionDesign.Objects.FlangeType.VerticalFlange)
                    ret |= ConnectorOption.ConnectingSide;
            }
            return ret;
        }
    }
}
