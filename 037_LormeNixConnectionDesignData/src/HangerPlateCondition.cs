/*
 * Holds a hanger plate condition: whether a plate is required, a centre offset, a rectangle size
 * and two symmetry flags. The constructors chain from the parameterless one, which sets the type,
 * name and defaults, to one that fills the fields from fixed positions in a parameter array.
 * GetPolygon turns the stored width and height into a rectangle around a centre point that the
 * caller supplies. DataEquals compares every stored field.
 */
using LormeNix.ConnectionDesign.Objects;
using LormeNix.Geometry;
using System;
using System.Globalization;

namespace LormeNix.ConnectionDesign.Data
{
    public class HangerPlateCondition : HangerCondition
    {
        private bool _plateRequired;
        private bool _symmetricX;
        private bool _symmetricY;
        private float _centreX;
        private float _centreY;
        private float _polyWidth;
        private float _polyHeight;
        #region properties
        public bool PlateRequired
        {
            get { return _plateRequired; }
            set { _plateRequired = value; }
        }

        public bool SymmetricX
        {
            get { return _symmetricX; }
            set { _symmetricX = value; }
        }

        public bool SymmetricY
        {
            get { return _symmetricY; }
            set { _symmetricY = value; }
        }

        public float CentreX
        {
            get { return _centreX; }
            set { _centreX = value; }
        }

        public float CentreY
        {
            get { return _centreY; }
            set { _centreY = value; }
        }

        public float PolyWidth
        {
            get { return _polyWidth; }
            set { _polyWidth = value; }
        }

        public float PolyHeight
        {
            get { return _polyHeight; }
            set { _polyHeight = value; }
        }
        #endregion properties

        #region constructors
        public HangerPlateCondition()
        {
            ConditionType = HangerConditionType.Plate;
            Name = HangerConditionType.Plate.ToString();
            _plateRequired = false;
            _symmetricX = true;
            _symmetricY = true;
            _centreX = 0.0f;
            _centreY = 0.0f;
            _polyWidth = 0.0f;
            _polyHeight = 0.0f;
        }

        internal HangerPlateCondition(HangerConditionUsageType hangerConditionUsageType)
            : this()
        {
            ConditionUsageType = hangerConditionUsageType;
        }

        internal HangerPlateCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType)
        {
            Name = name;
        }

        /// <summary>
        /// Positions are fixed: [1] plate required, [2] CentreX, [3] CentreY, [4] PolyWidth, [5]
        /// PolyHeight, [6] SymmetricX, [7] SymmetricY; index 0 is not read. Each entry is optional
        /// and parsed on its own, so a short or partly invalid array keeps the defaults for the
        /// rest.
        /// </summary>
        internal HangerPlateCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
            : this(name, hangerConditionUsageType)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            int iValue;
            // Any nonzero integer means true, so "2" and "-1" both require a plate; "yes" does not
            // parse and leaves the default of false.
            if (parameters.Length > 1 && int.TryParse(parameters[1], out iValue))
            {
                PlateRequired = (iValue == 0) ? false : true;
            }
            float fValue;
            // These floats are parsed without AllowThousands, unlike in the offset and span
            // conditions, so "1,200" fails here and the field keeps its default.
            if (parameters.Length > 2 && float.TryParse(parameters[2], NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
            {
                CentreX = fValue;
            }
            if (parameters.Length > 3 && float.TryParse(parameters[3], NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
            {
                CentreY = fValue;
            }
            if (parameters.Length > 4 && float.TryParse(parameters[4], NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
            {
                PolyWidth = fValue;
            }
            if (parameters.Length > 5 && float.TryParse(parameters[5], NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
            {
                PolyHeight = fValue;
            }
            // The symmetry flags default to true, so only an explicit 0 turns one off.
            if (parameters.Length > 6 && int.TryParse(parameters[6], out iValue))
            {
                SymmetricX = (iValue == 0) ? false : true;
            }
            if (parameters.Length > 7 && int.TryParse(parameters[7], out iValue))
            {
                SymmetricY = (iValue == 0) ? false : true;
            }
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// Builds an axis-aligned rectangle of PolyWidth by PolyHeight centred on fptCentre, not on
        /// CentreX and CentreY. Corners are added top-left, top-right, bottom-right, bottom-left
        /// for a y-up axis. For centre (10, 5), width 4 and height 2, the corners are (8, 6), (12,
        /// 6), (12, 4), (8, 4). A zero width or height gives coincident corners.
        /// </summary>
        public Polygon2D GetPolygon(Point2D fptCentre)
        {
            Polygon2D polygon = new Polygon2D();
            polygon.Add(new Point2D(fptCentre.x - _polyWidth / 2.0f, fptCentre.y + _polyHeight / 2.0f));
            polygon.Add(new Point2D(fptCentre.x + _polyWidth / 2.0f, fptCentre.y + _polyHeight / 2.0f));
            polygon.Add(new Point2D(fptCentre.x + _polyWidth / 2.0f, fptCentre.y - _polyHeight / 2.0f));
            polygon.Add(new Point2D(fptCentre.x - _polyWidth / 2.0f, fptCentre.y - _polyHeight / 2.0f));
            return polygon;
        }

        /// <summary>
        /// Returns true only for another instance of exactly this type whose seven fields all match
        /// through the float and bool Equals methods.
        /// </summary>
        public override bool DataEquals(object obj)
        {
            if (this == null || obj == null)
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }

            HangerPlateCondition compareObj = (HangerPlateCondition)obj;
            if (PlateRequired.Equals(compareObj.PlateRequired) &&
                CentreX.Equals(compareObj.CentreX) &&
                CentreY.Equals(compareObj.CentreY) &&
                PolyWidth.Equals(compareObj.PolyWidth) &&
                PolyHeight.Equals(compareObj.PolyHeight) &&
                SymmetricX.Equals(compareObj.SymmetricX) &&
                SymmetricY.Equals(compareObj.SymmetricY))
            {
                return true;
            }
            return false;
        }
        #endregion methods
    }
}
