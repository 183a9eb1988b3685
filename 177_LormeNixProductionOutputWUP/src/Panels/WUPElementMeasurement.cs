using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.WUP.Layers;
using LormeNix.Production.Output.WUP.Layers.Components;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.Production.Output.WUP.Panels
{
  /// <summary>
  /// WUP Element Measurement
  /// </summary>
  public class WUPElementMeasurement
  {
    private double _height;
    private double _length;
    private double _thickness;
    private int _quantity;

    /// <summary>
    /// Initializes a new instance of the <see cref="WUPElementMeasurement"/> class.
    /// </summary>
    /// <param name="framingLayer">The framing layer.</param>
    public WUPElementMeasurement(WUPFramingLayer framingLayer)
    {
      // Only the width, height and thickness of the framing bound are used; the minimum
      // coordinates are discarded.
      framingLayer.CalculateFramingBound(out double framingMinX, out double framingWidth, out double framingMinY, out double framingHeight, out double framingMinZ, out double framingThickness);

      _length = framingWidth;
      _height = framingHeight;
      _thickness = framingThickness;
      _quantity = 1;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WUPElementMeasurement"/> class.
    /// </summary>
    /// <param name="components">The components.</param>
    public WUPElementMeasurement(IEnumerable<IWUPComponent> components)
    {
      // Sizes are the axis-aligned extent of all components. For X from 0 to 2400 and 100 to 2450
      // the length is 2450. An empty sequence throws from Min.
      double minX = components.Min(c => c.MinX);
      double maxX = components.Max(c => c.MaxX);
      _length = maxX - minX;

      double minY = components.Min(c => c.MinY);
      double maxY = components.Max(c => c.MaxY);
      _height = maxY - minY;

      double minZ = components.Min(c => c.MinZ);
      double maxZ = components.Max(c => c.MaxZ);
      _thickness = maxZ - minZ;

      _quantity = 1;
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="WUPElementMeasurement"/> class.
    /// </summary>
    /// <param name="components">The components.</param>
    /// <param name="floorPanelRecord">The floor panel record.</param>
    public WUPElementMeasurement(IEnumerable<IWUPComponent> components, IOutputFloorPanelRecord floorPanelRecord)
    {
      double minX = components.Min(c => c.MinX);
      double maxX = components.Max(c => c.MaxX);
      _length = maxX - minX;

      double minY = components.Min(c => c.MinY);
      double maxY = components.Max(c => c.MaxY);
      _height = maxY - minY;

      // Floor panels take thickness from the record rather than from component Z extents.
      _thickness = floorPanelRecord.Thickness;
      _quantity = 1;
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    /// <value>The length.</value>
    public double Length { get { return _length; } }

    /// <summary>
    /// Writes the specified writer.
    /// </summary>
    /// <param name="writer">The writer.</param>
    public void Write(WUPWriter writer)
    { 
      // The tag is left aligned in ten columns, then length, height and thickness at nine-digit
      // rounding, comma separated, and the quantity right aligned in nine columns, ending with a
      // semicolon.
      writer.WriteLine(string.Format("{0,-10}{1},{2},{3},{4,9};", 
        "ELM", 
        writer.GetOutputRoundedValue(_length, 9), 
        writer.GetOutputRoundedValue(_height, 9),
        writer.GetOutputRoundedValue(_thickness, 9),
        _quantity));
    }
  }
}
