using Daldaren.ServiceInterfaces.Importing.Wall;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The opening settings a wall fills from its own (part 204's wood wall gives them): the
    /// settings of a new opening from the last input, those of an opening reset from the wall's,
    /// the wall's overrides of an opening's strap blocking, and an imported opening's setup.
    /// </summary>
    public abstract partial class CommonWall
    {
        public abstract IDisplayOpeningAssemblyProperties GetOpeningPropertiesWithWallOverrides(IDisplayOpeningAssemblyProperties currentDisplayOpeningProps, RoughOpeningProperties roughProps);

        public abstract IDisplayOpeningAssemblyProperties GetWallOpeningInputProperties(IOpeningAssemblyProperties openingAssemblyProps, RoughOpeningProperties roughProps, bool resetOpeningPropsFromWallProps);

        /// <summary>
        /// Sets up an imported opening's settings from what the import gives every wall: a window
        /// or a door, its rough width and height, and its header height (the rough opening's top).
        /// A wall kind takes its own framing settings from the rest after this.
        /// </summary>
        public virtual void SetupFromImportArgs(OpeningImportArgs oi, IDisplayOpeningAssemblyProperties openingProps)
        {
            RoughOpeningProperties roughProps = openingProps?.DisplayedRoughProps?.ContainedProps;
            if (oi == null || roughProps == null)
            {
                return;
            }
            roughProps.Type = oi.IsWindow ? RoughOpeningProperties.OpeningType.Window : RoughOpeningProperties.OpeningType.Door;
            roughProps.RoughOpeningWidth = oi.RoughOpeningWidth;
            roughProps.RoughOpeningHeight = oi.RoughOpeningHeight;
            roughProps.RoughOpeningTopHeight = oi.HeaderHeight;
        }
    }
}
