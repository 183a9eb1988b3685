/*
 * Creates and refreshes labels for gable framing entities and their labelled children through the
 * job's label manager. Each label gets settings resolved from the entity's label settings type,
 * colour, visibility and design tag masks, and text parsed from a template taken from those
 * settings. It is then marked as created in the Outlook view and given a location.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared;
using Daldaren.Entity;

namespace Daldaren.EntityManager
{
    internal partial class GableFramingLabelGenerator
    {
        private static ILabelSettings GetLabelSettings(IEntityLabel entity, IJobPortalEx jobPortal)
        {
            ILabelSettings settings = null;
            // Subgroup settings are built per entity type ID and application usage category, so
            // such entities must also implement IDynamicTypedEntity; other settings types are
            // created directly from the type, and a result that is not ILabelSettings yields null.
            if (entity.LabelSettingsType == typeof(DisplayEntityTypeSubGroupLabelSettings))
            {
                settings = jobPortal.Job.CreatePropertiesType<DisplayLabelManagerProperties>().ContainedProperties.CreateDisplayEntityTypeSubGroupLabelSettings(((IDynamicTypedEntity)entity).EntityTypeID, true, ((IDynamicTypedEntity)entity).ApplicationUsageCategory);
            }
            else
            {
                settings = jobPortal.Job.CreatePropertiesFromType(entity.LabelSettingsType) as ILabelSettings;
            }

            return settings;
        }

        internal static void CreateGableFramingLabel(GableFraming gableFraming, IJobPortalEx jobPortal)
        {
            // The framing's own label is created only when missing, whereas CreateLabels recreates
            // every child label on each call.
            if (gableFraming.Label == null)
            {
                CreateLabel(gableFraming, jobPortal);
            }
        }

        internal static void CreateLabels(GableFraming gableFraming, IJobPortalEx jobPortal)
        {
            foreach (IEntity entity in gableFraming.Entities)
            {
                if (entity is IEntityLabelGableFraming iLabelEntity)
                {
                    CreateLabel(iLabelEntity, jobPortal);
                }
            }
        }

        private static void CreateLabel(IEntityLabelGableFraming entity, IJobPortalEx jobPortal)
        {
            ILabelManager manager = jobPortal.Managers.LabelManager;
            ILabelSettings settings = GetLabelSettings(entity, jobPortal);

            // A new label instance replaces any label the entity already had.
            entity.Label = manager.NewInstance(settings, entity);
            entity.Label.ColorMask = entity.Label.Mask = entity.GetLabelMask();
            // The design tag mask is set only for entities that are design tags.
            if (entity is IDesignTag)
            {
                entity.Label.DesignTagMask = entity.GetDesignTagMask();
            }
            manager.ParseAndSetLabel(entity, GetLabelTemplate(settings));
            entity.Label.ViewTypeCreatedIn = ViewType.Outlook;
            entity.Label.CreateLocation();
        }

        /// <summary>
        /// Updating is the same as creating: the existing label is replaced with a new one.
        /// </summary>
        public static void UpdateLabel(IEntityLabelGableFraming entity, IJobPortalEx jobPortal)
        {
            CreateLabel(entity, jobPortal);
        }
    }
}
