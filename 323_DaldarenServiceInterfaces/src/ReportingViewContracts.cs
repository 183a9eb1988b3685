using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// What part 186's elevation and floor reports read of a job's views, layers and floors: written
// from those callers, with only the members called.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IView
    {
        /// <summary>
        /// The view's own copy of the switches of the kind of view, with the states the view shows
        /// (as IViewRouter.GetLookupData).
        /// </summary>
        RuntimeDrawingData[] GetLookupData(VisibilitySwitchesCollection switches, ViewType viewType);
    }

    public partial interface ILayeringContainer
    {
        /// <summary>
        /// The job's core layer (the layer every entity is on until put on another): it always
        /// stays visible.
        /// </summary>
        ILayeringEntity CoreLayer { get; }
    }

    public partial interface IFloorContainer
    {
        /// <summary>The floor's label, as its settings hold it.</summary>
        ILabelProperties Label { get; }
    }
}
