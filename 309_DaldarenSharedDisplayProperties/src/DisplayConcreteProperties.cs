/*
 * Wraps a ConcreteProperties instance as display properties. On get, each Display* property turns
 * a stored value into an editor object (StringPicker, Distance, EnumPicker), and on set it writes
 * the edited value back. A composite child for additional products writes its changes back into
 * the same ConcreteProperties through a handler. Scheme name and scheme ID are exposed through
 * IPropertiesUsedInSchemedCommands. Setting PropertyState to Disabled or EnabledSelected gives the
 * contained properties a new scheme ID. The parameterless constructor does not build the composite
 * child; the two copy constructors do.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using LormeNix.Settings;
using LormeNix.AddIn.Resources;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using Daldaren.Shared.SchemesTemplates;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
	public class DisplayConcreteProperties
		: CompositeDisplayProperties, BribeLioSettings, IDisplaySavablePropertiesTemplate, IPropertiesUsedInSchemedCommands
	{
        /// <summary>
        /// This wrapper owns the instance: both copy constructors build a new ConcreteProperties
        /// instead of sharing the caller's.
        /// </summary>
        private ConcreteProperties properties;

        public DisplayConcreteProperties()
		{
			properties = new ConcreteProperties();
		}

        public DisplayConcreteProperties(DisplayConcreteProperties props)
		{
			properties = new ConcreteProperties(props.ContainedProperties);
            // The List constructor throws ArgumentNullException if the source's PossibleSchemes
            // has been set to null, since it requires a collection.
            this.PossibleSchemes = new List<string>(props.PossibleSchemes);
            InitializeCompositeDisplayItems();
		}

        public DisplayConcreteProperties(ConcreteProperties sourceProperties)
        {
            properties = new ConcreteProperties(sourceProperties);
            InitializeCompositeDisplayItems();
        }

		#region Class Data

        [Browsable(false)]
		public ConcreteProperties ContainedProperties
		{
			get
			{
				return properties;
			}
		}

        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(Strings.ID.CategoryScheme, 0)]
        [LocDisplayName(Strings.ID.Scheme)]
        [LocDescription(Strings.ID.DescriptionScheme)]
        [DynamicBrowsable("ViewedAsProperties")]
        [SortHint(0)]
        public StringPicker DisplaySchemes
        {
            // Builds a copy so the insert below does not change PossibleSchemes. Example:
            // PossibleSchemes [A, B] with selected scheme C gives a picker over [C, A, B] with C
            // current. With selected scheme B it gives [A, B] with B current.
            get
            {
                //Get a new copy of the possible schemes.
                List<string> possSchemes = new List<string>(this.PossibleSchemes);

                //Make sure the schemes list contains the selected scheme.
                if (!possSchemes.Contains(this.ContainedProperties.SelectedSchemeName))
                {
                    possSchemes.Insert(0, this.ContainedProperties.SelectedSchemeName);
                }

                return new StringPicker(possSchemes, this.ContainedProperties.SelectedSchemeName);
            }
            set
            {
                // The as cast stores null if the picker's current data is not a string.
                this.ContainedProperties.SelectedSchemeName = value.CurrentData as string;
            }
        }
		/// <summary>
		/// This is a list of the possible schemes the user can choose from
		/// </summary>
        private List<string> possibleSchemes = new List<string>();
        [Browsable(false)]
        public List<string> PossibleSchemes
        {
            get { return possibleSchemes; }
            set { possibleSchemes = value; }
        }

        /// <summary>
        /// Clearing first means repeated calls leave a single additional-products child, not
        /// several. The handler captures this wrapper, so edits in that child replace
        /// properties.AdditionalProducts through its setter.
        /// </summary>
        private void InitializeCompositeDisplayItems()
        {
            this.CompositeProperties.Clear();


            DisplayAdditionalProducts.ProductSpecificationsModifiedHandler handler = (updatedProductSelection) =>
            {
                this.properties.AdditionalProducts = updatedProductSelection;
            };
            var additionalProducts = new DisplayAdditionalProducts(this.properties.AdditionalProducts, handler);
            this.CompositeProperties.Add(additionalProducts);
        }

        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(ConcreteStrings.ConcreteProps_Category_Input, 2)]
        [SortHint(20)]
        [LocDisplayName(ConcreteStrings.ConcreteProps_Elevation)]
        [LocDescription(ConcreteStrings.ConcreteProps_Elevation_Description)]
        public Distance DisplayElevation
        {
            get
            {
                // Wraps the elevation with limits of -60 and 60 inches, both converted to internal
                // units.
                return new Distance(
                    this.ContainedProperties.Elevation,
                    UnitsFactory.DefaultInstance.DistanceToInternal(-60, LengthUnits.Inches),
                    UnitsFactory.DefaultInstance.DistanceToInternal(60, LengthUnits.Inches));
            }
            set
            {
                // Only the Value is stored. The limits exist only on the object the getter builds.
                this.ContainedProperties.Elevation = ((Distance)(value)).Value;
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(ConcreteStrings.ConcreteProps_Category_Input, 2)]
        [SortHint(25)]
        [LocDisplayName(ConcreteStrings.ConcreteProps_Depth)]
        [LocDescription(ConcreteStrings.ConcreteProps_Depth_Description)]
        public Distance DisplayDepth
        {
            get
            {
                return new Distance(this.ContainedProperties.Depth,
                    UnitsFactory.DefaultInstance.DistanceToInternal(12, LengthUnits.Meters),
                    UnitsFactory.DefaultInstance.DistanceToInternal(10, LengthUnits.Inches));
            }
            set
            {
                this.ContainedProperties.Depth = ((Distance)(value)).Value;
            }
        }


        [Browsable(true)]
        [CategorySortHint(Strings.ID.CategoryGeneral, 1)]
        [SortHint(1)]
        [LocDisplayName(ConcreteStrings.Concrete_InputMethod)]
        [LocDescription(ConcreteStrings.Concrete_InputMethod_Description)]
        public EnumPicker DisplayInputMethod
        {
            get
            {
                return new EnumPicker(this.ContainedProperties.ConcreteInputMethod);
            }
            set
            {
                // Casts the picker's current data back to the InputMethod enum before storing it.
                this.ContainedProperties.ConcreteInputMethod = (ConcreteProperties.InputMethod)(value.CurrentData);
            }
        }
        #endregion
		#region ISettingStorageIdentification


        [Browsable(false)]
        public Guid SettingsID
        {
            // Returns the same constant GUID on every read, so all instances of this class share
            // one settings ID. SchemeID, by contrast, differs per instance.
            get
            {
                return new Guid("0EDCDED1-F664-4852-A353-7CD8CB748E66");
            }
        }

        #endregion
        #region IPropertiesUsedInSchemedCommands Members

        Guid IPropertiesUsedInSchemedCommands.ID
        {
            get
            {
                // The scheme ID for schemed commands comes from the contained properties, so it
                // changes whenever PropertyState assigns a new one.
                return this.ContainedProperties.SchemeID;
            }
        }

        string IPropertiesUsedInSchemedCommands.SchemeName
        {
            get
            {
                return this.ContainedProperties.SelectedSchemeName;
            }
            set
            {
                this.ContainedProperties.SelectedSchemeName = value;
            }
        }

        #endregion


        #region DisplayPropertiesBase Members

        public override Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage("concrete.inputConcrete.ico");
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return AddInStrings.Text(ConcreteStrings.Concrete);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return AddInStrings.Text(ConcreteStrings.Concrete);
            }
        }
        [Browsable(false)]
        public override DisplayPropertiesState PropertyState
        {
            get
            {
                return base.PropertyState;
            }
            set
            {
                // The base state is set first, so the new scheme ID is assigned only after the
                // state change.
                base.PropertyState = value;

                // Only these two states replace the scheme ID; any other state keeps the current
                // ID.
                if (value == DisplayPropertiesState.Disabled || value == DisplayPropertiesState.EnabledSelected)
                {
                    ContainedProperties.SchemeID = Guid.NewGuid();
                }
            }
        }
        
        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns></returns>
        public override PropertiesBase GetBaseProperties()
        {
            // Returns the contained ConcreteProperties itself, so changes made through the result
            // affect this wrapper.
            return properties;
        }

        #endregion
        #region BribeLioSettings Members

        [Browsable(false)]
        public override SettingCategory SettingDefaultCategory
        {
            get
            {
                // No default setting category is given for these settings.
                return null;
            }
        }

        #region IModelInstantiatedSettings Members

        [Browsable(false)]
        public bool InEditMode
        {
            get
            {
                // A plain stored flag: setting it has no other effect here.
                return inEditMode;
            }
            set
            {
                inEditMode = value;
            }
        }

        
        private bool inEditMode;

        #endregion

        #endregion
    }
}
