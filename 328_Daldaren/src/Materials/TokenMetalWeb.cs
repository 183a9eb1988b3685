/*
 * Holds a metal web material on top of TokenMaterial: a standard chord depth, a teeth cluster
 * length and an outline given as an array of PointF values. The properties read and write their
 * fields directly. Three constructors either set defaults, take all values, or copy another web.
 */
using System;
using System.Drawing;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;

namespace Daldaren.Materials
{
    public class TokenMetalWeb : TokenMaterial, ITokenMetalWeb
    {
        private float   _standardChordDepth;
        private float   _teethClusterLength;
        /// <summary>
        /// The Points setter and the full constructor store the caller's array itself, so later
        /// edits to that array show through here.
        /// </summary>
        private PointF[]    _points;

        //-------------------------------------------------------------------------------
        public float StandardChordDepth
        {
            get { return _standardChordDepth; }
            set { _standardChordDepth = value; }
        }
        //-------------------------------------------------------------------------------
        public float TeethClusterLength
        {
            get { return _teethClusterLength; }
            set { _teethClusterLength = value; }
        }
        //-------------------------------------------------------------------------------
        public PointF[] Points
        {
            get { return _points; }
            set { _points = value; }
        }
        //-------------------------------------------------------------------------------
        public TokenMetalWeb(Guid materialID, string name, string alternateID,
                            MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                            bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated,
                    notDisplayed, actualWidth, actualDepth)
        {
            // Defaults are a chord depth of 1.5 and a teeth cluster length of 4.0, with an empty
            // but non-null point array.
            _standardChordDepth = 1.5F;
            _teethClusterLength = 4.0F;
            _points = new PointF[0];
        }
        //-------------------------------------------------------------------------------
        public TokenMetalWeb(Guid materialID, string name, string alternateID,
                            MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                            bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth,
                            float standardChordDepth, float teethClusterLength, PointF[] points)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated,
                    notDisplayed, actualWidth, actualDepth)
        {
            _standardChordDepth = standardChordDepth;
            _teethClusterLength = teethClusterLength;
            _points = points;
        }
        //-------------------------------------------------------------------------------
        public TokenMetalWeb(TokenMetalWeb tokenMetalWeb)
            : base(tokenMetalWeb)
        {
            _standardChordDepth = tokenMetalWeb._standardChordDepth;
            _teethClusterLength = tokenMetalWeb._teethClusterLength;
            // Unlike the other fields, the outline is copied into a new array, so editing a point
            // on the copy leaves the source unchanged; because PointF is a struct, Array.Copy
            // duplicates each point. A source whose Points was set to null makes the Length read
            // throw NullReferenceException.
            int count = tokenMetalWeb._points.Length;
            _points = new PointF[count];
            Array.Copy(tokenMetalWeb._points, _points, count);
        }
    }
}
