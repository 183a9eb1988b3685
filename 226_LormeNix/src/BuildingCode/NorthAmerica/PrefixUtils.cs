using System.Diagnostics.CodeAnalysis;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Foundation.Units;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Builds settings object names that differ between floor and roof trusses.
    /// </summary>
    class PrefixUtils
    {
        /// <summary>
        /// Returns the name of the settings object based on the truss application type.
        /// </summary>
        /// <param name="name">Prefix name</param>
        /// <param name="tat"><see cref="TrussApplicationType"/>.</param>
        /// <returns>
        /// Returns prefix for floor applications or roof applications.
        /// </returns>
        public static string AddPrefix(string name, LormeNix.Defaults.TrussApplicationType tat)
        {
            // Every application type other than FloorTruss gets the "Roof" prefix, so "Deflection"
            // becomes either "FloorDeflection" or "RoofDeflection".
            if (tat == LormeNix.Defaults.TrussApplicationType.Floor)
                return "Floor" + name;
            else
                return "Roof" + name;
        }
    }
}
