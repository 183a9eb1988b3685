using Daldaren.ServiceInterfaces.SettingsUpdate;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityManagerBase
    {
        /// <summary>
        /// A changed application setting that is display properties the manager owns (a manager
        /// that is IManagePropertiesUpdate, part 210's) is handed to its DisplayPropertiesUpdated;
        /// others do not concern the manager.
        /// </summary>
        public virtual void ApplicationSettingChanged(IDaldarenChangedApplicationSetting setting)
        {
            IManagePropertiesUpdate updated = this as IManagePropertiesUpdate;
            IDisplayProperties properties = setting as IDisplayProperties;
            if (updated != null && properties != null && updated.IsMyDisplayProperties(properties))
                updated.DisplayPropertiesUpdated(properties);
        }

        /// <summary>
        /// Puts the manager's own label tokens into the label text; a manager with none keeps the
        /// text (parts 088 and 210 override it).
        /// </summary>
        public virtual string ParseManagerSpecificLabelTokens(IEntityLabel entity, string labelText)
        {
            return labelText;
        }
    }
}
