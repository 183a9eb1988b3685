/*
 * Identifies a material only by a nullable Guid; with no equality override, two instances holding
 * the same MaterialID are still different objects.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class Material
    {
        public Material()
        {
        }

        public Material(System.Guid? materialID)
        {
            MaterialID = materialID;
        }

        public System.Guid? MaterialID { get; set; }
    }
}
