/*
 * Describes a cap-and-post inventory material as the dimensions, colors and shapes of its top,
 * base, shaft, collar and tube parts, plus assembly height limits, resistance, weight and series,
 * and also supplies reflection-driven helpers for user sort options. A material is built from a
 * suite handle or copied from another instance. Building from a handle converts lengths and weight
 * to program units and turns shape text into CapAndPostShape values. IsSame compares every stored
 * value after the base comparison. The sort helpers read two attributes placed on
 * SortOptionCategory members: one gives a member's position in the user-facing list, the other its
 * localized display string.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;

namespace Daldaren
{
    namespace Materials
    {
        [System.Serializable]
        class InventoryCapAndPost : InventoryMaterial, IInventoryCapAndPost
        {
            /// <summary>
            /// Every float dimension and height field holds program units: the handle constructor
            /// passes each through Units.DistanceFromSuite, while the copy constructor takes them
            /// as they already are.
            /// </summary>
            private float _collarHeight;
            private string _topColor;
            private float _topHeight;
            private CapAndPostShape _topShape;
            private float _baseDim1;
            private float _baseDim2;
            private string _baseColor;
            private float _baseHeight;
            private CapAndPostShape _baseShape;
            private string _shaftColor;
            private CapAndPostShape _shaftShape;
            private float _shaftDim1;
            private float _collarDim1;
            private string _collarColor;
            private CapAndPostShape _collarShape;
            private float _topDim1;
            private float _topDim2;
            private float _topDim3;
            private float _tubeDim1;
            private float _tubeDim2;
            private float _tubeDim3;
            private string _tubeColor;
            private float _tubeHeight;
            private CapAndPostShape _tubeShape;
            private float _assemblyMaxHeight;
            private float _assemblyMinHeight;
            /// <summary>
            /// Taken from the handle without any unit conversion, unlike the dimensions.
            /// </summary>
            private float _lsdColumnFactoredResistance;
            /// <summary>
            /// Raw integer from the handle; no mapping to named values is made here.
            /// </summary>
            private int _columnType;
            /// <summary>
            /// Converted with Units.ConcentratedLoadFromSuite rather than the distance conversion
            /// used for the dimensions.
            /// </summary>
            private float _weight;
            private string _series;
            /// <summary>
            /// All three non-deserialization paths that set values overwrite this initial
            /// Guid.Empty from their source.
            /// </summary>
            private Guid _manufacturerId = Guid.Empty;            


            /// <summary>
            /// Reads every value from the suite handle: lengths go through Units.DistanceFromSuite,
            /// weight through Units.ConcentratedLoadFromSuite and the five shape strings through
            /// MapCapAndPostShape, while colors, series, column type and resistance are stored as
            /// given.
            /// </summary>
            public InventoryCapAndPost(LormeNix.Materials.ModelAccess.CapAndPostHandle mat, Manufacturers manufacturers)
                : base(mat)
            {
                this._collarHeight = Units.DistanceFromSuite(mat.CollarHeight);
                this._topColor = mat.TopColor;
                this._topHeight = Units.DistanceFromSuite(mat.TopHeight);
                // Shape text maps case-sensitively; for example "square" becomes Rectangle, not
                // Square, because only the exact "Square" matches.
                this._topShape = MapCapAndPostShape(mat.TopShape);
                this._baseDim1 = Units.DistanceFromSuite(mat.BaseDim1);
                this._baseDim2 = Units.DistanceFromSuite(mat.BaseDim2);
                this._baseColor = mat.BaseColor;
                this._baseHeight = Units.DistanceFromSuite(mat.BaseHeight);
                this._baseShape = MapCapAndPostShape(mat.BaseShape);
                this._shaftColor = mat.ShaftColor;
                this._shaftShape = MapCapAndPostShape(mat.ShaftShape);
                this._shaftDim1 = Units.DistanceFromSuite(mat.ShaftDim1);
                this._collarDim1 = Units.DistanceFromSuite(mat.CollarDim1);
                this._collarColor = mat.CollarColor;
                this._collarShape = MapCapAndPostShape(mat.CollarShape);
                this._topDim1 = Units.DistanceFromSuite(mat.TopDim1);
                this._topDim2 = Units.DistanceFromSuite(mat.TopDim2);
                this._topDim3 = Units.DistanceFromSuite(mat.TopDim3);
                this._tubeDim1 = Units.DistanceFromSuite(mat.TubeDim1);
                this._tubeDim2 = Units.DistanceFromSuite(mat.TubeDim2);
                this._tubeDim3 = Units.DistanceFromSuite(mat.TubeDim3);
                this._tubeColor = mat.TubeColor;
                this._tubeHeight = Units.DistanceFromSuite(mat.TubeHeight);
                this._tubeShape = MapCapAndPostShape(mat.TubeShape);
                this._assemblyMaxHeight = Units.DistanceFromSuite(mat.AssemblyMaxHeight);
                this._assemblyMinHeight = Units.DistanceFromSuite(mat.AssemblyMinHeight);
                this._lsdColumnFactoredResistance = mat.LSDColumnFactoredResistance;
                this._columnType = mat.ColumnType;
                this._weight = Units.ConcentratedLoadFromSuite(mat.Weight);
                this._series = mat.Series;
                // The id is stored separately from the Manufacturer object resolved below, and
                // IsSame compares both.
                this._manufacturerId = mat.ManufacturerId;


                //Find manufacturer
               this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);

                // The footprint comes from the top part's first two dimensions, already converted,
                // so ActualDepth equals TopDim1 and ActualWidth equals TopDim2 at construction;
                // later changes to TopDim1 or TopDim2 do not update them.
                ActualDepth = TopDim1;
                ActualWidth = TopDim2;
            }

            /// <summary>
            /// Takes every stored value through the source's properties with no unit conversion,
            /// because the source already holds program units.
            /// </summary>
            public InventoryCapAndPost(InventoryCapAndPost mat)
                : base(mat)
            {
                this._collarHeight = mat.CollarHeight;
                this._topColor = mat.TopColor;
                this._topHeight = mat.TopHeight;
                this._topShape = mat.TopShape;
                this._baseDim1 = mat.BaseDim1;
                this._baseDim2 = mat.BaseDim2;
                this._baseColor = mat.BaseColor;
                this._baseHeight = mat.BaseHeight;
                this._baseShape = mat.BaseShape;
                this._shaftColor = mat.ShaftColor;
                this._shaftShape = mat.ShaftShape;
                this._shaftDim1 = mat.ShaftDim1;
                this._collarDim1 = mat.CollarDim1;
                this._collarColor = mat.CollarColor;
                this._collarShape = mat.CollarShape;
                this._topDim1 = mat.TopDim1;
                this._topDim2 = mat.TopDim2;
                this._topDim3 = mat.TopDim3;
                this._tubeDim1 = mat.TubeDim1;
                this._tubeDim2 = mat.TubeDim2;
                this._tubeDim3 = mat.TubeDim3;
                this._tubeColor = mat.TubeColor;
                this._tubeHeight = mat.TubeHeight;
                this._tubeShape = mat.TubeShape;
                this._assemblyMaxHeight = mat.AssemblyMaxHeight;
                this._assemblyMinHeight = mat.AssemblyMinHeight;
                this._lsdColumnFactoredResistance = mat.LSDColumnFactoredResistance;
                this._columnType = mat.ColumnType;
                this._weight = mat.Weight;
                this._series = mat.Series;
                this._manufacturerId = mat.ManufacturerId;

                // Taken from the source instead of a new lookup, so no Manufacturers collection is
                // needed to copy.
                this.Manufacturer = mat.Manufacturer;
            }

            /// <summary>
            /// Maps shape text exactly and case-sensitively: "Square", "Round" and "U-Shape" give
            /// their own values, while "Rectangle", null, empty, whitespace-only, "0" and any other
            /// text all give Rectangle.
            /// </summary>
            private CapAndPostShape MapCapAndPostShape(string shape)
            {
                CapAndPostShape retVal;

                if (shape == "Square")
                {
                    retVal = CapAndPostShape.Square;
                }
                else if (shape == "Rectangle" || string.IsNullOrWhiteSpace(shape) || shape == "0")
                {
                    retVal = CapAndPostShape.Rectangle;
                }
                else if (shape == "Round")
                {
                    retVal = CapAndPostShape.Round;
                }
                else if (shape == "U-Shape")
                {
                    retVal = CapAndPostShape.Ushape;
                }
                else
                {
                    retVal = CapAndPostShape.Rectangle;
                }
                             

                return retVal;
            }
            public override MaterialCategory MaterialCategory
            {
                get { return MaterialCategory.CapAndPost; }
            }

            public override MaterialType MaterialType
            {
                get { return MaterialType.CapAndPost; }
            }



            public float CollarHeight
            {
                get { return this._collarHeight; }
                set { this._collarHeight = value; }
            }

            public string TopColor
            {
                get { return this._topColor; }
                set { this._topColor = value; }
            }

            public float TopHeight
            {
                get { return this._topHeight; }
                set { this._topHeight = value; }
            }

            public CapAndPostShape TopShape
            {
                get { return this._topShape; }
                set { this._topShape = value; }
            }

            public float BaseDim1
            {
                get { return this._baseDim1; }
                set { this._baseDim1 = value; }
            }

            public float BaseDim2
            {
                get { return this._baseDim2; }
                set { this._baseDim2 = value; }
            }

            public string BaseColor
            {
                get { return this._baseColor; }
                set { this._baseColor = value; }
            }

            public float BaseHeight
            {
                get { return this._baseHeight; }
                set { this._baseHeight = value; }
            }

            public CapAndPostShape BaseShape
            {
                get { return this._baseShape; }
                set { this._baseShape = value; }
            }

            public string ShaftColor
            {
                get { return this._shaftColor; }
                set { this._shaftColor = value; }
            }

            public CapAndPostShape ShaftShape
            {
                get { return this._shaftShape; }
                set { this._shaftShape = value; }
            }

            public float ShaftDim1
            {
                get { return this._shaftDim1; }
                set { this._shaftDim1 = value; }
            }

            public float CollarDim1
            {
                get { return this._collarDim1; }
                set { this._collarDim1 = value; }
            }

            public string CollarColor
            {
                get { return this._collarColor; }
                set { this._collarColor = value; }
            }

            public float TopDim1
            {
                get { return this._topDim1; }
                set { this._topDim1 = value; }
            }

            public float TopDim2
            {
                get { return this._topDim2; }
                set { this._topDim2 = value; }
            }

            public float TopDim3
            {
                get { return this._topDim3; }
                set { this._topDim3 = value; }
            }

            public float TubeDim1
            {
                get { return this._tubeDim1; }
                set { this._tubeDim1 = value; }
            }

            public float TubeDim2
            {
                get { return this._tubeDim2; }
                set { this._tubeDim2 = value; }
            }

            public float TubeDim3
            {
                get { return this._tubeDim3; }
                set { this._tubeDim3 = value; }
            }

            public string TubeColor
            {
                get { return this._tubeColor; }
                set { this._tubeColor = value; }
            }

            public float TubeHeight
            {
                get { return this._tubeHeight; }
                set { this._tubeHeight = value; }
            }

            public CapAndPostShape TubeShape
            {
                get { return this._tubeShape; }
                set { this._tubeShape = value; }
            }

            public float AssemblyMaxHeight
            {
                get { return this._assemblyMaxHeight; }
                set { this._assemblyMaxHeight = value; }
            }

            public float AssemblyMinHeight
            {
                get { return this._assemblyMinHeight; }
                set { this._assemblyMinHeight = value; }
            }

            public float LSDColumnFactoredResistance
            {
                get { return this._lsdColumnFactoredResistance; }
                set { this._lsdColumnFactoredResistance = value; }
            }

            public int ColumnType
            {
                get { return this._columnType; }
                set { this._columnType = value; }
            }

            public float Weight
            {
                get { return this._weight; }
                set { this._weight = value; }
            }

            public string Series
            {
                get { return this._series; }
                set { this._series = value; }
            }

            /// <summary>
            /// JP, T2JP or Blackjack 2.5 will have a default cap.  Every other series will not.
            /// </summary>
            public bool HasDefaultCap
            {
                // Exact, case-sensitive match: "jp" or "JP " returns false, and a null series
                // falls to default and returns false.
                get
                {
                    switch (this._series)
                    {
                        case "JP":
                        case "T2JP":
                        case "Blackjack 2.5":
                            return true;
                        default:
                            return false;
                    }
                }
            }

            public Guid ManufacturerId
            {
                get
                {
                    return _manufacturerId;
                }

                set
                {
                    _manufacturerId = value;
                }
            }

            public CapAndPostShape CollarShape
            {
                get
                {
                    return _collarShape;
                }

                set
                {
                    _collarShape = value;
                }
            }



            #region  Persistence
            /// <summary>
            /// Runtime deserialization entry point; SerializeHelper.DataIn fills the state, so none
            /// of the handle conversions or the TopDim-based footprint assignment run on this path.
            /// </summary>
            private InventoryCapAndPost(SerializationInfo info, StreamingContext context)
            {
                SerializeHelper.DataIn(this, info, context);
            }
            #endregion

            /// <summary>
            /// Returns false as soon as the base comparison fails, then compares every stored value
            /// of this class with exact equality, floats included.
            /// </summary>
            internal override bool IsSame(InventoryMaterial material)
            {
                if (!base.IsSame(material))
                {
                    return false;
                }
                // The cast throws InvalidCastException for a material of another class that still
                // passes base.IsSame.
                var cap = (InventoryCapAndPost)material;
                // Floats are compared with ==, so 12.0f and 12.000001f count as different
                // materials; HasDefaultCap is derived from the series, so it can only differ when
                // the series already does.
                return (this._collarHeight == cap.CollarHeight &&
                        this._topColor == cap.TopColor &&
                        this._topHeight == cap.TopHeight &&
                        this._topShape == cap.TopShape &&
                        this._baseDim1 == cap.BaseDim1 &&
                        this._baseDim2 == cap.BaseDim2 &&
                        this._baseColor == cap.BaseColor &&
                        this._baseHeight == cap.BaseHeight &&
                        this._baseShape == cap.BaseShape &&
                        this._shaftColor == cap.ShaftColor &&
                        this._shaftShape == cap.ShaftShape &&
                        this._shaftDim1 == cap.ShaftDim1 &&
                        this._collarDim1 == cap.CollarDim1 &&
                        this._collarColor == cap.CollarColor &&
                        this._collarShape == cap.CollarShape &&
                        this._topDim1 == cap.TopDim1 &&
                        this._topDim2 == cap.TopDim2 &&
                        this._topDim3 == cap.TopDim3 &&
                        this._tubeDim1 == cap.TubeDim1 &&
                        this._tubeDim2 == cap.TubeDim2 &&
                        this._tubeDim3 == cap.TubeDim3 &&
                        this._tubeColor == cap.TubeColor &&
                        this._tubeHeight == cap.TubeHeight &&
                        this._tubeShape == cap.TubeShape &&
                        this._assemblyMaxHeight == cap.AssemblyMaxHeight &&
                        this._assemblyMinHeight == cap.AssemblyMinHeight &&
                        this._lsdColumnFactoredResistance == cap.LSDColumnFactoredResistance &&
                        this._columnType == cap.ColumnType &&
                        this._weight == cap.Weight &&
                        this._series == cap.Series &&
                        this.HasDefaultCap == cap.HasDefaultCap &&
                        this._manufacturerId == cap.ManufacturerId &&
                        this.Manufacturer == cap.Manufacturer);
            }
            /// <summary>
            /// Goes through the copy constructor, taking the source's values and Manufacturer
            /// without a fresh lookup.
            /// </summary>
            internal override InventoryMaterial Copy()
            {
                return new InventoryCapAndPost(this);
            }
        }

        /// <summary>
        /// Sort options that the user can select.
        /// </summary>
        internal class PrimarySortOption : System.Attribute
        {
            private int order;
            /// <summary>
            /// Placed on a SortOptionCategory member to include it in SortOptionsInOrder;
            /// optionOrder is its zero-based index in the returned array, so the values across all
            /// marked members must run from 0 to the count minus 1 with no gaps or repeats.
            /// </summary>
            internal PrimarySortOption(int optionOrder)
            {
                order = optionOrder;
            }
            internal int Order
            {
                get { return order; }
                set { order = value; }
            }
        }
        /// <summary>
        /// These options are used to store String ID's for the sort options to be displayed.
        /// </summary>
        internal class SortOptionIDString : System.Attribute
        {
            private Daldaren.LocalizedStrings.Strings.ID displayID;
            /// <summary>
            /// Placed on a SortOptionCategory member to give it a display string; SortOptionName
            /// resolves the ID through Strings.Text on each call, so the text follows the current
            /// localization.
            /// </summary>
            internal SortOptionIDString(Daldaren.LocalizedStrings.Strings.ID stringID)
            {
                this.displayID = stringID;
            }
            internal Daldaren.LocalizedStrings.Strings.ID DisplayID
            {
                get { return displayID; }
                set { displayID = value; }
            }
        }

        /// <summary>
        /// Static helpers that find SortOptionCategory attributes by reflecting over the enum field
        /// named by each value.
        /// </summary>
        public class SortOptionHelper
        {
            /// <summary>
            /// Returns the localized text for cat's SortOptionIDString, or an empty string when
            /// that member has none.
            /// </summary>
            public static string SortOptionName(SortOptionCategory cat)
            {
                string name = string.Empty;
                // cat.ToString() must name a declared member: a value with no name, such as an
                // unnamed integer cast, makes GetField return null and the GetCustomAttributes
                // call throw NullReferenceException.
                object[] objsAttribs = (cat.GetType().GetField(cat.ToString())).GetCustomAttributes(typeof(SortOptionIDString), false);
                if ((objsAttribs != null) && (objsAttribs.Length > 0))
                {
                    name = Daldaren.LocalizedStrings.Strings.Text((objsAttribs[0] as SortOptionIDString).DisplayID);
                }
                return name;
            }
            /// <summary>
            /// Returns the sort options in the order they should appear to the user.
            ///  Only returns the options which will be directly used by the user.
            /// </summary>
            public static SortOptionCategory[] SortOptionsInOrder()
            {
                //Find out how many "Primary" sort options there are
                int num = 0;
                // The first pass only counts marked members, so the array can be sized before the
                // Order values are used as indexes.
                foreach (string name in Enum.GetNames(typeof(SortOptionCategory)))
                {
                    SortOptionCategory catNum = (SortOptionCategory)Enum.Parse(typeof(SortOptionCategory), name);
                    object[] objsAttribs = (catNum.GetType().GetField(catNum.ToString())).GetCustomAttributes(typeof(PrimarySortOption), false);
                    if ((objsAttribs != null) && (objsAttribs.Length > 0))
                    {
                        ++num;
                    }
                }
                //This array will hold all the Primary SortOptionCategories (In the correct order)
                SortOptionCategory[] orderOptions = new SortOptionCategory[num];
                //afterwards we fill the array with the sort options (the ordering index is on the options)
                foreach (string name in Enum.GetNames(typeof(SortOptionCategory)))
                {
                    SortOptionCategory catNum = (SortOptionCategory)Enum.Parse(typeof(SortOptionCategory), name);
                    object[] objsAttribs = (catNum.GetType().GetField(catNum.ToString())).GetCustomAttributes(typeof(PrimarySortOption), false);
                    if ((objsAttribs != null) && (objsAttribs.Length > 0))
                    {
                        PrimarySortOption option = (objsAttribs[0] as PrimarySortOption);
                        // Placement is by Order, not by enum order: marked members with orders 2,
                        // 0 and 1 land at indexes 2, 0 and 1 of a three-slot array. An Order of 3
                        // or more in that case throws IndexOutOfRangeException, and a repeated
                        // Order overwrites the earlier member and leaves another slot at the
                        // enum's default value.
                        orderOptions[option.Order] = catNum;
                    }
                }
                return orderOptions;
            }

            /// <summary>
            /// Reverse of SortOptionName: returns the first value, in Enum.GetValues order, whose
            /// localized name equals name exactly, or None when none does.
            /// </summary>
            public static SortOptionCategory SortOptionFromDisplayName(string name)
            {
                SortOptionCategory catRes = SortOptionCategory.None;
                foreach (SortOptionCategory cat in Enum.GetValues(typeof(SortOptionCategory)))
                {
                    // Members without SortOptionIDString yield "", so an empty name matches the
                    // first of them; the comparison uses the current localization, so a name in
                    // another language matches nothing and gives None.
                    if (SortOptionName(cat) == name)
                    {
                        catRes = cat;
                        break;
                    }
                }
                return catRes;
            }

        }
    }
}
