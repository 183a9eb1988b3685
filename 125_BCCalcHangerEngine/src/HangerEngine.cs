/*
 * Sends hanger queries to the HangerStrategy given at construction, so one engine type serves
 * every manufacturer and bitness; GetHangerList leaves AllowDuplicateModels at its default of
 * false.
 */
namespace BCCalcHangerEngine
{
    public class HangerEngine
    {
        private HangerStrategy _strategy;

        public HangerEngine(HangerStrategy strategy)
        {
            _strategy = strategy;
        }
        public QuadeVan.HangerModel GetHanger(QuadeVan.HangerParameters parameters, string sModel)
        {
            return _strategy.GetHanger(parameters, sModel);
        }

        public QuadeVan.HangerSolution GetHangerList(QuadeVan.HangerParameters parameters)
        {
            return _strategy.GetHangerList(parameters);
        }
    }
}
