/*
 * Records which kinds of framing member a truss type belongs to as a set of nullable flags. Every
 * getter and setter passes the stored value straight through, so nothing keeps the flags
 * exclusive, and several may be true at the same time or all may be null. The constructor decides
 * whether the flags start as null or as false. TrussTypeBasicData reaches this data through its
 * TrussClass property.
 */
namespace LormeNix.EntityTypes
{
    internal class TrussTypeClassData : ITrussTypeClassData
    {
        /// <summary>
        /// Each field is a bool?, where null is the unset state; all 21 fields follow the same
        /// pattern.
        /// </summary>
        private bool? _isTruss;
        private bool? _isDetailTruss;
        private bool? _isSingleMember;
        private bool? _isBeam;
        private bool? _isLayinGable;
        private bool? _isBlocking;
        private bool? _isFascia;
        private bool? _isValley;
        private bool? _isJackTruss;
        private bool? _isGable;
        private bool? _isPost;
        private bool? _isLedger;
        private bool? _isRibbon;
        private bool? _isClosure;
        private bool? _isHeader;
        private bool? _isUnderpurlin;
        private bool? _isVergeSprocket;
        private bool? _isHangingBeam;
        private bool? _isParapetAttachment;
        private bool? _isSkirtTruss;
        private bool? _isHingedPiggyBackTruss;

        /// <summary>
        /// Like every property below, it has no validation; setting one flag does not clear the
        /// others.
        /// </summary>
        public bool? IsTruss
        {
            get => this._isTruss;
            set => this._isTruss = value;
        }

        public bool? IsDetailTruss
        {
            get => this._isDetailTruss;
            set => this._isDetailTruss = value;
        }

        public bool? IsSingleMember
        {
            get => this._isSingleMember;
            set => this._isSingleMember = value;
        }

        public bool? IsBeam
        {
            get => this._isBeam;
            set => this._isBeam = value;
        }

        public bool? IsLayinGable
        {
            get => this._isLayinGable;
            set => this._isLayinGable = value;
        }

        public bool? IsBlocking
        {
            get => this._isBlocking;
            set => this._isBlocking = value;
        }

        public bool? IsFascia
        {
            get => this._isFascia;
            set => this._isFascia = value;
        }

        public bool? IsValley
        {
            get => this._isValley;
            set => this._isValley = value;
        }

        public bool? IsJackTruss
        {
            get => this._isJackTruss;
            set => this._isJackTruss = value;
        }

        public bool? IsGable
        {
            get => this._isGable;
            set => this._isGable = value;
        }

        public bool? IsPost
        {
            get => this._isPost;
            set => this._isPost = value;
        }

        public bool? IsLedger
        {
            get => this._isLedger;
            set => this._isLedger = value;
        }

        public bool? IsRibbon
        {
            get => this._isRibbon;
            set => this._isRibbon = value;
        }

        public bool? IsClosure
        {
            get => this._isClosure;
            set => this._isClosure = value;
        }

        public bool? IsHeader
        {
            get => this._isHeader;
            set => this._isHeader = value;
        }

        public bool? IsUnderpurlin
        {
            get => this._isUnderpurlin;
            set => this._isUnderpurlin = value;
        }

        public bool? IsVergeSprocket
        {
            get => this._isVergeSprocket;
            set => this._isVergeSprocket = value;
        }

        public bool? IsHangingBeam
        {
            get => this._isHangingBeam;
            set => this._isHangingBeam = value;
        }

        public bool? IsParapetAttachment
        {
            get => this._isParapetAttachment;
            set => this._isParapetAttachment = value;
        }

        public bool? IsSkirtTruss
        {
            get => this._isSkirtTruss;
            set => this._isSkirtTruss = value;
        }

        public bool? IsHingedPiggyBackTruss
        {
            get => this._isHingedPiggyBackTruss;
            set => this._isHingedPiggyBackTruss = value;
        }

        /// <summary>
        /// With true, all 21 flags become false; with false, all stay null.
        /// </summary>
        public TrussTypeClassData(bool initializeNullableFields)
        {
            // The early return skips every assignment below, so a caller that wants the unset
            // state gets it only through this flag.
            if (!initializeNullableFields)
                return;
            this._isTruss = new bool?(false);
            this._isDetailTruss = new bool?(false);
            this._isSingleMember = new bool?(false);
            this._isBeam = new bool?(false);
            this._isLayinGable = new bool?(false);
            this._isBlocking = new bool?(false);
            this._isFascia = new bool?(false);
            this._isValley = new bool?(false);
            this._isJackTruss = new bool?(false);
            this._isGable = new bool?(false);
            this._isPost = new bool?(false);
            this._isLedger = new bool?(false);
            this._isRibbon = new bool?(false);
            this._isClosure = new bool?(false);
            this._isHeader = new bool?(false);
            this._isUnderpurlin = new bool?(false);
            this._isVergeSprocket = new bool?(false);
            this._isHangingBeam = new bool?(false);
            this._isParapetAttachment = new bool?(false);
            this._isSkirtTruss = new bool?(false);
            this._isHingedPiggyBackTruss = new bool?(false);
        }
    }
}
