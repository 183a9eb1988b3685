/*
 * TryAdd claims a model entity item and reports whether it was accepted. CreateModelLineItems then
 * builds sync adapters for the claimed items under one grouping.
 */
using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace LormeNix.Integration.Nimbus.Export.Items
{
    internal interface IModelLineItemCreator
    {
        bool TryAdd(IModelEntityItem modelEntityItem);

        IEnumerable<IModelLineItemSyncAdapter> CreateModelLineItems(string grouping);
    }
}
