/*
 * Contract for converting one management item into a wall panel DTO from the full set of model
 * items and the sending application.
 */
using LormeNix.Integration.FramingModel;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProductionShared.DataTransferObjects;
using System.Collections.Generic;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    public interface IWallPanelTransformer
    {
        WallPanelDTO Transform(ItemData itemData, IEnumerable<IModelEntityItem> allItems, SenderApplication senderApplication);
    }
}
