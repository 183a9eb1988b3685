/*
 * Holds one row of member data for a wall panel as a flat set of mutable properties, and
 * implements IReportTable with a table name of "panmbr". Each property wraps a private backing
 * field with a plain getter and setter and carries a ReportFieldName for its column name and a
 * ReportFieldWidth for its column width; some float properties also carry a ReportFieldUnitType of
 * IN or CUFT. There are no methods and no logic, so properties can be set in any order and read
 * back unchanged. Fields start as empty strings, zero or false rather than null.
 */
using LormeNix.Entities;
using LormeNix.EntityInterface;
using Daldaren.ServiceInterfaces;
using static Daldaren.ServiceInterfaces.ReportFieldUnitTypeAttribute;

namespace Daldaren.Shared
{
    /// <summary>
    /// The table name is attached to the class, apart from the column names on each property, so
    /// renaming a property in C# leaves its column name unchanged as long as its ReportFieldName
    /// stays the same.
    /// </summary>
    [ReportTableName("panmbr")]
    public class WallMemberTable : IReportTable
    {
        /// <summary>
        /// Starts as an empty string, not null, so a new row reads back "" for this column; the
        /// setter does no checking, so null or text longer than the width of 8 given below is
        /// stored exactly as assigned.
        /// </summary>
        private string jobName = "";
        [ReportFieldName("Jobref")]
        [ReportFieldWidth(8)]
        public string JobName
        {
            get { return jobName; }
            set { jobName = value; }
        }

        private string levelName = "";
        [ReportFieldName("Level")]
        [ReportFieldWidth(15)]
        public string LevelName
        {
            get { return levelName; }
            set { levelName = value; }
        }
        private string wallLabel = "";
        [ReportFieldName("Panel")]
        [ReportFieldWidth(8)]
        public string WallLabel
        {
            get { return wallLabel; }
            set { wallLabel = value; }
        }

        /// <summary>
        /// CompID and MbrID are ints with width 10 and no unit tag; int.MaxValue, 2147483647, has
        /// 10 digits, which matches the width, while a negative value such as -2147483648 takes 11
        /// characters.
        /// </summary>
        private int compID = 0;
        [ReportFieldName("Compid")]
        [ReportFieldWidth(10)]
        public int CompID
        {
            get { return compID; }
            set { compID = value; }
        }
        private int mbrID = 0;
        [ReportFieldName("Mbrid")]
        [ReportFieldWidth(10)]
        public int MbrID
        {
            get { return mbrID; }
            set { mbrID = value; }
        }
        /// <summary>
        /// LocRel is the first property tagged with unit type IN; the float carries no unit of its
        /// own, so this attribute is the only record of the unit its value is in.
        /// </summary>
        private float locRel = 0;
        [ReportFieldName("Locrel")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float LocRel
        {
            get { return locRel; }
            set { locRel = value; }
        }

        private int run = 0;
        [ReportFieldName("Run")]
        [ReportFieldWidth(6)]
        public int Run
        {
            get { return run; }
            set { run = value; }
        }

        private int rake = 0;
        [ReportFieldName("Rake")]
        [ReportFieldWidth(6)]
        public int Rake
        {
            get { return rake; }
            set { rake = value; }
        }
        /// <summary>
        /// MbrType is a plain int of width 2, so values from 0 to 99 fit in two digits; nothing
        /// here limits the range.
        /// </summary>
        private int mbrType = 0;
        [ReportFieldName("Mbrtype")]
        [ReportFieldWidth(2)]
        public int MbrType
        {
            get { return mbrType; }
            set { mbrType = value; }
        }
        /// <summary>
        /// Typeid holds a MaterialEntityType; initializing it with 0 gives the enum's zero value,
        /// which C# allows for any enum even when no member is defined as 0.
        /// </summary>
        private MaterialEntityType typeid = 0;
        [ReportFieldName("Typeid")]
        [ReportFieldWidth(3)]
        public MaterialEntityType Typeid
        {
            get { return typeid; }
            set { typeid = value; }
        }
        private string mbrName = "";
        [ReportFieldName("Mbrname")]
        [ReportFieldWidth(15)]
        public string MbrName
        {
            get { return mbrName; }
            set { mbrName = value; }
        }
        /// <summary>
        /// Description has the widest column, 50; as with the other strings, longer text is kept
        /// whole by this class.
        /// </summary>
        private string description = "";
        [ReportFieldName("Descrip")]
        [ReportFieldWidth(50)]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        /// <summary>
        /// The blank line between the attributes and the property has no effect, since C# still
        /// applies both attributes to Length. Length is an int with no unit tag, unlike float
        /// lengths such as NomLen.
        /// </summary>
        private int length = 0;
        [ReportFieldName("Length")]
        [ReportFieldWidth(6)]

        public int Length
        {
            get { return length; }
            set { length = value; }
        }

        private int quantity = 0;
        [ReportFieldName("Quantity")]
        [ReportFieldWidth(3)]
        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        /// <summary>
        /// Side has a width of 1 but is typed string, so a value of several characters can still be
        /// stored here.
        /// </summary>
        private string side = "";
        [ReportFieldName("Side")]
        [ReportFieldWidth(1)]
        public string Side
        {
            get { return side; }
            set { side = value; }
        }

        /// <summary>
        /// The four angle fields, left and right in elevation and in plan, are strings of width 11
        /// rather than numbers, so they have no unit tag and no numeric conversion happens on set.
        /// </summary>
        private string leftElevAng = "";
        [ReportFieldName("Lelevang")]
        [ReportFieldWidth(11)]
        public string LeftElevAng
        {
            get { return leftElevAng; }
            set { leftElevAng = value; }
        }

        private string rightElevAng = "";
        [ReportFieldName("Relevang")]
        [ReportFieldWidth(11)]
        public string RightElevAng
        {
            get { return rightElevAng; }
            set { rightElevAng = value; }
        }

        private string leftPlanAng = "";
        [ReportFieldName("Lplanang")]
        [ReportFieldWidth(11)]
        public string LeftPlanAng
        {
            get { return leftPlanAng; }
            set { leftPlanAng = value; }
        }

        private string rightPlanAng = "";
        [ReportFieldName("Rplanang")]
        [ReportFieldWidth(11)]
        public string RightPlanAng
        {
            get { return rightPlanAng; }
            set { rightPlanAng = value; }
        }

        /// <summary>
        /// Price and SellPrice are floats of width 12 with no unit tag; a float keeps about 7
        /// significant digits, so assigning 12345678.9 reads back as 12345679.
        /// </summary>
        private float price = 0;
        [ReportFieldName("Price")]
        [ReportFieldWidth(12)]
        public float Price
        {
            get { return price; }
            set { price = value; }
        }
        private float nomLen = 0;
        [ReportFieldName("Nomlen")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float NomLen
        {
            get { return nomLen; }
            set { nomLen = value; }
        }
        /// <summary>
        /// NomVol and ActVol are the only properties tagged with unit type CUFT, each with width
        /// 15.
        /// </summary>
        private float nomVol = 0;
        [ReportFieldName("Nomvol")]
        [ReportFieldWidth(15)]
        [ReportFieldUnitType(Type.CUFT)]
        public float NomVol
        {
            get { return nomVol; }
            set { nomVol = value; }
        }
        private float actVol = 0;
        [ReportFieldName("Actvol")]
        [ReportFieldWidth(15)]
        [ReportFieldUnitType(Type.CUFT)]
        public float ActVol
        {
            get { return actVol; }
            set { actVol = value; }
        }

        /// <summary>
        /// Width is an int with no unit tag, while NomWidth below is a float tagged IN.
        /// </summary>
        private int width = 0;
        [ReportFieldName("Width")]
        [ReportFieldWidth(6)]
        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        private float thick = 0;
        [ReportFieldName("Thick")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float Thick
        {
            get { return thick; }
            set { thick = value; }
        }
        private float nomWidth = 0;
        [ReportFieldName("Nomwidth")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float NomWidth
        {
            get { return nomWidth; }
            set { nomWidth = value; }
        }
        private float nomThick = 0;
        [ReportFieldName("Nomthick")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float NomThick
        {
            get { return nomThick; }
            set { nomThick = value; }
        }
        private float height = 0;
        [ReportFieldName("Height")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// GradSpec, Label and CostUnit are unchecked strings with widths 20, 15 and 16.
        /// </summary>
        private string gradSpec = "";
        [ReportFieldName("Gradspec")]
        [ReportFieldWidth(20)]
        public string GradSpec
        {
            get { return gradSpec; }
            set { gradSpec = value; }
        }

        private string label = "";
        [ReportFieldName("Label")]
        [ReportFieldWidth(15)]
        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        private string costUnit = "";
        [ReportFieldName("Costunit")]
        [ReportFieldWidth(16)]
        public string CostUnit
        {
            get { return costUnit; }
            set { costUnit = value; }
        }
        private float sellPrice = 0;
        [ReportFieldName("Sellprice")]
        [ReportFieldWidth(12)]
        public float SellPrice
        {
            get { return sellPrice; }
            set { sellPrice = value; }
        }
        /// <summary>
        /// Elevx0 through Elevy3 form four x/y pairs indexed 0 to 3, each a float tagged IN with
        /// width 6; they are separate fields, so setting one pair leaves the others at 0.
        /// </summary>
        private float elevx0 = 0;
        [ReportFieldName("Elevx0")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float Elevx0
        {
            get { return elevx0; }
            set { elevx0 = value; }
        }
        private float elevy0 = 0;
        [ReportFieldName("Elevy0")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float Elevy0
        {
            get { return elevy0; }
            set { elevy0 = value; }
        }
        private float elevx1 = 0;
        [ReportFieldName("Elevx1")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float Elevx1
        {
            get { return elevx1; }
            set { elevx1 = value; }
        }

        private float elevy1 = 0;
        [ReportFieldName("Elevy1")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float Elevy1
        {
            get { return elevy1; }
            set { elevy1 = value; }
        }
        private float elevx2 = 0;
        [ReportFieldName("Elevx2")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float Elevx2
        {
            get { return elevx2; }
            set { elevx2 = value; }
        }
        private float elevy2 = 0;
        [ReportFieldName("Elevy2")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float Elevy2
        {
            get { return elevy2; }
            set { elevy2 = value; }
        }
        private float elevx3 = 0;
        [ReportFieldName("Elevx3")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float Elevx3
        {
            get { return elevx3; }
            set { elevx3 = value; }
        }
        private float elevy3 = 0;
        [ReportFieldName("Elevy3")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float Elevy3
        {
            get { return elevy3; }
            set { elevy3 = value; }
        }
        /// <summary>
        /// Weight is a float with width 9, wider than the 6 used by most single measurements here.
        /// </summary>
        private float weight = 0;
        [ReportFieldName("Weight")]
        [ReportFieldWidth(9)]
        [ReportFieldUnitType(Type.IN)]
        public float Weight
        {
            get { return weight; }
            set { weight = value; }
        }
        private float distFront = 0;
        [ReportFieldName("Distfront")]
        [ReportFieldWidth(6)]
        [ReportFieldUnitType(Type.IN)]
        public float DistFront
        {
            get { return distFront; }
            set { distFront = value; }
        }

        /// <summary>
        /// Plies is an int of width 3 with no unit tag and, like the other counts, starts at 0.
        /// </summary>
        private int plies = 0;
        [ReportFieldName("Plies")]
        [ReportFieldWidth(3)]
        public int Plies
        {
            get { return plies; }
            set { plies = value; }
        }

        /// <summary>
        /// EWP is the only bool property; it starts false and has a width of 1 recorded in its
        /// attribute.
        /// </summary>
        private bool ewp = false;
        [ReportFieldName("EWP")]
        [ReportFieldWidth(1)]
        public bool EWP
        {
            get { return ewp; }
            set { ewp = value; }
        }
    }
}
