/*
 * Defines immutable material entities: a steel header holding grade, size, series and dimensions,
 * and a family of plates whose geometry comes either from an XML extension string or from
 * already-parsed values. Each plate type has two internal constructors. One passes the XML text up
 * to Plate, which stores it in _xmlExtension, and the subclass body then parses polygons, holes,
 * nails and offsets from the root element. The other receives parsed polygons, area and nails and
 * passes an empty extension, so no parsing happens. Plate supplies the shared helpers GetPolygons,
 * CalculateArea and GetNails, while Hole, PlatePiece and NailPos are value-compared geometry
 * exposed through read-only collections.
 */
using System;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Newtonsoft.Json;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// MaterialType:SteelHeader
    /// </summary>
    [Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class SteelHeader : ProprietaryMaterial, ISteelHeader
    {
        /// <summary>
        /// Set once by the internal constructor; the parameterless constructor leaves the strings
        /// null and the floats at 0.
        /// </summary>
        private readonly string _grade;
        private readonly string _series;
        private readonly string _size;
        private readonly float _weight;
        private readonly float _length;
        private readonly float _width;
        private readonly float _depth;

        public SteelHeader() { }

        /// <summary>
        /// Passes an empty extension string and false for both flags to ProprietaryMaterial, then
        /// copies the header values into readonly fields, so the object does not change after
        /// construction.
        /// </summary>
        internal SteelHeader(Guid materialId, Guid materialCategoriesId, string name
            , string description, string alias, Guid? imagesID, object image
            , Guid manufacturersId, bool isObsolete, string grade, string size
            , string series, float width, float depth, float length, float weight, SqlBinary timestamp) :
            base(materialId, materialCategoriesId, manufacturersId, name, description, alias,
                string.Empty, imagesID, image, false, false, isObsolete, timestamp)
        {
            _grade = grade;
            _size = size;
            _series = series;
            _width = width;
            _depth = depth;
            _length = length;
            _weight = weight;
        }

        //Proprties
        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType => MaterialClassType.SteelHeader;

        public string Grade => _grade;
        public string Size => _size;

        public string Series => _series;

        /// <summary>
        /// Returns the instance itself, so the header acts as its own base material.
        /// </summary>
        public IMaterial BaseMaterial() => this;

        public float Weight => _weight;
        public float Width => _width;
        public float Depth => _depth;
        public float Length => _length;
    }
    /// <summary>
    /// A plate made of several four-point pieces, each with its own holes; its area is built up
    /// from those pieces.
    /// </summary>
    [Serializable]
    [IncludeInOutputGroup("material")]
    public class DoubleHingePlate : Plate, IHingePlate
    {
        private readonly System.Collections.ObjectModel.ReadOnlyCollection<PlatePiece> _pieces;
        private readonly float _perpoffset;

        public DoubleHingePlate()
        {
            // Starts with an empty collection so Pieces is not null on instances built without
            // arguments.
            _pieces = new System.Collections.ObjectModel.ReadOnlyCollection<PlatePiece>(new System.Collections.Generic.List<PlatePiece>());
        }
        /// <summary>
        /// Plate's constructor runs first, storing the extension in _xmlExtension and setting _area
        /// to width * length; this body then parses the XML. The expected shape is a root with an
        /// optional perpoffset attribute and child piece elements, each with a polygon attribute
        /// and hole children carrying radius, offsetx and offsety.
        /// </summary>
        internal DoubleHingePlate(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId
            , string name, string description, string alias, Guid? imagesID
            , object image, string plateType, string size, float width, float length
            , float weight, string extension, string coating, string nameWithoutCoating, bool isObsolete
            , SqlBinary timeStamp) :
            base(materialsId, materialCategoriesId, manufacturersId, name, description, alias
                , imagesID, image, plateType, size, width, length, weight, PlateKindsEnum.DoubleHingePlate
                , extension, coating, nameWithoutCoating, isObsolete, timeStamp)
        {
            var pieces = new System.Collections.Generic.List<PlatePiece>();
            // With no extension, all XML parsing is skipped.
            if (string.IsNullOrEmpty(_xmlExtension))
                return;
            var xmldoc = new System.Xml.XmlDocument();
            xmldoc.LoadXml(_xmlExtension);
            var nodeTop = xmldoc.DocumentElement;

            var buffer = GetXmlNodeAttribute(nodeTop, "perpoffset");
            if (!string.IsNullOrEmpty(buffer))
            {
                // Parsed with the invariant format, so "1.5" reads as 1.5 under any machine
                // culture; a non-numeric value throws a FormatException and construction fails.
                _perpoffset = float.Parse(buffer, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
            var pieceNodes = nodeTop.SelectNodes("piece");
            var holes = new System.Collections.Generic.List<Hole>();
            foreach (
                    System.Xml.XmlNode nodeElement in pieceNodes)
            {
                // Each piece holds exactly four points; slots the polygon text does not fill stay
                // at (0,0).
                var polygons = new System.Drawing.PointF[4];

                buffer = GetXmlNodeAttribute(nodeElement, "polygon");
                GetPolygons(buffer, polygons);
                // Each piece's shoelace area is added onto the _area already set by the base
                // constructor; e.g. width 2, length 3 and one unit-square piece give 6 + 1 = 7.
                _area += CalculateArea(polygons);

                holes.Clear();
                foreach (
                        System.Xml.XmlNode hNode in nodeElement.SelectNodes("hole"))
                {
                    buffer = GetXmlNodeAttribute(hNode, "radius");
                    float r;
                    // TryParse leaves the value at 0 when the attribute is missing or malformed,
                    // so a bad hole value yields a zero instead of throwing.
                    float.TryParse(buffer, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out r);
                    buffer = GetXmlNodeAttribute(hNode, "offsetx");
                    float x;
                    float.TryParse(buffer, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out x);
                    buffer = GetXmlNodeAttribute(hNode, "offsety");
                    float y;
                    float.TryParse(buffer, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out y);

                    // Holes keep the order of the hole elements, which PlatePiece.Equals depends
                    // on.
                    holes.Add(new Hole(r, x, y));
                }
                var plp = new PlatePiece(polygons, holes);
                pieces.Add(plp);
            }
            _pieces = new System.Collections.ObjectModel.ReadOnlyCollection<PlatePiece>(pieces);

        }

        /// <summary>
        /// Builds from already-parsed values: the given area replaces width * length, and the
        /// pieces are copied into a new list, so later changes to the source sequence do not reach
        /// this plate. A null platePieces throws from ToList.
        /// </summary>
        internal DoubleHingePlate(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId
            , string name, string description, string alias, Guid? imagesID
            , object image, string plateType, string size, float width, float length
            , float weight
            , float area, float perpOffset
            , System.Collections.Generic.IEnumerable<PlatePiece> platePieces
            , string coating, string nameWithoutCoating, bool isObsolete, SqlBinary timeStamp) :
            base(materialsId, materialCategoriesId, manufacturersId, name, description, alias
                , imagesID, image, plateType, size, width, length, weight, PlateKindsEnum.DoubleHingePlate
                , string.Empty, coating, nameWithoutCoating, isObsolete, timeStamp)
        {
            _area = area;
            _perpoffset = perpOffset;
            _pieces = new System.Collections.ObjectModel.ReadOnlyCollection<PlatePiece>(platePieces.ToList());
        }

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType => MaterialClassType.HingePlate;

        /// <summary>
        /// Exposed through the read-only wrapper, so callers cannot add or remove pieces.
        /// </summary>
        public System.Collections.Generic.IEnumerable<PlatePiece> Pieces => _pieces;

        public float PerpOffset => _perpoffset;
    }
    /// <summary>
    /// A hinge plate that also carries nail positions; it reuses HingePlate for polygon, area, ring
    /// radii and offset and only adds the nails.
    /// </summary>
    [Serializable]
    [IncludeInOutputGroup("material")]
    public class FieldHingePlate : HingePlate
    {
        private readonly System.Collections.ObjectModel.ReadOnlyCollection<NailPos> _nails;

        public FieldHingePlate()
        {
            // An empty nail list keeps Nails non-null for parameterless instances.
            _nails = new System.Collections.ObjectModel.ReadOnlyCollection<NailPos>(new System.Collections.Generic.List<NailPos>());
        }

        /// <summary>
        /// HingePlate's constructor has already parsed polygon, area, radii and perp offset from
        /// the same extension and set the kind to HingePlate. This body parses the XML a second
        /// time only to collect the nail elements.
        /// </summary>
        internal FieldHingePlate(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId
            , string name, string description, string alias, Guid? imagesID, object image
            , string plateType, string size, float width, float length, float weight, string extension, string coating, string nameWithoutCoating, bool isObsolete, SqlBinary timeStamp) :
                base(materialsId, materialCategoriesId, manufacturersId, name, description, alias
                    , imagesID, image, plateType, size, width, length, weight, extension, coating, nameWithoutCoating, isObsolete, timeStamp)
        {
            // Overwrites the kind set by HingePlate's constructor, so Kind reports
            // FieldHingePlate.
            _kind = PlateKindsEnum.FieldHingePlate;
            if (string.IsNullOrEmpty(_xmlExtension))
                return;
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(_xmlExtension);
            var nodeTop = doc.DocumentElement;
            var list = new System.Collections.Generic.List<NailPos>();
            GetNails(nodeTop, list);
            _nails = new System.Collections.ObjectModel.ReadOnlyCollection<NailPos>(list);
        }
        internal FieldHingePlate(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId
            , string name, string description, string alias, Guid? imagesID, object image
            , string plateType, string size, float width, float length, float weight
            , System.Collections.Generic.IEnumerable<System.Drawing.PointF> polygon, float area
            , float innerringradius, float outerringradius, float perpOffset
            , System.Collections.Generic.IEnumerable<NailPos> nails
            , string coating, string nameWithoutCoating, bool isObsolete, SqlBinary timeStamp) :
            base(materialsId, materialCategoriesId, manufacturersId, name, description, alias
                  , imagesID, image, plateType, size, width, length, weight, polygon, area, innerringradius
                  , outerringradius, perpOffset, coating, nameWithoutCoating, isObsolete, timeStamp)
        {
            _kind = PlateKindsEnum.FieldHingePlate;
            // ToArray copies the nails, so the collection does not follow later changes to the
            // caller's sequence.
            _nails = new System.Collections.ObjectModel.ReadOnlyCollection<NailPos>(nails.ToArray());
        }

        public System.Collections.Generic.IEnumerable<NailPos> Nails => _nails;
    }
    /// <summary>
    /// A hinge plate described by one polygon of up to 18 points, inner and outer ring radii and a
    /// perpendicular offset.
    /// </summary>
    [Serializable]
    [IncludeInOutputGroup("material")]
    public class HingePlate : Plate, IHingePlate
    {
        /// <summary>
        /// Protected so that FieldHingePlate inherits the parsed geometry.
        /// </summary>
        protected readonly System.Collections.ObjectModel.ReadOnlyCollection<System.Drawing.PointF> _polygon;
        protected float _innerringradius;
        protected float _outerringradius;
        protected float _perpOffset;

        public HingePlate()
        {
            _polygon = new System.Collections.ObjectModel.ReadOnlyCollection<System.Drawing.PointF>(new System.Collections.Generic.List<System.Drawing.PointF>());
        }
        /// <summary>
        /// Parses the root element's polygon, innerringradius, outerringradius and perpoffset
        /// attributes from the extension that Plate stored.
        /// </summary>
        internal HingePlate(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId
            , string name, string description, string alias, Guid? imagesID
            , object image, string plateType, string size, float width, float length, float weight
            , string extension, string coating, string nameWithoutCoating, bool isObsolete
            , SqlBinary timeStamp) :
            base(materialsId, materialCategoriesId, manufacturersId, name, description, alias
                , imagesID, image, plateType, size, width, length, weight, PlateKindsEnum.HingePlate
                , extension, coating, nameWithoutCoating, isObsolete, timeStamp)
        {
            if (string.IsNullOrEmpty(_xmlExtension))
                return;
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(_xmlExtension);
            var nodeTop = doc.DocumentElement;
            var buffer = GetXmlNodeAttribute(nodeTop, "polygon");
            // Fixed 18-point buffer; a shorter polygon leaves the remaining points at (0,0), and
            // they stay in both the area sum and the exposed Polygon.
            var polygon = new System.Drawing.PointF[18];
            GetPolygons(buffer, polygon);
            // Replaces the width * length area with twice the polygon area; e.g. a unit-square
            // polygon gives 2.
            _area = CalculateArea(polygon) * 2;
            _polygon = new System.Collections.ObjectModel.ReadOnlyCollection<System.Drawing.PointF>(polygon);

            buffer = GetXmlNodeAttribute(nodeTop, "innerringradius");
            // An empty or null attribute leaves the radius at 0; a non-numeric one throws.
            if (!string.IsNullOrEmpty(buffer))
            {
                _innerringradius = float.Parse(buffer, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }

            buffer = GetXmlNodeAttribute(nodeTop, "outerringradius");
            if (!string.IsNullOrEmpty(buffer))
            {
                _outerringradius = float.Parse(buffer, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }

            buffer = GetXmlNodeAttribute(nodeTop, "perpoffset");
            if (!string.IsNullOrEmpty(buffer))
            {
                _perpOffset = float.Parse(buffer, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        /// <summary>
        /// Takes pre-parsed geometry: area is used as given rather than recomputed from the
        /// polygon, and the polygon is copied into a new list.
        /// </summary>
        internal HingePlate(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId
            , string name, string description, string alias, Guid? imagesID
            , object image, string plateType, string size, float width, float length, float weight
            , System.Collections.Generic.IEnumerable<System.Drawing.PointF> polygon
            , float area, float innerringradius
            , float outerringradius, float perpOffset
            , string coating, string nameWithoutCoating, bool isObsolete, SqlBinary timeStamp) :
            base(materialsId, materialCategoriesId, manufacturersId, name, description, alias
                , imagesID, image, plateType, size, width, length, weight, PlateKindsEnum.HingePlate
                , string.Empty, coating, nameWithoutCoating, isObsolete, timeStamp)
        {
            _polygon = new System.Collections.ObjectModel.ReadOnlyCollection<System.Drawing.PointF>(polygon.ToList<
                System.Drawing.PointF>());
            _area = area;
            _innerringradius = innerringradius;
            _outerringradius = outerringradius;
            _perpOffset = perpOffset;
        }

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType => MaterialClassType.HingePlate;

        public System.Collections.Generic.IEnumerable<System.Drawing.PointF> Polygon => _polygon;

        public float InnerRingRadius => _innerringradius;
        public float OuterRingRadius => _outerringradius;

        public float PerpOffset => _perpOffset;
    }
    /// <summary>
    /// Base for all plate kinds. It stores dimensions, kind, type, size, coating and the XML
    /// extension, and provides the parsing and area helpers that subclasses call from their
    /// constructors.
    /// </summary>
    [Serializable]
    [IncludeInOutputGroup("material")]
    public class Plate : ProprietaryMaterial, IPlate
    {
        protected float _width;
        protected float _length;
        protected PlateKindsEnum _kind;
        protected string _plateType;
        protected float _area;
        /// <summary>
        /// Holds the constructor's weight argument; the separate _weight field backs Weight.
        /// </summary>
        protected float _weightPerUnitArea;
        private float _weight;
        private readonly string _size;
        /// <summary>
        /// Strings default to empty rather than null for instances built without arguments.
        /// </summary>
        public Plate()
        {
            _plateType = string.Empty;
            _size = string.Empty;
            _coating = string.Empty;
            _nameWithoutCoating = string.Empty;
        }
        /// <summary>
        /// Passes the extension both to ProprietaryMaterial and into _xmlExtension, which subclass
        /// constructors read right after this one returns.
        /// </summary>
        internal Plate(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId
            , string name, string description, string alias, Guid? imagesID
            , object image, string plateType, string size, float width, float length
            , float weight, PlateKindsEnum kind
            , string extension, string coating, string nameWithoutCoating, bool isObsolete, SqlBinary timestamp) :
            base(materialsId, materialCategoriesId, manufacturersId, name, description, alias
                , extension, imagesID, image, false, false, isObsolete, timestamp)

        {
            _plateType = plateType;
            _size = size;
            _width = width;
            _length = length;
            _kind = kind;
            _xmlExtension = extension;
            // The default area is the bounding rectangle, e.g. 2 x 3 gives 6; subclasses that
            // parse a polygon replace or add to it.
            _area = _width * _length;
            _weightPerUnitArea = weight;
            _coating = coating;
            _nameWithoutCoating = nameWithoutCoating;
        }

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType => MaterialClassType.Plate;

        public virtual string PlateType => _plateType;
        public virtual string Size => _size;

        public virtual float Width => _width;

        public virtual float Length => _length;

        public virtual PlateKindsEnum Kind => _kind;

        [ExcludeFromOutput]
        public virtual string KindName => LormeNix.Foundation.UI.Converters.EnumToDisplayConverter.ToDisplayString(_kind);

        public virtual float Area => _area;
        public virtual float WeightPerUnitArea => _weightPerUnitArea;
        /// <summary>
        /// Readable by anyone but assignable only inside the assembly, through the inherited Set
        /// helper.
        /// </summary>
        public float Weight { get { return _weight; } internal set { Set(ref _weight, value, nameof(Weight)); } }
        /// <summary>
        /// Shoelace formula: each X is multiplied by the Y difference of its two neighbours, with
        /// index 0 and the last index wrapping around. For (0,0),(1,0),(1,1),(0,1) the sum is 0 - 1
        /// - 1 + 0 = -2, and |-2| / 2 = 1. The absolute value makes the result independent of
        /// winding direction; fewer than three points give 0, and null throws.
        /// </summary>
        public static float CalculateArea(System.Drawing.PointF[] polygonPoints)
        {
            if (polygonPoints == null)
                throw new ArgumentNullException("polygonPoints");
            int pointCount = polygonPoints.Length;
            if (pointCount < 3)
                return 0.0f;
            int lastIndex = pointCount - 1;
            float sum = polygonPoints[0].X * (polygonPoints[lastIndex].Y - polygonPoints[1].Y);
            for (int i = 1; i < lastIndex; ++i)
                sum += polygonPoints[i].X * (polygonPoints[i - 1].Y - polygonPoints[i + 1].Y);
            float total = sum + polygonPoints[lastIndex].X * (polygonPoints[lastIndex - 1].Y - polygonPoints[0].Y);
            return Math.Abs(total) / 2f;
        }

        /// <summary>
        /// Fills the given array in place from text "x1,y1,x2,y2,..." parsed with the invariant
        /// culture; e.g. "1,2,3,4" sets points 0 and 1 to (1,2) and (3,4). An empty string changes
        /// nothing. The split is capped at twice the array length, so with too many values the last
        /// part keeps the remainder, fails to parse and throws FormatException.
        /// </summary>
        protected void GetPolygons(string buf, System.Drawing.PointF[] polygon)
        {
            if (string.IsNullOrEmpty(buf))
                return;
            var plyList = buf.Split(new[] { ',' }, polygon.Length * 2);
            // Steps through the values in pairs and stops before a lone trailing value, which is
            // therefore ignored.
            for (var j = 0; j < (plyList.Length - 1); j += 2)
            {
                polygon[j / 2].X = float.Parse(plyList[j], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                polygon[j / 2].Y = float.Parse(plyList[j + 1], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        /// <summary>
        /// Appends one NailPos per direct child nail element of node, reading x and y; missing or
        /// malformed coordinates become 0 instead of throwing.
        /// </summary>
        protected void GetNails(System.Xml.XmlNode node, System.Collections.Generic.IList<NailPos> nails)
        {
            var nodeElements = node.SelectNodes("nail");
            foreach (
                System.Xml.XmlNode nodeElement in nodeElements)
            {
                float x;
                float.TryParse(GetXmlNodeAttribute(nodeElement, "x"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out x);
                float y;
                float.TryParse(GetXmlNodeAttribute(nodeElement, "y"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out y);
                var posNails = new NailPos(x, y);
                nails.Add(posNails);
            }
        }
        private readonly string _coating;
        private readonly string _nameWithoutCoating;
        public string Coating => _coating;

        public string NameWithoutCoating => _nameWithoutCoating;
    }
    /// <summary>
    /// Immutable circle with its offsets; equality is based on the three values.
    /// </summary>
    [Serializable]
    public sealed class Hole
    {
        private readonly float _radius;
        private readonly float _offsetX;
        private readonly float _offsetY;

        public Hole(float radius, float offsetX, float offsetY)
        {
            _radius = radius;
            _offsetX = offsetX;
            _offsetY = offsetY;
        }

        public float Radius => _radius;

        public float OffsetX => _offsetX;

        public float OffsetY => _offsetY;

        /// <summary>
        /// Compares all three floats exactly; any object that is not a Hole is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ret = false;
            if (obj is Hole other)
            {
                ret = this.Radius == other.Radius && this.OffsetX == other.OffsetX && this.OffsetY == other.OffsetY;
            }
            return ret;
        }

        public override int GetHashCode()
        {
            // Hashes the three values concatenated as text in the current culture, so equal holes
            // always hash alike. Distinct holes can collide, e.g. (1, 23, 4) and (12, 3, 4) both
            // give "1234", and Equals still tells them apart.
            return (string.Format("{0}{1}{2}", _radius, _offsetX, _offsetY)).GetHashCode();
        }
    }
    /// <summary>
    /// One polygon together with the holes inside it.
    /// </summary>
    [Serializable]
    public sealed class PlatePiece
    {
        private readonly System.Drawing.PointF[] _polygon;
        private readonly System.Collections.ObjectModel.ReadOnlyCollection<Hole> _holes;
        public PlatePiece(System.Drawing.PointF[] polygons, System.Collections.Generic.IList<Hole> holes)
        {
            // The array is kept by reference, not copied; the Polygon getter returns a clone, so
            // callers cannot alter it through the property.
            _polygon = polygons;
            // The wrapper reads through to the caller's list, so later changes to that list show
            // up in Holes.
            _holes = new System.Collections.ObjectModel.ReadOnlyCollection<Hole>(holes);
        }

        public System.Collections.Generic.IEnumerable<Hole> Holes => _holes;

        public System.Collections.Generic.IEnumerable<System.Drawing.PointF> Polygon => _polygon.Clone() as System.Drawing.PointF[];


        /// <summary>
        /// Pieces are equal when both point arrays match element by element in order and both hole
        /// lists match in order. Points are compared with float.Equals, so NaN equals NaN here.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ret = false;
            if (!(obj is PlatePiece o))
                return ret;

            if (this._polygon.Length != o._polygon.Length)
                return false;
            if (this._holes.Count != o._holes.Count)
                return false;

            for (int i = 0; i < this._polygon.Length; i++)
                if (!(this._polygon[i].X.Equals(o._polygon[i].X) && this._polygon[i].Y.Equals(o._polygon[i].Y)))
                    return false;

            for (int i = 0; i < this._holes.Count; i++)
                if (!this._holes[i].Equals(o._holes[i]))
                    return false;

            return true;
        }
        public override int GetHashCode()
        {
            int hashCode = 0;

            // XOR over all points and holes ignores order, so pieces that are equal under Equals
            // always hash alike, and reordered points also collide. An empty piece hashes to 0.
            for (int i = 0; i < this._polygon.Length; i++)
                hashCode ^= _polygon[i].GetHashCode();
            for (int i = 0; i < this._holes.Count; i++)
                hashCode ^= _holes[i].GetHashCode();

            return hashCode;
        }

    }
    /// <summary>
    /// Immutable nail coordinate with value equality.
    /// </summary>
    [Serializable]
    public sealed class NailPos
    {
        private readonly float _x;
        private readonly float _y;

        public NailPos(float x, float y)
        {
            _x = x;
            _y = y;
        }
        public override bool Equals(object obj)
        {
            bool ret = false;
            if (obj is NailPos other)
            {
                // Uses float.Equals on both coordinates; a non-NailPos object is unequal.
                ret = _x.Equals(other.X) && _y.Equals(other.Y);
            }
            return ret;
        }
        public override int GetHashCode()
        {
            // Same text-concatenation hash as Hole, so e.g. (1, 23) and (12, 3) collide.
            return (string.Format("{0}{1}", _x, _y)).GetHashCode();
        }
        public float X => _x;

        public float Y => _y;
    }
    /// <summary>
    /// A side-step hinge plate with a polygon of up to 12 points, nail positions and a
    /// perpendicular offset.
    /// </summary>
    [Serializable]
    [IncludeInOutputGroup("material")]
    public class SideStepPlate : Plate, IHingePlate
    {
        private readonly System.Collections.ObjectModel.ReadOnlyCollection<NailPos> _nails;
        private readonly System.Collections.ObjectModel.ReadOnlyCollection<System.Drawing.PointF> _polygon;
        private readonly float _perpOffset;

        public SideStepPlate()
        {
            _nails = new System.Collections.ObjectModel.ReadOnlyCollection<NailPos>(new System.Collections.Generic.List<NailPos>());
            // Empty collections keep Nails and Polygon non-null for parameterless instances.
            _polygon = new System.Collections.ObjectModel.ReadOnlyCollection<System.Drawing.PointF>(new System.Collections.Generic.List<System.Drawing.PointF>());
        }

        internal SideStepPlate(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId
            , string name, string description, string alias, Guid? imagesID
            , object image, string plateType, string size, float width, float length, float weight
            , string extension, string coating, string nameWithoutCoating, bool isObsolete, SqlBinary timestamp) :
            base(materialsId, materialCategoriesId, manufacturersId, name, description, alias
                , imagesID, image, plateType, size, width, length, weight, PlateKindsEnum.SideStepHingePlate
                , extension, coating, nameWithoutCoating, isObsolete, timestamp)
        {
            if (string.IsNullOrEmpty(_xmlExtension))
                return;
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(_xmlExtension);
            var nodeTop = doc.DocumentElement;
            var buffer = GetXmlNodeAttribute(nodeTop, "polygon");
            // 12-point buffer; points the polygon text does not fill stay at (0,0).
            var polygons = new System.Drawing.PointF[12];
            GetPolygons(buffer, polygons);
            // Replaces the width * length area with the single polygon area, whereas HingePlate
            // doubles it.
            _area = CalculateArea(polygons);
            _polygon = new System.Collections.ObjectModel.ReadOnlyCollection<System.Drawing.PointF>(polygons);
            var nailList = new System.Collections.Generic.List<NailPos>();
            GetNails(nodeTop, nailList);
            _nails = new System.Collections.ObjectModel.ReadOnlyCollection<NailPos>(nailList);

            buffer = GetXmlNodeAttribute(nodeTop, "perpoffset");
            if (!string.IsNullOrEmpty(buffer))
            {
                _perpOffset = float.Parse(buffer, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        /// <summary>
        /// Takes pre-parsed values: area is used as given, and polygon and nails are copied. No
        /// offset is passed, so PerpOffset reads 0.
        /// </summary>
        internal SideStepPlate(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId
            , string name, string description, string alias, Guid? imagesID
            , object image, string plateType, string size, float width, float length, float weight
            , System.Collections.Generic.IEnumerable<System.Drawing.PointF> polygon
            , float area
            , System.Collections.Generic.IEnumerable<NailPos> nails
            , string coating, string nameWithoutCoating, bool isObsolete, SqlBinary timestamp) :
            base(materialsId, materialCategoriesId, manufacturersId, name, description, alias
                , imagesID, image, plateType, size, width, length, weight, PlateKindsEnum.SideStepHingePlate
                , string.Empty, coating, nameWithoutCoating, isObsolete, timestamp)
        {
            _polygon = new System.Collections.ObjectModel.ReadOnlyCollection<System.Drawing.PointF>(polygon.ToList());
            _area = area;
            _nails = new System.Collections.ObjectModel.ReadOnlyCollection<NailPos>(nails.ToArray());
        }

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType => MaterialClassType.HingePlate;

        public System.Collections.Generic.IEnumerable<NailPos> Nails => _nails;

        public System.Collections.Generic.IEnumerable<System.Drawing.PointF> Polygon => _polygon;

        public float PerpOffset => _perpOffset;
    }
}
