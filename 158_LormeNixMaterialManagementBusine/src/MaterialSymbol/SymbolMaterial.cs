using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces.MaterialSymbol;

namespace LormeNix.MaterialManagement.BusinessEntities.MaterialSymbol
{
    /// <summary>
    /// Represents the settings for a material symbol used on a drawing.
    /// </summary>
    public class SymbolMaterial : CacheableEntity, ISymbolMaterial
    {
        #region Properties
        /// <summary>
        /// Gets or sets the symbol material key. This contains the member type and the various ids that define the material symbol.
        /// </summary>
        /// <value>The symbol material key.</value>
        /// <remarks>This is a unique key where the key properties are not nullable.</remarks>
        public SymbolMaterialKey SymbolMaterialKey { get { return _key; } set { _key = value ?? SymbolMaterialKey.Empty; } }

        /// <summary>
        /// Gets or sets the type of the symbol. 0 being a rectangle and 1 being an oval.
        /// </summary>
        /// <value>The type of the symbol.</value>
        public short SymbolType { get { return _symbolType; } set { _symbolType = value; } }

        /// <summary>
        /// Gets or sets the color of the stroke (a hex value).
        /// </summary>
        /// <value>The color of the stroke.</value>
        public string StrokeColor { get { return _strokeColor;} set { _strokeColor = value; } }

        /// <summary>
        /// Gets or sets the color of the fill. (a hex value)
        /// </summary>
        /// <value>The color of the fill.</value>
        public string FillColor { get { return _fillColor; } set { _fillColor = value; } }

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        /// <value>The scale.</value>
        public float Scale { get { return _scale; } set { _scale = value; } }

        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        /// <value>The angle.</value>
        public float Angle { get { return _angle; } set { _angle = value; } }

        /// <summary>
        /// Gets or sets the width of the line.
        /// </summary>
        /// <value>The width of the line.</value>
        public int LineWeight { get { return _lineWeight; } set { _lineWeight = value; } }
        #endregion
        #region Fields
        /// <summary>
        /// Private symbol material key.
        /// </summary>
        private SymbolMaterialKey _key;
        /// <summary>
        /// Private symbol type.
        /// </summary>
        private short _symbolType;
        /// <summary>
        /// Private stroke color.
        /// </summary>
        private string _strokeColor;
        /// <summary>
        /// Private fill color.
        /// </summary>
        private string _fillColor;
        /// <summary>
        /// Private scale.
        /// </summary>
        private float _scale;
        /// <summary>
        /// Private angle.
        /// </summary>
        private float _angle;
        /// <summary>
        /// Private line weight.
        /// </summary>
        private int _lineWeight;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolMaterial"/> class.
        /// </summary>
        public SymbolMaterial()
        {
            // A null key is never stored. The setter also maps null to SymbolMaterialKey.Empty.
            _key = SymbolMaterialKey.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolMaterial"/> class.
        /// </summary>
        /// <param name="key">The symbol material key.</param>
        /// <param name="symbolType">Type of the symbol.</param>
        /// <param name="strokeColor">Color of the stroke.</param>
        /// <param name="fillColor">Color of the fill.</param>
        /// <param name="scale">The scale.</param>
        /// <param name="angle">The angle.</param>
        /// <param name="lineWeight">The width of the line.</param>
        public SymbolMaterial(SymbolMaterialKey key, short symbolType, string strokeColor, string fillColor, float scale, float angle, int lineWeight)
        {
            // Unlike the setter, this constructor stores a null key as given.
            _key = key;
            _symbolType = symbolType;
            _strokeColor = strokeColor;
            _fillColor = fillColor;
            _scale = scale;
            _angle = angle;
            _lineWeight = lineWeight;
        }
        #endregion
    }
}
