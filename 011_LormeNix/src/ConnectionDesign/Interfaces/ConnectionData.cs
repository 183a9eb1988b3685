/*
 * Groups an engineered connection, its hanger design options and its loads into one object with
 * public fields.
 */
namespace LormeNix.ConnectionDesign.Interfaces
{
    public class
      ConnectionData
    {
        public IEngineeredConnection EngineeredConnection;
        public IHangerDesignOptions HangerDesignOptions;
        public System.Collections.Generic.IEnumerable<object> Loads;
    }
}
