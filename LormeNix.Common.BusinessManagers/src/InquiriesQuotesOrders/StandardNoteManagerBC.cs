using System;
using LormeNix.Common.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Common.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of standard notes.
    /// </summary>
    public class StandardNoteManagerBC : RootEntityManagerBC<StandardNote, StandardNoteManagerBC>
    {
        protected override bool Realize(StandardNote entity)
        {
            return true;
        }

        /// <summary>
        /// Whether no other note of the category has the title.
        /// </summary>
        public bool IsStandardNoteTitleUnique(string title, Guid standardNoteId, Guid categoryId)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<bool, StandardNote>(StandardNoteBC.CustomFunction.IsStandardNoteTitleUnique, title, standardNoteId, categoryId);
        }
    }
}
