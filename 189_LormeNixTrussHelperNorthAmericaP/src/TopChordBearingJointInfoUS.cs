namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
using System;

  using LormeNix.Analogs.Analysis;
  using LormeNix.BuildingCode.NorthAmerica;
  using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;

  using LormeNix.Foundation.Utilities.Serialization;

  using LormeNix.Bearings;

  using LormeNix.Pieces;
  using LormeNix.Parts;

  using LormeNix.Geometry;
  using LormeNix.Geometry.Utilities;

  using LormeNix.Common;

  using System.Collections.Generic;

  using System.Linq;

  /// <summary>
  /// TopChordBearingJointInfoUS
  /// </summary>
  [Serializable]
  public class TopChordBearingJointInfoUS : TopChordBearingJointInfo, System.Runtime.Serialization.ISerializable
  {
    #region Properties

    /// <summary>
    ///  boolean implementation
    /// </summary>
    public override bool IsLumberOnFlat
    {
      // Lumber on flat is derived from the detail type each time it is read, and
      // every lumber-on-flat detail type is included.
      get
      {
        switch (JointDetailType)
        {
          case TC_BEARING_DUP.TC_LUMBER_ON_FLAT_1_VERT_2_MBR:
          case TC_BEARING_DUP.TC_LUMBER_ON_FLAT_2_VERTS:
          case TC_BEARING_DUP.TC_LUMBER_ON_FLAT_2_VERTS_MBR:
          case TC_BEARING_DUP.TC_LUMBER_ON_FLAT_2_VERTS_1_MBR:
          case TC_BEARING_DUP.TC_LUMBER_ON_FLAT_1_MBR_1_VERT:
          case TC_BEARING_DUP.TC_LUMBER_ON_FLAT_1_MBR:
          case TC_BEARING_DUP.TC_LUMBER_ON_FLAT_1_MBR_BOTTOM:
            return true;
          default:
            return false;
        }
      }
    }
    #endregion Properties

    #region Constructor and Destructor
    /// <summary>
    ///  constructor
    /// </summary>
    /// <param name="pJoint"></param>
    /// <param name="bearing"></param>
    /// <param name="trussHeight"></param>
    private TopChordBearingJointInfoUS(EngrJoint pJoint, Bearing bearing, float trussHeight)
      : base(pJoint, bearing, trussHeight)
    {
    }
    #endregion Constructor and Destructor

    #region ISerializable
    /// <summary>
    /// Deserialize the object and initializes it member variables.
    /// </summary>
    protected TopChordBearingJointInfoUS(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      // The fields are filled by reflection, so the base constructor is not run on this path.
      SerializationHelper.SetFields(this, info, context);
    }
    #endregion ISerializable

    #region Methods
    /// <summary>
    /// create top chord bearing joint into
    /// </summary>
    /// <param name="pJoint"></param>
    /// <param name="bearing"></param>
    /// <param name="trussHeight"></param>
    /// <returns></returns>
    public static TopChordBearingJointInfoUS CreateTopChordBearingJointInfoUS(EngrJoint pJoint, Bearing bearing, float trussHeight)
    {
      return new TopChordBearingJointInfoUS(pJoint, bearing, trussHeight);
    }
    /// <summary>
    /// The clone operation.
    /// </summary>
        public override System.Object Clone()
    {
      // The constructor sets the joint, bearing and height, and Copy then brings over the rest of
      // the state.
      TopChordBearingJointInfoUS topChordBearingJointInfoUS = new TopChordBearingJointInfoUS(_platedJoint, _bearing, TrussHeight);

      topChordBearingJointInfoUS.Copy( this );

      return (topChordBearingJointInfoUS);
    }
    /// <summary>
    /// IsTopChordBearingJoint implementation
    /// </summary>
    public override bool IsTopChordBearingJoint()
    {
      // Every detail type except interior and none counts as a top-chord bearing joint.
      return ((JointDetailType != TC_BEARING_DUP.TC_JOINT_AT_INTERIOR)
        && (JointDetailType != TC_BEARING_DUP.TC_JOINT_NONE));
    }
    /// <summary>
    /// IsTiePlateRequired
    /// </summary>
    /// <returns></returns>
    public override bool IsTiePlateRequired()
    {
      // This type never asks for a tie plate, and its minimum plate sizes below are both zero.
      return (false);
    }
    /// <summary>
    /// JointDetailType
    /// </summary>
    public override TC_BEARING_DUP JointDetailType
    {
      get
      {
                // the following is all "upside-down" clausery, for which I apologize, it should be fixed with a refactoring sometime.
                // it works properly however, it took a long time to debug to make it work right.

                // draw a picture to see 5 distinguishable cases elsewhere in large scale TC Bearing drawing sessions,
                // after base plate, 3 rows of holes, worry about right half of cases,
                // see where verts come past the center, past SoL to the left, or right of center.

                // draw separately see where end verticals are, where L/F are, block mbrs T/F, friction blocks.T/F.
                // then combine all pictures, you'll see we handle all cases, all on one side of bearing ctrline.

                // then worry about verts that are too close to replicate the subset shown in the U007 TC bearing detail.
                // worry about attaching single ptl piece to L/F in line with friction blocks, extended down.



                // ignore TC_JOINT_AT_INTERIOR, not likely to happen, plus we might have TC_JOINT_NONE we might want to extend all the way back to the joint.
                // that leaves just 3 cases: bearings, blocks, or lumber on flat.

                if (_bearing == null)
        {
          // A joint with no bearing is reported as interior, which makes IsTopChordBearingJoint
          // false.
          return (TC_BEARING_DUP.TC_JOINT_AT_INTERIOR);
        }
                // this is impossible, one line members ?
                if( ( horzTopChordThruJt.Count == 0 )
                    & (nonHorzTopChrdThruJt.Count == 0 ) )
                        {
            return (TC_BEARING_DUP.TC_JOINT_NONE);
                }
                // in some types of jobs, the jt bearing mbr is a horizontal TC, whereas in others, we have multiple TC mbrs at the joint.
                // at any rate, a bearing at a jt without a TC thru it does not exist,
                // but notice we also are not making the condition match all the bearing members
                // (because the struct TC mbr has various trim lengths, or, even an end vert or two can(?) jut into it,
                // we just match 1 bearing member and assume the rest too, which should be ok)
                if (trimEndMembers.Count > 0)
                {
                    return (TC_BEARING_DUP.TC_BLOCK);
                }
                // There might (or might not) be a block member, in either case, we need to make sure the bearing member is right that goes between the joint and the bearing.
                if (blockMemberThruJt.Count > 0)
                {
                    Member mSnapEdgeMbrAsMember = _bearing.SnapEdgeMbr as Member;

                    if (mSnapEdgeMbrAsMember != null)
                    {
                        // The bearing's snap member must be one of the block members. If the snap
                        // member is not a Member, the check is skipped.
                        if (blockMemberThruJt.Contains(mSnapEdgeMbrAsMember) == false)
                        {
              return (TC_BEARING_DUP.TC_JOINT_NONE);
                        }
                    }
                }
                else
                {
                    Member mSnapEdgeMbrAsMember = _bearing.SnapEdgeMbr as Member;

                    if (mSnapEdgeMbrAsMember != null)
                    {
                        if (topChordJointsThruBearing.Contains(mSnapEdgeMbrAsMember) == false)
                        {
              return (TC_BEARING_DUP.TC_JOINT_NONE);
                        }
                    }
                }
                //see if we're lumber on flat (22) cases or a friction block case (7) or a bearing (24) case, at this point.

                // first, consider the cases where we know (unless something warrants bearing overrule) that we are lumber on the flat
        if ( ChordMember.IsOnFlat == true)
                {
                    if( nonEndVertWebsThruJt.Count > 0 )
                    {
                        if ((endVertWebsThruJt.Count > 0)
                            && (blockMemberThruJt.Count > 0))	{
              return (TC_BEARING_DUP.TC_LUMBER_ON_FLAT_2_VERTS_1_MBR);
                        }
                        else if (endVertWebsThruJt.Count > 0)
                        {
              return (TC_BEARING_DUP.TC_LUMBER_ON_FLAT_1_MBR_1_VERT);
                        }else if( blockMemberThruJt.Count > 0 )
                        {
              return (TC_BEARING_DUP.TC_LUMBER_ON_FLAT_1_VERT_2_MBR);
                        }
            // Reached only when there is neither an end vertical nor a block member.
            if (PosiDiagonalWebOnly() == true)
            {
              return (TC_BEARING_DUP.TC_LUMBER_ON_FLAT_1_MBR_BOTTOM);
                        }
                        else /* no bottom present */	{
              return (TC_BEARING_DUP.TC_LUMBER_ON_FLAT_1_MBR);
                        }
                    }
                    else // nonEndVertWebsThruJt._Count == 0
                    {
            if ((endVertWebsThruJt.Count > 0)
                && (blockMemberThruJt.Count > 0))
            {
              return (TC_BEARING_DUP.TC_LUMBER_ON_FLAT_2_VERTS_MBR);
                        }
                        else if (endVertWebsThruJt.Count > 0)
                        {
              return (TC_BEARING_DUP.TC_LUMBER_ON_FLAT_2_VERTS);
                        }
                        else //This is the case when there is no TEV but webs intersect at joint
                {
              return (TC_BEARING_DUP.TC_LUMBER_ON_FLAT_1_MBR);
                        }
                    }
                }
                // the following two additions gather the condition whether we should convert
                // this member reaction from TC bearing to TC block for an embedded beam within the truss cap.
                bool bEmbraceBeatle = false;
                // A gap over 0.5 lets embraced-block types replace the plain plated ones. The
                // _bearing null test always passes here because null returned earlier.
                if( _bearing != null && TopChordBearingGap > 0.5f )
                {
                    //In this case bearing gap must be > 0
                    bEmbraceBeatle = true;
                }
                // second, consider the cases where we know (unless something warrants bearing overrule) that we are a block

                if( nonEndVertWebsThruJt.Count > 0 )
                {
                    // Order matters: a block member together with an end vertical wins over the
                    // embraced-block types.
                    if ((endVertWebsThruJt.Count > 0)
                        && (blockMemberThruJt.Count > 0))
                    {
              return (TC_BEARING_DUP.TC_PLATED_BLOCK_1_MBR_2_VERTS);
                    }
                    else if ((endVertWebsThruJt.Count > 0) && (bEmbraceBeatle == true))
                    {
            return (TC_BEARING_DUP.TC_EMBRACED_BLOCK_END_VERT);
                    }
                    else if (blockMemberThruJt.Count > 0)
                    {
              return (TC_BEARING_DUP.TC_PLATED_BLOCK_1_MBR_1_VERT);
                    }
                    else if (bEmbraceBeatle == true)
                    {
            return (TC_BEARING_DUP.TC_EMBRACED_BLOCK);
                    }
                    else
                    {
            return (TC_BEARING_DUP.TC_PLATED_BLOCK_1_MBR);
                    }
                }
                else
                {
                    if ((endVertWebsThruJt.Count > 0)
                        && (blockMemberThruJt.Count > 0))
                    {
              return (TC_BEARING_DUP.TC_PLATED_BLOCK_2_MBR);
                    }
                    else if (endVertWebsThruJt.Count > 0)
                    {
            return (TC_BEARING_DUP.TC_PLATED_BLOCK_2_VERTS);
                    }
                    else
                    {
            // With no webs, no end verticals and no block members, no detail applies.
            return (TC_BEARING_DUP.TC_JOINT_NONE);
                    }
                }
      }
    }
    /// <summary>
    /// GetMinimumPlateSize
    /// </summary>
    /// <returns></returns>
    public override float[] GetMinimumPlateSize()
    {
      // The array is [0] and [1], both zero, so this type sets no minimum.
      float[] plateSize = new float[ 2 ];
      plateSize[ 0 ] = 0.0f;
      plateSize[ 1 ] = 0.0f;
      return (plateSize);
    }
    /// <summary>
    ///  returns minimum tile plate size
    /// </summary>
    /// <returns></returns>
    public override float[] GetMinimumTiePlateSize()
    {
      float[] tiePlateSize = new float[2];
      tiePlateSize[0] = 0.0f;
      tiePlateSize[1] = 0.0f;
      return (tiePlateSize);
    }

        /// <summary>
        /// "Return a list of all errors with this joint that match ITopChordBearingJointError. If there are no errors, return an empty list."
        /// </summary>
        public override List<ITopChordBearingJointError> GetJointErrors(float actualReaction)
        {
            // A new empty list is returned each time, never null, so callers can add to it.
            List<ITopChordBearingJointError> errors = new List<ITopChordBearingJointError>();
            return errors;
        }
        #endregion Methods
    }
}
