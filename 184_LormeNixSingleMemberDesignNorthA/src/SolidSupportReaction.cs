/*
 * Holds one support reaction as a plain data object behind IModeledReaction: the reaction value,
 * load case component and origin are fixed by the constructor, while location and support ID are
 * assigned afterwards through setters.
 */
using LormeNix.Geometry;
using LormeNix.Loading;
using System;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    [Serializable]
    internal class SolidSupportReaction : LormeNix.Loading.IModeledReaction
    {
        /// <summary>
        /// Starts empty rather than null, so SupportID returns an empty string until a caller
        /// assigns one.
        /// </summary>
        private string _supportID = string.Empty;
        /// <summary>
        /// Structure Load Type 
        /// </summary>
        private LoadCaseComponent _structureLoadType;
        /// <summary>
        /// Reaction
        /// </summary>
        private float _reaction;
        /// <summary>
        /// Origin of the load.
        /// </summary>
        private LoadOrigin _origin;
        private Point2D _location;

        /// <summary>
        /// Leaves origin, load type and location at their defaults and the reaction at 0, and none
        /// of the first three can be set later.
        /// </summary>
        public SolidSupportReaction()
        {
        }

        /// <summary>
        /// Location and support ID are not set here and keep their defaults until assigned.
        /// </summary>
        public SolidSupportReaction(LoadOrigin origin, float reaction, LoadCaseComponent loadCase)
        {
            this._origin = origin;
            this._reaction = reaction;
            this._structureLoadType = loadCase;
        }

        #region IModeledReaction Members

        public Point2D Location
        {
            get { return _location; }
            set { _location = value; }
        }

        public LoadOrigin Origin
        {
            get { return _origin; }
        }

        public LoadCaseComponent TypeOfLoad
        {
            get { return _structureLoadType; }
        }

        public float Reaction
        {
            get { return _reaction; }
        }

        public string SupportID
        {
            get { return _supportID; }
            set { _supportID = value; }
        }

        #endregion
    }
}
