using System;
using System.Collections.Generic;

using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Pieces;

namespace LormeNix.Parts
{
  //
  // 1) The Member class in Pieces provides all the required information for most members.
  //
  // 2) LineMembers provide:
  //    - all 3 lines for joist, jack or gable overhang studs,
  //    - ability to provide offsets for itself.
  //
  // 3) SolidMembers are LineMembers which:
  //    - This class is abstract, and it's subclasses are fully defined Members which have full lines.
  //
  [Serializable]
  public abstract class LineMember : Member
  {
    /// <summary>
    /// Base for members described by three lines (top, center, bottom). Many Member overrides below
    /// are stubs: their setters ignore the value and their getters return a fixed value or a new
    /// empty object.
    /// </summary>
    bool linesSolved;
    LineLocn controllingLineLocation;
    bool versaModified;
    LineParameter lineParameter;
    Member child;
    bool showStatus;
    bool _createdForRoofSQCut;
    int infillAreaZone;

    public override int Points
    {
      get
      {
        return 0;
      }
    }

    public override bool AreLinesSolved
    {
      get
      {
        return linesSolved;
      }

      set
      {
        linesSolved = value;
      }
    }

    public override LineType LineType
    {
      get
      {
        // With no line parameters there is no line type yet, so the initial marker type is
        // reported.
        if (lineParameter != null) {
          return lineParameter.type;
        }
        return LineType.LINE_UNDEFINED;
      }
    }

    public Member Child
    {
      get { return child; }

      set { child = value; }
    }

    public override LineLocn LineLocation
    {
      get
      {
        return controllingLineLocation;
      }

      set
      {
        controllingLineLocation = value;
      }
    }

    public bool VersaModified
    {
      get
      {
        return versaModified;
      }

      set
      {
        versaModified = value;
      }
    }

    public override bool ShowStatus
    {
      get
      {
        return showStatus;
      }

      set
      {
        showStatus = value;
      }
    }
    public bool bCreatedForRoofSQCut
    {
      get
      {
        return _createdForRoofSQCut;
      }

      set
      {
        _createdForRoofSQCut = value;
      }
    }

    public override MemberEnds InfiniteEnd
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        // A LineMember never reports an infinite end, and assignments to this property are
        // ignored.
        return MemberEnds.None; // LineMembers are finite to begin with.
      }
    }

    public virtual Line LowerLine
    {
      get
      {
        // The line and MLine accessors index the three-slot collections by LineLocn, so those
        // collections must hold an entry for each of Top, Center and Bottom.
        return Line[LineLocn.Bottom];
      }
    }

    public virtual MLine LowerMLine
    {
      get
      {
        return MLine[LineLocn.Bottom];
      }
    }

    public virtual Line CenterLine
    {
      get
      {
        return Line[LineLocn.Center];
      }
    }

    public virtual MLine CenterMLine
    {
      get
      {
        return MLine[LineLocn.Center];
      }
    }

    public virtual Line UpperLine
    {
      get
      {
        return Line[LineLocn.Top];
      }
    }

    public virtual MLine UpperMLine
    {
      get
      {
        return MLine[LineLocn.Top];
      }
    }

    public override bool IsLineMember
    {
      get
      {
        return true;
      }
    }
    public override IEndCutCollection EndCuts
    {
      get
      {
        // A new collection is built on every call, so edits made through the returned object are
        // not kept on this member.
        EndCutCollection endCuts = new EndCutCollection();
        for (int i = 0; i < endCuts.Count; i++) {
          endCuts[i] = null;
        }
        return endCuts;
      }
    }

    public override LineParameter LineParams
    {
      get
      {
        return lineParameter;
      }

      set
      {
        lineParameter = value;
      }
    }

    public override int Layer
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return 0; // Layer should be done through Piece, but I'm just making it virutal here so that it won't
        // break anything for now.
      }
    }

    public override int PointsOnEnd0
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return 0; // PointsOnEnd0 should be done through Piece, but I'm just making it virutal here so that it won't
        // break anything for now.
      }
    }
    
    /// <summary>
    /// Geometry stubs return a new empty object on each read and drop writes, so callers cannot
    /// store a polygon, polygon lines, bevels or notches here.
    /// </summary>
    public override Polygon2D Polygon
    {
      set
      {
      }

      get
      {
        return new Polygon2D();
      }
    }

    public override List<MLinePoint> PolygonLines
    {
      set
      {
      }

      get
      {
        return new List<MLinePoint>();
      }
    }


    public override bool IsStructural
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return false; // IsStructural should be done through Piece, but I'm just making it virutal here so that it won't
        // break anything for now.
      }
    }

    public override IEnumerable<IBevel> Bevels
    {
      get
      {
        // Two-slot bevel collection, built new on every read.
        return new BevelCollection(2);
      }
    }

    public override NotchCollection Notches
    {
      set
      {
      }

      get
      {
        return new NotchCollection();
      }
    }

    public override bool HasLongEdgeBevel
    {
      get
      {
        return false;
      }
    }

    #region ILinePiece Members

    public override Polygon2D ModifiedPolygon
    {
      set
      {
      }

      get
      {
        return new Polygon2D();
      }
    }

    #endregion

    #region IEntityType Members

    public override EntityTypeMember DefaultEntityTypeMember
    {
      set
      {
      }

      get
      {
        return EntityTypeMember.Member;
      }
    }

    #endregion

    #region IPieceMaterial Members

    public override LormeNix.MaterialManagement.BusinessInterfaces.IMaterial OriginalMaterial
    {
      set
      {
      }

      get
      {
        return null;
      }
    }
    public override LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Material
    {
      set
      {
      }

      get
      {
        return null;
      }
    }

    public override LormeNix.MaterialManagement.BusinessInterfaces.IMaterial OldMaterial
    {
      set
      {
      }

      get
      {
        return null;
      }
    }
    public override LormeNix.MaterialManagement.BusinessInterfaces.IMaterial TempMaterial
    {
      set
      {
      }

      get
      {
        return null;
      }
    }

    public override LormeNix.MaterialManagement.BusinessEntities.Fixity MaterialFixity
    {
      set
      {
      }

      get
      {
        return LormeNix.MaterialManagement.BusinessEntities.Fixity.Empty;
      }
    }

    public override LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList
    {
      set
      {
      }

      get
      {
        return null;
      }
    }

    #endregion

    #region ILineMember Members

    public override int Continuity
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return 0; // Return None.
      }
    }

    public override PosiStyle PosiStyle
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return PosiStyle.NO_POSI;
      }
    }

    public override ITurboWeb[] TurboWeb
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        // Two-slot array whose entries are null; a new array is returned on each read.
        return new ITurboWeb[2];
      }
    }

    public override bool IsVerticalCuttingCorrectedForTurboWeb
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return false;
      }
    }

    public override bool IsTurboWebApexVertical
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return false;
      }
    }

    public override InputGroupType InputGroup
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return InputGroupType.NormalInput;
      }
    }

    public override SquareCut SqCutStatus
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return SquareCut.Unknown;
      }
    }

    public override bool IsSquareCutMember
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return false;
      }
    }

    public override bool IsHeelMbr
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return false;
      }
    }

    public override bool IsOriginalSpliceMember
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return false;
      }
    }

    public override Member Parent
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return null;
      }
    }

    public override bool IsStackMember
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return false;
      }
    }

    public override bool IsApplyOffsetTimesSize
    {
      get
      {
        int size = 0;
        MLine[] mline = new MLine[4];
        Parameter[] parameter = new Parameter[2];
        // The arrays must hold four MLines and two Parameters, because GetLineParamsInfo clears
        // every slot before filling them.
        GetLineParamsInfo(out size, ref mline, ref parameter);

        // Parameter slot 0 stays null when there are no line parameters, for SEGMENTED_PARALLEL
        // and PLUMB_CUT, and for any type the switch does not list. In those cases this reports
        // false.
        return parameter[0] == null ? false : parameter[0].isMemberDepthRatio;
      }
    }

    public override bool IsSlopeStoredAsRatio
    {
      get
      {
        int size = 0;
        MLine[] mline = new MLine[4];
        Parameter[] parameter = new Parameter[2];
        GetLineParamsInfo(out size, ref mline, ref parameter);

        // Only PLUMB_SLANT fills parameter slot 1 (its slope), so this is false for every other
        // line type.
        return parameter[1] == null ? false : parameter[1].isMemberDepthRatio;
      }
    }

    public override bool IsTurbowebCut
    {
      get
      {
        return false;
      }
    }

    public override bool IsMaterialUpdated
    {
      set
      {
        // Do not need to do anything here.
      }

      get
      {
        return false;
      }
    }

    public override bool IsPosiMember
    {
      get { return false; }
    }

    public override bool IsSolidMember
    {
      get { return false; }
    }

    public override bool IsWoodMember
    {
      get { return false; }
    }

    public override float MemberDepth
    {
      get
      {
        return 0.0f;
      }
    }

    public override float MemberThickness
    {
      get
      {
        return 0.0f;
      }
    }

    public override bool IsUltraSpan
    {
      get
      {
        return false;
      }
    }

    public override bool IsOnFlat
    {
      set
      {
        // Do not need to do anything here.
      }
      get
      {
        return false;
      }
    }

    public override int Plies
    {
      set
      {
        // Do not need to do anything here.
      }
      get
      {
        return 0; // If one wanted to average the plies across each lines, they could do it here.
      }
    }

    public int InfillAreaZone
    {
      get
      {
        return infillAreaZone;
      }

      set
      {
        infillAreaZone = value;
      }
    }
    #endregion

    public LineMember()
    {
    }

    public virtual void Initialize(string szLabel, MemberType eMemberType)
    {
      // The labels and member type are set after the full reset, so the reset cannot overwrite
      // them.
      Initialize();

      this.InternalLabel = szLabel;
      this.ExternalLabel = this.InternalLabel;

      MemberType = eMemberType;
    }

    public override void Initialize()
    {
      base.Initialize();

      // Each of the three MLines is linked back to this member so it can reach its owner.
      MLine = new MLineCollection(3);
      for (int i = 0; i < 3; i++) {
        MLine[i].member = this;
      }

      // Three line slots, one for each LineLocn used by the Upper, Center and Lower accessors.
      Line = new LineCollection(3);
      AreLinesSolved = false;
      LineLocation = LineLocn.Center;

      VersaModified = false;
      LineParams = null;
      Child = null;
      ShowStatus = false;
      bCreatedForRoofSQCut = false;
      // The zone is stored as an int, so the enum value is cast.
      infillAreaZone = (int)InfillZone.DONT_CARE;
    }

    /// <summary>
    /// Reports the boundary MLines and the main parameters for the current line type. size is how
    /// many mline entries are valid, from 0 to 4. mline needs at least 4 slots and parameter needs
    /// at least 2.
    /// </summary>
    public void GetLineParamsInfo(out int size, ref MLine[] mline, ref Parameter[] parameter)
    {
      size = 0;

      // Every slot is cleared first, so entries left over from an earlier call or another type
      // never remain.
      mline[0] = mline[1] = mline[2] = mline[3] = null;
      parameter[0] = parameter[1] = null;

      if (LineParams != null) {
        switch (LineParams.type) {
          case LineType.ABOVE:
            size = 1;
            mline[0] = LineParams.a.line1;
            parameter[0] = LineParams.a.offset;
            break;
          // Shoe types use no boundary lines, but they still return their offset in slot 0.
          case LineType.HORIZONTAL: case LineType.VERTICAL:
            size = 0;
            parameter[0] = LineParams.hv.offset;
            break;
          case LineType.POINTTOPOINT:
            size = 4;
            mline[0] = LineParams.pp.line1;
            mline[1] = LineParams.pp.line2;
            mline[2] = LineParams.pp.line3;
            mline[3] = LineParams.pp.line4;
            parameter[0] = LineParams.pp.offset;
            break;
          case  LineType.TYPE_SCISSORS:
            size = 4;
            mline[0] = LineParams.sc.line1;
            mline[1] = LineParams.sc.line2;
            mline[2] = LineParams.sc.line3;
            mline[3] = LineParams.sc.line4;
            parameter[0] = LineParams.sc.horzWidth;
            break;
          case  LineType.TYPE_SQUARE: case  LineType.TYPE_SQUARE_CUT_POLYGON_FIT: case LineType.TYPE_SQUARE_CUT_PERPENDICULAR:
            size = 4;
            mline[0] = LineParams.sq.line1;
            mline[1] = LineParams.sq.line2;
            mline[2] = LineParams.sq.line3;
            mline[3] = LineParams.sq.line4;
            parameter[0] = LineParams.sq.offset;
            break;
          case LineType.POINTTOPOINTPERP:
            size = 4;
            mline[0] = LineParams.ppp.line1;
            mline[1] = LineParams.ppp.line2;
            mline[2] = LineParams.ppp.line3;
            mline[3] = LineParams.ppp.line4;
            parameter[0] = LineParams.ppp.length;
            break;
          // This is a variation of the Sloped Cut member, so grouping it under that to allow it
          // to use the GetLineParamsInfo method.
          case LineType.TYPE_SQUARE_CUT_FIXED_LENGTH:
            // Only three boundary lines apply here; slot 3 stays null.
            size = 3;
            mline[0] = LineParams.sc_fixedlength.line1;
            mline[1] = LineParams.sc_fixedlength.line2;
            mline[2] = LineParams.sc_fixedlength.line3;
            parameter[0] = LineParams.sc_fixedlength.length;
            break;
          case LineType.POINTSLOPED:
            // The only case that uses parameter slot 1. IsSlopeStoredAsRatio reads this slot.
            size = 2;
            mline[0] = LineParams.ps.line1;
            mline[1] = LineParams.ps.line2;
            parameter[0] = LineParams.ps.voffset;
            parameter[1] = LineParams.ps.slope;
            break;
          case LineType.TYPE_FIXED_BY_ANGLES:
            size = 3;
            mline[0] = LineParams.p.line1;
            mline[1] = LineParams.p.line2;
            mline[2] = LineParams.p.line3;
            parameter[0] = LineParams.p.offset;
            break;
          case LineType.TYPE_DIVISION:
            size = 2;
            mline[0] = LineParams.d.line1;
            mline[1] = LineParams.d.line2;
            parameter[0] = LineParams.d.pct;
            break;
          // Segmented parallel returns four lines and no parameter.
          case LineType.TYPE_POINT_TO_POINT:
            size = 4;
            mline[0] = LineParams.pps.line1;
            mline[1] = LineParams.pps.line2;
            mline[2] = LineParams.pps.line3;
            mline[3] = LineParams.pps.line4;
            break;
          case LineType.ORIGIN:
            size = 0;
            break;
        }
      }
    }

    public override void Copy(Member from)
    {
      // Null input and copying onto itself are both no-ops. Without the self check the copy would
      // read its own fields while writing them.
      if (from == null || (this == from)) {
        return;
      }

      base.Copy(from);

      LineMember fromObject = from as LineMember;
      if (fromObject != null) {
        AreLinesSolved = fromObject.AreLinesSolved;
        LineLocation = fromObject.LineLocation;
        VersaModified = fromObject.VersaModified;
        ShowStatus = fromObject.ShowStatus;
        // Child is shared by reference, not cloned, so both members point to the same child.
        Child = fromObject.Child;
        bCreatedForRoofSQCut = fromObject.bCreatedForRoofSQCut;

        // Line parameters are cloned, so later edits on one member do not affect the other.
        LineParams = (from.LineParams == null) ? null : (LineParameter)from.LineParams.Clone();

        if (from.Line == null) {
          Line = null;
        } else {
          // The line collection is only allocated when it is missing. An existing collection is
          // reused and filled entry by entry.
          if (Line == null) {
            Line = new LineCollection(from.Line.Count);
          }

          for (int i = 0; i < Line.Count; ++i) {
            Line[i].Copy(from.Line[i]);
          }
        }

        // The backing field is written directly because both objects are LineMembers.
        infillAreaZone = fromObject.infillAreaZone;
      }
    }

    public override object Clone()
    {
      LineMember clonedMember = (LineMember)base.Clone();
      // The base clone is followed by a separate clone of the line parameters, so the clone gets
      // its own copy.
      clonedMember.LineParams = (LineParams == null) ? null : (LineParameter)LineParams.Clone();

      return clonedMember;
    }
  }
}
