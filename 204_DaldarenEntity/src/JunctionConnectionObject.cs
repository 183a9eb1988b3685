using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using System.Runtime.Serialization;

namespace Daldaren.Entity
{
  /// <summary>
  /// Connection between 2 wall shall record the location in X of the two ends of the line connecting the 2 walls.
  /// Therefore this class is inherent from ConnectionObject with the start point and end point location in X. 
  /// </summary>
  [Serializable]
  public class JunctionConnectionObject : ConnectionObject
  {
    /// <summary>
    /// Distance along first wall of a junction (end of the line between the wall edge line and the centerline of the second wall, &lt; End)
    /// </summary>
    private float start;

    /// <summary>
    /// Distance along first wall of a junction (end of the line between the wall edge line and the centerline of the second wall, (&gt; Start)
    /// </summary>
    private float end;

    /// <summary>
    /// Distance along first wall of a junction (end of the line between the wall edge line and the centerline of the second wall, &lt; End)
    /// </summary>
    public float Start
    {
      get { return start; }
      set { start = value; }
    }

    /// <summary>
    /// Distance along first wall of a junction (end of the line between the wall edge line and the centerline of the second wall, (&gt; Start)
    /// </summary>
    public float End
    {
      get { return end; }
      set { end = value; }
    }

    /// <summary>
    /// True if the side of the junction process is the primary line of the wall
    /// </summary>
    public bool PrimarySide
    {
      get { return primarySide; }
      set { primarySide = value; }
    }

    /// <summary>
    /// Defaults to the primary side until a constructor or UpdateJunctionLocationInWall sets it.
    /// </summary>
    private bool primarySide = true;

    /// <summary>
    /// Create an empty junction definition.
    /// </summary>
    private JunctionConnectionObject(){}
    
    /// <summary>
    /// Create a junction definition that joins two walls together.
    /// This consturctor is for JunctionManager class private use only.
    /// </summary>
    /// <param name="connObj">The connectionObject/</param>
    /// <param name="x1">Joint point along the main line, should be less than the 'end'.</param>
    /// <param name="x2">Joint point along the main line, should be greater than the 'start'.</param>
    /// <param name="primary">True if the junction is on the primary side of the wall.</param>
    public JunctionConnectionObject(ConnectionObject connObj, float x1, float x2, bool primary)
      : base(connObj)
    {
      Start = x1;
      End = x2;
      this.PrimarySide = primary; 
    }

    /// <summary>
    /// Determine whether this junction location on the primary side or not.
    /// Then calculate the x1, x2 relative to the wall 0 for the current junction location.
    /// </summary>
    public void UpdateJunctionLocationInWall(Daldaren.Entity.IWoodWall buttedWall, Daldaren.Entity.IWall buttingWall)
    {
      // Does nothing when either wall is null, so the previous start, end and side values are
      // kept.
      if (buttedWall != null && buttingWall != null)
      {
        // Determine the current side of the given wall relative to the butting wall.
        this.primarySide = buttedWall.IsPrimaryButtedBy(buttingWall);

        // Calculate the start and end of this junction in terms of the X-axis distance relative to the given wall.
        LineEq lineToJoin = primarySide ? ((Daldaren.Entity.ISimpleWall)buttedWall).PrimaryLine : ((Daldaren.Entity.ISimpleWall)buttedWall).SecondaryLine;
        FPoint pStart; lineToJoin.Intersect(((Daldaren.Entity.ISimpleWall)buttingWall).LeftLine, out pStart);
        FPoint pEnd; lineToJoin.Intersect(((Daldaren.Entity.ISimpleWall)buttingWall).RightLine, out pEnd);
        var ptTransformer = ((Daldaren.ServiceInterfaces.IElevationViewCommonWall)buttedWall).PlanViewTransformer;
        // The intersections are in plan coordinates; reversing the wall's plan transform turns
        // them into distances along the butted wall.
        pStart = (FPoint)ptTransformer.Reverse(pStart);
        pEnd = (FPoint)ptTransformer.Reverse(pEnd);
        // The two intersection points can come out in either order along the wall, so they are
        // sorted to keep start no greater than end.
        if (pStart.X < pEnd.X)
        {
          this.start = pStart.X;
          this.end = pEnd.X;
        }
        else
        {
          this.start = pEnd.X;
          this.end = pStart.X;
        }
      }
    }

    /// <summary>
    /// Replaces the entity in connection with the 'connectionObject' given.
    /// </summary>
    /// <param name="connectionObject">Entity to replace with.</param>
    /// <returns>New instance of the connection object.</returns>
    public override IConnectionObject ReplaceFrom(IConnectionObject connectionObject)
    {
      // Keeps this junction's start, end and side but takes the connection data from the given
      // object.
      return new JunctionConnectionObject(connectionObject as ConnectionObject,
                                          this.Start, this.End, this.primarySide);
    }

    #region ISerializable Members
    /// <summary>
    /// Used by deserialization; SerializeHelper fills the fields rather than the base constructor.
    /// </summary>
    private JunctionConnectionObject(SerializationInfo info, StreamingContext context)
    {
      Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
    }
    /// <summary>
    /// Appends start, end and side after the base state, so the memento holds the base fields
    /// followed by these three in that order.
    /// </summary>
    public override LormeNix.Persistence.Utilities.UndoRedoMemento GetData()
    {
      LormeNix.Persistence.Utilities.UndoRedoMemento memento = base.GetData();
      // With a base state of 4 entries, the array holds 7 and start, end and side sit at 4, 5 and
      // 6.
      int m = memento.StateData.Length;
      object[] state = new object[m + 3];
      memento.StateData.CopyTo(state, 0);
      state[m] = start;
      state[m + 1] = end;
      state[m + 2] = primarySide;  
      return new LormeNix.Persistence.Utilities.UndoRedoMemento(state);
    }

    public override void SetData(LormeNix.Persistence.Utilities.UndoRedoMemento memento)
    {
      base.SetData(memento);
      // Reads the last three entries from the end of the array, so the order must match GetData:
      // start, end, then side.
      int m = memento.StateData.Length;
      // The casts assume the entries are a boxed float and bool as GetData stored them; any other
      // type throws InvalidCastException.
      this.start = (float)memento.StateData[m - 3];
      this.end = (float)memento.StateData[m - 2];
      this.primarySide = (bool)memento.StateData[m - 1];
    }
    #endregion
  }
}
