/*
 * Contract for converting one management item into a roof truss DTO, given every model entity
 * item, a directory path and the sending application.
 */
using System.Collections.Generic;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.Integration.FramingModel;
using LormeNix.ProductionShared.DataTransferObjects;
using LormeNix.TrussBase;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    public interface IRoofTrussTransformer
    {
        RoofTrussDTO Transform(ItemData itemData, IEnumerable<IModelEntityItem> allItems, string treDirectoryPath, SenderApplication senderApplication);
    }
}
