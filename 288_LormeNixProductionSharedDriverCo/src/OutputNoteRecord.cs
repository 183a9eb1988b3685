/*
 * Holds a note for output: a type code, a count of text lines, a corner location, an insertion
 * point, a text angle, two dimension end points, the ends of two limit lines and the note's text
 * lines. The copy constructor rebuilds each point and the angle as new objects and copies the
 * value and string fields directly. Clone returns that copy as IOutputAssemblyFeature.
 */
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputNoteRecord : IOutputNoteRecord
    {
        public OutputNoteRecord()
        {
        }

        public OutputNoteRecord(OutputNoteRecord noteRecord)
        {
            
            this.NoteType = noteRecord.NoteType;
            this.NumberTextLines = noteRecord.NumberTextLines;
            this.CornerLocation = noteRecord.CornerLocation;
            // The seven Point2 properties and the OutputAngle are each rebuilt with their copy
            // constructors, so the copy owns its own geometry. Any of them that is null in the
            // source stays null in the copy.
            this.InsertionPoint = noteRecord.InsertionPoint is null ? null : new Point2(noteRecord.InsertionPoint);
            this.TextAngle = noteRecord.TextAngle is null ? null : new OutputAngle(noteRecord.TextAngle);
            this.DimensionEnd1 = noteRecord.DimensionEnd1 is null ? null : new Point2(noteRecord.DimensionEnd1);
            this.DimensionEnd2 = noteRecord.DimensionEnd2 is null ? null : new Point2(noteRecord.DimensionEnd2);
            this.LimitLine1End1 = noteRecord.LimitLine1End1 is null ? null : new Point2(noteRecord.LimitLine1End1);
            this.LimitLine1End2 = noteRecord.LimitLine1End2 is null ? null : new Point2(noteRecord.LimitLine1End2);
            this.LimitLine2End1 = noteRecord.LimitLine2End1 is null ? null : new Point2(noteRecord.LimitLine2End1);
            this.LimitLine2End2 = noteRecord.LimitLine2End2 is null ? null : new Point2(noteRecord.LimitLine2End2);
            // NoteList is assigned by reference rather than copied, so the copy and the source
            // share one sequence of strings. A change made through a mutable list shows in both
            // records.
            this.NoteList = noteRecord.NoteList;
            this.Id = noteRecord.Id;
            this.MatchingId = noteRecord.MatchingId;
        }

        public int NoteType { get; set; }
        public int NumberTextLines { get; set; }
        public string CornerLocation { get; set; }
        public Point2 InsertionPoint { get; set; }
        public OutputAngle TextAngle { get; set; }
        public Point2 DimensionEnd1 { get; set; }
        public Point2 DimensionEnd2 { get; set; }
        public Point2 LimitLine1End1 { get; set; }
        public Point2 LimitLine1End2 { get; set; }
        public Point2 LimitLine2End1 { get; set; }
        public Point2 LimitLine2End2 { get; set; }
        public IEnumerable<string> NoteList { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }

        public IOutputAssemblyFeature Clone()
        {
            return new OutputNoteRecord(this);
        }
    }
}
