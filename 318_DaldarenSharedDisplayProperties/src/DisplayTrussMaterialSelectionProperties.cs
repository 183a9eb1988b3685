/*
 * Wraps a truss material selection set so it can be shown and edited. It keeps its own copy of the
 * underlying TrussMaterialSelectionProperties and builds one DisplayTrussTypeMaterialProperties
 * child for each entry in it. It then marks the starting values of the whole tree as defaults.
 * Edits made through the children reach the contained set only when GetBaseProperties rebuilds it
 * from them. As a legacy job setting, it names a replacement settings type, can convert itself
 * into that type, and reports a fixed settings identifier.
 */
using System;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable()]
    public class DisplayTrussMaterialSelectionProperties : CompositeDisplayProperties, ILegacyJobSettings
    {
        /// <summary>
        /// Owned copy of the underlying set. GetBaseProperties clears and refills this same
        /// instance, so ContainedProperties shows the children's edits only after that call.
        /// </summary>
        TrussMaterialSelectionProperties properties;

        [Browsable(false)]
        public TrussMaterialSelectionProperties ContainedProperties
        {
            get { return properties; }
        }
        
        public DisplayTrussMaterialSelectionProperties(TrussMaterialSelectionProperties trussMaterialSelectionProps)
        {
            // Copies the argument, so edits made through this display object do not reach the
            // caller's instance.
            this.properties = new TrussMaterialSelectionProperties(trussMaterialSelectionProps);
            InitializeChildDisplayTrussTypes();
        }

        public DisplayTrussMaterialSelectionProperties(TrussMaterialsScheme externalScheme)
        {
            properties = TrussMaterialSelectionProperties.LoadMaterialsFromScheme(externalScheme);
            InitializeChildDisplayTrussTypes();
        }

        public static DisplayTrussMaterialSelectionProperties LoadMaterialsFromScheme(TrussMaterialsScheme externalScheme)
        {
            // The loaded set goes through the copying constructor, so the result holds a copy of
            // what the scheme load returned.
            return new DisplayTrussMaterialSelectionProperties(TrussMaterialSelectionProperties.LoadMaterialsFromScheme(externalScheme));
        }

        /// <summary>
        /// Each child is registered twice: in this collection, which GetBaseProperties enumerates,
        /// and in the base composite collection. Stamping walks the tree from the root after each
        /// child is added. By the end, every node, including children added earlier, has its
        /// present values marked as defaults. With no entries, nothing is stamped.
        /// </summary>
        void InitializeChildDisplayTrussTypes()
        {
            foreach (TrussTypeMaterialProperties trussTypeMaterialProps in properties)
            {
                DisplayTrussTypeMaterialProperties displayTrussTypeMaterialProps = new DisplayTrussTypeMaterialProperties(trussTypeMaterialProps);
                this.Add(displayTrussTypeMaterialProps);
                ((DisplayPropertiesCollection)base.CompositeProperties).Add(displayTrussTypeMaterialProps);
                
                StampDefaultValuesRecursive(this);
            }
        }

        /// <summary>
        /// Depth-first: marks the node's current values as defaults, then recurses into each child.
        /// Every node reached is cast to DisplayPropertiesCollection.
        /// </summary>
        void StampDefaultValuesRecursive(DisplayPropertiesBase dispProps)
        {
            dispProps.StampValuesAsDefault();
            foreach (DisplayPropertiesBase trussTypeProps in (DisplayPropertiesCollection)dispProps)
            {
                StampDefaultValuesRecursive(trussTypeProps);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.DISPLAY_TRUSS_MATERIAL_SELECTION_PROPS_NAME); }
        }
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.DISPLAY_TRUSS_MATERIAL_SELECTION_PROPS_TYPENAME); }
        }

        /// <summary>
        /// Rebuilds the properties from the children display properties.
        /// </summary>
        public override PropertiesBase GetBaseProperties()
        {
            // Clearing first stops entries from piling up across repeated calls. The order of the
            // children becomes the order of the entries.
            properties.Clear();

            foreach (DisplayPropertiesBase displayProps in this)
            {
                properties.Add(displayProps.GetBaseProperties());
            }

            return properties;
        }

        #region ILegacyJobSettings Members

        public Type ReplacementJobSettingsType
        {
            get { return typeof(DisplayTrussMaterialsSchemeSettings); }
        }

        public DisplayPropertiesBase CreateReplacementJobsSettings()
        {
            // Any exception while building the replacement or passing on the facility accessor is
            // swallowed and null is returned, so callers must check for null.
            DisplayTrussMaterialsSchemeSettings ret = null;
            try
            {
                ret = new DisplayTrussMaterialsSchemeSettings(new TrussMaterialsSchemeSettings(this.ContainedProperties));
                ret.RecursivelySetFacilityAccessor(this.FacilityAccessor);
            }
            catch (Exception) { }
            return ret;
        }

        #endregion

        [Browsable(false)]
        public Guid SettingsID
        {
            // Built from a constant string, so every instance and every call report the same
            // identifier.
            get { return new Guid("4E083E64-8667-4065-8CE6-1CCFA2B7CD83"); }
        }
    }
}
