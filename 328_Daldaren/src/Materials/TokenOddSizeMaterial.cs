/*
 * Describes an odd-size material by species, grade, condition and treatment strings and a nominal
 * width and depth. These sit alongside the actual width and depth given to the TokenMaterial base.
 * Properties are plain field accessors. The defaults constructor starts with empty strings and
 * zero nominal sizes, the full constructor takes every value, and the copy constructor reads them
 * from another instance. Nominal and actual sizes are stored independently, and nothing checks one
 * pair against the other.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.MaterialManagement.MaterialsAPI.Model;


namespace Daldaren.Materials
{
    public class TokenOddSizeMaterial : TokenMaterial, ITokenOddSizeMaterial
    {
        private string _species;
        private string _grade;
        private string _condition;
        private string _treatment;
        /// <summary>
        /// Nominal sizes are free values: a nominal 4 by 2 alongside an actual 3.5 by 1.5 is stored
        /// exactly as passed, with no rounding and no link between the two pairs.
        /// </summary>
        private float _nominalWidth;
        private float _nominalDepth;

        //-------------------------------------------------------------------------------
        public string Species
        {
            get { return _species; }
            set { _species = value; }
        }
        //-------------------------------------------------------------------------------
        public string Grade
        {
            get { return _grade; }
            set { _grade = value; }
        }
        //-------------------------------------------------------------------------------
        public string Condition
        {
            get { return _condition; }
            set { _condition = value; }
        }
        //-------------------------------------------------------------------------------
        public string Treatment
        {
            get { return _treatment; }
            set { _treatment = value; }
        }
        //-------------------------------------------------------------------------------
        public float NominalWidth
        {
            get { return _nominalWidth; }
            set { _nominalWidth = value; }
        }
        //-------------------------------------------------------------------------------
        public float NominalDepth
        {
            get { return _nominalDepth; }
            set { _nominalDepth = value; }
        }
        //-------------------------------------------------------------------------------
        public TokenOddSizeMaterial(Guid materialID, string name, string alternateID,
                                    MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                                    bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth)
        {
            // Strings start as string.Empty, not null, so they can be read without a null check
            // straight after this constructor.
            _species = string.Empty;
            _grade = string.Empty;
            _condition = string.Empty;
            _treatment = string.Empty;
            _nominalWidth = 0;
            _nominalDepth = 0;
        }
        //-------------------------------------------------------------------------------
        public TokenOddSizeMaterial(Guid materialID, string name, string alternateID, string species, string grade, string condition, string treatment,
                                    MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                                    bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth,
                                    float nominalWidth, float nominalDepth, Guid dimensionLumberID)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth)
        {
            // The parameter order differs from the defaults constructor: species, grade, condition
            // and treatment come right after alternateID and before the application categories, so
            // positional calls must follow this order. The strings are stored as given, including
            // null.
            _species = species;
            _grade = grade;
            _condition = condition;
            _treatment = treatment;
            _nominalWidth = nominalWidth;
            _nominalDepth = nominalDepth;
        }
        //-------------------------------------------------------------------------------
        public TokenOddSizeMaterial(TokenOddSizeMaterial tokenOddSizeMaterial)
            : base(tokenOddSizeMaterial)
        {
            // Reads the source through its public properties rather than its fields. Because each
            // property just returns its field, the result is the same field-by-field copy, with
            // the strings shared as immutable values.
            _species = tokenOddSizeMaterial.Species;
            _grade = tokenOddSizeMaterial.Grade;
            _condition = tokenOddSizeMaterial.Condition;
            _treatment = tokenOddSizeMaterial.Treatment;
            _nominalWidth = tokenOddSizeMaterial.NominalWidth;
            _nominalDepth = tokenOddSizeMaterial.NominalDepth;
        }
    }
}
