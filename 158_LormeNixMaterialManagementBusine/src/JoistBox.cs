/*
 * Holds a joist box material's series, height, length and width, fixed by the internal constructor
 * and exposed read-only. The type reports MaterialClassType.JoistBox and has the same shape as
 * EndCap.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class JoistBox : ProprietaryMaterial, IJoistBox
    {
        #region Fields (4)

        private string _series;
        private float _height;
        private float _length;
        private float _width;

        #endregion

        #region Constructors (2)

        /// <summary>
        /// Series starts empty rather than null; the three sizes stay 0.
        /// </summary>
        public JoistBox()
        {
            _series = string.Empty;
        }

        /// <summary>
        /// Only the series and sizes are stored here. The base is given string.Empty and two false
        /// flags, along with identity, image, obsolete flag and timestamp.
        /// </summary>
        internal JoistBox(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias, Guid? imagesID,
        object image, float height, float length, float width, Guid manufacturersId,
        bool isObsolete, string series, SqlBinary timeStamp)
            : base(materialsId, materialCategoriesId, manufacturersId, name, description, alias, string.Empty, imagesID, image, false, false,
                   isObsolete, timeStamp)
        {
            _series = series;
            _height = height;
            _length = length;
            _width = width;
        }

        #endregion

        #region Properties (5)
        public override MaterialClassType MaterialClassType => MaterialClassType.JoistBox;

        public string Series => _series;

        public float Height => _height;

        public float Length => _length;

        public float Width => _width;

        #endregion
    }
}
