/*
 * Holds the settings of one gable infill area: its boundary polygon plus stud, let-in, diagonal,
 * louver, fake outlooker, sheathing and filler values. An area is built in one of three ways: from
 * a truss with inch-based defaults, from another IInfill laid over the reset values of Initialize,
 * or from a serialized stream. Copy moves one area's values onto another. Most settings are
 * exposed both as a typed public property and as a nullable IInfill member, and the IInfill
 * constructor reads the latter back. AreSame and SheathAreaChangedOnly compare two areas, checking
 * only the groups that apply to this area's InfillMethod.
 */
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.Utilities;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Truss
{
    /// <summary>
    /// Not every value is read the same way. The public MaintainWebbing getter applies a rule on
    /// top of its field, and the sheathing getters may fetch an object by ID; most other members
    /// are plain field reads. Code that goes through properties can therefore see different values
    /// from code that reads fields, as Copy and the comparisons below do in places.
    /// </summary>
    [Serializable]
    public class SturctureGableInfillArea : ISerializable, IInfill
    {
        /// <summary>
        /// Leaves every field at its declaration initializer. An area made this way has
        /// diagonalSpacing 0, a null fake outlooker and an empty boundary, unlike the
        /// DEFAULT_DIAGONAL_SPACING of 4 that the truss constructor and Initialize set.
        /// </summary>
        public SturctureGableInfillArea()
        {
            // This is used for xml deserialization.
        }

        /// <summary>
        /// Builds a new area with working defaults for the given truss. It reads truss.Defaults and
        /// passes the truss to the fake outlooker, so the truss must not be null. Lengths are built
        /// as counts of Constants.Length.Inch, so they are stored in whatever base unit that
        /// constant converts to.
        /// </summary>
        public SturctureGableInfillArea(Truss truss)
        {
            boundary = new Polygon2D();
            includeStuds = true;

            this.includeLetInMembers = false;
            this.includeDiagonals = false;
            this.diagonalSpacing = DEFAULT_DIAGONAL_SPACING;
            this.maintainWebbing = false;
            this.spacingMethod = SpacingMethod.AutoWebSpacing;
            this.horizontalStudSpacingMethod = HorizontalStudSpacingMethod.InFourths;
            this.studOrientation = InfillStudOrientation.Vertical;
            this.horizontalStudStartHeight = 0;
            // By default, horizontal studs cover heights from 0 up to the truss span, read from
            // truss.Defaults.Basics.Span.
            this.horizontalStudEndHeight = truss.Defaults.Basics.Span;
            this.continuousDirection = InfillContinuousStudDirection.LeftToRight;
            this.continuousKingStud = false;
            // Each default length is an inch count times Constants.Length.Inch. Here 24 gives a 24
            // inch vertical stud spacing; further down, the louver defaults work out to 48 inches
            // wide and 12 inches high, and the filler butt cut to a quarter inch.
            this.verticalStudSpacing = (float)Constants.Length.Inch * 24.0f;
            this.horizontalStudSpacing = (float)Constants.Length.Inch * 24.0f;
            this.structuralVerticals = true;
            this.structuralHorizontals = true;
            this.minimumStudLength = (float)Constants.Length.Inch * 8.0f; //default min 8"
            this.infillMethed = InfillMethod.Studs;
            this.partialGableStyle = InfillPartialGableStyle.Studs;
            this.letInMemberOffset = 0.0f;
            this.defineMemberMaterial = false;
            this.letInMemberMaterial = null;
            this.respectAtticRoom = false;
            this.leftStudStart = 0.0f;
            this.rightStudStart = 0.0f;
            this.specifiedStart = 0.0f;
            this.measureSpecifiedStartFromLeft = true;
            // Only this constructor creates a fake outlooker. Initialize clears it and the
            // parameterless constructor leaves it null, so areas made those ways have one only if
            // a later assignment supplies it.
            this.fakeOutlooker = new StructureFakeOutlooker(truss);
            this.louverType = LouverType.None;
            this.louverTriangularMethod = LouverTriangularDefinition.Width;
            this.louverJustification = LouverJustification.Center;
            this.louverHorizontalOffset = 0;
            this.louverWidth = (float)Constants.Length.Inch * 48.0f;
            this.louverTriangularHeight = (float)Constants.Length.Inch * 12.0f;
            this.hasLouverBlocks = false;
            this.studAroundLouver = false;
            this.rectangularLouverTopLocation = (float)Constants.Length.Inch * 24.0f;
            this.rectangularLouverHeight = (float)Constants.Length.Inch * 24.0f;
            this.sheathPlys = 0;
            this.fillerStudSpacing = (float)Constants.Length.Inch * 24.0f;
            this.fillerButtCut = (float)Constants.Length.Inch * 0.25f;
            this.fillerLeftExtension = 0.0f;
            this.fillerRightExtension = 0.0f;
            this.bCreateFillerChords = false;
            this.sheathArea = SheathArea.None;
            this.SheathingMaterial = null;
            this.claddingWeight = 0;
        }

        /// <summary>
        /// Resets the settings to a neutral state: false flags, zero lengths, Percentage spacing,
        /// vertical studs, and no louver, sheathing or fake outlooker. It replaces the boundary
        /// with a new empty polygon, so any points the area held are dropped.
        /// </summary>
        public void Initialize()
        {
            boundary = new Polygon2D();
            includeStuds = true;

            this.includeLetInMembers = false;
            this.includeDiagonals = false;
            this.diagonalSpacing = DEFAULT_DIAGONAL_SPACING;
            this.maintainWebbing = false;
            // Spacing resets to Percentage here, whereas the truss constructor starts at
            // AutoWebSpacing.
            this.spacingMethod = SpacingMethod.Percentage;
            this.horizontalStudSpacingMethod = HorizontalStudSpacingMethod.InFourths;
            this.studOrientation = InfillStudOrientation.Vertical;
            this.horizontalStudStartHeight = 0;
            // Unlike the truss constructor's defaults, this is a bare 240 with no
            // Constants.Length.Inch factor, so it is taken as 240 base length units.
            this.horizontalStudEndHeight = 240;
            this.continuousDirection = InfillContinuousStudDirection.LeftToRight;
            this.continuousKingStud = false;
            this.verticalStudSpacing = 0.0f;
            this.horizontalStudSpacing = 0.0f;
            this.structuralVerticals = false;
            this.structuralHorizontals = false;
            this.minimumStudLength = 0.0f;
            this.infillMethed = InfillMethod.Studs;
            this.partialGableStyle = InfillPartialGableStyle.Studs;
            this.letInMemberOffset = 0.0f;
            this.defineMemberMaterial = false;
            this.letInMemberMaterial = null;
            this.respectAtticRoom = false;
            this.leftStudStart = 0.0f;
            this.rightStudStart = 0.0f;
            this.specifiedStart = 0.0f;
            this.measureSpecifiedStartFromLeft = true;
            this.fakeOutlooker = null;
            this.louverType = LouverType.None;
            this.louverTriangularMethod = LouverTriangularDefinition.Width;
            this.louverJustification = LouverJustification.Center;
            this.louverHorizontalOffset = 0.0f;
            this.louverWidth = 0.0f;
            this.louverTriangularHeight = 0.0f;
            this.hasLouverBlocks = false;
            this.studAroundLouver = false;
            this.rectangularLouverTopLocation = 0.0f;
            this.rectangularLouverHeight = 0.0f;
            this.fillerStudSpacing = 0.0f;
            this.fillerButtCut = 0.0f;
            this.fillerLeftExtension = 0.0f;
            this.fillerRightExtension = 0.0f;
            this.bCreateFillerChords = false;
            this.sheathArea = SheathArea.None;
            // Going through the property also clears sheathingMaterialID, so the getter has no ID
            // to look up afterwards.
            this.SheathingMaterial = null;
            this.sheathPlys = 0;
            this.claddingWeight = 0;
        }

        /// <summary>
        /// Builds an area from another infill (the copies that SturctureGableInfillAreas makes):
        /// its boundary and settings over the reset values of Initialize, where a null setting
        /// keeps the reset value.
        /// </summary>
        public SturctureGableInfillArea(IInfill infill)
        {
            // This runs before the point loop because Initialize replaces the boundary; points
            // added earlier would be lost with the old polygon.
            Initialize();
            foreach (Point2D p in infill.Boundary)
            {
                this.boundary.Add(p);
            }

            // The members assigned without a ?? fallback are taken as the source gives them. These
            // are InfillMethod, MinimumStudLength, SheathArea, CladdingWeight, SheathPlys, the two
            // spacing methods, the let-in material and the fake outlooker. Each of the first seven
            // is assigned straight into a non-nullable field, so IInfill must declare it
            // non-nullable.
            this.infillMethed = infill.InfillMethod;
            this.includeStuds = infill.IncludeStuds ?? this.includeStuds;
            this.includeDiagonals = infill.IncludeDiagonals ?? this.includeDiagonals;
            this.includeLetInMembers = infill.IncludeLetInMembers ?? this.includeLetInMembers;
            this.minimumStudLength = infill.MinimumStudLength;
            this.respectAtticRoom = infill.RespectAtticRoom ?? this.respectAtticRoom;
            this.sheathArea = infill.SheathArea;
            this.claddingWeight = infill.CladdingWeight;
            this.sheathPlys = infill.SheathPlys;
            // A source material that is not an ISheet becomes null here. The setter then clears
            // sheathingMaterialID, so the area ends with no sheathing material.
            this.SheathingMaterial = infill.SheathingMaterial as ISheet;
            // The setter stores the list's Id, or clears the ID when the source has no list.
            this.SheathingMaterialConsiderList = infill.SheathingMaterialConsiderList;
            this.diagonalSpacing = infill.DiagonalSpacing ?? this.diagonalSpacing;
            this.maintainWebbing = infill.MaintainWebbing ?? this.maintainWebbing;
            this.spacingMethod = infill.SpacingMethod;
            this.horizontalStudSpacingMethod = infill.HorizontalStudSpacingMethod;
            this.studOrientation = infill.StudOrientation ?? this.studOrientation;
            this.horizontalStudStartHeight = infill.HorizontalStudStart ?? this.horizontalStudStartHeight;
            this.horizontalStudEndHeight = infill.HorizontalStudEnd ?? this.horizontalStudEndHeight;
            this.continuousDirection = infill.ContinuousDirection ?? this.continuousDirection;
            this.continuousKingStud = infill.ContinuousKingStud ?? this.continuousKingStud;
            this.verticalStudSpacing = infill.VerticalStudSpacing ?? this.verticalStudSpacing;
            this.horizontalStudSpacing = infill.HorizontalStudSpacing ?? this.horizontalStudSpacing;
            this.structuralVerticals = infill.StructuralVerticals ?? this.structuralVerticals;
            this.structuralHorizontals = infill.StructuralHorizontals ?? this.structuralHorizontals;
            this.letInMemberMaterial = infill.LetInMemberMaterial;
            this.defineMemberMaterial = infill.DefineMemberMaterial ?? this.defineMemberMaterial;
            this.letInMemberOffset = infill.LetInMemberOffset ?? this.letInMemberOffset;
            this.leftStudStart = infill.LeftStudStart ?? this.leftStudStart;
            this.rightStudStart = infill.RightStudStart ?? this.rightStudStart;
            this.specifiedStart = infill.SpecifiedStart ?? this.specifiedStart;
            this.measureSpecifiedStartFromLeft = infill.MeasureSpecifiedStartFromLeft ?? this.measureSpecifiedStartFromLeft;
            // IInfill's ButtCut, LeftExtension and RightExtension land in the filler fields. This
            // class publishes those same fields under those names, so the values survive a round
            // trip through IInfill. fillerStudSpacing and bCreateFillerChords are not read from
            // the source, so they keep Initialize's 0 and false.
            this.fillerButtCut = infill.ButtCut ?? this.fillerButtCut;
            this.fillerLeftExtension = infill.LeftExtension ?? this.fillerLeftExtension;
            this.fillerRightExtension = infill.RightExtension ?? this.fillerRightExtension;
            this.partialGableStyle = infill.PartialGableStyle ?? this.partialGableStyle;
            this.louverType = infill.LouverType ?? this.louverType;
            this.louverTriangularMethod = infill.LouverTriangularMethod ?? this.louverTriangularMethod;
            this.louverJustification = infill.LouverJustification ?? this.louverJustification;
            this.louverHorizontalOffset = infill.LouverHorizontalOffset ?? this.louverHorizontalOffset;
            this.louverWidth = infill.LouverWidth ?? this.louverWidth;
            this.louverTriangularHeight = infill.LouverTriangularHeight ?? this.louverTriangularHeight;
            this.hasLouverBlocks = infill.HasLouverBlocks ?? this.hasLouverBlocks;
            this.studAroundLouver = infill.StudAroundLouver ?? this.studAroundLouver;
            this.rectangularLouverTopLocation = infill.RectangularLouverTopLocation ?? this.rectangularLouverTopLocation;
            this.rectangularLouverHeight = infill.RectangularLouverHeight ?? this.rectangularLouverHeight;
            this.fakeOutlooker = infill.FakeOutlooker;
        }

        /// <summary>
        /// Gets/Sets the infill area geometry
        /// </summary>
        public LormeNix.Geometry.Polygon2D Boundary
        {
            get
            {
                return this.boundary;
            }
            set
            {
                this.boundary = value;
            }
        }

        public bool IncludeStuds
        {
            get
            {
                return this.includeStuds;
            }
            set
            {
                this.includeStuds = value;
            }
        }

        public bool IncludeLetInMembers
        {
            get
            {
                return this.includeLetInMembers;
            }
            set
            {
                this.includeLetInMembers = value;
            }
        }

        public bool IncludeDiagonals
        {
            get
            {
                return this.includeDiagonals;
            }
            set
            {
                this.includeDiagonals = value;
            }
        }

        public int DiagonalSpacing
        {
            get
            {
                return this.diagonalSpacing;
            }
            set
            {
                this.diagonalSpacing = value;
            }
        }

        public bool MaintainWebbing
        {
            get
            {
                // The getter reports false for stud infill with a Buttcut partial gable style,
                // whatever the stored flag; every other combination returns the field. Example:
                // Studs plus Buttcut with maintainWebbing true reads false. Copy reads this
                // property, so it then stores false in the target.
                if (this.InfillMethod == InfillMethod.Studs)
                {
                    if (this.PartialGableStyle == InfillPartialGableStyle.Buttcut)
                    {
                        return false;
                    }
                }


                return this.maintainWebbing;
            }
            set
            {
                this.maintainWebbing = value;
            }
        }

        /// <summary>
        /// Gets/Sets the stud spacing method
        /// </summary>
        public SpacingMethod SpacingMethod
        {
            get
            {
                return this.spacingMethod;
            }
            set
            {
                this.spacingMethod = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Horizontal Stud Spacing Method
        /// </summary>
        public HorizontalStudSpacingMethod HorizontalStudSpacingMethod
        {
            get
            {
                return this.horizontalStudSpacingMethod;
            }
            set
            {
                this.horizontalStudSpacingMethod = value;
            }
        }

        /// <summary>
        /// Gets/Sets the Stud Orientation
        /// </summary>
        public InfillStudOrientation StudOrientation
        {
            get
            {
                return this.studOrientation;
            }
            set
            {
                this.studOrientation = value;
            }
        }

        /// <summary>
        /// Gets/Sets the start of Horizontal studs when one set of horizontal studs is used
        /// </summary>
        public float HorizontalStudStartHeight
        {
            get
            {
                return this.horizontalStudStartHeight;
            }
            set
            {
                this.horizontalStudStartHeight = value;
            }
        }

        /// <summary>
        /// Gets/Sets the end of Horizontal studs 
        /// </summary>
        public float HorizontalStudEndHeight
        {
            get
            {
                return this.horizontalStudEndHeight;
            }
            set
            {
                this.horizontalStudEndHeight = value;
            }
        }

        /// <summary>
        /// Gets/Sets the original Continuous Stud Direction
        /// </summary>
        public InfillContinuousStudDirection ContinuousDirection
        {
            get
            {
                return this.continuousDirection;
            }
            set
            {
                this.continuousDirection = value;
            }
        }

        /// <summary>
        /// Gets or sets ind to create a continuous king stud.
        /// </summary>
        public bool ContinuousKingStud
        {
            get
            {
                return this.continuousKingStud;
            }
            set
            {
                this.continuousKingStud = value;
            }
        }

        /// <summary>
        /// Gets/Sets the vertical stud spacing for the spacing methed InOncenter
        /// </summary>
        public float VerticalStudSpacing
        {
            get
            {
                return this.verticalStudSpacing;
            }
            set
            {
                this.verticalStudSpacing = value;
            }
        }

        /// <summary>
        /// Gets/Sets the horizontal streethwod stud spacing for the spacing methed of InOnCenter
        /// </summary>
        public float HorizontalStudSpacing
        {
            get
            {
                return this.horizontalStudSpacing;
            }
            set
            {
                this.horizontalStudSpacing = value;
            }
        }

        /// <summary>
        /// Gets/Sets the structrual vertical stud option.
        /// </summary>
        public bool StructuralVerticals
        {
            get
            {
                return this.structuralVerticals;
            }
            set
            {
                this.structuralVerticals = value;
            }
        }

        /// <summary>
        /// Gets/Sets the structrual horizontal stud option.
        /// </summary>
        public bool StructuralHorizontals
        {
            get
            {
                return this.structuralHorizontals;
            }
            set
            {
                this.structuralHorizontals = value;
            }
        }

        /// <summary>
        /// Gets/Sets the minimumStudLength spacing for the spacing methed InOncenter
        /// </summary>
        public float MinimumStudLength
        {
            get
            {
                return this.minimumStudLength;
            }
            set
            {
                this.minimumStudLength = value;
            }
        }

        /// <summary>
        /// Gets/Sets the infillMethed for the sturctrue inflil area
        /// </summary>
        public InfillMethod InfillMethod
        {
            get
            {
                return this.infillMethed;
            }

            set
            {
                this.infillMethed = value;
            }
        }

        /// <summary>
        /// Gets/Sets the fake outlooker
        /// </summary>
        public IFakeOutlooker FakeOutlooker
        {
            get
            {
                return this.fakeOutlooker;
            }
            set
            {
                this.fakeOutlooker = value;
            }
        }

        /// <summary>
        /// Gets/Sets the LouverType for the structure infil area
        /// </summary>
        public LouverType LouverType
        {
            get
            {
                return this.louverType;
            }
            set
            {
                this.louverType = value;
            }
        }

        /// <summary>
        /// Gets/Sets the LouverTriangularMethod for the structure infil area
        /// </summary>
        public LouverTriangularDefinition LouverTriangularMethod
        {
            get
            {
                return this.louverTriangularMethod;
            }
            set
            {
                this.louverTriangularMethod = value;
            }
        }

        /// <summary>
        /// Gets/Sets the LouverJustification for the structure infil area
        /// </summary>
        public LouverJustification LouverJustification
        {
            get
            {
                return this.louverJustification;
            }
            set
            {
                this.louverJustification = value;
            }
        }

        /// <summary>
        /// Gets/Sets the LouverHorizontalOffset for the structure infil area
        /// </summary>
        public float LouverHorizontalOffset
        {
            get
            {
                return this.louverHorizontalOffset;
            }
            set
            {
                this.louverHorizontalOffset = value;
            }
        }

        /// <summary>
        /// Gets/Sets the LouverWidth for the structure infil area
        /// </summary>
        public float LouverWidth
        {
            get
            {
                return this.louverWidth;
            }
            set
            {
                this.louverWidth = value;
            }
        }

        /// <summary>
        /// Gets/Sets the LouverTriangularHeight for the structure infil area
        /// </summary>
        public float LouverTriangularHeight
        {
            get
            {
                return this.louverTriangularHeight;
            }
            set
            {
                this.louverTriangularHeight = value;
            }
        }

        /// <summary>
        /// Gets/Sets the HasLouverBlocks for the structure infil area
        /// </summary>
        public bool HasLouverBlocks
        {
            get
            {
                return this.hasLouverBlocks;
            }
            set
            {
                this.hasLouverBlocks = value;
            }
        }

        /// <summary>
        /// Gets/Sets the StudAroundLouver for the structure infil area
        /// </summary>
        public bool StudAroundLouver
        {
            get
            {
                return this.studAroundLouver;
            }
            set
            {
                this.studAroundLouver = value;
            }
        }

        /// <summary>
        /// Gets/Sets the RectangularLouverTopLocation for the structure infil area
        /// </summary>
        public float RectangularLouverTopLocation
        {
            get
            {
                return this.rectangularLouverTopLocation;
            }
            set
            {
                this.rectangularLouverTopLocation = value;
            }
        }

        /// <summary>
        /// Gets/Sets the RectangularLouverHeight for the structure infil area
        /// </summary>
        public float RectangularLouverHeight
        {
            get
            {
                return this.rectangularLouverHeight;
            }
            set
            {
                this.rectangularLouverHeight = value;
            }
        }

        public SheathArea SheathArea
        {
            get
            {
                return sheathArea;
            }
            set
            {
                sheathArea = value;
            }
        }

        /// <summary>
        /// Gets/Sets the SheathingMaterial for the structure infil area
        /// </summary>
        public ISheet SheathingMaterial
        {
            get
            {
                // Resolves the material lazily. When no object is held but an ID is, it looks the
                // material up by ID against the consider list, and reading that list may run the
                // list's own lookup first. A result that is not an ISheet leaves the field null,
                // so each later read tries the lookup again.
                if (this.sheathingMaterial == null && this.sheathingMaterialID != Guid.Empty)
                {
                    this.sheathingMaterial = MaterialDeserializeUtils.GetSerializedMaterial(this.sheathingMaterial, this.sheathingMaterialID, this.SheathingMaterialConsiderList) as ISheet;
                }

                return this.sheathingMaterial;
            }
            set
            {
                this.sheathingMaterial = value;

                // Keeps the ID in step with the object. A null value clears the ID, so the getter
                // then has nothing to look up.
                if (value != null)
                {
                    this.sheathingMaterialID = value.Id;
                }
                else
                {
                    this.sheathingMaterialID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the SheathingMaterialID for the structure infil area
        /// </summary>
        public Guid SheathingMaterialID
        {
            get
            {
                return this.sheathingMaterialID;
            }
        }

        /// <summary>
        /// Gets/Sets the SheathingMaterialConsiderList for the structure infil area
        /// </summary>
        public IConsiderList SheathingMaterialConsiderList
        {
            get
            {
                // Follows the same lazy pattern as SheathingMaterial. A held ID with no object
                // triggers a lookup by that ID, and the result is cached in the field for later
                // reads.
                if (this.sheathingMaterialConsiderList == null && this.sheathingMaterialConsiderListID != Guid.Empty)
                {
                    this.sheathingMaterialConsiderList = MaterialDeserializeUtils.GetSerializedConsiderList(this.sheathingMaterialConsiderList, this.sheathingMaterialConsiderListID);
                }

                return this.sheathingMaterialConsiderList;
            }
            set
            {
                this.sheathingMaterialConsiderList = value;

                if (value != null)
                {
                    this.sheathingMaterialConsiderListID = value.Id;
                }
                else
                {
                    this.sheathingMaterialConsiderListID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the SheathingMaterialConsiderlistID for the structure infil area
        /// </summary>
        public Guid SheathingMaterialConsiderlistID
        {
            get
            {
                return this.sheathingMaterialConsiderListID;
            }
        }

        /// <summary>
        /// Gets/Sets the SheathPlys for the structure infil area
        /// </summary>
        public int SheathPlys
        {
            get
            {
                return this.sheathPlys;
            }
            set
            {
                this.sheathPlys = value;
            }
        }

        /// <summary>
        /// Gets/Sets the load weight to put on the flat area (added to wind for load duration)
        /// NOTE factor of 1.33 SHOULD NOT be applied into the input values. It SHOULD be applied dring the analysis
        /// phase - this way we can report out the raw values.
        /// </summary>
        public float CladdingWeight
        {
            get
            {
                return this.claddingWeight;
            }
            set
            {
                this.claddingWeight = value;
            }
        }

        //------------
        // Filler Methosd...
        //------------

        /// <summary>
        /// Gets/Sets the FillerStudSpacing for the structure infil area
        /// </summary>
        public float FillerStudSpacing
        {
            get
            {
                return this.fillerStudSpacing;
            }
            set
            {
                this.fillerStudSpacing = value;
            }
        }

        /// <summary>
        /// Gets/Sets the FillerButtCut for the structure infil area
        /// </summary>
        public float FillerButtCut
        {
            get
            {
                return this.fillerButtCut;
            }
            set
            {
                this.fillerButtCut = value;
            }
        }

        /// <summary>
        /// Gets/Sets the FillerLeftExtension for the structure infil area
        /// </summary>
        public float FillerLeftExtension
        {
            get
            {
                return this.fillerLeftExtension;
            }
            set
            {
                this.fillerLeftExtension = value;
            }
        }

        /// <summary>
        /// Gets/Sets the FillerRightExtension for the structure infil area
        /// </summary>
        public float FillerRightExtension
        {
            get
            {
                return this.fillerRightExtension;
            }
            set
            {
                this.fillerRightExtension = value;
            }
        }

        /// <summary>
        /// Gets/Sets the flag to create filler chords
        /// </summary>
        public bool CreateFillerChords
        {
            get
            {
                return this.bCreateFillerChords;
            }
            set
            {
                this.bCreateFillerChords = value;
            }
        }

        /// <summary>
        /// Gets/Sets the partial gable style for the sturctrue inflil area
        /// </summary>
        public InfillPartialGableStyle PartialGableStyle
        {
            get
            {
                return this.partialGableStyle;
            }

            set
            {
                this.partialGableStyle = value;
            }
        }

        /// <summary>
        /// Gets/Sets the letInMemberOffset for the sturctrue inflil area
        /// </summary>
        public float LetInMemberOffset
        {
            get
            {
                return this.letInMemberOffset;
            }

            set
            {
                this.letInMemberOffset = value;
            }
        }

        /// <summary>
        /// Gets/Sets the defineMember for the sturctrue inflil area
        /// </summary>
        public bool DefineMemberMaterial
        {
            get
            {
                return this.defineMemberMaterial;
            }

            set
            {
                this.defineMemberMaterial = value;
            }
        }

        /// <summary>
        /// Gets/Sets the attic room for the sturctrue inflil area
        /// </summary>
        public bool RespectAtticRoom
        {
            get
            {
                return this.respectAtticRoom;
            }
            set
            {
                this.respectAtticRoom = value;
            }
        }

        /// <summary>
        /// Gets/Sets the letInMemberMaterial for the sturctrue inflil area
        /// </summary>
        public ITrussMemberMaterial LetInMemberMaterial
        {
            get
            {
                return this.letInMemberMaterial;
            }

            set
            {
                this.letInMemberMaterial = value;
            }
        }

        /// <summary>
        /// Gets/Sets the studstart for the sturctrue left side inflil area
        /// </summary>
        public float LeftStudStart
        {
            get
            {
                return this.leftStudStart;
            }

            set
            {
                this.leftStudStart = value;
            }
        }

        /// <summary>
        /// Gets/Sets the studstart for the sturctrue right side inflil area
        /// </summary>
        public float RightStudStart
        {
            get
            {
                return this.rightStudStart;
            }

            set
            {
                this.rightStudStart = value;
            }
        }

        /// <summary>
        /// Gets/Sets the specifiedStart for the sturctrue inflil area
        /// </summary>
        public float SpecifiedStart
        {
            get
            {
                return this.specifiedStart;
            }

            set
            {
                this.specifiedStart = value;
            }
        }

        /// <summary>
        /// Gets/Sets the measureSpecifiedStartFromLeft for the sturctrue inflil area
        /// </summary>
        public bool MeasureSpecifiedStartFromLeft
        {
            get
            {
                return this.measureSpecifiedStartFromLeft;
            }

            set
            {
                this.measureSpecifiedStartFromLeft = value;
            }
        }

        /// <summary>
        /// Each explicit IInfill member below that is typed bool?, int?, float? or a nullable enum
        /// returns its stored field widened to the nullable type. Through IInfill, those members
        /// therefore never read null from this class.
        /// </summary>
        bool? IInfill.IncludeStuds
        {
            get
            {
                return this.includeStuds;
            }
        }

        bool? IInfill.IncludeDiagonals
        {
            get
            {
                return this.includeDiagonals;
            }
        }

        bool? IInfill.IncludeLetInMembers
        {
            get
            {
                return this.includeLetInMembers;
            }
        }

        int? IInfill.DiagonalSpacing
        {
            get
            {
                return this.diagonalSpacing;
            }
        }

        bool? IInfill.MaintainWebbing
        {
            // Returns the stored field, not the Buttcut rule applied by the public MaintainWebbing
            // getter. An IInfill reader can therefore see true where the typed property reads
            // false.
            get
            {
                return this.maintainWebbing;
            }
        }

        InfillStudOrientation? IInfill.StudOrientation
        {
            get
            {
                return this.studOrientation;
            }
        }

        /// <summary>
        /// This member is public rather than explicit. It reads through the
        /// HorizontalStudStartHeight property, while HorizontalStudEnd reads its field directly;
        /// both give the stored values, because those properties are plain.
        /// </summary>
        public float? HorizontalStudStart
        {
            get
            {
                return this.HorizontalStudStartHeight;
            }
        }

        public float? HorizontalStudEnd
        {
            get
            {
                return this.horizontalStudEndHeight;
            }
        }

        InfillContinuousStudDirection? IInfill.ContinuousDirection
        {
            get
            {
                return this.continuousDirection;
            }
        }

        bool? IInfill.ContinuousKingStud
        {
            get
            {
                return this.continuousKingStud;
            }
        }

        float? IInfill.VerticalStudSpacing
        {
            get
            {
                return this.verticalStudSpacing;
            }
        }

        float? IInfill.HorizontalStudSpacing
        {
            get
            {
                return this.horizontalStudSpacing;
            }
        }

        bool? IInfill.StructuralVerticals
        {
            get
            {
                return this.structuralVerticals;
            }
        }

        bool? IInfill.StructuralHorizontals
        {
            get
            {
                return this.structuralHorizontals;
            }
        }

        bool? IInfill.RespectAtticRoom
        {
            get
            {
                return this.respectAtticRoom;
            }
        }

        float IInfill.CladdingWeight
        {
            get
            {
                return this.claddingWeight;
            }
        }

        /// <summary>
        /// Always null; no field holds a louver block material.
        /// </summary>
        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial LouverBlockMaterial
        {
            get
            {
                return null;
            }            
        }

        /// <summary>
        /// This reads through SheathingMaterial, so the lazy lookup runs after deserialization.
        /// </summary>
        IMaterial IInfill.SheathingMaterial
        {
            get
            {
                return this.SheathingMaterial;
            }
        }

        LouverType? IInfill.LouverType
        {
            get
            {
                return this.louverType;
            }
        }

        LouverTriangularDefinition? IInfill.LouverTriangularMethod
        {
            get
            {
                return this.louverTriangularMethod;
            }
        }

        LouverJustification? IInfill.LouverJustification
        {
            get
            {
                return this.louverJustification;
            }
        }


        float? IInfill.LouverHorizontalOffset
        {
            get
            {
                return this.louverHorizontalOffset;
            }
        }


        float? IInfill.LouverWidth
        {
            get
            {
                return this.louverWidth;
            }
        }


        float? IInfill.LouverTriangularHeight
        {
            get
            {
                return this.louverTriangularHeight;
            }
        }

        bool? IInfill.HasLouverBlocks
        {
            get
            {
                return this.hasLouverBlocks;
            }
        }


        bool? IInfill.StudAroundLouver
        {
            get
            {
                return this.studAroundLouver;
            }
        }

        float? IInfill.RectangularLouverTopLocation
        {
            get
            {
                return this.rectangularLouverTopLocation;
            }
        }


        float? IInfill.RectangularLouverHeight
        {
            get
            {
                return this.rectangularLouverHeight;
            }
        }

        /// <summary>
        /// Reports the vertical stud spacing, not fillerStudSpacing, so an IInfill reader sees the
        /// studs' on-centre value under this name.
        /// </summary>
        public float? StudSpacing
        {
            get
            {
                return this.verticalStudSpacing;
            }
        }

        /// <summary>
        /// ButtCut, LeftExtension and RightExtension publish the filler fields. The IInfill
        /// constructor reads them back into the same fields.
        /// </summary>
        public float? ButtCut
        {
            get
            {
                return this.fillerButtCut;
            }
        }

        public float? LeftExtension
        {
            get
            {
                return this.fillerLeftExtension;
            }
        }

        public float? RightExtension
        {
            get
            {
                return this.fillerRightExtension;
            }
        }

        InfillPartialGableStyle? IInfill.PartialGableStyle
        {
            get
            {
                return this.partialGableStyle;
            }
        }

        float? IInfill.LetInMemberOffset
        {
            get
            {
                return this.letInMemberOffset;
            }
        }

        bool? IInfill.DefineMemberMaterial
        {
            get
            {
                return this.defineMemberMaterial;
            }
        }


        float? IInfill.LeftStudStart
        {
            get
            {
                return this.leftStudStart;
            }
        }

        float? IInfill.RightStudStart
        {
            get
            {
                return this.rightStudStart;
            }
        }

        float? IInfill.SpecifiedStart
        {
            get
            {
                return this.specifiedStart;
            }
        }

        bool? IInfill.MeasureSpecifiedStartFromLeft
        {
            get
            {
                return this.measureSpecifiedStartFromLeft;
            }
        }

        /// <summary>
        /// Decides whether two areas hold equivalent settings. Boundary coordinates compare with
        /// the looser Tolerance.LargeDistance, other lengths with Tolerance.Distance, and enums and
        /// flags compare exactly. The stud, louver and fake outlooker group is checked only when
        /// this area uses Studs, and the filler group only when it uses Stick. InfillMethod itself
        /// is not compared, so the branch follows this area's method alone. The argument is
        /// dereferenced at once, so it must not be null.
        /// </summary>
        public bool AreSame(SturctureGableInfillArea checkInfillarea)
        {
            // Check boundary points
            if (this.Boundary.Count != checkInfillarea.Boundary.Count)
            {
                return false;
            }

            // Point matching ignores order and lets one point match several others. With equal
            // counts, every point here needs some point there within LargeDistance on both X and
            // Y. Example: {A, A, B} against {A, B, B} passes, since each of A, A and B finds a
            // partner.
            bool match = false;
            foreach (Point2D p in this.Boundary)
            {
                match = false;
                foreach (Point2D pCheck in checkInfillarea.Boundary)
                {
                    if (Tolerance.IsNearEqual(p.X, pCheck.X, Tolerance.LargeDistance)
                        && Tolerance.IsNearEqual(p.Y, pCheck.Y, Tolerance.LargeDistance))
                    {
                        match = true;
                    }
                }
                if (!match)
                {
                    return false;
                }
            }

            // check infill parameters
            if (this.InfillMethod == InfillMethod.Studs)
            {
                // This group runs only for stud infill. The argument's own method is not checked,
                // so a Studs area compared with a Stick area is still judged on these stud fields.
                if (this.IncludeStuds != checkInfillarea.IncludeStuds)
                {
                    return false;
                }
                if (this.IncludeLetInMembers != checkInfillarea.IncludeLetInMembers)
                {
                    return false;
                }
                if (this.IncludeDiagonals != checkInfillarea.IncludeDiagonals)
                {
                    return false;
                }
                if (this.DiagonalSpacing != checkInfillarea.DiagonalSpacing)
                {
                    return false;
                }
                // Compared through the property. Two stud areas with the Buttcut style therefore
                // agree here whatever their stored flags.
                if (this.MaintainWebbing != checkInfillarea.MaintainWebbing)
                {
                    return false;
                }

                // Checks that the spacing methods are equal, then compares only the start values
                // that method uses.
                if (!this.AreSpacingMethodsSame(checkInfillarea))
                {
                    return false;
                }

                if (this.HorizontalStudSpacingMethod != checkInfillarea.HorizontalStudSpacingMethod)
                {
                    return false;
                }

                if (this.StudOrientation != checkInfillarea.StudOrientation)
                {
                    return false;
                }

                if (this.RespectAtticRoom != checkInfillarea.RespectAtticRoom)
                {
                    return false;
                }

                // Tolerance.Compare returning nonzero means the two lengths differ by more than
                // Tolerance.Distance, which counts as a change.
                if (Tolerance.Compare(this.HorizontalStudStartHeight, checkInfillarea.HorizontalStudStartHeight, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.HorizontalStudEndHeight, checkInfillarea.HorizontalStudEndHeight, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (this.ContinuousDirection != checkInfillarea.ContinuousDirection)
                {
                    return false;
                }

                if (this.ContinuousKingStud != checkInfillarea.ContinuousKingStud)
                {
                    return false;
                }

                if (Tolerance.Compare(this.VerticalStudSpacing, checkInfillarea.VerticalStudSpacing, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.HorizontalStudSpacing, checkInfillarea.HorizontalStudSpacing, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (this.StructuralVerticals != checkInfillarea.StructuralVerticals)
                {
                    return false;
                }

                if (this.StructuralHorizontals != checkInfillarea.StructuralHorizontals)
                {
                    return false;
                }

                // MinimumStudLength is compared here for stud infill and again in the Stick branch
                // below, because both groups use the one field.
                if (Tolerance.Compare(this.MinimumStudLength, checkInfillarea.MinimumStudLength, Tolerance.Distance) != 0)
                {
                    return false;
                }

                // The let-in offset and material are compared only for partial gable styles other
                // than Studs.
                if (!this.ArePartialGableStyleSame(checkInfillarea))
                {
                    return false;
                }

                if (this.LouverType != checkInfillarea.LouverType)
                {
                    return false;
                }

                if (this.LouverTriangularMethod != checkInfillarea.LouverTriangularMethod)
                {
                    return false;
                }

                if (this.LouverJustification != checkInfillarea.LouverJustification)
                {
                    return false;
                }

                if (Tolerance.Compare(this.LouverHorizontalOffset, checkInfillarea.LouverHorizontalOffset, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.LouverWidth, checkInfillarea.LouverWidth, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.LouverTriangularHeight, checkInfillarea.LouverTriangularHeight, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (this.HasLouverBlocks != checkInfillarea.HasLouverBlocks)
                {
                    return false;
                }

                if (this.StudAroundLouver != checkInfillarea.StudAroundLouver)
                {
                    return false;
                }

                if (Tolerance.Compare(this.RectangularLouverTopLocation, checkInfillarea.RectangularLouverTopLocation, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.RectangularLouverHeight, checkInfillarea.RectangularLouverHeight, Tolerance.Distance) != 0)
                {
                    return false;
                }

                // The outlooker checks read FakeOutlooker on both areas, so two stud areas
                // compared here each need an outlooker. The truss constructor provides one;
                // Initialize does not.
                if (Tolerance.Compare(this.FakeOutlooker.MemberDepth, checkInfillarea.FakeOutlooker.MemberDepth, Tolerance.Distance) != 0)

                {
                    return false;
                }
                if (this.FakeOutlooker.Notch != checkInfillarea.FakeOutlooker.Notch)
                {
                    return false;
                }

                if (this.FakeOutlooker.NotchFrom != checkInfillarea.FakeOutlooker.NotchFrom)
                {
                    return false;
                }


                if (Tolerance.Compare(this.FakeOutlooker.OffsetFromLeft, checkInfillarea.FakeOutlooker.OffsetFromLeft, Tolerance.Distance) != 0)

                {
                    return false;
                }

                if (Tolerance.Compare(this.FakeOutlooker.OffsetFromRight, checkInfillarea.FakeOutlooker.OffsetFromRight, Tolerance.Distance) != 0)

                {
                    return false;
                }

                if (this.FakeOutlooker.Orientation != checkInfillarea.FakeOutlooker.Orientation)
                {
                    return false;
                }

                if (this.FakeOutlooker.OutlookerMethod != checkInfillarea.FakeOutlooker.OutlookerMethod)
                {
                    return false;
                }

                // Secondary top chord materials count as equal when
                // StructureInformation.AreMaterialsEquivalent says so, not by reference.
                if (!StructureInformation.AreMaterialsEquivalent(this.FakeOutlooker.SecondaryTopChordMaterial, checkInfillarea.FakeOutlooker.SecondaryTopChordMaterial, true))
                {
                    return false;
                }

                if (Tolerance.Compare(this.FakeOutlooker.Spacing, checkInfillarea.FakeOutlooker.Spacing, Tolerance.Distance) != 0)
                {
                    return false;
                }
            }

            // check sheathing parameters
            if (this.SheathArea != checkInfillarea.SheathArea)
            {
                return false;
            }

            // Material and ply count matter only when sheathing is on. With SheathArea None on
            // both areas, differing materials still compare equal.
            if (this.SheathArea != SheathArea.None)
            {
                // Nulls are handled before Id is touched. If either material is null, the two
                // match only when both are null; when both are present, the next block compares Id
                // and category. Each read goes through the getter and may run its lookup by ID.
                if (this.SheathingMaterial == null || checkInfillarea.SheathingMaterial == null)
                {
                    if (this.SheathingMaterial != checkInfillarea.SheathingMaterial)
                    {
                        return false;
                    }
                }
                if (this.SheathingMaterial != null && checkInfillarea.SheathingMaterial != null)
                {
                    if (this.SheathingMaterial.Id != checkInfillarea.SheathingMaterial.Id ||
                        this.SheathingMaterial.MaterialCategoriesId != checkInfillarea.SheathingMaterial.MaterialCategoriesId)
                    {
                        return false;
                    }
                }

                if (this.SheathPlys != checkInfillarea.SheathPlys)
                {
                    return false;
                }
            }

            // check filler parameters

            if (this.InfillMethod == InfillMethod.Stick)
            {
                if (Tolerance.Compare(this.FillerButtCut, checkInfillarea.FillerButtCut, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.FillerStudSpacing, checkInfillarea.FillerStudSpacing, Tolerance.Distance) != 0)
                {
                    return false;
                }

                // Stick areas compare SpacingMethod directly. The stud start values that
                // AreSpacingMethodsSame would also check are not looked at for this method.
                if (this.SpacingMethod != checkInfillarea.SpacingMethod)
                {
                    return false;
                }

                if (Tolerance.Compare(this.MinimumStudLength, checkInfillarea.MinimumStudLength, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.FillerLeftExtension, checkInfillarea.FillerLeftExtension, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.FillerRightExtension, checkInfillarea.FillerRightExtension, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (this.CreateFillerChords != checkInfillarea.CreateFillerChords)
                {
                    return false;
                }
            }


            // Cladding weight is compared with exact float inequality rather than a tolerance, and
            // the check applies to every infill method.
            if (this.CladdingWeight != checkInfillarea.CladdingWeight)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the same checks as AreSame except that it never compares the two SheathArea values,
        /// so it returns true when the areas differ only in SheathArea. Sheathing material and
        /// plies are still checked when this area's SheathArea is not None.
        /// </summary>
        public bool SheathAreaChangedOnly(SturctureGableInfillArea checkInfillarea)
        {
            // Check boundary points
            if (this.Boundary.Count != checkInfillarea.Boundary.Count)
            {
                return false;
            }

            // Uses the same order-free point matching as AreSame, with the same tolerance.
            bool match = false;
            foreach (Point2D p in this.Boundary)
            {
                match = false;
                foreach (Point2D pCheck in checkInfillarea.Boundary)
                {
                    if (Tolerance.IsNearEqual(p.X, pCheck.X, Tolerance.LargeDistance)
                        && Tolerance.IsNearEqual(p.Y, pCheck.Y, Tolerance.LargeDistance))
                    {
                        match = true;
                    }
                }
                if (!match)
                {
                    return false;
                }
            }

            // check infill parameters
            if (this.InfillMethod == InfillMethod.Studs)
            {
                // The stud group mirrors AreSame check for check, except for the secondary top
                // chord material further down.
                if (this.IncludeStuds != checkInfillarea.IncludeStuds)
                {
                    return false;
                }
                if (this.IncludeLetInMembers != checkInfillarea.IncludeLetInMembers)
                {
                    return false;
                }
                if (this.IncludeDiagonals != checkInfillarea.IncludeDiagonals)
                {
                    return false;
                }
                if (this.DiagonalSpacing != checkInfillarea.DiagonalSpacing)
                {
                    return false;
                }
                if (this.MaintainWebbing != checkInfillarea.MaintainWebbing)
                {
                    return false;
                }

                if (!this.AreSpacingMethodsSame(checkInfillarea))
                {
                    return false;
                }

                if (this.HorizontalStudSpacingMethod != checkInfillarea.HorizontalStudSpacingMethod)
                {
                    return false;
                }

                if (this.StudOrientation != checkInfillarea.StudOrientation)
                {
                    return false;
                }

                if (this.RespectAtticRoom != checkInfillarea.RespectAtticRoom)
                {
                    return false;
                }

                if (Tolerance.Compare(this.HorizontalStudStartHeight, checkInfillarea.HorizontalStudStartHeight, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.HorizontalStudEndHeight, checkInfillarea.HorizontalStudEndHeight, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (this.ContinuousDirection != checkInfillarea.ContinuousDirection)
                {
                    return false;
                }

                if (this.ContinuousKingStud != checkInfillarea.ContinuousKingStud)
                {
                    return false;
                }

                if (Tolerance.Compare(this.VerticalStudSpacing, checkInfillarea.VerticalStudSpacing, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.HorizontalStudSpacing, checkInfillarea.HorizontalStudSpacing, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (this.StructuralVerticals != checkInfillarea.StructuralVerticals)
                {
                    return false;
                }

                if (this.StructuralHorizontals != checkInfillarea.StructuralHorizontals)
                {
                    return false;
                }

                if (Tolerance.Compare(this.MinimumStudLength, checkInfillarea.MinimumStudLength, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (!this.ArePartialGableStyleSame(checkInfillarea))
                {
                    return false;
                }

                if (this.LouverType != checkInfillarea.LouverType)
                {
                    return false;
                }

                if (this.LouverTriangularMethod != checkInfillarea.LouverTriangularMethod)
                {
                    return false;
                }

                if (this.LouverJustification != checkInfillarea.LouverJustification)
                {
                    return false;
                }

                if (Tolerance.Compare(this.LouverHorizontalOffset, checkInfillarea.LouverHorizontalOffset, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.LouverWidth, checkInfillarea.LouverWidth, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.LouverTriangularHeight, checkInfillarea.LouverTriangularHeight, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (this.HasLouverBlocks != checkInfillarea.HasLouverBlocks)
                {
                    return false;
                }

                if (this.StudAroundLouver != checkInfillarea.StudAroundLouver)
                {
                    return false;
                }

                if (Tolerance.Compare(this.RectangularLouverTopLocation, checkInfillarea.RectangularLouverTopLocation, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.RectangularLouverHeight, checkInfillarea.RectangularLouverHeight, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.FakeOutlooker.MemberDepth, checkInfillarea.FakeOutlooker.MemberDepth, Tolerance.Distance) != 0)

                {
                    return false;
                }
                if (this.FakeOutlooker.Notch != checkInfillarea.FakeOutlooker.Notch)
                {
                    return false;
                }

                if (this.FakeOutlooker.NotchFrom != checkInfillarea.FakeOutlooker.NotchFrom)
                {
                    return false;
                }


                if (Tolerance.Compare(this.FakeOutlooker.OffsetFromLeft, checkInfillarea.FakeOutlooker.OffsetFromLeft, Tolerance.Distance) != 0)

                {
                    return false;
                }

                if (Tolerance.Compare(this.FakeOutlooker.OffsetFromRight, checkInfillarea.FakeOutlooker.OffsetFromRight, Tolerance.Distance) != 0)

                {
                    return false;
                }

                if (this.FakeOutlooker.Orientation != checkInfillarea.FakeOutlooker.Orientation)
                {
                    return false;
                }

                if (this.FakeOutlooker.OutlookerMethod != checkInfillarea.FakeOutlooker.OutlookerMethod)
                {
                    return false;
                }

                // Here the secondary top chord materials compare by reference, where AreSame uses
                // AreMaterialsEquivalent. Two distinct but equivalent material objects therefore
                // make this method return false.
                if (FakeOutlooker.SecondaryTopChordMaterial != checkInfillarea.FakeOutlooker.SecondaryTopChordMaterial)
                {
                    return false;
                }

                if (Tolerance.Compare(this.FakeOutlooker.Spacing, checkInfillarea.FakeOutlooker.Spacing, Tolerance.Distance) != 0)
                {
                    return false;
                }

            }

            // check sheathing parameters
            if (this.SheathArea != SheathArea.None)
            {
                // Only this area's SheathArea decides whether sheathing details are compared.
                // Example: this area is None and the other is Full, with everything else equal;
                // the method returns true without looking at either material or ply count.
                if (this.SheathingMaterial == null || checkInfillarea.SheathingMaterial == null)
                {
                    if (this.SheathingMaterial != checkInfillarea.SheathingMaterial)
                    {
                        return false;
                    }
                }
                if (this.SheathingMaterial != null && checkInfillarea.SheathingMaterial != null)
                {
                    // As in AreSame, either the ID or the category differing is enough.
                    if (this.SheathingMaterial.Id != checkInfillarea.SheathingMaterial.Id ||
                        this.SheathingMaterial.MaterialCategoriesId != checkInfillarea.SheathingMaterial.MaterialCategoriesId)
                    {
                        return false;
                    }
                }

                if (this.SheathPlys != checkInfillarea.SheathPlys)
                {
                    return false;
                }
            }

            // check filler parameters

            if (this.InfillMethod == InfillMethod.Stick)
            {
                // The filler checks match AreSame's Stick branch, including the direct
                // SpacingMethod comparison.
                if (Tolerance.Compare(this.FillerButtCut, checkInfillarea.FillerButtCut, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.FillerStudSpacing, checkInfillarea.FillerStudSpacing, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (this.SpacingMethod != checkInfillarea.SpacingMethod)
                {
                    return false;
                }

                if (Tolerance.Compare(this.MinimumStudLength, checkInfillarea.MinimumStudLength, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.FillerLeftExtension, checkInfillarea.FillerLeftExtension, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.FillerRightExtension, checkInfillarea.FillerRightExtension, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (this.CreateFillerChords != checkInfillarea.CreateFillerChords)
                {
                    return false;
                }
            }

            if (this.CladdingWeight != checkInfillarea.CladdingWeight)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires the same SpacingMethod, then compares only the start values that method reads.
        /// For VerticalAlign these are both stud starts; for SpecifiedStartLocation they are the
        /// start distance and the side it is measured from. Any other method compares nothing more,
        /// so start values unused by the current method never make two areas differ.
        /// </summary>
        private bool AreSpacingMethodsSame(SturctureGableInfillArea checkInfillarea)
        {
            if (this.SpacingMethod != checkInfillarea.SpacingMethod)
            {
                return false;
            }

            if (this.SpacingMethod == SpacingMethod.VerticalAlign)
            {
                if (Tolerance.Compare(this.LeftStudStart, checkInfillarea.LeftStudStart, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (Tolerance.Compare(this.RightStudStart, checkInfillarea.RightStudStart, Tolerance.Distance) != 0)
                {
                    return false;
                }
            }
            else if (this.SpacingMethod == SpacingMethod.SpecifiedStartLocation)
            {
                if (Tolerance.Compare(this.SpecifiedStart, checkInfillarea.SpecifiedStart, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (this.MeasureSpecifiedStartFromLeft != checkInfillarea.MeasureSpecifiedStartFromLeft)
                {
                    return false;
                }
            }

            return true;
        }

        private bool ArePartialGableStyleSame(SturctureGableInfillArea checkInfillarea)
        {
            if (this.PartialGableStyle != checkInfillarea.PartialGableStyle)
            {
                return false;
            }

            // For the Studs style the offset and material are not compared. Any other style
            // compares the offset and the define flag, and compares the material when the flag is
            // set.
            if (this.PartialGableStyle != InfillPartialGableStyle.Studs)
            {
                if (Tolerance.Compare(this.LetInMemberOffset, checkInfillarea.LetInMemberOffset, Tolerance.Distance) != 0)
                {
                    return false;
                }

                if (this.DefineMemberMaterial != checkInfillarea.DefineMemberMaterial)
                {
                    return false;
                }

                // The && stops before DefaultMaterial is read when DefineMemberMaterial is false,
                // so a null LetInMemberMaterial is not touched then. The flags already match at
                // this point, so when the flag is true both areas need a let-in material.
                if (this.DefineMemberMaterial && !StructureInformation.AreMaterialsEquivalent(this.LetInMemberMaterial.DefaultMaterial, checkInfillarea.LetInMemberMaterial.DefaultMaterial, true))
                {
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// Copies the source's settings onto this area. It returns without change for a null source
        /// or when the source is this area. The source's points are appended to this area's current
        /// boundary, so a target that already has points ends up holding both sets.
        /// </summary>
        public void Copy(SturctureGableInfillArea from)
        {
            // Sanity...
            if (from == null || this == from)
            {
                return;
            }

            // Copy...
            foreach (Point2D p in from.boundary)
            {
                this.boundary.Add(p);
            }

            this.includeStuds = from.IncludeStuds;
            this.includeLetInMembers = from.IncludeLetInMembers;
            this.includeDiagonals = from.IncludeDiagonals;
            this.diagonalSpacing = from.DiagonalSpacing;
            // Read through the property, so a source with Studs and the Buttcut style stores false
            // here whatever its own field holds.
            this.maintainWebbing = from.MaintainWebbing;
            this.spacingMethod = from.SpacingMethod;
            this.horizontalStudSpacingMethod = from.HorizontalStudSpacingMethod;
            this.studOrientation = from.StudOrientation;
            this.horizontalStudStartHeight = from.HorizontalStudStartHeight;
            this.horizontalStudEndHeight = from.HorizontalStudEndHeight;
            this.continuousDirection = from.ContinuousDirection;
            this.continuousKingStud = from.ContinuousKingStud;
            this.verticalStudSpacing = from.VerticalStudSpacing;
            this.horizontalStudSpacing = from.HorizontalStudSpacing;
            this.structuralVerticals = from.StructuralVerticals;
            this.structuralHorizontals = from.StructuralHorizontals;
            this.minimumStudLength = from.MinimumStudLength;
            this.infillMethed = from.InfillMethod;
            this.partialGableStyle = from.PartialGableStyle;
            this.letInMemberOffset = from.LetInMemberOffset;
            this.defineMemberMaterial = from.DefineMemberMaterial;
            this.letInMemberMaterial = from.LetInMemberMaterial;
            // respectAtticRoom and sheathPlys come straight from the source's private fields,
            // which C# allows between instances of the same class.
            this.respectAtticRoom = from.respectAtticRoom;
            this.leftStudStart = from.LeftStudStart;
            this.rightStudStart = from.RightStudStart;
            this.specifiedStart = from.SpecifiedStart;
            this.measureSpecifiedStartFromLeft = from.MeasureSpecifiedStartFromLeft;
            this.fakeOutlooker = from.FakeOutlooker;
            this.louverType = from.LouverType;
            this.louverTriangularMethod = from.LouverTriangularMethod;
            this.louverJustification = from.LouverJustification;
            this.louverHorizontalOffset = from.LouverHorizontalOffset;
            this.louverWidth = from.LouverWidth;
            this.louverTriangularHeight = from.LouverTriangularHeight;
            this.hasLouverBlocks = from.HasLouverBlocks;
            this.studAroundLouver = from.StudAroundLouver;
            this.rectangularLouverTopLocation = from.RectangularLouverTopLocation;
            this.rectangularLouverHeight = from.RectangularLouverHeight;
            this.sheathArea = from.SheathArea;
            // Going through the properties makes the source resolve its material and list by ID
            // when needed. The setters then store the matching IDs on this area.
            this.SheathingMaterial = from.SheathingMaterial;
            this.SheathingMaterialConsiderList = from.SheathingMaterialConsiderList;
            this.sheathPlys = from.sheathPlys;
            this.claddingWeight = from.CladdingWeight;
            this.fillerStudSpacing = from.FillerStudSpacing;
            this.fillerButtCut = from.FillerButtCut;
            this.fillerLeftExtension = from.FillerLeftExtension;
            this.fillerRightExtension = from.FillerRightExtension;
            this.bCreateFillerChords = from.CreateFillerChords;
        }

        /// <summary>
        /// Reconstitutes a Structure Infill Area from the XmlDossier
        /// </summary>
        /// <param name="info">The SerializationInfo</param>
        /// <param name="context">The StreamingContext</param>
        public SturctureGableInfillArea(SerializationInfo info, StreamingContext context)
        {
            // This is used for xml deserialization.
            boundary = new Polygon2D();
            // These starting values are set before SetFields, so any field the stream does not
            // supply keeps them.
            includeStuds = true;
            sheathingMaterialID = Guid.Empty;
            sheathingMaterialConsiderListID = Guid.Empty;
            DEFAULT_DIAGONAL_SPACING = 4;

            // Fills the fields from the stream. The checks that follow must come after it, because
            // they test InfillMethod, which reflects the stored value only once SetFields has run.
            SerializationHelper.SetFields(this, info, context);

            // first add for filler spacing.  Minimum stud length
            if (SerializationHelper.ContainsName(info, "fillerMinimumStudLength") && (this.InfillMethod == InfillMethod.Stick))
            {
                // For Stick areas, a stream entry named fillerMinimumStudLength overrides
                // MinimumStudLength, and the next check does the same with fillerSpacingMethod for
                // SpacingMethod. Filler values stored under those names therefore win over the
                // shared fields; stud areas ignore both names.
                this.MinimumStudLength = info.GetSingle("fillerMinimumStudLength");
            }

            if (SerializationHelper.ContainsName(info, "fillerSpacingMethod") && (this.InfillMethod == InfillMethod.Stick))
            {
                // The stored entry is read as a byte and cast to the SpacingMethod enum.
                this.SpacingMethod = (SpacingMethod)info.GetByte("fillerSpacingMethod");
            }

            if (!SerializationHelper.ContainsName(info, "diagonalSpacing"))
            {
                // A stream without a diagonalSpacing entry gets the default spacing rather than
                // the field's initial 0.
                diagonalSpacing = DEFAULT_DIAGONAL_SPACING;
            }
        }

        /// <summary>
        /// Interface implementation to allow Xml DossierAPI to serialize our data
        /// </summary>
        /// <param name="info">The SerializationInfo</param>
        /// <param name="context">The StreamingContext</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writing is left entirely to SerializationHelper.GetFieldData, the counterpart of
            // SetFields in the stream constructor.
            SerializationHelper.GetFieldData(this, info, context);
        }

        /// <summary>
        /// Default diagonal spacing
        /// </summary>
        int DEFAULT_DIAGONAL_SPACING = 4;

        /// <summary>
        /// Fields
        /// </summary>
        private Polygon2D boundary = new Polygon2D();
        private bool includeStuds = true;
        private bool includeLetInMembers = false;
        private bool includeDiagonals = false;
        /// <summary>
        /// Stays 0 only for areas from the parameterless constructor; the other constructors start
        /// it at DEFAULT_DIAGONAL_SPACING.
        /// </summary>
        private int diagonalSpacing = 0;
        private bool maintainWebbing = false;
        private SpacingMethod spacingMethod;
        private HorizontalStudSpacingMethod horizontalStudSpacingMethod;
        private InfillStudOrientation studOrientation = InfillStudOrientation.Vertical;
        private float horizontalStudStartHeight;
        private float horizontalStudEndHeight = 0;
        private float leftStudStart = 0;
        private float rightStudStart = 0;
        private float specifiedStart = 0;
        private bool measureSpecifiedStartFromLeft;
        [NonSerialized]
        private InfillContinuousStudDirection continuousDirection;
        private bool continuousKingStud = false;
        private float verticalStudSpacing = 0;
        private float horizontalStudSpacing = 0;
        private bool structuralVerticals = false;
        private bool structuralHorizontals = false;
        private float minimumStudLength = 0;
        private InfillMethod infillMethed = InfillMethod.Studs;
        private InfillPartialGableStyle partialGableStyle = InfillPartialGableStyle.Studs;
        private float letInMemberOffset = 0;
        private bool defineMemberMaterial = false;
        private ITrussMemberMaterial letInMemberMaterial = null;
        private bool respectAtticRoom = false;
        private float claddingWeight = 0;  // for load duration calc

        // Fake outlooker
        private IFakeOutlooker fakeOutlooker = null;

        // Louver properties
        private LouverType louverType = LouverType.None;
        private LouverTriangularDefinition louverTriangularMethod;
        private LouverJustification louverJustification;
        private float louverHorizontalOffset = 0;
        private float louverWidth;
        private float louverTriangularHeight;
        private bool hasLouverBlocks = false;
        private bool studAroundLouver = false;
        private float rectangularLouverTopLocation;
        private float rectangularLouverHeight;

        //---
        // Sheathing        
        private SheathArea sheathArea = SheathArea.None;
        /// <summary>
        /// The material and consider list objects are NonSerialized, while the Guid IDs below are
        /// ordinary fields. The getters rebuild a null object from its ID.
        /// </summary>
        [NonSerialized]
        private ISheet sheathingMaterial = null;
        [NonSerialized]
        private IConsiderList sheathingMaterialConsiderList = null;
        private int sheathPlys = 0;
        private Guid sheathingMaterialID = Guid.Empty;
        private Guid sheathingMaterialConsiderListID = Guid.Empty;

        //---
        // Filler
        private float fillerStudSpacing;
        private float fillerButtCut;
        private float fillerLeftExtension = 0;
        private float fillerRightExtension = 0;
        private bool bCreateFillerChords = false;
    }
}
