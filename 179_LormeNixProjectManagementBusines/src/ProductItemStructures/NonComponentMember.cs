/*
 * A serializable polygon member that is not a component. It holds a two-dimensional polygon and a
 * count of points on its first end, and it reports itself as its own single polygon member.
 */
using System;
using System.Collections.Generic;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Geometry;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

[Serializable]
public class NonComponentMember : BaseEntity, IPolygonMember, IImageDecorator
{
    private int _numPointsOnFirstEnd = 0;

    public NonComponentMember() { }

    Polygon2D _polygon = new Polygon2D();
    public Polygon2D Polygon
    {
        get { return _polygon; }
    }

    public int NumPointsOnFirstEnd
    {
        get { return _numPointsOnFirstEnd; }
        set { _numPointsOnFirstEnd = value; }
    }

    public bool IsColorInFieldFramedItem
    {
        get { return false; }
    }

    public IEnumerable<IPolygonMember> GetPolygonMembers()
    {
        // Returns a one-element array containing this instance.
        return new NonComponentMember[] { this };
    }
}
