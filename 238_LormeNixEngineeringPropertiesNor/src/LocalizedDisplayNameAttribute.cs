using System.ComponentModel;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// A display name attribute that localizes a display name in a <see cref="PropertyGrid"/>.
    /// </summary>
    /// <remarks>
    /// The value of the PropertyNameAttributeFile::DisplayName property is used as a resource key 
    /// when performing a resource look-up.
    /// </remarks>
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Initializes a new instance of <see cref="LocalizedDisplayNameAttribute" /> class.
        /// </summary>
        /// <param name="resourceKey">
        /// A resource identifier.
        /// </param>
        public LocalizedDisplayNameAttribute(string resourceKey) : base(resourceKey) {}

        /// <summary>
        /// Localized description in a <see cref="PropertyGrid"/> that represents the property.
        /// </summary>
        public override string DisplayName => Properties.Resources.ResourceManager.GetString(base.DisplayName);
    }
}
