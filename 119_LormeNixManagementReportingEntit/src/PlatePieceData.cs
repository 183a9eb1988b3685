using System;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Pieces;

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// Represents a poco entity loaded from the database.
    /// Provides and overrides ComponentPieceType to return that the piece is a plate
    /// </summary>
    public class PlatePieceData : ComponentPieceData
    {
        // NOTE: Private variables go here.
        private readonly string _acronym;

        #region Constructors

        /// <summary>
        /// The acronym is the only value added to the base piece and is fixed at construction; null
        /// is stored as given.
        /// </summary>
        public PlatePieceData(long componentPieceId, Guid materialCategoryId, float quantity, float boardFeet, float unitCost, 
                ComponentPieceType componentPieceType, Vector2Collection polygon, PosiStyle posiStyle, String acronym) 
            :base(componentPieceId, materialCategoryId, quantity, boardFeet, unitCost, componentPieceType, polygon, posiStyle )
        {
            _acronym = acronym;
        }

        #endregion

        #region Properties

        public string Acronym {
            get{ return _acronym; }
        }

        #endregion

    }

}
