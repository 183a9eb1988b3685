/*
 * Holds one board of a panel as a serializable bag of properties: its nominal and actual sizes,
 * its start and stop coordinates, its end cuts, its material, its drawing outlines and its holes.
 * It also carries a few helpers that work on that data. GetFamilyMember writes the FamilyMember
 * code from a wall member's kind. BoardIsOfType and IsOfType read a different field,
 * OCMFamilyMember, so setting one code never changes what the other reports. Overlaps and
 * GetOverlapRegion treat each board as the rectangle between its X and Y start and stop values and
 * ignore Z.
 */
using Daldaren;
using Daldaren.Entity;
using Daldaren.Family;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.PlugInServices.SettingsService;
using System.Collections.Generic;
using Daldaren.Shared;
using LormeNix.Production.Output.ProductionItemObjects;

namespace LormeNix.PlugIn.PanelObjects
{
    /// <summary>
    /// The attribute lets runtime formatters serialize a board, and every property type is part of
    /// that graph, so any field type added later must be serializable too.
    /// </summary>
    [System.Serializable]
    public class BoardObj
    {
        public float ActualLength { get; set; }
        public float ActualThickness { get; set; }
        public float ActualWidth { get; set; }
        /// <summary>
        /// BoardFeet starts at 0, and nothing in this class derives it from the dimensions, so it
        /// stays 0 until a caller sets it.
        /// </summary>
        public float BoardFeet { get; set; }
        /// <summary>
        /// The X and Y start and stop pairs are the rectangle that Overlaps and GetOverlapRegion
        /// intersect; both methods expect Start to be at most Stop on each axis.
        /// </summary>
        public float CoordXStart { get; set; }
        public float CoordXStop { get; set; }
        public float CoordYStart { get; set; }
        public float CoordYStop { get; set; }
        public float CoordZStart { get; set; }
        public float CoordZStop { get; set; }
        /// <summary>
        /// Both spacings start at 0 in the constructor.
        /// </summary>
        public float EdgeSpacing { get; set; }
        public float FieldSpacing { get; set; }
        public float NominalLength { get; set; }
        public float NominalThickness { get; set; }
        public float NominalWidth { get; set; }
        /// <summary>
        /// GetFamilyMember writes this field as a universalFamilyMember code, and that method only
        /// ever sets it, never reads it.
        /// </summary>
        public int FamilyMember { get; set; }
        /// <summary>
        /// BoardIsOfType compares this field, not FamilyMember, against a
        /// Daldaren.Member.MemberType value cast to int.
        /// </summary>
        public int OCMFamilyMember { get; set; }
        /// <summary>
        /// Used as a flag: IsHorizontalMember counts only 0 as horizontal, so any other value, such
        /// as 1 or -1, makes the board vertical.
        /// </summary>
        public int PartIsVertical { get; set; }
        /// <summary>
        /// Gets or sets the OCC Right Angle of the member. These are:
        /// 0: NotApplicable  1: UpTop 3: Left 9: Down 27:Right 81: UpBottom
        /// </summary>
        public int PartOrientation { get; set; }

        /// <summary>
        /// The constructor creates both outline lists empty, so callers can add points without a
        /// null check.
        /// </summary>
        public List<PointObj> BottomView { get; set; }
        public List<PointObj> ElevationView { get; set; }
        /// <summary>
        /// The angle, bevel and rip strings for both ends start as "0", not as empty; the other
        /// strings, such as PartID or MaterialID, stay null until set.
        /// </summary>
        public string EndAngle { get; set; }
        public string EndBevel { get; set; }
        public string EndRip { get; set; }
        public string FamilyMemberName { get; set; }
        public string MaterialCode { get; set; }
        public string MaterialGrade { get; set; }
        public string MaterialID { get; set; }
        public string MaterialSize { get; set; }
        public string MaterialSpecies { get; set; }
        public string PartID { get; set; }
        public string PartLabel { get; set; }
        public string StartAngle { get; set; }
        public string StartBevel { get; set; }
        public string StartRip { get; set; }
        public string Treatment { get; set; }
        public string TypeOfFastener { get; set; }
        public bool AddTemporarySpacing { get; set; }
        /// <summary>
        /// Holes starts as an empty list and, like the view lists, is shared with any board made by
        /// Copy.
        /// </summary>
        public List<ItemFeature> Holes { get; set; }
        public float FastenerEndGap { get; set; }
        /// <summary>
        /// Actual wall length to be used for OCC engine
        /// </summary>
        public float InternalWallActualLength { get; set; }
        public string PanelLabel { get; set; }
        /// <summary>
        /// A board that is not vertical (PartIsVertical 0) lies horizontal in the panel.
        /// </summary>
        public bool IsHorizontalMember => PartIsVertical == 0;

        /// <summary>
        /// Gives the lists and the end-cut text a usable start value; the numeric fields it zeroes
        /// would already be 0 by default.
        /// </summary>
        public BoardObj()
        {
            BoardFeet = 0;
            EdgeSpacing = 0;
            FieldSpacing = 0;
            PartOrientation = 0;
            EndRip = "0";
            EndAngle = "0";
            EndBevel = "0";
            StartRip = "0";
            StartAngle = "0";
            StartBevel = "0";
            Treatment = "";
            TypeOfFastener = "";
            this.BottomView = new List<PointObj>();
            this.ElevationView = new List<PointObj>();
            Holes = new List<ItemFeature>();
            AddTemporarySpacing = false;
            InternalWallActualLength = 0;

        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the copy and the original share the same
        /// BottomView, ElevationView and Holes lists. Adding a point to one adds it to both; give
        /// the copy new lists if it must change on its own.
        /// </summary>
        public BoardObj Copy()
        {
            return ((BoardObj)this.MemberwiseClone());
        }

        /// <summary>
        /// Maps the wall member's kind to a universalFamilyMember code through a fixed table and
        /// stores it in FamilyMember. Several kinds share one code, and any kind not listed falls
        /// to InvalidMember. OCMFamilyMember is left untouched.
        /// </summary>
        public void GetFamilyMember(IWoodWallMember iwm)
        {
			// Inside this class a plain MemberType would resolve to the nested enum below, so the
			// library's enum has to be written out in full as Daldaren.Member.MemberType.
			switch (iwm.Type)
			{
                case Daldaren.Member.MemberType.Bottom_Track_Wall_Panel:
					FamilyMember = (int)universalFamilyMember.SingleBtmPlate;
					break;
                case Daldaren.Member.MemberType.Alt_Wood_Joist:
                case Daldaren.Member.MemberType.Common_Wood_Joist:
					FamilyMember = (int)universalFamilyMember.PlateBuiltJoist;
					break;
                case Daldaren.Member.MemberType.Common_Solid_Joist:
                case Daldaren.Member.MemberType.Solid_Joist:
                    FamilyMember = (int)universalFamilyMember.SBSJoist;
                    break;
				case Daldaren.Member.MemberType.Metal_Truss:
					FamilyMember = (int)universalFamilyMember.MetalTruss;
					break;
                case Daldaren.Member.MemberType.Alt_Wood_Truss:
                case Daldaren.Member.MemberType.Common_Wood_Truss:
                case Daldaren.Member.MemberType.Wood_Truss:
					FamilyMember = (int)universalFamilyMember.WoodTruss;
					break;
				case Daldaren.Member.MemberType.Header_Board:
				case Daldaren.Member.MemberType.Stack_Header_Board:
					FamilyMember = (int)universalFamilyMember.HeaderBoard;
					break;
				case Daldaren.Member.MemberType.Girder:
					FamilyMember = (int)universalFamilyMember.Girder;
					break;
				case Daldaren.Member.MemberType.Ladder_Block:
					FamilyMember = (int)universalFamilyMember.LadderBlock;
					break;
				case Daldaren.Member.MemberType.Web_Stiffener:
					FamilyMember = (int)universalFamilyMember.WebStiffener;
					break;
				case Daldaren.Member.MemberType.Intersection_Cripple:
					FamilyMember = (int)universalFamilyMember.IntersectCripple;
					break;
				case Daldaren.Member.MemberType.Bearing_Cripple:
					FamilyMember = (int)universalFamilyMember.Cripple;
					break;
				case Daldaren.Member.MemberType.Strap:
					FamilyMember = (int)universalFamilyMember.Strap;
					break;
				case Daldaren.Member.MemberType.Let_In_Brace:
					FamilyMember = (int)universalFamilyMember.LetInBrace;
					break;
				case Daldaren.Member.MemberType.Blocking:
					FamilyMember = (int)universalFamilyMember.Blocking;
					break;
				case Daldaren.Member.MemberType.Draft_Stop:
					FamilyMember = (int)universalFamilyMember.DraftStop;
					break;
				case Daldaren.Member.MemberType.Rim_Board:
					FamilyMember = (int)universalFamilyMember.RimBoard;
					break;
				case Daldaren.Member.MemberType.Purlin:
					FamilyMember = (int)universalFamilyMember.UFP;
					break;
				case Daldaren.Member.MemberType.Nail_Plate:
					FamilyMember = (int)universalFamilyMember.NailPlate;
					break;
				case Daldaren.Member.MemberType.SPoken_Header:
					FamilyMember = (int)universalFamilyMember.SpokeHeader;
					break;
				// The table goes by case, not by name: Hanger gives HeaderProtection, and Purlin
				// gives UFP.
				case Daldaren.Member.MemberType.Hanger:
					FamilyMember = (int)universalFamilyMember.HeaderProtection;
					break;
				case Daldaren.Member.MemberType.Source_Header:
					FamilyMember = (int)universalFamilyMember.SourceBlock;
					break;
				case Daldaren.Member.MemberType.AddStud:
					FamilyMember = (int)universalFamilyMember.AddStud;
					break;
				// Receiver, jack studs and non-bearing jack studs all collapse to the Receiver
				// code, so once they are mapped they can't be told apart.
				case Daldaren.Member.MemberType.Receiver:
				case Daldaren.Member.MemberType.JACK_STUD:
				case Daldaren.Member.MemberType.Non_Bearing_Jack_Stud:
					FamilyMember = (int)universalFamilyMember.Receiver;
					break;
				case Daldaren.Member.MemberType.Tail:
					FamilyMember = (int)universalFamilyMember.Tail;
					break;
                case Daldaren.Member.MemberType.Crippled_Setback:
				case Daldaren.Member.MemberType.Endwall_Cripple:
				case Daldaren.Member.MemberType.Window_Cripple:
					FamilyMember = (int)universalFamilyMember.SetBack;
					break;
				case Daldaren.Member.MemberType.Slip_Sill:
					FamilyMember = (int)universalFamilyMember.SlipSill;
					break;
				case Daldaren.Member.MemberType.Mech_Partition_Track:
				case Daldaren.Member.MemberType.Utility:
					FamilyMember = (int)universalFamilyMember.MechanicalWall;
					break;
				case Daldaren.Member.MemberType.Gyp_Access_Panel:
					FamilyMember = (int)universalFamilyMember.GypDoor;
					break;
				case Daldaren.Member.MemberType.Top_Track:
				case Daldaren.Member.MemberType.Wood_Rake_Wall:
				case Daldaren.Member.MemberType.Rake_Wall:
				case Daldaren.Member.MemberType.MansardWall:
					FamilyMember = (int)universalFamilyMember.TopTrack;
					break;
				case Daldaren.Member.MemberType.Low_Profile_Track:
					FamilyMember = (int)universalFamilyMember.LowProfileTrack;
					break;
				case Daldaren.Member.MemberType.Header_Track:
				case Daldaren.Member.MemberType.Foundation_Header:
				case Daldaren.Member.MemberType.Door_Rectangle:
					FamilyMember = (int)universalFamilyMember.OpeningHeaderTrack;
					break;
				case Daldaren.Member.MemberType.Track_for_Stacked_Walls:
				case Daldaren.Member.MemberType.Tie_Strap:
				case Daldaren.Member.MemberType.Cross_Tie:
					FamilyMember = (int)universalFamilyMember.MultiStackTrack;
					break;
				case Daldaren.Member.MemberType.Clip_Angle:
					FamilyMember = (int)universalFamilyMember.ClipAngle;
					break;
				case Daldaren.Member.MemberType.Tie_Strap_T_Back:
					FamilyMember = (int)universalFamilyMember.TieStrapTBack;
					break;
				
				case Daldaren.Member.MemberType.Header_Support:
				case Daldaren.Member.MemberType.Gusset:
					FamilyMember = (int)universalFamilyMember.HeaderSupport;
					break;
				case Daldaren.Member.MemberType.PaperTubeSupport:
					FamilyMember = (int)universalFamilyMember.PaperTubeSupport;
					break;
				case Daldaren.Member.MemberType.NonStruct_Marking_Rectangle:
					FamilyMember = (int)universalFamilyMember.OpeningQtyField;
					break;
				// A wall-seat bottom track is listed on purpose, yet it gets the same
				// InvalidMember result as the default case.
				case Daldaren.Member.MemberType.Bottom_Track_Wall_Seat:
					FamilyMember = (int)universalFamilyMember.InvalidMember;
					break;
				case Daldaren.Member.MemberType.ThermalBreakingInsulation:
					FamilyMember = (int)universalFamilyMember.ThermalBreakingInsulation;
					break;
				// Every kind not named above, including any added to the library later, ends up
				// here.
				default:
					FamilyMember = (int)universalFamilyMember.InvalidMember;
					break;
			}
		}

        /// <summary>
        /// Returns false for a null board rather than throwing, and otherwise tests OCMFamilyMember
        /// for an exact match with the cast enum value.
        /// </summary>
        public static bool BoardIsOfType(BoardObj board, Daldaren.Member.MemberType type)
        {
            if (board == null) return false;

            return (board.OCMFamilyMember == (int)type);
        }

        /// <summary>
        /// The instance form of BoardIsOfType; since this is never null here, only the field
        /// comparison decides the result.
        /// </summary>
        public bool IsOfType(Daldaren.Member.MemberType type)
        {
            return BoardIsOfType(this, type);
        }
        /// <summary>
        /// Determine if two BoardObj objects are overlapping each other.
        /// </summary>
        public static bool Overlaps(BoardObj board1, BoardObj board2)
        {
            // Intersects the two rectangles. For example, board 1 spans X 0 to 10 and Y 0 to 4,
            // and board 2 spans X 6 to 20 and Y 2 to 8. That gives left 6, right 10, bottom 2 and
            // top 4, so width 4 and height 2 are both positive and the result is true. Both boards
            // must be non-null.
            float left = System.Math.Max(board1.CoordXStart, board2.CoordXStart);
            float right = System.Math.Min(board1.CoordXStop, board2.CoordXStop);
            float bottom = System.Math.Max(board1.CoordYStart, board2.CoordYStart);
            float top = System.Math.Min(board1.CoordYStop, board2.CoordYStop);

            float width = right - left;
            float height = top - bottom;

            // The test is strict, so boards that only touch count as not overlapping: X 0 to 10
            // against X 10 to 20 gives width 0 and returns false.
            return ((width > 0) && (height > 0));
        }
        public bool Overlaps(BoardObj board)
        {
            return Overlaps(this, board);
        }
        /// <summary>
        /// Determine the region where two BoardObj objects overlap each other.
        /// </summary>
        public PolygonN GetOverlapRegion(BoardObj board)
        {
            // Uses the same bounds as Overlaps but doesn't check them first. If the boards don't
            // overlap, right falls below left or top below bottom, and the returned polygon is
            // inverted, so call Overlaps before relying on it.
            float left = System.Math.Max(CoordXStart, board.CoordXStart);
            float right = System.Math.Min(CoordXStop, board.CoordXStop);
            float bottom = System.Math.Max(CoordYStart, board.CoordYStart);
            float top = System.Math.Min(CoordYStop, board.CoordYStop);

            // The corners run left-bottom, left-top, right-top, right-bottom. With the bounds from
            // the Overlaps example, that gives (6,2), (6,4), (10,4) and (10,2).
            PolygonN polygon = new PolygonN(new FPoint[]
            {
                new FPoint(left, bottom),
                new FPoint(left, top),
                new FPoint(right, top),
                new FPoint(right, bottom)
            });
            return polygon;
        }

        /// <summary>
        /// The CDT family codes of a wall panel's boards (a board's FamilyMember, as part 103's
        /// getFutCode sets it from the member's kind). The CDT writers (part 015) give three: the
        /// bottom plate 28 and the top plate 29 (the bottom and top rail drilling sections, and the
        /// plates the beam cut offsets and dummy beam pockets are measured from), and 1, the header
        /// board whose plate nails the version 4.0 header exclusion leaves out. None and Undefined
        /// are 0, no family: the field's default, which a subassembly's bounding box skips. No file
        /// gives the other codes: they are numbered from 1000 in the order getFutCode first names
        /// them, clear of the raw codes the writers compare (-1 to 99) and of the universal family
        /// codes (Daldaren.Family) the other plug-ins put in the same field. To check.
        /// </summary>
        public enum MemberType
        {
            None = 0,
            /// <summary>
            /// Undefined is an alias with the same value as None, so a switch over this enum can
            /// name only one of them as a case label.
            /// </summary>
            Undefined = None,
            Header = 1,
            BottomPlate = 28,
            TopPlate = 29,
            /// <summary>
            /// Stud fixes the start, and each unnumbered member after it counts up by one: Sill is
            /// 1001, Nailer 1002, and so on to AssemblyGroup at 1029. Inserting a member in the
            /// middle renumbers every member after it, so new ones belong at the end.
            /// </summary>
            Stud = 1000,
            Sill,
            Nailer,
            KingPosts,
            TrimBlk,
            Trimmer,
            KingMullion,
            MullionJack,
            ButtFurring,
            Furring,
            PlateExtension,
            RimBoard,
            Fascia,
            LowerHeaderCripple,
            UpperHeaderCripple,
            DoubleTopPlate,
            Sheathing,
            Lintel,
            JoistHanger,
            Backup,
            KingStud,
            Blocking,
            Brace,
            Cripple,
            Ridge,
            Filler,
            Stiffener,
            DeflectionBrace,
            FastProp,
            AssemblyGroup
        }
    }
}
