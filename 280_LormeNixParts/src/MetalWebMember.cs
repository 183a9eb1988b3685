/*
 * Holds a metal web member, a solid member that also carries posi data: type, top side, polygon,
 * ID, info and the member that overlaps it. Initialize sets the defaults, with PosiStyle at
 * NO_POSI, so a new member is not a posi member. Copy and Clone move the posi fields between
 * members. Depth is read from the material, which must be an IMetalWeb, while thickness is a fixed
 * value. An empty polygon is left out when the member is serialized.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using LormeNix.Utilities.Configuration;

namespace LormeNix.Parts
{
  [Serializable]
  public class MetalWebMember : SolidMember, IPosiMember, ISerializable
  {
    private PosiInfo posiInfo;
    Member memberOverlapsPosi;
    int posiType;
    int topSide;
    Polygon2D posiPolygon;
    String posiID;

    public PosiInfo PosiInfo
    {
      get
      {
        return posiInfo;
      }

      set
      {
        posiInfo = value;
      }
    }

    public Member MemberOverlapsPosi
    {
      get
      {
        return memberOverlapsPosi;
      }

      set
      {
        memberOverlapsPosi = value;
      }
    }

    public int PosiType
    {
      get
      {
        return posiType;
      }

      set
      {
        posiType = value;
      }
    }

    public int TopSide
    {
      get
      {
        return topSide;
      }

      set
      {
        topSide = value;
      }
    }

    public Polygon2D PosiPolygon
    {
      get
      {
        // The getter creates the polygon on first use, so callers such as Copy never see null
        // here.
        if (posiPolygon == null) {
          posiPolygon = new Polygon2D();
        }

        return posiPolygon;
      }

      set
      {
        posiPolygon = value;
      }
    }

    public String PosiID
    {
      get
      {
        return posiID;
      }
      set
      {
        posiID = value;
      }
    }

    public override bool IsPosiMember
    {
      get
      {
        return (PosiStyle != PosiStyle.NO_POSI);
      }
    }

    public IMetalWeb MetalWeb
    {
      get
      {
        // A null Material makes MemberDepth throw, and a material that is not an IMetalWeb makes
        // this cast throw.
        return (IMetalWeb)this.Material;
      }
    }

    public override float MemberDepth
    {
      get
      {
        return this.MetalWeb.Depth;
      }
    }

    public override float MemberThickness
    {
      get
      {
        return 0.0625F;
      }
    }

    public override object Clone()
    {
      MetalWebMember clonedMember = (MetalWebMember)base.Clone();
      // Gives the clone its own polygon and PosiInfo, so later changes to either member's posi
      // data do not reach the other.
      clonedMember.PosiPolygon = (PosiPolygon == null) ? null : (Polygon2D)PosiPolygon.Clone();
      clonedMember.PosiInfo = (PosiInfo == null) ? null : (PosiInfo)PosiInfo.Clone();

      return clonedMember;
    }

    public override void Copy(Member from)
    {
      if (from == null || (this == from)) return;

      base.Copy(from);

      MetalWebMember fromMetalmemberMember = from as MetalWebMember;
      if (fromMetalmemberMember != null)
      {
        this.PosiType = fromMetalmemberMember.PosiType;
        this.TopSide = fromMetalmemberMember.TopSide;
        this.PosiID = fromMetalmemberMember.PosiID;

        // The Posi returns a member that overlaps it; that member is needed for bracing, so it is copied over.
        MemberOverlapsPosi = fromMetalmemberMember.MemberOverlapsPosi;

        // Copies the points into this member's own polygon instead of sharing the source's
        // polygon.
        this.PosiPolygon.Copy(fromMetalmemberMember.PosiPolygon);
        // A source with no PosiInfo leaves this member with none. Otherwise the existing PosiInfo
        // is reused, or a new one is created, and the next line fills it.
        this.PosiInfo = (fromMetalmemberMember.PosiInfo == null) ? null : ((this.PosiInfo == null) ? new PosiInfo() : PosiInfo);
        if (this.PosiInfo != null)
          this.PosiInfo.Copy(fromMetalmemberMember.PosiInfo);
      }
    }

    public MetalWebMember() : base() // Called at least indirectly by all derived classes
    {
      // Most of Construction has been moved to Initialize, making it easy to call
      // Initialize and get vanilla MetalWeb Members without a "cheap" or "expensive"
      // overload choice.
    }

    public override void Initialize()
    {
      base.Initialize();

      PosiStyle = PosiStyle.NO_POSI;
      memberOverlapsPosi = null;
      posiType = 0;
      topSide = 0;
      posiPolygon = new Polygon2D();
      posiID = "";
    }

    public MetalWebMember(SerializationInfo info, StreamingContext context)
    {
      // Fields come only from the stream and Initialize is not run, so a polygon left out at save
      // time starts as null.
      SerializationHelper.SetFields(this, info, context);
    }

    public override bool IsMetalWebMember
    {
      get
      {
        return true;
      }
    }

    #region IPieceApplication Members
    public override bool IsOnFlat
    {
      get
      {
        return false;
      }
    }
    #endregion
    
    #region ISerializable Members

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if ( this.posiPolygon != null )
      {
        // The empty polygon is nulled so that it is not written, and it is not put back
        // afterwards. The PosiPolygon getter rebuilds an empty one the next time it is read.
        if ( this.posiPolygon.Count == 0 )
        {
          this.posiPolygon = null;
        }
      }
      SerializationHelper.GetFieldData( this, info, context );
    }
    #endregion

  }
}
