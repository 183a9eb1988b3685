/*
 * Wraps one ApplicationCategory with transactional Update and Delete. It also gets or inserts the
 * MaterialCategoryApplication for a material category, which is looked up by that category's Guid.
 */
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface IApplicationCategoryProvider : IProvider
    {
        ApplicationCategory ApplicationCategory { get; }

        IApplicationCategoryProvider Update(ITransactionProvider transaction, ApplicationCategory item);

        void Delete(ITransactionProvider transaction, IApplicationCategoryProvider self);

        IMaterialCategoryApplicationProvider GetMaterialCategoryApplication(System.Guid matCatId);

        IMaterialCategoryApplicationProvider InsertMaterialCategoryApplication(ITransactionProvider transaction, MaterialCategoryApplication item);
    }
}
