// The NBCC data kept on a member (parts 134, 186, 209): the code part it is designed to, its
// importance and the snow factors its loads were worked out with.
namespace Daldaren.ServiceInterfaces.NBCC
{
    public enum LoadingStandardParts
    {
        Part4,
        Part9,
    }

    public class NBCCMembersLoadingStandardData : IMembersLoadingStandardData
    {
        public NBCCMembersLoadingStandardData(LoadingStandardParts loadingStandardPart, int importanceCategory)
        {
            LoadingStandardPart = loadingStandardPart;
            ImportanceCategory = importanceCategory;
        }

        public LoadingStandardParts LoadingStandardPart { get; }

        public int ImportanceCategory { get; }

        public float Ca { get; set; }

        public float Cb { get; set; }

        public float Ce { get; set; }

        public float Cr { get; set; }

        public float Cs { get; set; }

        public float Cw { get; set; }

        public float Ct { get; set; }
    }
}
