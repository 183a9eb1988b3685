/*
 * Describes one bearing detail: label, bearing material, truss numbers, and a main and an optional
 * second design reaction, each with a direction. String fields start empty, and their setters trim
 * the value and replace null with empty, which lets TrussToBearingConnection test the second
 * reaction with Length alone.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
    // A Truss to Bearing detail is defined as being the info necessary to build one detail on the layout
    public sealed class TrussToBearingConnectionDetail
    {
        #region Fields

        private string _label = string.Empty;
        private string _trussANumbers = string.Empty;
        private string _designReaction = string.Empty;
        private string _designReactionIfNeeded = string.Empty;

        #endregion

        #region Properties
        
        public string Label
        {
            set { _label = (value == null) ? string.Empty : value.Trim(); }
            get { return _label; }
        }

        /// <summary>
        /// BearingMaterial has no None member, so an unset value is Concrete, the zero member.
        /// </summary>
        public BearingMaterial BearingMaterial
        {
            set;
            get;
        }

        public string TrussANumbers
        {
            set { _trussANumbers = (value == null) ? string.Empty : value.Trim(); }
            get { return _trussANumbers; }
        }

        public string DesignReaction
        {
            set { _designReaction = (value == null) ? string.Empty : value.Trim(); }
            get { return _designReaction; }
        }

        /// <summary>
        /// Both directions start as Up rather than None, the enum's zero value.
        /// </summary>
        public Direction DesignReactionDirection
        {
            set;
            get;
        } = Direction.Up;

        public string DesignReactionIfNeeded
        {
            set { _designReactionIfNeeded = (value == null) ? string.Empty : value.Trim(); }
            get { return _designReactionIfNeeded; }
        }

        public Direction DesignReactionIfNeededDirection
        {
            set;
            get;
        } = Direction.Up;

        #endregion
    }
}
