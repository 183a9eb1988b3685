using Daldaren.Shared.MemberClassifications;

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    // A material row of the search-and-view model data and its member classification (parts 004,
    // 087 and 200's providers set it on the rows of their groups).
    public partial class ModelDataMaterial : ModelData
    {
        public MemberClassification MbrClassification { get; set; }
    }
}
