/*
 * Builds truss detail simulation entities from a name and properties, handing each entity a new
 * properties object constructed from the caller's.
 */
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    public class TrussDetailSimulationFactory
    {
        public static ITrussDetailSimulationEntity Create(string name, TrussDetailSimulationProperties properties)
        {
            // The entity receives a freshly constructed properties object rather than the caller's
            // instance.
            return new TrussDetailSimulationEntity(name, new TrussDetailSimulationProperties(properties));
        }

        public TrussDetailSimulationFactory()
        {
        }
    }
}
