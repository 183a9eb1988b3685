using System.Collections.Generic;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProductionShared.DataTransferObjects;

namespace LormeNix.ProductionIntegration.JobConversionAPI.Interfaces
{
    /// <summary>
    /// Turns production group data, with the model read from the given file, into the groups sent
    /// to production.
    /// </summary>
    public interface IJobConversionAPI
    {
        IEnumerable<GroupDTO> EnhanceProductionMetaDataWithModelInfo(IEnumerable<GroupData> metaDataCollection, string modelFilePath, SenderApplication senderApplication);
    }
}
