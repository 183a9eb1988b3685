using System.Drawing;
using Daldaren.Entity;
using Daldaren.MathUtilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LocalizedStrings = Daldaren.LocalizedStrings;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Abstract class to create a provider of drawing primitives defining functionality to create, edit, or delete dado cuts.
    /// </summary>
    internal abstract class DadoCutFunctionalityCreator
    {
        #region Protected Fields

        protected Color TextColor { get; set; }
        /// <summary>
        /// Temporary truss elevation mask, shared by all click primitives drawn by the creators.
        /// </summary>
        protected Mask PrimitivesMask = Types.MaskDetail(FamilyType.TrussElevationLine, TrussElevationLineIdExt2.TrussTemporary);

        protected Color DadoEditMode_ChordColor = Color.DarkGreen;
        /// <summary>
        /// Transparent by default, so edit click areas do not hide the drawn cut.
        /// </summary>
        internal Color DadoEditItemColor = Color.Transparent;
        #endregion

        #region Public Abstract Methods

        /// <summary>
        /// Returns a dado cut functionality provider containing primitives with functionality to create, edit, or delete dado cuts
        /// </summary>
        public abstract DadoCutFunctionalityProvider CreateDadoCutFunctionalityProvider();

        #endregion
    }
}
