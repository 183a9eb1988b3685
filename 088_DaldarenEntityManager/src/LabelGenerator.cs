/*
 * Builds and attaches labels to the entities of an outlooker framing. For each entity, label
 * settings come from its settings type and become a new label from the job portal's label manager.
 * The label then gets its masks, the parsed text of the settings' template, the auto-frame view
 * type and a location. CreateOutlookerFramingLabel labels the framing only when it has none, while
 * CreateLabels and UpdateLabel always build a new label over any existing one.
 */
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using ILabelSettings = Daldaren.Shared.DisplayProperties.ILabelSettings;

namespace Daldaren.EntityManager
{
    internal partial class LabelGenerator
    {
        private static ILabelSettings GetLabelSettings(IEntityLabel entity, IJobPortalEx jobPortal)
        {
            ILabelSettings labelSettings;

            // Subgroup settings need the entity's type ID and usage category, so the entity is
            // cast to IDynamicTypedEntity, which throws if it does not implement it.
            if (entity.LabelSettingsType == typeof(DisplayEntityTypeSubGroupLabelSettings))
                labelSettings = jobPortal.Job.CreatePropertiesType<DisplayLabelManagerProperties>().ContainedProperties.CreateDisplayEntityTypeSubGroupLabelSettings(((IDynamicTypedEntity)entity).EntityTypeID, true, ((IDynamicTypedEntity)entity).ApplicationUsageCategory);
            else
                labelSettings = jobPortal.Job.CreatePropertiesFromType(entity.LabelSettingsType) as ILabelSettings;

            return labelSettings;
        }

        internal static void CreateOutlookerFramingLabel(OutlookerFraming of, IJobPortalEx jobPortal)
        {
            if (of.Label == null)
            {
                CreateLabel(of, jobPortal);
            }
        }
        internal static void CreateLabels(OutlookerFraming of, IJobPortalEx jobPortal)
        {
            foreach (IEntity item in of.Entities)
            {
                // Entities without IEntityLabelOutlooker are skipped.
                if (item is IEntityLabelOutlooker entity)
                    CreateLabel(entity, jobPortal);
            }
        }

        private static void CreateLabel(IEntityLabelOutlooker entity, IJobPortalEx jobPortal)
        {
            var labelManager = jobPortal.Managers.LabelManager;
            var labelSettings = GetLabelSettings(entity, jobPortal);
            entity.Label = labelManager.NewInstance(labelSettings, entity);
            // Both masks get the same value.
            entity.Label.ColorMask = entity.Label.Mask = entity.GetLabelMask();
            if (entity is IDesignTag)
                entity.Label.DesignTagMask = entity.GetDesignTagMask();

            labelManager.ParseAndSetLabel(entity, GetLabelTemplate(labelSettings));

            entity.Label.ViewTypeCreatedIn = ViewType.AutoFrame;
            entity.Label.CreateLocation();
        }

        public static void UpdateLabel(IEntityLabelOutlooker entity, IJobPortalEx jobPortal)
        {
            // Runs a full rebuild, replacing the current label.
            CreateLabel(entity, jobPortal);
        }
    }
}
