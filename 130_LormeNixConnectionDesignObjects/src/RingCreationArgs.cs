/*
 * Holds the dimensions used to build a member's outline ring: height, width, fixing depth, sloped
 * length, position offset, and separate top and bottom slopes in radians. The constructor makes
 * fixing depth equal to the height and both slopes equal. Every slope assignment goes through
 * FixupSlope.
 */
using System;

using LormeNix.Geometry;

namespace LormeNix.ConnectionDesign.Objects
{
    internal class RingCreationArgs
    {
        #region Constructors

        public RingCreationArgs(float totalHeight, float totalWidth, float length, float slope, Point2D offset)
        {
            this._totalHeight = totalHeight;
            // Fixing depth starts at the full height, so FixingHeight stays untouched unless a
            // supporting-member case changes it.
            this._fixingDepth = totalHeight;
            this._totalWidth = totalWidth;
            this._slopedLength = length;
            this._offset = offset;
            this._bottomSlope = FixupSlope(slope);
            this._topSlope = _bottomSlope;
        }

        #endregion Constructors

        #region Public Properties

        public float TotalHeight
        {
            get { return this._totalHeight; }
            set { this._totalHeight = value; }
        }

        public float TotalWidth
        {
            get { return this._totalWidth; }
            set { this._totalWidth = value; }
        }

        public float FixingDepth
        {
            get { return this._fixingDepth; }
            set { this._fixingDepth = value; }
        }

        public float SlopedLength
        {
            get { return this._slopedLength; }
            set { this._slopedLength = value; }
        }

        public Point2D Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        public float BottomSlope
        {
            get { return _bottomSlope; }
            // Setting one slope leaves the other unchanged.
            set { _bottomSlope = FixupSlope(value); }
        }

        public float TopSlope
        {
            get { return _topSlope; }
            set { _topSlope = FixupSlope(value); }
        }

        static float FixupSlope(float slopeInRadians)
        {
            // Slopes within ToleranceAngleRadians of 0 become exactly 0, and those that close to
            // pi/2 (Asin(1)) become exactly pi/2; e.g. 0.001 becomes 0. Values near -pi/2 are kept
            // as given.
            if (System.Math.Abs(slopeInRadians) < DesignValueFactory.ToleranceAngleRadians)
            {
                return 0;
            }
            if (System.Math.Abs(slopeInRadians - ((float)System.Math.Asin(1))) < DesignValueFactory.ToleranceAngleRadians)
            {
                return ((float)System.Math.Asin(1));
            }
            return slopeInRadians;
        }

        #endregion Public Properties

        #region Private Members

        LormeNix.Geometry.Point2D _offset;
        float _totalHeight;
        float _totalWidth;
        float _fixingDepth;
        float _slopedLength;
        float _topSlope;
        float _bottomSlope;


        #endregion Private Members

    }
}
