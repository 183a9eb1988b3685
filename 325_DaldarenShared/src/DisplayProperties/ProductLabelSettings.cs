using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How an engineered (i-level) product is named in a member's label (part 204's wood wall
    /// header fills its label token so).
    /// </summary>
    public class ProductLabelSettings
    {
        /// <summary>
        /// The label prefix of an engineered product: the first word of its product name (the
        /// series, "TJI" of "TJI 210"); empty for any other material or none.
        /// </summary>
        public string ProductPrefix(IMaterial material)
        {
            if (!(material is IEWP) || string.IsNullOrEmpty(material.ProductName))
                return string.Empty;
            string name = material.ProductName.Trim();
            int space = name.IndexOf(' ');
            return space > 0 ? name.Substring(0, space) : name;
        }
    }
}
