/*
 * Plain data classes for one board record: its quantity, identifiers, grade, dimensions, a list of
 * BoardPart entries and a list of Transform entries, with no behaviour of their own.
 */
using System.Collections.Generic;

namespace LormeNix.Production.ERPExport.MaterialConsolidator.Input
{
    public class Board
    {
        public int Quantity { get; set; }
        public int Id { get; set; }
        public string Grade { get; set; }
        public decimal Length { get; set; }
        public decimal Thickness { get; set; }
        public decimal Width { get; set; }
        public int BatchId { get; set; }
        public string MaterialsId { get; set; }
        public List<BoardPart> BoardParts { get; set; }
        public List<Transform> TransformInfo { get; set; }
    }

    public class BoardPart
    {
        public int PartId { get; set; }
        public string NextStation { get; set; }
        /// <summary>
        /// Unlike Board.TransformInfo, which is a list of Transform objects, this transform data is
        /// held as a single string.
        /// </summary>
        public string TransformInfo { get; set; }
    }

    public class Transform
    {
        public string Matrix { get; set; }
    }
}
