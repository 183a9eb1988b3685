/*
 * Wraps a masked-features settings collection for display. The constructor builds a private copy
 * with one entry per feature id known to MaskedFeaturesRegistrar, taking the caller's settings for
 * an id where present and a fresh default otherwise. ResetCompositeProperties then wraps each
 * entry in a display child, so the display tree and the copied collection stay one-to-one.
 */
using System;
using System.ComponentModel;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Settings;

namespace LormeNix.DisplayProperties
{
    [Serializable]
    [PersistentlySerializable]
    public class DisplayMaskedFeaturesCollectionSetting : CompositeDisplayProperties, ICommonProgramSettings, IUserSettings, ISettingStorageIdentification
    {
        /// <summary>
        /// Owned copy built in the constructor; it is never the instance the caller passed in.
        /// </summary>
        private MaskedFeaturesCollectionSettings _featuresCollection;

        /// <summary>
        /// Constructor for use by settings
        /// </summary>
        public DisplayMaskedFeaturesCollectionSetting()
            : this(new MaskedFeaturesCollectionSettings())
        {
        }

        /// <summary>
        /// Constructor for use by api
        /// </summary>
        public DisplayMaskedFeaturesCollectionSetting(MaskedFeaturesCollectionSettings featuresCollection)
        {
            // A null collection is rejected before any copying, so _featuresCollection is never
            // left half-built.
            if (featuresCollection == null)
            {
                throw new ArgumentNullException("featuresCollection");
            }

            // Clone the features so that we may not impact the callers settings
            _featuresCollection = new MaskedFeaturesCollectionSettings();
            // Driving the loop from the registrar's ids gives exactly one entry per registered id,
            // in registrar order; features in the caller's collection with an unregistered id are
            // dropped.
            foreach (var id in MaskedFeaturesRegistrar.FeaturesMap.Keys)
            {
                // If the caller's collection holds the same id twice, only the first match is
                // copied.
                var feature = featuresCollection.Features.FirstOrDefault(f => f.FeatureId == id);
                if (feature != null)
                {
                    _featuresCollection.AddFeature(new MaskedFeatureSettings(feature));
                }
                else
                {
                    // An id missing from the caller's collection still gets an entry, built from
                    // the id alone.
                    _featuresCollection.AddFeature(new MaskedFeatureSettings(id));
                }
            }

            // This must run after the copy is filled, or the display children would not match the
            // collection.
            ResetCompositeProperties();
        }

        private void ResetCompositeProperties()
        {
            // Clearing first keeps a repeated call from adding a second display child per feature.
            CompositeProperties.Clear();
            foreach (var feature in _featuresCollection.Features)
            {
                CompositeProperties.Add(new DisplayMaskedFeatureSettings(feature));
            }
        }

        [Browsable(false)]
        public MaskedFeaturesCollectionSettings ContainedProperties
        {
            get
            {
                return _featuresCollection;
            }
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            // Returns the internal copy, not the collection given to the constructor.
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return Strings.Text(PropertyStrings.MaskedFeaturePropertyName);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return this.DisplayPropertyName;
            }
        }

        public override bool Browsable
        {
            get
            {
                // With no features the setting is hidden even if the base flag is true; the setter
                // only changes the base flag.
                return base.Browsable && _featuresCollection.Features.Any();
            }
            set
            {
                base.Browsable = value;
            }
        }

        [Browsable(false)]
        public Guid SettingsID
        {
            // The same constant Guid is returned on every call and by every instance.
            get
            {
                // these need not be locked down, but only a string representation of the guid
                return new Guid("2B501EB1-18A1-4C21-8CE9-1AE80E03B9AA");
            }
        }
    }
}
