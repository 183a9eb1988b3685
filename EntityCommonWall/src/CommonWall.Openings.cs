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

        public abstract void SetupFromImportArgs(OpeningImportArgs oi, IDisplayOpeningAssemblyProperties openingProps);
    }
}
