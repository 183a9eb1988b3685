using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The symbol a material is drawn with in a block's symbol list, and how it is drawn.
    /// </summary>
    public class MaterialSymbol
    {
        private readonly MaterialSymbolKey _key;
        private readonly Guid _symbolId;
        private readonly string _strokeColor;
        private readonly string _fillColor;
        private readonly float _scale;
        private readonly float _angle;
        private readonly short _lineWeight;

        public MaterialSymbolKey Key => _key;
        public Guid SymbolId => _symbolId;
        public string StrokeColor => _strokeColor;
        public string FillColor => _fillColor;
        public float Scale => _scale;
        public float Angle => _angle;
        public short LineWeight => _lineWeight;

        public MaterialSymbol(MaterialSymbolKey key, Guid symbolId, string strokeColor, string fillColor, float scale, float angle, short lineWeight)
        {
            _key = key;
            _symbolId = symbolId;
            _strokeColor = strokeColor;
            _fillColor = fillColor;
            _scale = scale;
            _angle = angle;
            _lineWeight = lineWeight;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(MaterialSymbol item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _key == item._key
                && _symbolId == item._symbolId
                && _strokeColor == item._strokeColor
                && _fillColor == item._fillColor
                && _scale == item._scale
                && _angle == item._angle
                && _lineWeight == item._lineWeight;
        }
    }
}
