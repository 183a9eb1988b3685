using System;

// The material lists (tables drawn on a view) that the entity kinds hold (part 199) and the
// reports read (part 329).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A table of material drawn on a view; the lists made together share a grouping id.
    /// </summary>
    public interface IMaterialList : IEntity
    {
        Guid GroupingID { get; set; }
    }

    /// <summary>
    /// A material list drawn on a plan view.
    /// </summary>
    public interface IPlanViewMaterialList : IMaterialList
    {
    }

    /// <summary>
    /// One row of a material list.
    /// </summary>
    public interface IMaxRowListData
    {
    }

    /// <summary>
    /// The lines (display switches) of the material lists.
    /// </summary>
    public enum MaterialListLineID
    {
        TrussWebBracingLegend = 1
    }
}
