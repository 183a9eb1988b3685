/*
 * Holds the outline of an attic opening as an ordered point array, together with the decking
 * thickness, the floor member type, and the loads and materials for the floor, walls and ceiling.
 * It derives wall, floor and ceiling line segments from that outline. Points are read by position:
 * the first and last points end the floor, the first two and last two form the left and right
 * walls, and the points between them form the ceiling. The "without decking" methods shift the
 * floor line by the decking thickness and intersect the wall lines with it. A separate comparer
 * checks profiles member by member, and serialization is routed through SerializeHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.Loading;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
namespace Daldaren.Entity
{
  /// <summary>
  /// Values are set only by the constructors or by deserialization; the properties expose them
  /// without setters.
  /// </summary>
  [Serializable]
  public class AtticProfileData: IPersist, ISerializable
  {
    /// <summary>
    /// Outline points in order: index 0 and the last index are the floor ends, and index 1 and
    /// Length-2 are the wall tops. The ceiling method needs at least three points.
    /// </summary>
    private FPoint[] _atticHole;
    private float _deckingThickness;
    private AtticInfo.FloorMember _floorType;
    /// <summary>
    /// Defaults to a quarter inch, converted to internal length units. Field initializers run
    /// before every constructor body, so the serialization constructor starts from this value; the
    /// main constructor overwrites it.
    /// </summary>
    private float _collarTieButtCut = UnitsFactory.DefaultInstance.DistanceToInternal( 0.25f, LengthUnits.Inches );
    private float _floorDeadLoad;
    private float _floorLiveLoad;
    private float _wallDeadLoad;
    private float _ceilingDeadLoad;
    private MaterialLoadingProperties _floorMaterial;
    private LoadingCategoryProperties _floorLiveLoadCategory;
    private float _floorLiveLoadConcentrated;
    private MaterialTypeFilter _wallMaterialType;
    private MaterialLoadingProperties _wallMaterial;
    private MaterialTypeFilter _ceilingMaterialType;
    private MaterialLoadingProperties _ceilingMaterial;
    public FPoint[] AtticHole { get { return _atticHole; } }
    public float DeckingThickness { get { return _deckingThickness; } }
    public AtticInfo.FloorMember FloorType { get { return _floorType; } }
    /// <summary>
    /// True for every floor member type except Trusses.
    /// </summary>
    public bool HasContinuousBottomChord { get { return FloorType != AtticInfo.FloorMember.Trusses;}}
    public float FloorDeadLoad { get { return _floorDeadLoad; } }
    public float FloorLiveLoad { get { return _floorLiveLoad; } }
    public float WallDeadLoad { get { return _wallDeadLoad; } }
    public float CeilingDeadLoad { get { return _ceilingDeadLoad; } }
    public MaterialLoadingProperties FloorMaterial { get { return _floorMaterial; } }
    public LoadingCategoryProperties FloorLiveLoadCategory { get { return _floorLiveLoadCategory; } }
    public float FloorLiveLoadConcentrated { get { return _floorLiveLoadConcentrated; } }
    public MaterialTypeFilter WallMaterialType { get { return _wallMaterialType; } }
    public MaterialLoadingProperties WallMaterial { get { return _wallMaterial; } }
    public MaterialTypeFilter CeilingMaterialType { get { return _ceilingMaterialType; } }
    public MaterialLoadingProperties CeilingMaterial { get { return _ceilingMaterial; } }
    public float CollarTieButtCut { get { return _collarTieButtCut; } }

    /// <summary>
    /// Stores each argument as given; the point array is kept by reference, so later edits to it by
    /// the caller show through AtticHole.
    /// </summary>
    public AtticProfileData( FPoint[] atticHole, float deckingThickness, AtticInfo.FloorMember floorType, float CollarTieButtCut, float floorDeadLoad, float floorLiveLoad, float wallDeadLoad, float ceilingDeadLoad, MaterialLoadingProperties floorMaterial, LoadingCategoryProperties floorLiveLoadCategory, float floorLiveLoadConcentrated, MaterialTypeFilter wallMaterialType, MaterialLoadingProperties wallMaterial, MaterialTypeFilter ceilingMaterialType, MaterialLoadingProperties ceilingMaterial)
    {
      _atticHole = atticHole;
      _deckingThickness = deckingThickness;
      _floorType = floorType;
      _collarTieButtCut = CollarTieButtCut;
      _floorDeadLoad = floorDeadLoad;
      _floorLiveLoad = floorLiveLoad;
      _wallDeadLoad = wallDeadLoad;
      _ceilingDeadLoad = ceilingDeadLoad;
      _floorMaterial = floorMaterial;
      _floorLiveLoadCategory = floorLiveLoadCategory;
      _floorLiveLoadConcentrated = floorLiveLoadConcentrated;
      _wallMaterialType = wallMaterialType;
      _wallMaterial = wallMaterial;
      _ceilingMaterialType = ceilingMaterialType;
      _ceilingMaterial = ceilingMaterial;
    }

    /// <summary>
    /// This is deep copy constructor
    /// </summary>
    public AtticProfileData( AtticProfileData atticProfile )
    {
      // Value members and the wall and ceiling material entries are copied by plain assignment.
      // Only the point array, the floor material and the live load category are duplicated below.
      _deckingThickness = atticProfile.DeckingThickness;
      _collarTieButtCut = atticProfile.CollarTieButtCut;
      _floorDeadLoad = atticProfile.FloorDeadLoad;
      _floorLiveLoad = atticProfile.FloorLiveLoad;
      _wallDeadLoad = atticProfile.WallDeadLoad;
      _ceilingDeadLoad = atticProfile.CeilingDeadLoad;
      _floorLiveLoadConcentrated = atticProfile.FloorLiveLoadConcentrated;
      _wallMaterialType = atticProfile.WallMaterialType;
      _wallMaterial = atticProfile.WallMaterial;
      _ceilingMaterialType = atticProfile.CeilingMaterialType;
      _ceilingMaterial = atticProfile.CeilingMaterial;
      _floorType = atticProfile.FloorType;
      // Clone makes a new array, so replacing entries in one profile's outline does not change the
      // other's. A null outline in the source throws here.
      _atticHole = (FPoint[])atticProfile.AtticHole.Clone();
      // A null floor material or live load category carries over as null; otherwise each type's
      // copy constructor builds a separate object.
      _floorMaterial = atticProfile.FloorMaterial == null ? null : new MaterialLoadingProperties( atticProfile.FloorMaterial );
      _floorLiveLoadCategory = atticProfile.FloorLiveLoadCategory == null ? null : new LoadingCategoryProperties( atticProfile.FloorLiveLoadCategory );
    }
    /// <summary>
    /// This method returns the floor line's segment with the floor decking added.
    /// </summary>
    /// <returns>LineSeg</returns>
    public LineSeg GetFloorSegWithDecking()
    {
      // Straight segment from the first to the last outline point; for a five-point outline, from
      // index 0 to index 4.
      return new LineSeg( _atticHole[0], _atticHole[_atticHole.Length - 1] );
    }
    /// <summary>
    /// This method returns the floor line's segment after subtracting the thichness of the floor decking material from it's length.
    /// </summary>
    public LineSeg GetFloorSegWithoutDecking()
    {
      // The full wall lines are used, not the shortened ones, so that their crossings with the
      // shifted floor line give the new floor ends.
      LineEq floorLeftWall = new LineEq(GetLeftWallSegWithFloorDecking());
      LineEq floorRightWall = new LineEq(GetRightWallSegWithFloorDecking());

      LineEq floorSeg = new LineEq( _atticHole[0], _atticHole[_atticHole.Length - 1] );
      // ParallelDis offsets the floor line by the decking thickness; the negative sign picks which
      // side it moves to. The left and right wall methods below repeat this same offset, so their
      // ends meet this floor segment.
      floorSeg = floorSeg.ParallelDis( -_deckingThickness );

      // Each end of the result is where one wall line crosses the offset floor line.
      return new LineSeg( floorLeftWall.Intersect(floorSeg), floorRightWall.Intersect(floorSeg) );
    }
    /// <summary>
    /// This method returns the Left Wall line's segment with the floor decking added.
    /// </summary>
    /// <returns>LineSeg</returns>
    public LineSeg GetLeftWallSegWithFloorDecking()
    {
      // The left wall runs from index 0, the left floor end, to index 1.
      return new LineSeg( _atticHole[0], _atticHole[1] );
    }
    /// <summary>
    /// This method returns the Left Wall line's segment after subtracting the thichness of the floor decking material from it's length.
    /// </summary>
    public LineSeg GetLeftWallSegWithoutDecking()
    {
      LineEq leftWall = new LineEq( GetLeftWallSegWithFloorDecking() );

      LineEq floorSeg = new LineEq( _atticHole[0], _atticHole[_atticHole.Length - 1] );
      floorSeg = floorSeg.ParallelDis( -_deckingThickness );

      // Replaces the lower end, index 0, with the point where the wall crosses the offset floor
      // line, and keeps index 1 as the other end. The right-wall method below does the same with
      // the last two points.
      return new LineSeg( leftWall.Intersect( floorSeg ), _atticHole[1] );
    }
    /// <summary>
    /// This method returns the Right Wall line's segment with the floor decking added.
    /// </summary>
    /// <returns>LineSeg</returns>
    public LineSeg GetRightWallSegWithFloorDecking()
    {
      // Starts at the last point and runs to the one before it, mirroring the left wall's order so
      // that the floor end comes first.
      return new LineSeg( _atticHole[_atticHole.Length - 1], _atticHole[_atticHole.Length - 2] );
    }
    /// <summary>
    /// This method returns the Right Wall line's segment after subtracting the thichness of the floor decking material from it's length.
    /// </summary>
    public LineSeg GetRightWallSegWithoutDecking()
    {
      LineEq rightWall = new LineEq( GetRightWallSegWithFloorDecking() );

      LineEq floorSeg = new LineEq( _atticHole[0], _atticHole[_atticHole.Length - 1] );
      floorSeg = floorSeg.ParallelDis( -_deckingThickness );

      return new LineSeg( rightWall.Intersect( floorSeg ), _atticHole[_atticHole.Length - 2] );
    }
    /// <summary>
    /// This method returns Ceilings line segments.
    /// </summary>
    /// <returns>Array of LineSeg</returns>
    public LineSeg[] GetCeilingsSegments()
    {
      // Builds one segment per pair of neighbouring points from index 1 to Length-2, which gives
      // Length-3 segments. A five-point outline gives two, (1,2) and (2,3); three points give an
      // empty array, and fewer make the size negative so the allocation throws.
      LineSeg[] ceiling = new LineSeg[_atticHole.Length - 3];

      for( int i = 1; i < _atticHole.Length - 2; i++ )
      {
        ceiling[i - 1] = new LineSeg( _atticHole[i], _atticHole[i + 1] );
      }

      return ceiling;
    }

    #region Serialization / Deserialization

    /// <summary>
    /// Called by the runtime formatter during deserialization, after field initializers have run;
    /// SerializeHelper.DataIn fills this instance from info.
    /// </summary>
    private AtticProfileData( SerializationInfo info, StreamingContext context )
    {
      SerializeHelper.DataIn( this, info, context );
    }

    /// <summary>
    /// Writes this instance into info through SerializeHelper.DataOut, the counterpart of the
    /// private constructor above.
    /// </summary>
    public void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      SerializeHelper.DataOut( this, info, context );
    }

    #endregion Serialization / Deserialization
  }
  /// <summary>
  /// Compares attic profiles member by member. Callers use the shared Instance, since the
  /// constructor is private.
  /// </summary>
  public class AtticProfileDataComparer: IEqualityComparer<AtticProfileData>
  {
    private AtticProfileDataComparer()
    {
    }

    public static readonly AtticProfileDataComparer Instance = new AtticProfileDataComparer();

    public bool Equals( AtticProfileData data1, AtticProfileData data2 )
    {
      // Two nulls count as equal and a single null as unequal, so the member checks below never
      // see a null profile.
      if( data1 == null && data2 == null )
      {
        return true;
      }

      if( data1 == null || data2 == null )
      {
        return false;
      }

      // Outline points must match in count and order under FPointEqualityComparer. Floats are
      // compared exactly with ==, and the material and category members use == as their own types
      // define it.
      return data1.AtticHole.SequenceEqual( data2.AtticHole, FPointEqualityComparer.Instance )
             && data1.DeckingThickness == data2.DeckingThickness
             && data1.FloorType == data2.FloorType
             && data1.FloorDeadLoad == data2.FloorDeadLoad
             && data1.CollarTieButtCut == data2.CollarTieButtCut
             && data1.FloorLiveLoad == data2.FloorLiveLoad
             && data1.WallDeadLoad == data2.WallDeadLoad
             && data1.CeilingDeadLoad == data2.CeilingDeadLoad
             && data1.FloorMaterial == data2.FloorMaterial
             && data1.FloorLiveLoadCategory == data2.FloorLiveLoadCategory
             && data1.FloorLiveLoadConcentrated == data2.FloorLiveLoadConcentrated
             && data1.WallMaterialType == data2.WallMaterialType
             && data1.WallMaterial == data2.WallMaterial
             && data1.CeilingMaterialType == data2.CeilingMaterialType
             && data1.CeilingMaterial == data2.CeilingMaterial;
    }

    public int GetHashCode( AtticProfileData data1 )
    {
      // Accumulates, in a float, a product of the hash codes of the members Equals checks; a null
      // material or category counts as 0, and each point's code is scaled by its index. The result
      // is cast to int at the end.
      float hash = 0;

      for( int i = 0; i < data1.AtticHole.Count(); i++ )
      {
        hash *= data1.AtticHole[i].GetHashCode() * i;
      }

      hash *= data1.DeckingThickness.GetHashCode();
      hash *= data1.FloorType.GetHashCode();
      hash *= data1.FloorDeadLoad.GetHashCode();
      hash *= data1.CollarTieButtCut.GetHashCode();
      hash *= data1.FloorLiveLoad.GetHashCode();
      hash *= data1.WallDeadLoad.GetHashCode();
      hash *= data1.CeilingDeadLoad.GetHashCode();
      hash *= data1.FloorMaterial == null ? 0 : data1.FloorMaterial.GetHashCode();
      hash *= data1.FloorLiveLoadCategory == null ? 0 : data1.FloorLiveLoadCategory.GetHashCode();
      hash *= data1.FloorLiveLoadConcentrated.GetHashCode();
      hash *= data1.WallMaterialType.GetHashCode();
      hash *= data1.WallMaterial == null ? 0 : data1.WallMaterial.GetHashCode();
      hash *= data1.CeilingMaterialType.GetHashCode();
      hash *= data1.CeilingMaterial == null ? 0 : data1.CeilingMaterial.GetHashCode();

      return ( int )hash;
    }
  }
}
