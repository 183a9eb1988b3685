/*
 * Holds gable end bracing settings for a lower zone and an upper zone, plus one bracing material
 * and a brick veneer flag. Each zone has a bracing option, a brace spacing and a map from bracing
 * option to ledger material. The ledger material getters look up the map under the zone's current
 * option and create a default material on first access, so each option keeps its own choice.
 * Copying and deserialization pass every material through NonDesignMaterialSelection.Intern, and
 * AreEquivalent then compares materials by reference. Persistence goes through SerializeHelper,
 * followed by the OnDeserialization callback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using static Daldaren.SuiteHelpers.Facilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A container class for the display representation of the GableEndBracingProperties class.
    /// </summary>
    [Serializable()]
    public class GableEndBracingProperties : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GableEndBracingProperties"/> class.
        /// </summary>
        public GableEndBracingProperties()
            : base()
        {
            // Both zones start at NoBraceUpper, with the spacing looked up from
            // GableEndBraceSpacings for that option. The maps start empty, and the bracing
            // material stays null until the BracingMaterial getter first creates it.
            this._lowerBracingOption = GableEndBracingLedgerOptions.NoBraceUpper;
            this._lowerGableBraceSpacing = GableEndBracingCreationProperties.GableEndBraceSpacings[this._lowerBracingOption];
            this._lowerBracingLedgerMaterials = new Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection>();

            this._upperBracingOption = GableEndBracingLedgerOptions.NoBraceUpper;
            this._upperGableBraceSpacing = GableEndBracingCreationProperties.GableEndBraceSpacings[this._upperBracingOption];
            this._upperBracingLedgerMaterials = new Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection>();

            this._brickVeneer = false;
        }

        public GableEndBracingProperties(GableEndBracingProperties from)
        {
            // A null or self source returns early and leaves every field at its type default: the
            // options at the enum default, the spacings at 0 and the maps and material null. The
            // lazy getters later create the maps on demand.
            if (from == null || ReferenceEquals(this, from))
            {
                return;
            }

            this._lowerBracingOption = from._lowerBracingOption;
            this._lowerGableBraceSpacing = from._lowerGableBraceSpacing;
            // Each map is rebuilt as a new dictionary holding interned values, so later adds or
            // replacements on this object do not reach the source's maps.
            this._lowerBracingLedgerMaterials = this.InternBracingLedgerMaterials(from._lowerBracingLedgerMaterials);
            this._upperBracingOption = from._upperBracingOption;
            this._upperGableBraceSpacing = from._upperGableBraceSpacing;
            this._upperBracingLedgerMaterials = this.InternBracingLedgerMaterials(from._upperBracingLedgerMaterials);
            this._bracingMaterial = this.InternBracingLedgerMaterials(from._bracingMaterial);
            this._brickVeneer = from._brickVeneer;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the LowerBracingOption property.
        /// </summary>
        public GableEndBracingLedgerOptions LowerBracingOption
        {
            get
            {
                return this._lowerBracingOption;
            }
            // Stores only the option and leaves LowerGableBraceSpacing unchanged. The next
            // LowerBracingLedgerMaterial access uses the new option as its key.
            set
            {
                this._lowerBracingOption = value;
            }
        }

        /// <summary>
        /// Gets or sets the LowerGableBraceSpacing property.
        /// </summary>
        public float LowerGableBraceSpacing
        {
            get
            {
                return this._lowerGableBraceSpacing;
            }
            set
            {
                this._lowerGableBraceSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets the LowerBracingLedgerMaterial property.
        /// </summary>
        public NonDesignMaterialSelection LowerBracingLedgerMaterial
        {
            get
            {
                // Reading can change state. For example, with option BraceBoth and no entry yet, a
                // new default material is added under BraceBoth and returned. Later reads return
                // that same instance until the setter replaces it.
                if(Object.ReferenceEquals(this._lowerBracingLedgerMaterials, null))
                {
                    this._lowerBracingLedgerMaterials = new Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection>();
                }
                if(!this._lowerBracingLedgerMaterials.ContainsKey(this.LowerBracingOption))
                {
                    this._lowerBracingLedgerMaterials.Add(this.LowerBracingOption, NonDesignMaterialSelection.NewInstance(GableEndBracingCreationProperties.BracingLedgerAppCat, RootOrganization.Id));
                }
                return this._lowerBracingLedgerMaterials[this.LowerBracingOption];
            }
            set
            {
                // The setter also creates the map when it is still null.
                if(Object.ReferenceEquals(this._lowerBracingLedgerMaterials, null))
                {
                    this._lowerBracingLedgerMaterials = new Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection>();
                }
                // Adds or overwrites the entry for the current option only. Materials stored under
                // other options stay in the map.
                this._lowerBracingLedgerMaterials[this.LowerBracingOption] = value;
            }
        }
        /// <summary>
        /// Gets or sets the UpperBracingOption property.
        /// </summary>
        public GableEndBracingLedgerOptions UpperBracingOption
        {
            get
            {
                return this._upperBracingOption;
            }
            set
            {
                this._upperBracingOption = value;
            }
        }

        /// <summary>
        /// Gets or sets the UpperGableBraceSpacing property.
        /// </summary>
        public float UpperGableBraceSpacing
        {
            get
            {
                return this._upperGableBraceSpacing;
            }
            set
            {
                this._upperGableBraceSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets the UpperBracingLedgerMaterial property.
        /// </summary>
        public NonDesignMaterialSelection UpperBracingLedgerMaterial
        {
            get
            {
                // Mirrors the lower getter. The null map is created lazily, and a default ledger
                // material is added under the upper option the first time that option is read.
                if(Object.ReferenceEquals(this._upperBracingLedgerMaterials, null))
                {
                    this._upperBracingLedgerMaterials = new Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection>();
                }
                if(!this._upperBracingLedgerMaterials.ContainsKey(this.UpperBracingOption))
                {
                    this._upperBracingLedgerMaterials.Add(this.UpperBracingOption, NonDesignMaterialSelection.NewInstance(GableEndBracingCreationProperties.BracingLedgerAppCat, RootOrganization.Id));
                }
                return this._upperBracingLedgerMaterials[this.UpperBracingOption];
            }
            set
            {
                if(Object.ReferenceEquals(this._upperBracingLedgerMaterials, null))
                {
                    this._upperBracingLedgerMaterials = new Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection>();
                }
                // Adds or overwrites the entry for the current upper option only.
                this._upperBracingLedgerMaterials[this.UpperBracingOption] = value;
            }
        }

        /// <summary>
        /// Gets or sets the BrickVeneer property.
        /// </summary>
        public bool BrickVeneer
        {
            get
            {
                return this._brickVeneer;
            }
            set
            {
                this._brickVeneer = value;
            }
        }

        /// <summary>
        /// Gets or sets the BracingMaterial property.
        /// </summary>
        public NonDesignMaterialSelection BracingMaterial
        {
            get
            {
                // Creates a default material on first read. An object whose getter has run
                // therefore holds a fresh instance, while one never read still holds null, and
                // AreEquivalent treats the two as different.
                if (_bracingMaterial == null)
                {
                    _bracingMaterial = NonDesignMaterialSelection.NewInstance(GableEndBracingCreationProperties.BracingLedgerAppCat, RootOrganization.Id);
                }
                return _bracingMaterial;
            }
            set
            {
                this._bracingMaterial = value;
            }
        }

        #endregion

        #region serialization

        /// <summary>
        /// Initializes a new instance of the <see cref="GableEndBracingProperties"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        private GableEndBracingProperties(SerializationInfo info, StreamingContext context)
        {
            // Fills the fields from the stored data. Interning happens later, in
            // OnDeserialization, once the whole object graph has been read.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the object's data through SerializeHelper.DataOut.
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion

        #region public methods

        public override void InitializeDefaultValues()
        {
            // Resets both zones to BraceBoth with the matching table spacing, replaces both maps
            // with empty ones and clears brick veneer.
            this._lowerBracingOption = GableEndBracingLedgerOptions.BraceBoth;
            this._lowerGableBraceSpacing = GableEndBracingCreationProperties.GableEndBraceSpacings[this._lowerBracingOption];
            this._lowerBracingLedgerMaterials = new Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection>();

            this._upperBracingOption = GableEndBracingLedgerOptions.BraceBoth;
            this._upperGableBraceSpacing = GableEndBracingCreationProperties.GableEndBraceSpacings[this._upperBracingOption];
            this._upperBracingLedgerMaterials = new Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection>();

            this._brickVeneer = false;
        }
        #endregion

        #region Related Functions

        /// <summary>
        /// Interns the materials after deserialization.
        /// </summary>
        /// <param name="sender"></param>
        public void OnDeserialization(Object sender)
        {
            // Intern the materials.
            this._lowerBracingLedgerMaterials = this.InternBracingLedgerMaterials(this._lowerBracingLedgerMaterials);
            // Each map is replaced by a new dictionary whose values are the interned instances,
            // and the bracing material gets the same treatment.
            this._upperBracingLedgerMaterials = this.InternBracingLedgerMaterials(this._upperBracingLedgerMaterials);
            this._bracingMaterial = this.InternBracingLedgerMaterials(this._bracingMaterial);
        }

        private bool AreDictionariesEquivalent(Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection> dict1, Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection> dict2)
        {
            bool result = false;
            // Two maps match only when they hold the same keys and the very same material
            // instances. A null map counts as an empty one.
            if (dict1 == null || dict2 == null)
            {
                return (dict1 == null || dict1.Count == 0) && (dict2 == null || dict2.Count == 0);
            }
            // Equal counts plus every key of dict1 found in dict2 means both maps hold the same
            // key set. For example, {BraceBoth: m1} against {BraceBoth: m2} is false when m2 is a
            // different instance, even if it has the same content.
            if (dict1.Count == dict2.Count)
            {
                result = true;
                foreach (var entry in dict1)
                {
                    NonDesignMaterialSelection dict2Value;
                    if (dict2.TryGetValue(entry.Key, out dict2Value))
                    {
                        if (!ReferenceEquals(dict2Value, entry.Value))
                        {
                            result = false;
                            break;
                        }
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Determines whether the element's current state is equivalent to the specified <paramref name="other"/> element's.
        /// </summary>
        /// <param name="other">The element to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the element is equivalent to the specified element; otherwise <c>false</c>.
        /// </returns>
        public bool AreEquivalent(GableEndBracingProperties other)
        {
            // Dereferences other without a null check, so the caller must pass an instance.
            // Spacings use exact float equality, and materials are compared by reference, which
            // depends on both sides holding instances obtained through Intern.
            return this._lowerBracingOption == other._lowerBracingOption
                   && this._lowerGableBraceSpacing == other._lowerGableBraceSpacing
                   && this.AreDictionariesEquivalent(this._lowerBracingLedgerMaterials, other._lowerBracingLedgerMaterials)
                   && this._upperBracingOption == other._upperBracingOption
                   && this._upperGableBraceSpacing == other._upperGableBraceSpacing
                   && this.AreDictionariesEquivalent(this._upperBracingLedgerMaterials, other._upperBracingLedgerMaterials)
                   && ReferenceEquals(this._bracingMaterial, other._bracingMaterial)
                   && this._brickVeneer == other._brickVeneer;
        }

        /// <summary>
        /// A null material stays null. A non-null material is replaced by the instance that Intern
        /// returns for the ledger application category.
        /// </summary>
        private NonDesignMaterialSelection InternBracingLedgerMaterials(NonDesignMaterialSelection material)
        {
            if (material != null)
            {
                return NonDesignMaterialSelection.Intern(GableEndBracingCreationProperties.BracingLedgerAppCat, material);
            }
            return null;
        }

        /// <summary>
        /// Builds a new dictionary on each call and keeps the same keys. A null map stays null, so
        /// the lazy getters can still create it later.
        /// </summary>
        private Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection> InternBracingLedgerMaterials(Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection> materials)
        {
            if (materials != null)
            {
                Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection> internedMaterials = new Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection>();
                foreach (var material in materials)
                {
                    internedMaterials[material.Key] = this.InternBracingLedgerMaterials(material.Value);
                }
                return internedMaterials;
            }
            return null;
        }

        #endregion

        #region private variables

        /// <summary>
        /// Lower zone state. The spacing is taken from GableEndBraceSpacings when the option is set
        /// in a constructor or in InitializeDefaultValues; the option setter leaves it unchanged.
        /// </summary>
        private GableEndBracingLedgerOptions _lowerBracingOption;
        private float _lowerGableBraceSpacing;
        private Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection> _lowerBracingLedgerMaterials;

        /// <summary>
        /// Upper zone state, kept in the same way as the lower zone.
        /// </summary>
        private GableEndBracingLedgerOptions _upperBracingOption;
        private float _upperGableBraceSpacing;
        private Dictionary<GableEndBracingLedgerOptions, NonDesignMaterialSelection> _upperBracingLedgerMaterials;

        private bool _brickVeneer;

        private NonDesignMaterialSelection _bracingMaterial;
        #endregion
    }
}
