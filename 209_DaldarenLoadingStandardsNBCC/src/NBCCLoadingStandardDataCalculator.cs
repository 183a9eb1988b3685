using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.NBCC;

namespace Daldaren.LoadingStandards.NBCC
{
    /// <summary>
    /// Gives each member the NBCC data of the job: the code part and importance the standard was
    /// made with.
    /// </summary>
    internal sealed class NBCCLoadingStandardDataCalculator : IMembersLoadingStandardDataCalculator
    {
        private readonly LoadingStandardParts loadingStandardPart;
        private readonly int importanceCategory;

        public NBCCLoadingStandardDataCalculator(LoadingStandardParts loadingStandardPart, int importanceCategory)
        {
            this.loadingStandardPart = loadingStandardPart;
            this.importanceCategory = importanceCategory;
        }

        public void CreateData(out IMembersLoadingStandardData data, IStructural member, IList<IStructural> endJacks)
        {
            data = new NBCCMembersLoadingStandardData(loadingStandardPart, importanceCategory);
        }
    }
}
