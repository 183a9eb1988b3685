using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
  /// <summary>
  /// accessories which can be merged with a reference line have to have this interface
  /// </summary>
  public interface IMergeableDesignAccessory : IEntity
  {
    /// <summary>
    /// gets the reference line for the hanger, defining which side it is placed on
    /// </summary>
    LineSeg3D ReferenceLine { get; set; }

    /// <summary>
    /// gets or sets the flag if this block is compoins of more than one block
    /// </summary>
    bool CompoundBlock { get; set; }

    /// <summary>
    /// gets or sets the flag if this block contribues to a larger block
    /// </summary>
    bool MergedBlock { get; set; }

    /// <summary>
    /// creates inner block when forming a compound block
    /// </summary>
    /// <param name="mergedLine">reference line</param>
    /// <returns>hanger block</returns>
    IMergeableDesignAccessory CreateCompoundBlock(LineSeg3D mergedLine);

    /// <summary>
    /// Gets or sets a value indicating whether this instance is hanger accessory.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is hanger accessory; otherwise, <c>false</c>.
    /// </value>
    bool IsHangerAccessory { get; set; }
  }

}
