using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using static Daldaren.Shared.Units;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.Settings;
using static Daldaren.SuiteHelpers.Facilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Contains information about the roof sheeting (decking/sheathing).
    /// </summary>
    [Serializable]
    public class RoofDeckingProperties : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of <see cref="RoofDeckingProperties"/>.
        /// </summary>
        public RoofDeckingProperties()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RoofDeckingProperties"/>.
        /// </summary>
        /// <param name="props"><see cref="RoofDeckingProperties"/> source from which to populate the
        /// new instance.</param>
        public RoofDeckingProperties(RoofDeckingProperties props)
            : this()
        {
            // A non-null list is rebuilt with NewInstance for the Decking category. A null list is
            // carried over as null.
            if (props.DeckingMaterialList != null)
            {
                this._deckingMaterialList = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Decking, props.DeckingMaterialList);
            }
            else
            {
                this._deckingMaterialList = props.DeckingMaterialList;
            }
            this.includeDecking = props.includeDecking;
        }

        /// <summary>
        /// Initializes the object instance to its default values.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            this.includeDecking = false;
        }

        /// <summary>
        /// The default material is static and built lazily, once, for the whole process, then
        /// shared by all instances.
        /// </summary>
        private void CheckDefaultMaterial()
        {
            if (null == defaultMaterial)
            {
                defaultMaterial = MaterialsFactory.CreateMaterialInstance(DefaultMaterials.DefaultDeckingMaterial(RootOrganization.Id), false);
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the structural <see cref=" IMaterial"/> to use to create structural decking.
        /// </summary>
        public IMaterial DeckingMaterial
        {
            get
            {
                IMaterial deckingMaterial = null;
                // The default material is returned whenever decking is off, the list is null, or
                // nothing is selected. So this getter returns the list's choice only when decking
                // is included.
                if (this.includeDecking && this.DeckingMaterialList != null && this.DeckingMaterialList.SelectedInstanceMaterial != null)
                {
                    deckingMaterial = this.DeckingMaterialList.SelectedInstanceMaterial;
                }
                else
                {
                    this.CheckDefaultMaterial();
                    deckingMaterial = defaultMaterial;
                }
                return deckingMaterial;
            }
        }

        /// <summary>
        /// Gets or sets whether to include roof decking when building planes for truss templates.
        /// </summary>
        public bool IncludeDecking
        {
            get { return this.includeDecking; }
            set { this.includeDecking = value; }
        }

        /// <summary>
        /// Gets or sets the list of materials to select from when creating decking.
        /// </summary>
        public NonDesignMaterialSelection DeckingMaterialList
        {
            get { return this._deckingMaterialList; }
            set { this._deckingMaterialList = value; }
        }

        /// <summary>
        /// Get the approximate depth of the decking in internal units.
        /// This is used when moving planes behind the truss lines.
        /// </summary>
        public float DeckingDepth
        {
            get
            {
                // default value just in case no decking is used
                float depth = float.NaN;

                IMaterial material = this.DeckingMaterial;
                if (material != null)
                {
                    if (material is ISheetMaterial)
                    {
                        depth = UnitsFactory.DefaultInstance.DistanceToInternal(((ISheetMaterial)material).ModeledThickness, LengthUnits.Thousandths);
                    }
                    else if (material is IUserDefinedFlatMaterial)
                    {
                        depth = UnitsFactory.DefaultInstance.DistanceToInternal(((IUserDefinedFlatMaterial)material).Thickness, LengthUnits.Thousandths);
                    }
                }

                // The fallback value is 1/24 inch given in thousandths units, converted to internal
                // units.
                if (float.IsNaN(depth))
                {
                    // 1/24" in internal units
                    depth = UnitsFactory.DefaultInstance.DistanceToInternal(1000f / 24f, LengthUnits.Thousandths);
                }
                return depth;
            }
        }
        #endregion

        #region Private Members

        #region Data Members
        private bool includeDecking = false;
        /// <summary>
        /// Static fields are never serialized. The default material is rebuilt on first use after
        /// loading.
        /// </summary>
        [NonSerialized()]
        private static IMaterial defaultMaterial = null;
        private NonDesignMaterialSelection _deckingMaterialList = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Decking, RootOrganization.Id);
        #endregion

        #endregion

        #region Serialization

        private RoofDeckingProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        public void OnDeserialization(Object sender)
        {
            // After loading, the deserialized list is replaced through Intern for the Decking
            // category.
            this._deckingMaterialList = NonDesignMaterialSelection.Intern(MaterialApplicationCategory.Decking, this._deckingMaterialList);
        }
        #endregion
    }
}
