/*
 * Pairs a user-defined material handle with an application category node by passing both to the
 * ApplicationHandle base constructor.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class UserDefinedMaterialApplication : ApplicationHandle
    {
        private readonly UserDefinedMaterialHandle _materialHandle;

        public UserDefinedMaterialApplication(UserDefinedMaterialHandle materialHandle, ApplicationCategoryNode appCat) : base(materialHandle, appCat)
        {
            _materialHandle = materialHandle;
        }
    }
}
