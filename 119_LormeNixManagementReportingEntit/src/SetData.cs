/*
 * Describes one set within a structure: its structure id, optional parent set id, reference,
 * description, type, pricing, note, position among its parent's items, datum height and aggregate
 * piece count. The full constructor fills most of these and wraps the formatted note text in a new
 * NoteData. The id-only constructor leaves everything unset, so Note and Pricing are null and the
 * readonly identity fields stay at their defaults.
 */
using System;

namespace LormeNix.Management.Reporting.Entities
{
    public class SetData : IntData
    {
        #region Variables
        private readonly long _structureId;
        /// <summary>
        /// The parent id is nullable and stored as given; it is never checked against StructureId
        /// or this set's own id.
        /// </summary>
        private readonly long? _parentSetId;
        private readonly string _reference;
        private readonly string _description;
        private string _type;
        private PricingData _pricingData;
        private NoteData _note;
        private int _itemOrderInParent;
        private double? _datumHeight;
        /// <summary>
        /// Aggregate piece count is not a constructor argument and stays null until a caller sets
        /// it.
        /// </summary>
        private int? _aggregatePieceCount;
        #endregion
        
        #region Constructors
        public SetData(long setId, long structureId, long? parentSetId, string reference, string description, string type, PricingData pricingData, 
                        string formattedNote, int itemOrderInParent, double? datumHeight)
            : base(setId)
        {
            _structureId = structureId;
            _parentSetId = parentSetId;
            _reference = reference;
            _description = description;
            _type = type;
            _pricingData = pricingData;
            // Each set gets its own NoteData built from formattedNote, so no two sets share a note
            // instance.
            _note = new NoteData(formattedNote);
            _itemOrderInParent = itemOrderInParent;
            _datumHeight = datumHeight;
        }

        public SetData(long setId)
            : base(setId) { }
        #endregion Constructors

        #region Properties
        public long StructureId
        {
            get { return _structureId; }
        }

        public long? ParentSetId
        {
            get { return _parentSetId; }
        }

        public string Reference
        {
            get { return _reference; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public PricingData Pricing
        {
            get { return _pricingData; }
            set { _pricingData = value; }
        }

        public NoteData Note
        {
            get { return _note; }
            set { _note = value; }
        }

        /// <summary>
        /// ItemOrderInParent is the only ordering value, and nothing here keeps it unique among
        /// siblings.
        /// </summary>
        public int ItemOrderInParent
        {
            set { _itemOrderInParent = value; }
            get { return _itemOrderInParent; }
        }

        public double? DatumHeight
        {
            set { _datumHeight = value; }
            get { return _datumHeight; }
        }

        public int? AggregatePieceCount
        {
            set { _aggregatePieceCount = value; }
            get { return _aggregatePieceCount; }
        }
        #endregion Properties
    }
}
