/*
 * Models a gusset piece: its outline polygon, sheathing material, size, grain settings, placement,
 * and the joint and members it fastens. Sheathing and fasteners are held as object references plus
 * saved IDs. The sheathing field is not serialized, and the Sheathing, Material and MemberArray
 * getters reload missing objects from their IDs through MaterialDeserializeUtils when read.
 * Serialization goes through SerializationHelper in both directions, and the reading constructor
 * runs Initialize first. The pitch-break and bottom-chord checks walk the fastened members by
 * chord type, while Clone and Copy give the new gusset a separate member list and polygon array.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

using LormeNix.Foundation;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;
using LormeNix.Defaults;
using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.Pieces;
using LormeNix.FabricatedItems.Interfaces;

namespace LormeNix.Parts
{
    #region Class GussetPart
    [Serializable]
    public class GussetPart : Piece, ICloneable, IGusset, ISerializable
    {
        #region Field Declarations
        Point2D[] polygon;
        float grainAngle;
        [NonSerialized]
        ISheet sheathing;
        /// <summary>
        /// Kept in step with sheathing by the Sheathing setter; Guid.Empty means no sheathing.
        /// </summary>
        Guid sheathingID;
        bool doubleLayer;
        bool grain;
        float width;
        float depth;
        //we now save this so we always know aml we'll need
        int analogJointID;
        Point2D jointCenter;
        //these are MemberFastenings so we know what to draw.
        ExtendedList<MemberFastening> memberArray;
        GussetPlacementEnum placement;
        
        #endregion

        #region Constructors
        public GussetPart()
        { }

        /// <summary>
        /// Puts every field at its empty value, with GrainAngle and AnalogJointID at -1.
        /// MemberArray gets a new empty list, which its getter needs because it enumerates the list
        /// on every read.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.Polygon = null;
            this.GrainAngle = -1.0f;
            this.Sheathing = null;
            this.DoubleLayer = false;
            this.Grain = false;
            this.Width = 0.0f;
            this.Depth = 0.0f;
            this.AnalogJointID = -1;
            this.JointCenter = new Point2D();
            this.MemberArray = new ExtendedList<MemberFastening>();
            this.Placement = GussetPlacementEnum.INTERIOR_TRUSS_FACE;
        }


        /// <summary>
        /// Initialize runs first so every field holds its default before SetFields applies the
        /// stored values; this pairs with GetObjectData below.
        /// </summary>
        public GussetPart( SerializationInfo info, StreamingContext context )
        {
            this.Initialize();
            SerializationHelper.SetFields( this, info, context );
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reads the name through Sheathing, so it needs a sheathing that is either set or
        /// reloadable from its ID; with neither, Sheathing is null and this line throws.
        /// </summary>
        public override string Label
        {
            get { return Sheathing.Name; }
        }        

        /// <summary>
        /// Uses the same lazy reload as Sheathing. The setter ignores its value; change the
        /// material through Sheathing so that the ID follows.
        /// </summary>
        public override IMaterial Material
        {
            get
            {
                if( sheathing == null && ( sheathingID != Guid.Empty ) )
                {
                    sheathing = MaterialDeserializeUtils.GetSerializedMaterial( sheathing, sheathingID, null ) as ISheet;
                }
                return sheathing;
            }
            set
            {
            }
        }
        #endregion

        #region IGusset Interface Implementation
        public Point2D[] Polygon
        {
            get { return polygon; }
            set { polygon = value; }
        }

        /// <summary>
        /// When the outline has more than four points, the last four are left out; for example, 9
        /// points give the first 5. With four or fewer points, or null, the stored array itself is
        /// returned, not a copy.
        /// </summary>
        Point2D[] IGusset.CutPolygon
        {
            get
            {
                if( this.polygon != null && this.polygon.Length > 4 )
                {
                    int length = this.polygon.Length - 4;
                    Point2D[] ret = new Point2D[ length ];
                    Array.Copy( this.polygon, ret, length );
                    return ret;
                }
                else
                {
                    return this.polygon;
                }
            }
        }
        #endregion

        public float GrainAngle
        {
            get { return grainAngle; }
            set { grainAngle = value; }
        }

        /// <summary>
        /// Loads the sheathing once: after a successful reload the field is non-null and later
        /// reads return it directly. If the lookup yields no ISheet, the field stays null and every
        /// read tries again.
        /// </summary>
        public LormeNix.MaterialManagement.BusinessInterfaces.ISheet Sheathing
        {
            get
            {
                if( sheathing == null && ( sheathingID != Guid.Empty ) )
                {
                    sheathing = MaterialDeserializeUtils.GetSerializedMaterial( sheathing, sheathingID, null ) as ISheet;
                }
                return sheathing;
            }
            set
            {
                this.sheathing = value;
                if( this.sheathing != null )
                    sheathingID = sheathing.Id;
                else
                    sheathingID = Guid.Empty;
            }
        }

        public Guid SheathingID
        {
            get { return sheathingID; }
        }

        public bool DoubleLayer
        {
            get { return doubleLayer; }
            set { doubleLayer = value; }
        }

        public bool Grain
        {
            get { return grain; }
            set { grain = value; }
        }

        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public int AnalogJointID
        {
            get { return analogJointID; }
            set { analogJointID = value; }
        }

        public Point2D JointCenter
        {
            get { return this.jointCenter; }
            set { this.jointCenter = value; }
        }

        #region IGusset Interface Implementation
        /// <summary>
        /// Every read walks the whole list, so loops that index MemberArray repeatedly, as the
        /// checks below do, repeat this pass; each pass loads only entries still missing a
        /// fastener.
        /// </summary>
        public ExtendedList<MemberFastening> MemberArray
        {
            get
            {
                // Entries whose fastener is already set or has no ID are skipped; the rest are
                // loaded here.
                foreach( MemberFastening mf in this.memberArray )
                {
                    if( mf.Fastener != null || mf.FastenerID == Guid.Empty )
                        continue;
                    mf.Fastener = MaterialDeserializeUtils.GetSerializedMaterial( mf.Fastener, mf.FastenerID, null ) as IFastener;
                }
                return memberArray;
            }
            set { memberArray = value; }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public IList GetMemberArray()
        {
            return this.MemberArray;
        }

        // The members the gusset fastens, as the North American truss helper (part 189) reads them.
        System.Collections.Generic.IList<IMemberFastening> IGusset.GetMemberArray()
        {
            // Builds a new list of the same entries cast to IMemberFastening, so adding or
            // removing items in it leaves the gusset's own list unchanged.
            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<IMemberFastening>(this.MemberArray));
        }

        public GussetPlacementEnum Placement
        {
            get { return placement; }
            set { placement = value; }
        }
        #endregion

        #region Node element messaging(Pitch Break Gusset and not on bottom chord)
        /// <summary>
        /// Check the gusset is on two chords with different pitch.
        /// </summary>
        public bool IsGussetAtPitchBreak()
        {
            // Each top chord is compared only with the last top chord seen, and each bottom chord
            // with the last bottom chord, using the ln of each member's first MLine entry and a
            // 0.01 tolerance. For example, TC, BC, TC where the two top chords are not parallel
            // returns true. Members of other types are skipped.
            Member preTopMember = null;
            Member preBottomMember = null;
            for( int j = 0 ; j < this.MemberArray.Count ; j++ )
            {
                Member curMember = MemberArray[ j ].Member;

                if( curMember.MemberType == MemberType.TC )
                {
                    if( preTopMember != null)
                    {
                        if( !Geometry.Utilities.Lines.AreLinesParallel( preTopMember.MLine[ 0 ].ln, curMember.MLine[ 0 ].ln, 0.01f ) )
                            return true;
                    }
                    preTopMember = curMember;
                }
                else if( curMember.MemberType == MemberType.BC )
                {
                    if( preBottomMember != null )
                    {
                        if( !Geometry.Utilities.Lines.AreLinesParallel( preBottomMember.MLine[ 0 ].ln, curMember.MLine[ 0 ].ln, 0.01f ) )
                            return true;
                    }
                    preBottomMember = curMember;
                }
            }
            return false;
        }
        /// <summary>
        /// Check the gusset has no members on bottom chord.
        /// </summary>
        public bool IsGussetNotOnBottomChord()
        {
            // An empty list returns true; the first bottom-chord member found returns false.
            for( int i = 0 ; i < this.memberArray.Count ; i++ )
            {
                if( MemberArray[ i ].Member.MemberType == MemberType.BC )
                    return false;
            }
            return true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// MemberwiseClone shares every field, so the member list is replaced with its clone and
        /// the polygon with a new array holding the same elements; the sheathing reference stays
        /// shared.
        /// </summary>
        public virtual object Clone()
        {
            GussetPart gp = (GussetPart)MemberwiseClone();
            gp.memberArray = (ExtendedList<MemberFastening>)this.memberArray.Clone();
            gp.Polygon = ( Polygon == null ) ? null : ( Point2D[] )this.Polygon.Clone();
            return gp;
        }


        /// <summary>
        /// Assigns through the properties, so setting Sheathing also updates sheathingID. The
        /// member list is handed to the Copy of this gusset's existing list, which must already
        /// exist. The polygon goes into a new array of the same length.
        /// </summary>
        public virtual void Copy( GussetPart from )
        {
            if( ( from == null ) || ( this == from ) )
                return;

            this.GrainAngle = from.GrainAngle;
            this.DoubleLayer = from.DoubleLayer;
            this.Grain = from.Grain;
            this.Width = from.Width;
            this.Depth = from.Depth;
            this.AnalogJointID = from.AnalogJointID;
            this.JointCenter = from.JointCenter;
            this.Placement = from.Placement;
            this.Sheathing = from.Sheathing;
            this.MemberArray.Copy( from.MemberArray );
            this.Polygon = ( from.Polygon == null ) ? null : new Point2D[ from.Polygon.Length ];
            if( this.Polygon != null )
            {
                for( int i = 0 ; i < this.Polygon.Length ; i++ )
                    this.Polygon[ i ] = from.Polygon[ i ];
            }
        }
        #endregion

        #region Serialization Code
        /// <summary>
        /// Writes the fields through SerializationHelper; the info/context constructor reads them
        /// back.
        /// </summary>
        void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
        {
            SerializationHelper.GetFieldData( this, info, context );
        }

        #endregion
    }
    #endregion
}
