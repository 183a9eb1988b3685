/*
 * Loads the items of a structure into the observable Items collection whenever the base service
 * reloads with at least one view registered. Each reload opens its own unit of work and queries on
 * a background task. The collection is replaced after the await.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Items;
using LormeNix.Management.Projects.EntityFramework.Models.Items;

namespace LormeNix.Management.Projects.UI.Services
{
    public class ItemService : BaseProjectService, IItemService
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;

        public EnhancedObservableCollection<ItemModel> Items { get; } = new EnhancedObservableCollection<ItemModel>();

        public ItemService(
            ISaveAndLoadService saveAndLoadService,
            IUnitOfWorkFactory unitOfWorkFactory) : base(saveAndLoadService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
        }

        protected override async Task ReloadService(Guid? id, long? databaseId, Administration.BusinessEntities.TrackingPoints.BusinessObjectType? type)
        {
            // A new unit of work is used for each reload. The await sits inside the using block,
            // so the unit of work is disposed only after the query finishes.
            using (var unitOfWork = _unitOfWorkFactory.Create<ItemUnitOfWork>())
            {
                if (databaseId.HasValue && type.HasValue)
                {
                    var items = new List<ItemModel>();
                
                    // The query runs off the calling thread and fills a local list. Items itself
                    // is touched only after the await.
                    await Task.Run(() =>
                    {
                        if (type.Value == Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Structure)
                        {
                            items.AddRange(unitOfWork.ItemRepository.GetItemsForStructure(databaseId.Value, TransferCenterAPIWrapper.IsEnabled));
                        }
                    });

                    // If the type is not Structure, the list stays empty and Items is cleared. If
                    // databaseId or type is missing, Items keeps its previous contents.
                    Items.Reset(items);
                }
            }
        }
    }
}
