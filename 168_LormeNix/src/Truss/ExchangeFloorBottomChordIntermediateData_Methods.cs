/*
 * Wraps truss detail settings read through interfaces in serializable objects whose properties are
 * read-only snapshots of the source values. Each class copies its values once in its constructor
 * from the given source, which must not be null because it is read at once, and afterwards only
 * returns the stored fields. The load-support variant reuses the bottom-chord intermediate copy
 * through its base constructor and adds one identifier. The custom detail variant stores the
 * result of CreateCopy on the source's detail information instead of the source's own reference.
 */
using System;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
    [Serializable()]
    public class ExchangeCustomTrussDetailData : ICustomTrussDetailData
    {
        private ICustomDetailInformation _customDetailInformation;
        public ExchangeCustomTrussDetailData(ICustomTrussDetailData from)
        {
            // Holds the result of CreateCopy rather than from.CustomDetailInfo itself; a null
            // CustomDetailInfo on the source fails here with a null reference.
            _customDetailInformation = from.CustomDetailInfo.CreateCopy();
            _detailName = from.DetailName;
        }

        public ICustomDetailInformation CustomDetailInfo
        {
            get
            {
                return _customDetailInformation;
            }
        }

        private string _detailName;

        public string DetailName
        {
            get
            {
                return _detailName;
            }
        }
    }

    /// <summary>
    /// Snapshot of the bottom-chord intermediate values: every property returns the field set in
    /// the constructor, except the vertical justification, which is fixed.
    /// </summary>
    [Serializable()]
    public class ExchangeFloorBottomChordIntermediateData : IFloorBottomChordIntermediateData
    {
        private bool _addStrongbackVertical;
        private bool _cutInField;
        private StrongbackVerticalsHorizontalPlacement _strongbackVerticalHorizontalPlacement;
        private StrongbackVerticalsVerticalPlacement _strongbackVerticalVerticalPlacement;
        private VerticalDetailWebbingStyles _verticalDetailWebbingStyle;
        private int _verticals;
        private float _fieldCutGap;

        /// <summary>
        /// Reads every value of the source except InteriorDetailVerticalJustification, which this
        /// class never takes from the source.
        /// </summary>
        public ExchangeFloorBottomChordIntermediateData(IFloorBottomChordIntermediateData from)
        {
            this._verticals = from.Verticals;
            this._strongbackVerticalVerticalPlacement = from.StrongbackVerticalVerticalPlacement;
            this._strongbackVerticalHorizontalPlacement = from.StrongbackVerticalHorizontalPlacement;
            this._verticalDetailWebbingStyle = from.VerticalDetailWebbingStyle;
            this._cutInField = from.CutInField;
            this._addStrongbackVertical = from.AddStrongbackVertical;
            this._fieldCutGap = from.FieldCutGap;
        }

        public bool AddStrongbackVertical
        {
            get
            {
                return _addStrongbackVertical;
            }
        }

        public VerticalDetailWebbingStyles VerticalDetailWebbingStyle
        {
            get
            {
                return _verticalDetailWebbingStyle;
            }
        }

        public bool CutInField
        {
            get
            {
                return _cutInField;
            }
        }

        public float FieldCutGap
        {
            get
            {
                return _fieldCutGap;
            }
        }

        public StrongbackVerticalsHorizontalPlacement StrongbackVerticalHorizontalPlacement
        {
            get
            {
                return _strongbackVerticalHorizontalPlacement;
            }
        }

        public StrongbackVerticalsVerticalPlacement StrongbackVerticalVerticalPlacement
        {
            get
            {
                return _strongbackVerticalVerticalPlacement;
            }
        }

        public int Verticals
        {
            get
            {
                return _verticals;
            }
        }

        public InteriorDetailVerticalJustification InteriorDetailVerticalJustification
        {
            get
            {
                // Always Auto, whatever the source reported, so a justification set on the source
                // does not carry into the snapshot.
                return InteriorDetailVerticalJustification.Auto;
            }
        }
    }

    /// <summary>
    /// Extends the intermediate snapshot with the id of the load source; the base constructor
    /// copies the shared strongback and vertical values before LoadSourceId is read.
    /// </summary>
    [Serializable()]
    public class ExchangeFloorLoadSupportData : ExchangeFloorBottomChordIntermediateData, IFloorLoadSupportData
    {
        private Guid _loadSourceId;

        public ExchangeFloorLoadSupportData(IFloorLoadSupportData from)
            : base(from)
        {
            this._loadSourceId = from.LoadSourceId;
        }

        public Guid LoadSourceId
        {
            get
            {
                return _loadSourceId;
            }
        }
    }

    /// <summary>
    /// Snapshot of chase settings: the strongback options and the count of verticals on each side
    /// of the chase, each copied once from the source and exposed read-only.
    /// </summary>
    [Serializable()]
    public class ExchangeFloorChaseData : IFloorChaseData
    {
        private bool _addStrongbackVertical;
        private StrongbackVerticalsChasePlacement _strongbackVerticalChasePlacement;
        private StrongbackVerticalsHorizontalPlacement _strongbackVerticalHorizontalPlacement;
        private StrongbackVerticalsVerticalPlacement _strongbackVerticalVerticalPlacement;
        private int _verticalsLeftOfChase;
        private int _verticalsRightOfChase;

        public ExchangeFloorChaseData(IFloorChaseData from)
        {
            this._verticalsRightOfChase = from.VerticalsRightOfChase;
            this._verticalsLeftOfChase = from.VerticalsLeftOfChase;
            this._strongbackVerticalVerticalPlacement = from.StrongbackVerticalVerticalPlacement;
            this._strongbackVerticalHorizontalPlacement = from.StrongbackVerticalHorizontalPlacement;
            this._strongbackVerticalChasePlacement = from.StrongbackVerticalChasePlacement;
            this._addStrongbackVertical = from.AddStrongbackVertical;
        }

        public bool AddStrongbackVertical
        {
            get
            {
                return _addStrongbackVertical;
            }
        }

        public StrongbackVerticalsChasePlacement StrongbackVerticalChasePlacement
        {
            get
            {
                return _strongbackVerticalChasePlacement;
            }
        }

        public StrongbackVerticalsHorizontalPlacement StrongbackVerticalHorizontalPlacement
        {
            get
            {
                return _strongbackVerticalHorizontalPlacement;
            }
        }

        public StrongbackVerticalsVerticalPlacement StrongbackVerticalVerticalPlacement
        {
            get
            {
                return _strongbackVerticalVerticalPlacement;
            }
        }

        public int VerticalsLeftOfChase
        {
            get
            {
                return _verticalsLeftOfChase;
            }
        }

        public int VerticalsRightOfChase
        {
            get
            {
                return _verticalsRightOfChase;
            }
        }
    }
}
