/*
 * Builds a serializable snapshot of an IFloorKeyData source. The two nested end-detail objects are
 * converted into their own snapshot types, ExchangeFloorEndData and ExchangeFloorTopChordEndData.
 * The four plain values are copied directly, so the whole key detail can be serialized as one
 * object.
 */
using System;
using System.Linq;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
    [Serializable]
    public class ExchangeFloorKeyData : IFloorKeyData
    {
        #region Fields

        private ExchangeFloorEndData _bottomChordEndDetailProps;
        private ExchangeFloorTopChordEndData _topChordEndDetailProps;
        private float _keyRibbonThickness;
        private float _keyGap;
        private bool _createKeyRibbon;
        private TopKeyBearing _topKeyBearingCondition;

        #endregion

        #region Construction

        public ExchangeFloorKeyData(
            IFloorKeyData from)
        {
            // Each nested object is rebuilt as its snapshot type rather than kept as a source
            // reference. A null property on the source throws, because those constructors read
            // from it. The top chord conversion passes no second argument, so its
            // AnalyticalDesignMethodEnd takes the default value.
            _bottomChordEndDetailProps = new ExchangeFloorEndData(from.BottomChordEndDetailProps);
            _topChordEndDetailProps = new ExchangeFloorTopChordEndData(from.TopChordEndDetailProps);
            _createKeyRibbon = from.CreateKeyRibbon;
            _keyGap = from.KeyGap;
            _keyRibbonThickness = from.KeyRibbonThickness;
            _topKeyBearingCondition = from.TopKeyBearingCondition;
        }

        #endregion

        #region IFloorKeyData Members
        
        public IFloorEndData BottomChordEndDetailProps { get { return _bottomChordEndDetailProps; } }

        public IFloorTopChordEndData TopChordEndDetailProps { get { return _topChordEndDetailProps; } }

        public bool CreateKeyRibbon { get { return _createKeyRibbon; } }

        public float KeyGap { get { return _keyGap; } }

        public float KeyRibbonThickness { get { return _keyRibbonThickness; } }

        public TopKeyBearing TopKeyBearingCondition { get { return _topKeyBearingCondition; } }
        #endregion
    }
}
