using System;
using System.Collections.Generic;
using System.Threading;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.RawDataAccess.EntityTranslations;
using LormeNix.Reporting.ReportEngine.Localization;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	public static class EntityTranslationHelper
	{
		/// <summary>
		/// _usePseudoLocalization is static readonly and never assigned here, so the
		/// pseudo-localization branch runs only if it is set elsewhere.
		/// </summary>
		private static readonly bool _usePseudoLocalization;
		private static TranslationMap _localeMap;

		/// <summary>
		/// Loaded once on first use and then kept for the process; the lazy check has no lock, so
		/// two threads may each load the map and the later one wins.
		/// </summary>
		private static TranslationMap LocaleMap => _localeMap ?? (_localeMap = LoadTranslationMap());

		/// <summary>
		/// Create an instance of <see cref="EntityTranslations"/>. 
		/// This will initialize the <see cref="EntityTranslations.Locale"/>, <see cref="EntityTranslations.EntityTypeName"/>, and <see cref="EntityTranslations.EntityId"/>
		/// properties but will not update the entity's <see cref="ILocalizableEntity.UiDescription"/> or <see cref="ILocalizableEntity.UiName"/> values. 
		/// This is an important distinction because the translations should not be applied to entities who's source of presentation is not the database. 
		/// Examples of this include derived schemes and entities marked as <see cref="SchemaSource.LormeNix"/>.
		/// </summary>
		/// <param name="locale">The locale used for the translation.</param>
		/// <param name="entity">The entity being translated.</param>
		/// <returns>An instance of <see cref="EntityTranslations"/>.</returns>
		public static EntityTranslations CreateEntityTranslations(string locale, ILocalizableEntity entity)
		{
			// The type name and LocalizationId form the key that UpdateTranslations and
			// GetEntityTranslations use to find this entity's entry again.
			return new EntityTranslations(locale, entity.GetType().Name, entity.LocalizationId);
		}

		/// <summary>
		/// Set the <see cref="ILocalizableEntity.UiName"/> and <see cref="ILocalizableEntity.UiDescription"/> properties
		/// using the appropriate translation. 
		/// </summary>
		/// <param name="entity">The entity being localized.</param>
		public static void LocalizeEntity(ILocalizableEntity entity)
		{
			if (entity == null)
				return;

			// Pseudo-localization ignores the translation map entirely and never reads the current
			// UI culture.
			if (_usePseudoLocalization)
			{
				// null these out so that the initial values are set from the localization xml.
				entity.UiName = null;
				entity.UiDescription = null;

				// UiName was just set to null, so whatever PseudoLocalize returns depends on the
				// entity resetting the property from its localization source.
				entity.UiName = LocalizationManager.PseudoLocalize(entity.UiName);
				entity.UiDescription = LocalizationManager.PseudoLocalize(entity.UiDescription);
			}
			else
			{
				// Lookup goes culture name, then entity type name, then LocalizationId; a miss at
				// any level leaves UiName and UiDescription unchanged.
				if (LocaleMap.TryGetValue(Thread.CurrentThread.CurrentUICulture.Name, out var typeTranslationMap) == false)
				{
					return;
				}

				if (typeTranslationMap.TryGetValue(entity.GetType().Name, out var entityTranslationsMap) == false)
				{
					return;
				}

				if (entityTranslationsMap.TryGetValue(entity.LocalizationId, out var entityTranslations) == false)
				{
					return;
				}

				// TryGetTranslations gets the type and id again and can still decline, so a
				// matching map entry does not guarantee the entity is changed.
				if (entityTranslations.TryGetTranslations(entity.GetType(), entity.LocalizationId, out var nameTranslation, out var descriptionTranslation))
				{
					entity.UiName = nameTranslation;
					entity.UiDescription = descriptionTranslation;
				}
			}
		}

		/// <summary>
		/// Updates existing translation keyed by <see cref="EntityTranslations.Locale"/>, <see cref="EntityTranslations.EntityTypeName"/>, and <see cref="EntityTranslations.EntityId"/>.
		/// </summary>
		/// <param name="translations">The <see cref="EntityTranslations"/> for the entity. This instance must have been created by calling <see cref="CreateEntityTranslations"/></param>
		public static void UpdateTranslations(EntityTranslations translations)
		{
			// IsPopulated is passed to every lookup level, so whether a missing level stops the
			// update or is created depends on that flag.
			if (LocaleMap.TryGetValue(translations.Locale, translations.IsPopulated, out var typeTranslationMap) == false)
			{
				return;
			}

			if (typeTranslationMap.TryGetValue(translations.EntityTypeName, translations.IsPopulated, out var entityTranslationsMap) == false)
			{
				return;
			}

			if (entityTranslationsMap.TryGetValue(translations.EntityId, translations.IsPopulated, out var existing) == false)
			{
				return;
			}

			// Changes go into the cached map only; nothing is persisted until SaveTranslations is
			// called.
			existing.Update(translations);
		}

		/// <summary>
		/// Retrieves the <see cref="List{EntityTranslations}"/> associated with the specified <see cref="ILocalizableEntity"/>. Each item in the collection is a clone of the
		/// <see cref="EntityTranslations"/> instance.
		/// </summary>
		/// <param name="entity">The entity whose translations are to be retrieved.</param>
		/// <returns>The cloned <see cref="List{EntityTranslations}"/>.</returns>
		public static List<EntityTranslations> GetEntityTranslations(ILocalizableEntity entity)
		{
			// Capacity is the number of locales, because each locale can add at most one clone.
			var entityTranslations = new List<EntityTranslations>(LocaleMap.Count);
			foreach (var typeTranslationsMap in LocaleMap.Values)
			{
				if (typeTranslationsMap.TryGetValue(entity.GetType().Name, out var entityTranslationsMap) &&
				    entityTranslationsMap.TryGetValue(entity.LocalizationId, out var translations))
				{
					// Clones are returned so callers can edit them without changing the cache;
					// UpdateTranslations pushes the edits back.
					entityTranslations.Add((EntityTranslations)translations.Clone());
				}
			}

			return entityTranslations;
		}

		/// <summary>
		/// Save all <see cref="ILocalizableEntity"/> translations for the specified ownership type.
		/// </summary>
		/// <param name="ownerType">The <see cref="TranslationOwnerType"/>.</param>
		/// <returns>A collection of <see cref="BrokenRule"/> instances describing the validation errors.</returns>
		public static List<BrokenRule> SaveTranslations(TranslationOwnerType ownerType)
		{
			var brokenRules = new List<BrokenRule>();
			var reportingSettingsManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
			// Only entries for the given owner type are serialized, so saving client translations
			// does not write system entries.
			var xml = LocaleMap.ToXmlString(ownerType);
			brokenRules.AddRange(reportingSettingsManagerBC.UpdateEntityTranslations(xml, ownerType));
			return brokenRules;
		}

		private static TranslationMap LoadTranslationMap()
		{
			var reportingSettingsManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
			reportingSettingsManagerBC.GetEntityTranslationsXml(out var systemXml, out var clientXml);

			var translationMap = new TranslationMap();

			// System translations load before client ones; if LoadXmlString overwrites existing
			// entries, client values take precedence.
			if (string.IsNullOrEmpty(systemXml) == false)
			{
				translationMap.LoadXmlString(systemXml, TranslationOwnerType.LormeNix);
			}

			if (string.IsNullOrEmpty(clientXml) == false)
			{
				translationMap.LoadXmlString(clientXml, TranslationOwnerType.OperatingCompany);
			}

			return translationMap;
		}
	}
}
