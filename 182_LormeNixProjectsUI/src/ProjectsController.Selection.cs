using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// The selection caches and editing copies the tree's selection change (and a saved
    /// history's reselection) works with: the selected object, its project and order transaction
    /// as the cache holds them, and the copies the screens edit.
    /// </summary>
    public sealed partial class ProjectsController
    {
        /// <summary>
        /// The selection becomes the cached selected object. A project selects itself as the
        /// current project, with no transaction; an entity under an order transaction makes that
        /// transaction (found through the loaded entities) and its project current. Other tree
        /// nodes (groupings, folders) leave the current project and transaction as they are.
        /// </summary>
        private void UpdateCurrentSelections(SelectedItemChangedEventArgs args)
        {
            _cachedSelectedObject = args.Data;

            switch (args.Data)
            {
                case Project project:
                    _cachedCurrentProject = project;
                    _cachedCurrentOrderTransaction = null;
                    break;
                case BaseEntity entity:
                    OrderTransaction orderTransaction = ApplicationModel.GetOrderTransactionFromChild(entity);
                    if (orderTransaction != null)
                    {
                        _cachedCurrentOrderTransaction = orderTransaction;
                        if (_cachedCurrentProject == null || _cachedCurrentProject.Id != orderTransaction.ProjectId)
                        {
                            _cachedCurrentProject = _projectManagerBC.Get(orderTransaction.ProjectId) ?? _cachedCurrentProject;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Makes the editing copies of the selection: the current order transaction is copied
        /// anew when it is not the one copied last (none without a transaction), and the selected
        /// entity's copy is the transaction's copy, the matching entity inside it, or for an entity
        /// outside it (a project, a phase or level, a multi quote) a copy of its own. The set the
        /// selection moved from needs no copy: a set's copy lives in its structure's.
        /// </summary>
        private void CloneEntity(object selectedObject, Set previousSet = null)
        {
            if (_cachedCurrentOrderTransaction == null)
            {
                _clonedCurrentOrderTransaction = null;
            }
            else if (_clonedCurrentOrderTransaction == null || _clonedCurrentOrderTransaction.Id != _cachedCurrentOrderTransaction.Id)
            {
                _clonedCurrentOrderTransaction = CreateClone(_cachedCurrentOrderTransaction) as OrderTransaction;
            }

            var entity = selectedObject as BaseEntity;
            if (entity == null)
            {
                _clonedSelectedEntity = null;
            }
            else if (entity is OrderTransaction && _clonedCurrentOrderTransaction != null && entity.Id == _clonedCurrentOrderTransaction.Id)
            {
                _clonedSelectedEntity = _clonedCurrentOrderTransaction;
            }
            else
            {
                _clonedSelectedEntity = GetClonedEntity(entity) ?? CreateClone(entity);
            }
        }

        /// <summary>
        /// A deep copy of the cached entity (its children copied with it); null for none.
        /// </summary>
        private static BaseEntity CreateClone(BaseEntity entity)
        {
            return entity?.Clone() as BaseEntity;
        }
    }
}
