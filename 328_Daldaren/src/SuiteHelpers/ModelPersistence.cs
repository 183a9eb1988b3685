/*
 * Lazily creates one ModelPersistenceAPI on the first read of PersistenceAPI and returns that same
 * instance on every later read.
 */
using LormeNix.Integration.Utilities;
using LormeNix.Persistence.Utilities;

namespace Daldaren.SuiteHelpers
{
    public static class ModelPersistence
    {
        static LormeNix.Integration.Utilities.ModelPersistenceAPI apiObj;
        public static IModelPersistenceAPI PersistenceAPI
        {
            get
            {
                if(apiObj == null)
                {
                    apiObj = new LormeNix.Integration.Utilities.ModelPersistenceAPI();
                }
                return apiObj;
            }
        }
    }
}
