/*
 * Extends ComponentPieceData with a piece grade, nominal width and depth, orientation and two
 * turbo flags, all set after construction through setters. The constructor only forwards the
 * shared piece values to the base class, so the extra numbers start at zero and the grade at an
 * empty string.
 */
using System;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Pieces;

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// Represents a poco entity loaded from the database.
    /// Provides and overrides ComponentPieceType to return that the piece is a member
    /// </summary>
    public class MemberPieceData : ComponentPieceData
    {
        // NOTE: Private variables go here.
        private double _nominalPieceWidth;
        private double _nomimalPieceDepth;
        private int _orientation;
        private int _turboLeftFlag;
        private int _turboRightFlag;
        /// <summary>
        /// Starts empty rather than null, and the setter keeps it that way.
        /// </summary>
        private string _pieceGrade = string.Empty;


        public MemberPieceData(long componentPieceId, Guid materialCategoryId, float quantity, float boardFeet, float unitCost, ComponentPieceType componentPieceType, Vector2Collection polygon, PosiStyle posiStyle)
            : base(componentPieceId, materialCategoryId, quantity, boardFeet, unitCost, componentPieceType, polygon, posiStyle) 
        {
        }

        #region Properties

        public string PieceGrade 
        {
            get { return _pieceGrade; }

            // A null assignment becomes an empty string, so PieceGrade never returns null; setting
            // null and reading back gives an empty string.
            set { _pieceGrade = value == null ? string.Empty : value; } 
        }

        public double NominalPieceWidth 
        {
            get { return _nominalPieceWidth; }

            set { _nominalPieceWidth = value; }
        }
        
        public double NominalPieceDepth 
        {
            get { return _nomimalPieceDepth; }

            set { _nomimalPieceDepth = value; } 
        }

        public int Orientation
        {
            get { return _orientation; }

            set { _orientation = value; }
        }

        /// <summary>
        /// Stored as int rather than bool, so values other than 0 and 1 are kept as given.
        /// </summary>
        public int TurboLeftFlag
        {
            get { return _turboLeftFlag; }

            set { _turboLeftFlag = value; }
        }

        public int TurboRightFlag 
        {
            get { return _turboRightFlag; }

            set { _turboRightFlag = value; }
        }

        #endregion

    }

}
