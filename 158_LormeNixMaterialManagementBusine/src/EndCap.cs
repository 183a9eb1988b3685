/*
 * Holds an end cap material's series, height, length and width. The internal constructor sets them
 * once and the properties read them back. The type reports itself as MaterialClassType.EndCap.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class EndCap : ProprietaryMaterial, IEndCap
    {
        #region Fields (4)


        private string _series;
        private float _height;
        private float _length;
        private float _width;

        #endregion

        #region Constructors (2)

        /// <summary>
        /// Sets Series to empty so a default-built end cap never returns null there; the three
        /// sizes stay 0.
        /// </summary>
        public EndCap()
        {
            _series = string.Empty;
        }

        /// <summary>
        /// The base receives string.Empty and two false flags in fixed positions, together with
        /// identity, image, obsolete flag and timestamp. Only the sizes and series are kept in this
        /// class.
        /// </summary>
        internal EndCap(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias, Guid? imagesID,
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
        public override MaterialClassType MaterialClassType => MaterialClassType.EndCap;

        public string Series => _series;

        public float Height => _height;

        public float Length => _length;

        public float Width => _width;

        #endregion
    }
}
