/*
 * Makes a tree of display-property objects look like a component to the .NET component model, so a
 * property grid gets a processed set of property descriptors. GetProperties first checks that the
 * object may be shown in the current user mode and activation. GetProperties_Internal then takes
 * the reflected descriptors and rewrites each browsable one in AdjustPropertyAttributes, using
 * dynamic attributes whose values come from other properties named in them. It wraps the
 * descriptors in LocPropertyDescriptor, gives equal display names distinct spellings, applies the
 * Filters list and sorts when SortOn is set. Descriptors change only through
 * CreateNewPropertyDescriptor, which usually returns a replacement, so every caller stores the
 * result back into the array slot. The class also holds tree-node state and UI callbacks,
 * recursive helpers that walk child nodes through the base collection's enumerator, a static
 * clipboard slot for copy and paste, and unique-name generation.
 */
using LormeNix.DisplayProperties.Filters;
using LormeNix.DisplayProperties.Services;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Settings;
using LormeNix.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Marked serializable, so fields tagged NonSerialized (callbacks, the lock object, UI flags
    /// such as browsable, readOnly and sortOn) are not stored. After deserialization they hold
    /// default values such as null or false, not their initializers, because serialization does not
    /// run field initializers.
    /// </summary>
    [Serializable]
    [System.ComponentModel.Editor(typeof(PropertiesBaseTypeEditor), typeof(UITypeEditor))]
    public abstract class DisplayPropertiesBase : DisplayPropertiesCollection, IDisplayPropertiesBase, IDisplayPropertiesCategorized, IDisplayProperties, IDisplayPropertiesTree, IEnumerable<IDisplayProperties>, System.Collections.IEnumerable, IDisplayPropertiesVisual, IComparable, ISupportedModes, System.Collections.IComparer, ICustomTypeDescriptor, ICloneable
    {
        /// <summary>
        /// The argument and result are untyped objects, so the code that sets the callback and the
        /// code that calls it must agree on the real types.
        /// </summary>
        public delegate object UITriggerManagerCallback(object args);
        /// <summary>
        /// Not serialized because it is a delegate; a deserialized object starts with no callback
        /// until one is assigned again.
        /// </summary>
        [NonSerialized]
        private UITriggerManagerCallback manCallBack;

        public delegate void DisplayPropertiesChangedCallback(DisplayPropertiesBase displayProperties);

        /// <summary>
        /// The change notification passes the container that owns the edit, the component whose
        /// property changed, and that property's descriptor.
        /// </summary>
        public delegate void DisplayPropertiesChangedDelegate(DisplayPropertiesBase container, Object component, System.ComponentModel.PropertyDescriptor descr);
        [System.ComponentModel.Browsable(false)]
        public event DisplayPropertiesChangedDelegate DisplayPropertiesChangedInternal;

        /// <summary>
        /// Exposes the event's underlying delegate, so callers can read it and replace it as a
        /// whole. Assigning here replaces every subscriber at once rather than adding one, and
        /// assigning null removes them all.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DisplayPropertiesChangedDelegate DisplayPropertiesChangedInternalHandler
        {
            get
            {
                return DisplayPropertiesChangedInternal;
            }
            set
            {
                DisplayPropertiesChangedInternal = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public void OnDisplayPropertiesChangedInternal(DisplayPropertiesBase container, object component, System.ComponentModel.PropertyDescriptor descr)
        {
            // Calling a delegate with no subscribers would throw NullReferenceException, so the
            // event is raised only when it has subscribers.
            if (DisplayPropertiesChangedInternal != null)
                DisplayPropertiesChangedInternal(container, component, descr);
        }

        /// <summary>
        /// Empty hook that derived classes override to fill in their display defaults.
        /// </summary>
        public virtual void InitializeDisplayDefaultValues()
        {
        }

        /// <summary>
        /// Stores a callback for the UI to use; this class only holds the reference and never calls
        /// it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public UITriggerManagerCallback AfterSpecialCaseUITrigger
        {
            get
            {
                return manCallBack;
            }
            set
            {
                manCallBack = value;
            }
        }

        /// <summary>
        /// Not serialized; the reporting object is a runtime link and is not part of the saved
        /// settings.
        /// </summary>
        [NonSerialized]
        private IReportablePropertiesObject reportingObject;
        [System.ComponentModel.Browsable(false)]
        public IReportablePropertiesObject ReportingObject
        {
            get
            {
                return reportingObject;
            }
            set
            {
                reportingObject = value;
            }
        }

        /// <summary>
        /// Tree-node expansion state; unlike most UI flags here it is serialized, so it survives a
        /// save and load.
        /// </summary>
        private bool isExpanded;
        [System.ComponentModel.Browsable(false)]
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                isExpanded = value;
            }
        }

        /// <summary>
        /// Backs ExpandCollapseOnDoubleClick and starts as true, so double-clicking a node expands
        /// or collapses it unless a derived class turns that off.
        /// </summary>
        private bool canExpand = true;
        [System.ComponentModel.Browsable(false)]
        public bool ExpandCollapseOnDoubleClick
        {
            get
            {
                return canExpand;
            }
            set
            {
                canExpand = value;
            }
        }

        /// <summary>
        /// Backs HasCheckBox; whether the tree shows a check box for this node. The checked state
        /// itself is kept separately in isChecked.
        /// </summary>
        private bool checks;
        [System.ComponentModel.Browsable(false)]
        public bool HasCheckBox
        {
            get
            {
                return checks;
            }
            set
            {
                checks = value;
            }
        }
        private bool isChecked;
        [System.ComponentModel.Browsable(false)]
        public virtual bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
            }
        }

        /// <summary>
        /// A node is a leaf when the base collection holds no child display properties. Derived
        /// classes can override this to report leaves differently.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual bool IsLeaf
        {
            get { return Count == 0; }
        }

        /// <summary>
        /// Default values captured by StampValuesAsDefault, one slot per browsable property, in the
        /// order TypeDescriptor reports them. AdjustPropertyAttributes finds a property's slot by
        /// its position among the browsable properties, so stamping and lookup must use the same
        /// ordering.
        /// </summary>
        protected Object[] defVals = null;
        [System.ComponentModel.Browsable(false)]
        public virtual object[] DefaultValues
        {
            get
            {
                return defVals;
            }
            set
            {
                defVals = value;
            }
        }

        /// <summary>
        /// Set once stamping has run, so a second StampValuesAsDefault call returns early and keeps
        /// the defaults captured first.
        /// </summary>
        private bool dnDefVl = false;
        [System.ComponentModel.Browsable(false)]
        public virtual bool DoneDefaultValueStamp
        {
            get
            {
                return dnDefVl;
            }
            set
            {
                dnDefVl = value;
            }
        }
        /// <summary>
        /// Static, so one value is shared by every instance in the process.
        /// </summary>
        public static bool ShouldStampValues;

        [NonSerialized]
        private bool sortOn = true;

        /// <summary>
        /// When true, GetProperties_Internal orders the final descriptors with
        /// PropertySortContainerCollection; the filter setters below switch it back on after
        /// changing a filter.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual bool SortOn
        {
            get
            {
                return sortOn;
            }
            set
            {
                sortOn = value;
            }
        }

        [NonSerialized]
        private bool _browsableProperties = true;

        [System.ComponentModel.Browsable(false)]
        public bool BrowsableProperties
        {
            get { return _browsableProperties; }
            set { _browsableProperties = value; }
        }

        /// <summary>
        /// There is no setter; the accessor is assigned only by RecursivelySetFacilityAccessor or
        /// copied by the copy constructor, so a whole subtree normally shares one accessor.
        /// </summary>
        private IFacilityAccessor facilityAccessor;
        [System.ComponentModel.Browsable(false)]
        public IFacilityAccessor FacilityAccessor
        {
            get
            {
                return facilityAccessor;
            }
        }

        /// <summary>
        /// Called right after the accessor is stored on each node, so an override can already read
        /// FacilityAccessor.
        /// </summary>
        protected virtual void OnFacilitySet()
        {
        }

        /// <summary>
        /// Starts a depth-first walk from this node, so every reachable descendant receives the
        /// same accessor.
        /// </summary>
        public void RecursivelySetFacilityAccessor(IFacilityAccessor facilityAcc)
        {
            SetFacilityOnDisplayProperties(this, facilityAcc);
        }

        /// <summary>
        /// Stores the accessor on the node and runs its hook, then recurses into composite parts
        /// and then into ordinary children. An IDisplayProperties that is not a
        /// DisplayPropertiesBase is skipped together with everything below it, because the
        /// recursion only continues inside the type check.
        /// </summary>
        private static void SetFacilityOnDisplayProperties(IDisplayProperties properties, IFacilityAccessor facilityAcc)
        {
            DisplayPropertiesBase dpBase = properties as DisplayPropertiesBase;
            if (dpBase != null)
            {
                dpBase.facilityAccessor = facilityAcc;
                dpBase.OnFacilitySet();
                
                // A composite object keeps its parts in CompositeProperties rather than as
                // children, so those parts are visited separately, before the children.
                if (properties is CompositeDisplayProperties)
                {
                    foreach (IDisplayProperties nestDP in ((CompositeDisplayProperties)properties).CompositeProperties)
                    {
                        DisplayPropertiesBase.SetFacilityOnDisplayProperties(nestDP, facilityAcc);
                    }
                }

                // Enumerating the node yields its child display properties from the base
                // collection.
                foreach (IDisplayProperties nestDP in dpBase)
                {
                    DisplayPropertiesBase.SetFacilityOnDisplayProperties(nestDP, facilityAcc);
                }
            }
        }

        /// <summary>
        /// The ICustomTypeDescriptor members from here on pass true for noCustomTypeDesc.
        /// TypeDescriptor then reads this type's own metadata instead of calling back into these
        /// same methods, which would otherwise recurse without end.
        /// </summary>
        public virtual TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public virtual EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public virtual EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public virtual string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// Every descriptor handed out by this object reads and writes its values on this instance.
        /// </summary>
        public virtual object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public virtual AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// Base answer is false; derived types that expose the same property more than once
        /// override it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual bool HasDuplicatedProperties
        {
            get { return false; }
        }

        /// <summary>
        /// Keeps a property only if, for each filter attribute, looking up that attribute's type on
        /// the property returns an attribute whose Match accepts the filter. A null or empty filter
        /// returns the input collection itself, not a copy.
        /// </summary>
        protected PropertyDescriptorCollection FilterPropertiesByAttribute(PropertyDescriptorCollection collection, Attribute[] filter)
        {
            if (filter == null || filter.Length == 0)
            {
                return collection;
            }

            List<PropertyDescriptor> filteredProperties = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor property in collection)
            {
                //  Check if the property passses all filters
                var filtered = true;
                foreach (Attribute attribute in filter)
                {
                    Attribute newAttribute = property.Attributes[attribute.GetType()];
                    var match = newAttribute != null && newAttribute.Match(attribute);

                    // Combining with &= keeps the result false once any filter fails.
                    filtered &= match;

                    // The first unmatched filter already rejects the property, so the remaining
                    // filters are not checked.
                    if (!filtered) // If one of the filters is unmatched, stop checking
                        break;
                }

                if (filtered)
                    filteredProperties.Add(property);
            }

            // Builds a new collection so the caller's collection is never modified.
            return new PropertyDescriptorCollection(filteredProperties.ToArray());
        }

        /// <summary>
        /// Modifiers that IsDisplayPropertyFiltered asks in turn. GetComplexFilter and
        /// GetComparisonFilter add the string and comparison filters the first time they are
        /// needed, and reuse them afterwards.
        /// </summary>
        private List<IDisplayPropertyModifier> _filters = new List<IDisplayPropertyModifier>();
        [System.ComponentModel.Browsable(false)]
        public List<IDisplayPropertyModifier> Filters
        {
            get { return _filters; }
            set { _filters = value; }
        }

        /// <summary>
        /// Hides the descriptor as soon as any modifier says it is not browsable; with no modifiers
        /// nothing is hidden.
        /// </summary>
        protected virtual bool IsDisplayPropertyFiltered(PropertyDescriptor descriptor)
        {
            foreach (IDisplayPropertyModifier filter in _filters)
            {
                if (!filter.IsBrowsable(descriptor, this))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// When the object itself may not be shown in the current mode, returns an empty collection
        /// rather than null, so the grid simply shows no rows.
        /// </summary>
        public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
            if (IsDisplaySupported())
                properties = GetProperties_Internal(attributes);

            return properties;
        }

        /// <summary>
        /// Runs the full pipeline: reflect, filter by the requested attributes, adjust each
        /// browsable descriptor, wrap every descriptor in LocPropertyDescriptor, make display names
        /// distinct, apply Filters, then sort if SortOn is set. Properties hidden during adjustment
        /// stay in the result but carry Browsable(false) for the grid to honour.
        /// </summary>
        public PropertyDescriptorCollection GetProperties_Internal(Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = null;
            // Reflects with noCustomTypeDesc set to true so this call does not come back into
            // GetProperties. The extra pass then applies the stricter matching of
            // FilterPropertiesByAttribute to the same attributes.
            PropertyDescriptorCollection allProperties = TypeDescriptor.GetProperties(this, attributes, true);
            allProperties = FilterPropertiesByAttribute(allProperties, attributes);

            if (allProperties.Count > 0)
            {
                // Every property of the object, ignoring the caller's filter. Dependency lookups
                // need this list because a dynamic attribute may name a property that the filter
                // removed.
                PropertyDescriptorCollection unFilteredProperties = TypeDescriptor.GetProperties(this, true);
                PropertyDescriptorCollection browsableprops = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
                // This list is only used to map property names to DefaultValues slots, so it is
                // built only once defaults have been stamped. It reproduces the browsable ordering
                // that StampValuesAsDefault used.
                if (DefaultValues != null)
                {
                    foreach (PropertyDescriptor oneProp in unFilteredProperties)
                    {
                        if (oneProp.IsBrowsable)
                            browsableprops.Add(oneProp);
                    }
                }

                // A plain array is used because AdjustPropertyAttributes replaces entries by
                // index. A dependency lookup may also replace a different entry, marking it with
                // RefreshProperties.All.
                PropertyDescriptor[] newProps = new PropertyDescriptor[allProperties.Count];
                allProperties.CopyTo(newProps, 0);
                for (int i = 0; i < newProps.Length; i++)
                {
                    // Only browsable descriptors are adjusted; non-browsable ones pass through
                    // unchanged.
                    if (newProps[i].IsBrowsable)
                    {
                        AdjustPropertyAttributes(newProps, unFilteredProperties, browsableprops, i);
                    }
                }

                allProperties = new PropertyDescriptorCollection(newProps);

                // Each descriptor is wrapped so its display name can be overridden later without
                // touching the underlying descriptor.
                properties = CreateLocPropertyDescriptors(allProperties);
                if (properties.Count > 0)
                {
                    // Names are made distinct before Filters run, so duplicates are resolved
                    // across the full list; a property that is filtered out still takes part in
                    // spacing out its namesakes.
                    MakePropertyDisplayNamesUnique(properties);
                    properties = FilterPropertyDescriptors(properties);
                    if (SortOn)
                    {
                        // Sorting happens last, so filters and renaming see the descriptors in
                        // reflection order.
                        PropertySortContainerCollection sorter = new PropertySortContainerCollection(properties);
                        properties = sorter.SortedProperties;
                    }
                }
            }
            else
            {
                // A collection built from null is empty, so callers can enumerate the result
                // without a null check.
                properties = new PropertyDescriptorCollection(null);
            }

            return properties;
        }

        /// <summary>
        /// Builds a new collection holding only the descriptors that no modifier in Filters hides.
        /// </summary>
        protected PropertyDescriptorCollection FilterPropertyDescriptors(PropertyDescriptorCollection descriptorCollection)
        {
            PropertyDescriptorCollection result = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
            for (int i = 0; i < descriptorCollection.Count; i++)
            {
                if (IsDisplayPropertyFiltered(descriptorCollection[i]) == false)
                    result.Add(descriptorCollection[i]);
            }

            return result;
        }

        /// <summary>
        /// Rewrites properties[index] according to its attributes. It adds the stamped default
        /// value, works out browsable and read-only state from other properties' current values,
        /// program settings and activation, and computes display name, category, description, sort
        /// hint, indent and editor. Each step builds a new descriptor and stores it back in the
        /// same slot, so later steps build on earlier ones. This method only ever adds
        /// Browsable(false) or ReadOnly(true), never the opposite values.
        /// </summary>
        protected virtual void AdjustPropertyAttributes(PropertyDescriptor[] properties, PropertyDescriptorCollection unfilteredProperties, PropertyDescriptorCollection browsableprops, int index)
        {
            if (properties != null && properties.Length > index)
            {
                // Takes a snapshot of the original attributes. The loop walks this snapshot while
                // properties[index] keeps being replaced, so attributes added during the loop are
                // not processed again.
                Attribute[] catts = new Attribute[properties[index].Attributes.Count];
                properties[index].Attributes.CopyTo(catts, 0);
                bool foundSortAtt = false;
                bool foundLocCatAtt = false;
                bool foundRo = false;
                bool foundBrowsableAtt = false;
                bool foundOverrideBrowsableAtt = false;
                // Starts from the object's own fields, so a hidden or read-only object makes every
                // property hidden or read-only. The mode and license checks in the Browsable and
                // ReadOnly getters are not part of these fields.
                bool browsable = this.browsable;
                bool readOnly = this.readOnly;
                // Editing is refused in the viewer application; an ActivationAttribute on the
                // property replaces this answer further down.
                bool isLicensed = this.LicenseAllowsEditing();

                // Finds the property's position among the browsable properties and uses the
                // stamped value at that position. For example, with browsable A, B and C and the
                // property being B, DefaultValues[1] becomes its DefaultValueAttribute, which lets
                // the grid mark values that differ from the stamp. A null stamped value adds
                // nothing.
                if (browsableprops != null && DefaultValues != null)
                {
                    object defVal = null;
                    for (int i1 = 0; i1 < browsableprops.Count; i1++)
                    {
                        if (properties[index].Name == browsableprops[i1].Name)
                        {
                            defVal = DefaultValues[i1];
                            break;
                        }
                    }

                    if (defVal != null)
                    {
                        Attribute[] attrs = AddUniqueAttribute(properties[index], new DefaultValueAttribute(defVal));
                        properties[index] = CreateNewPropertyDescriptor(properties[index], attrs);
                    }
                }

                // Attributes are handled one at a time. Flags such as foundRo, foundBrowsableAtt
                // and foundOverrideBrowsableAtt let one attribute block later ones, so the result
                // can depend on the order in which the descriptor returns its attributes.
                foreach (Attribute catt in catts)
                {
                    Type attType = catt.GetType();
                    // Without the unfiltered list no dependency can be resolved, so only the
                    // default value and the object-level flags apply.
                    if (unfilteredProperties != null)
                    {
                        if (attType == typeof(AdvancedPropertyAttribute))
                        {
                            // Hides an advanced property while advanced display is off, and the
                            // break ends attribute processing for this property at once.
                            if (!this.ShowAdvancedProps && (catt as AdvancedPropertyAttribute).IsAdvancedAttribute)
                            {
                                browsable = false;
                                break;
                            }
                        }
                        else if (catt is ActivationBrowsableAttribute)
                        {
                            // Hides the property for the current activation and records
                            // foundBrowsableAtt, so a later OverrideBrowsableAttribute cannot show
                            // it again.
                            if (!(catt as ActivationBrowsableAttribute).BrowsableForCurrentActivation)
                            {
                                browsable = false;
                                foundBrowsableAtt = true;
                            }
                        }
                        else if (attType == typeof(DynamicReadOnlyAttribute))
                        {
                            // Only consulted while the property is still writable and no
                            // OverrideReadOnlyAttribute has fired. The named boolean, inverted
                            // when the name starts with !, then decides read-only.
                            if (!readOnly && !foundRo)
                            {
                                DynamicReadOnlyAttribute     dynRoAtt = catt as DynamicReadOnlyAttribute;
                                readOnly = GetDependsOnBool(unfilteredProperties, properties, dynRoAtt.DependencyName);
                            }
                        }
                        else if (attType == typeof(DynamicBrowsableAttribute))
                        {
                            // Only consulted while the property is still visible and no override
                            // has forced it visible. The named boolean then decides visibility.
                            if (browsable && !foundOverrideBrowsableAtt)
                            {
                                DynamicBrowsableAttribute dynBrAtt = catt as DynamicBrowsableAttribute;
                                browsable = GetDependsOnBool(unfilteredProperties, properties, dynBrAtt.DependencyName);
                            }
                        }
                        else if (attType == typeof(OverrideBrowsableAttribute))
                        {
                            // When its dependency is true, forces the property visible even after
                            // an earlier DynamicBrowsable hid it, and blocks later dynamic and
                            // program-setting checks. It has no effect after an activation
                            // attribute has hidden the property, or when its dependency is false.
                            if (!foundBrowsableAtt)
                            {
                                OverrideBrowsableAttribute overideBrAtt = catt as OverrideBrowsableAttribute;
                                if (GetDependsOnBool(unfilteredProperties, properties, overideBrAtt.DependencyName))
                                {
                                    foundOverrideBrowsableAtt = true;
                                    browsable = true;
                                }
                            }
                        }
                        else if (attType == typeof(DynamicDisplayNameAttribute))
                        {
                            // The named property's current string becomes the display name through
                            // a SimpleDisplayNameAttribute, which MakePropertyDisplayNamesUnique
                            // later reads.
                            LocDisplayNameAttribute displayNameAtt = CreateLocDisplayNameAttribute(unfilteredProperties, properties, ((DynamicDisplayNameAttribute)catt).DependencyName);
                            Attribute[] attrs = AddUniqueAttribute(properties[index], displayNameAtt);
                            properties[index] = CreateNewPropertyDescriptor(properties[index], attrs);
                        }
                        else if (attType == typeof(DynamicCategoryAttribute))
                        {
                            DynamicCategoryAttribute dynCatAtt = catt as DynamicCategoryAttribute;
                            // GetDependsOnString throws when the value is not a string. Otherwise
                            // the string becomes the category; if it were null, the parameterless
                            // CategoryAttribute (the default Misc category) would be used.
                            string dependCategory = GetDependsOnString(unfilteredProperties, properties, dynCatAtt.DependencyName);
                            CategoryAttribute categoryAtt = null;
                            if (dependCategory != null)
                                categoryAtt = new CategoryAttribute(dependCategory);
                            else
                                categoryAtt = new CategoryAttribute();

                            Attribute[] attrs = AddUniqueAttribute(properties[index], categoryAtt);
                            properties[index] = CreateNewPropertyDescriptor(properties[index], attrs);
                        }
                        else if (attType == typeof(LocDescriptionAttribute) || attType == typeof(DynamicDescriptionAttribute))
                        {
                            // A dynamic description reads the named string property; a
                            // LocDescriptionAttribute supplies its own Name. Both end up in a
                            // plain DescriptionAttribute that the grid shows under the property
                            // list.
                            string locDesc;
                            if (catt is DynamicDescriptionAttribute)
                                locDesc = GetDependsOnString(unfilteredProperties, properties, ((DynamicDescriptionAttribute)catt).DependencyName);
                            else
                                locDesc = ((LocDescriptionAttribute)(catt)).Name;

                            Attribute[] attrs = AddUniqueAttribute(properties[index], new DescriptionAttribute(locDesc));
                            properties[index] = CreateNewPropertyDescriptor(properties[index], attrs);
                        }
                        else if (attType == typeof(OverrideReadOnlyAttribute))
                        {
                            // When the dependency is true, clears any read-only state set so far,
                            // including the object-level flag. It also sets foundRo, so later
                            // DynamicReadOnly and program-setting checks cannot make the property
                            // read-only again. License restrictions are kept separately in
                            // isLicensed and still apply at the end.
                            if (foundRo == false)
                            {
                                OverrideReadOnlyAttribute overideRoAtt = catt as OverrideReadOnlyAttribute;
                                if (GetDependsOnBool(unfilteredProperties, properties, overideRoAtt.DependencyName))
                                {
                                    foundRo = true;
                                    readOnly = false;
                                }
                            }
                        }
                        else if (catt is ActivationAttribute)
                        {
                            // The property's own activation attribute replaces the
                            // viewer-application answer for editing rights.
                            isLicensed = (catt as ActivationAttribute).IsPropertyLicensedForEdit;
                        }
                        else if (attType == typeof(DynamicSortHintAttribute))
                        {
                            DynamicSortHintAttribute dynSortHintAttribute = catt as DynamicSortHintAttribute;
                            // The dependency value goes through Convert.ToInt32 and is then cast
                            // to ushort for the SortHintAttribute, which replaces any existing
                            // sort hint.
                            int depSortHint = GetDependsOnInt(unfilteredProperties, properties, dynSortHintAttribute.DependencyName);
                            Attribute[] attrs = AddUniqueAttribute(properties[index], new SortHintAttribute((ushort)depSortHint));
                            properties[index] = CreateNewPropertyDescriptor(properties[index], attrs);
                        }
                        else if (catt.GetType() == typeof(BrowsableByProgramSettingAttribute))
                        {
                            if (browsable && !foundOverrideBrowsableAtt)
                            {
                                BrowsableByProgramSettingAttribute bAtt = catt as BrowsableByProgramSettingAttribute;
                                // Reads the named setting from ProgramSettings for the given
                                // settings type; a leading ! inverts it. Skipped once the property
                                // is hidden or an override has forced it visible.
                                browsable = GetDependsOnProgramSetting(bAtt.PropertiesType, bAtt.PropertyName);
                            }
                        }
                        else if (catt.GetType() == typeof(ReadOnlyByProgramSettingAttribute))
                        {
                            if (readOnly == false && foundRo == false)
                            {
                                ReadOnlyByProgramSettingAttribute read = catt as ReadOnlyByProgramSettingAttribute;
                                // Same rule as the browsable variant, but for read-only state;
                                // skipped once the property is read-only or an override has made
                                // it writable.
                                readOnly = GetDependsOnProgramSetting(read.PropertiesType, read.PropertyName);
                            }
                        }
                        else if (catt.GetType() == typeof(CategorySortHintAttribute))
                        {
                            //  Any previous categorization information is ignored
                            foundSortAtt = true;
                            // Throws if a LocCategoryAttribute was seen earlier, because the two
                            // ways of setting a category cannot be mixed.
                            if (foundLocCatAtt)
                                LocCategoryAttributeError();

                            var attr = (CategorySortHintAttribute)catt;
                            // The hint's category is copied into a plain CategoryAttribute so the
                            // grid groups the property under it.
                            properties[index] = CopyAndAddCategoryAttribute(properties[index], attr.Category);
                        }
                        else if (catt.GetType() == typeof(DynamicCategorySortHintAttribute))
                        {
                            //  Any previous categorization information is ignored
                            foundSortAtt = true;
                            // The category comes from a localization enum looked up through
                            // Strings.Text or from a string property. The sort number comes from
                            // another property when SortValuePropertyName is set, otherwise from
                            // the fixed SortNum.
                            DynamicCategorySortHintAttribute dynCatSortHintAttribute = catt as DynamicCategorySortHintAttribute;

                            string depCategory = string.Empty;
                            if (dynCatSortHintAttribute.CategoryPropertyIsLocID)
                            {
                                var locID = GetDependsOnStringID(unfilteredProperties, properties, dynCatSortHintAttribute.CategoryPropertyName);
                                depCategory = Strings.Text(locID);
                            }
                            else
                                depCategory = GetDependsOnString(unfilteredProperties, properties, dynCatSortHintAttribute.CategoryPropertyName);

                            ushort depSortValue = dynCatSortHintAttribute.SortValuePropertyName != null ?
                                (ushort)GetDependsOnInt(unfilteredProperties, properties, dynCatSortHintAttribute.SortValuePropertyName) :
                                dynCatSortHintAttribute.SortNum;

                            // AddUniqueAttribute swaps this new hint in place of the dynamic one
                            // only if that dynamic attribute derives from
                            // CategorySortHintAttribute; otherwise the new hint is appended.
                            var attr = new CategorySortHintAttribute(depCategory, depSortValue);
                            Attribute[] attrs = AddUniqueAttribute(properties[index], attr);
                            properties[index] = CreateNewPropertyDescriptor(properties[index], attrs);
                            // Checked after the category is built as well, so the conflict is
                            // caught whichever of the two attributes comes first.
                            if (foundLocCatAtt)
                                LocCategoryAttributeError();
                        }
                        else if (attType == typeof(LocCategoryAttribute))
                        {
                            foundLocCatAtt = true;
                            // Throws if a sort-hint category was seen earlier on the same
                            // property.
                            if (foundSortAtt)
                                LocCategoryAttributeError();

                            var attr = (CategorySortHintAttribute)catt;
                            properties[index] = CopyAndAddCategoryAttribute(properties[index], attr.Category);
                        }
                        else if (catt.GetType() == typeof(DynamicBrowsableConfigAttribute))
                        {
                            // A config-driven visibility check, applied only while the property is
                            // still visible; it has no dependency and ignores earlier overrides.
                            if (browsable)
                            {
                                DynamicBrowsableConfigAttribute dynBrConfAtt = catt as DynamicBrowsableConfigAttribute;
                                browsable = dynBrConfAtt.IsBrowsable;
                            }
                        }
                        else if (attType == typeof(DynamicNameIndentAttribute))
                        {
                            DynamicNameIndentAttribute dynNameIndentAtt = catt as DynamicNameIndentAttribute;
                            uint dependDisplayIndentCount = GetDependsOnUnsignedInt(unfilteredProperties, properties, dynNameIndentAtt.DependencyName);
                            // An indent of zero adds nothing, so any indent the property already
                            // carries stays. A negative dependency value makes Convert.ToUInt32
                            // throw.
                            if (dependDisplayIndentCount != 0)
                            {
                                DisplayNameIndentAttribute da = new DisplayNameIndentAttribute(dependDisplayIndentCount);
                                Attribute[] attrs = AddUniqueAttribute(properties[index], da);
                                properties[index] = CreateNewPropertyDescriptor(properties[index], attrs);
                            }
                        }
                        else if (attType == typeof(GenericPickerAttribute))
                        {
                            // Asks the property's current value for its own converter and editor
                            // and pins their types on the descriptor. The grid then edits the
                            // value with the editor its runtime type declares rather than the one
                            // for the declared property type. A value that is not an
                            // ICustomTypeDescriptor, including null, leaves the descriptor
                            // unchanged.
                            ICustomTypeDescriptor itemType = properties[index].GetValue(this) as ICustomTypeDescriptor;
                            if (itemType != null)
                            {
                                TypeConverter conv = itemType.GetConverter();
                                if (conv != null)
                                {
                                    TypeConverterAttribute newAttr = new TypeConverterAttribute(conv.GetType());
                                    Attribute[] newAttrs = AddUniqueAttribute(properties[index], newAttr);
                                    properties[index] = CreateNewPropertyDescriptor(properties[index], newAttrs);
                                }

                                UITypeEditor editor = itemType.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
                                if (editor != null)
                                {
                                    EditorAttribute newAttr = new EditorAttribute(editor.GetType(), typeof(UITypeEditor));
                                    Attribute[] newAttrs = AddUniqueAttribute(properties[index], newAttr);
                                    properties[index] = CreateNewPropertyDescriptor(properties[index], newAttrs);
                                }
                            }
                        }

                       
                    }
                }

                // Visibility is written once at the end, after all attributes have had their say.
                if (!browsable)
                {
                    Attribute[] attrs = AddUniqueAttribute(properties[index], new BrowsableAttribute(false));
                    properties[index] = CreateNewPropertyDescriptor(properties[index], attrs);
                }

                // A property is read-only if any rule made it so or if editing is not licensed; an
                // override can clear readOnly but not the license result.
                if (readOnly || !isLicensed)
                {
                    Attribute[] attrs = AddUniqueAttribute(properties[index], new ReadOnlyAttribute(true));
                    properties[index] = CreateNewPropertyDescriptor(properties[index], attrs);
                }

            }
        }

        /// <summary>
        /// Stores the text on the single string filter, creating it on first use. The lock keeps
        /// two threads from both finding no filter and each adding one. Sorting is then switched
        /// back on.
        /// </summary>
        public virtual void SetFilterText(string filterText)
        {
            lock (_lockObject)
            {
                GetComplexFilter().FilterText = filterText;                
            }
            SortOn = true;
        }

        public virtual void SetFilterOnPropertyValues(bool filter)
        {
            lock (_lockObject)
            {
                GetComplexFilter().FilterOnValues = filter;               
            }
            SortOn = true;            
        }

        public virtual void SetFilterOnPropertyDescription(bool filter)
        {
            lock (_lockObject)
            {
                GetComplexFilter().FilterOnDescription = filter;
            }
            sortOn = true;
        }

        public virtual void SetFilterOnPropertyCategory(bool filter)
        {
            lock (_lockObject)
            {
                GetComplexFilter().FilterOnCategory = filter;
            }
            sortOn = true;
        }
       
        /// <summary>
        /// Returns the first ComplexStringFilter in Filters, adding one when none exists. Callers
        /// hold _lockObject around this check-then-add.
        /// </summary>
        private ComplexStringFilter GetComplexFilter()
        {
            if (!Filters.OfType<ComplexStringFilter>().Any())
                Filters.Add(new ComplexStringFilter());
            return Filters.OfType<ComplexStringFilter>().First();
        }

        /// <summary>
        /// Same lazy creation as GetComplexFilter, for the comparison filter.
        /// </summary>
        private ComparisonFilter GetComparisonFilter()
        {
            if (!Filters.OfType<ComparisonFilter>().Any())
                Filters.Add(new ComparisonFilter());
            return Filters.OfType<ComparisonFilter>().First();
        }

        /// <summary>
        /// A private object used only for locking around changes to Filters; marked NonSerialized
        /// because it carries no state.
        /// </summary>
        [NonSerialized]
        private object _lockObject = new object();

        /// <summary>
        /// Deserialization skips field initializers, so without this hook _lockObject would be null
        /// after loading and every lock on it would throw ArgumentNullException.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void RestoreLockObject(System.Runtime.Serialization.StreamingContext context)
        {
            _lockObject = new object();
        }

        /// <summary>
        /// Passes the set of differences and the show-only-different flag to the single comparison
        /// filter, creating it if needed.
        /// </summary>
        public void ApplyComparisonFilter(HashSet<string> differences, bool onlyShowDifferentProperties)
        {
            lock (_lockObject)
            {
                GetComparisonFilter().Differences = differences;
                GetComparisonFilter().OnlyShowDifferentProperties = onlyShowDifferentProperties;
            }
            SortOn = true;
        }

        /// <summary>
        /// Because GetComparisonFilter creates a filter when none exists, removing when none was
        /// applied adds one and removes it again at once, leaving Filters as it was.
        /// </summary>
        public void RemoveComparisonFilter()
        {
            lock (_lockObject)
            {
                Filters.Remove(GetComparisonFilter());
            }
            SortOn = true;
        }
        
        /// <summary>
        /// Lighter form of AdjustPropertyAttributes used by GetUnprocessedFriendlyNameProperties.
        /// It handles only dynamic browsable, display name and read-only, reads dependency values
        /// without marking them RefreshProperties.All, and needs no working array. The result is
        /// always a LocPropertyDescriptor: the display-name path already produces one, and any
        /// other result is wrapped before it is returned.
        /// </summary>
        protected virtual PropertyDescriptor AdjustMinimalAttributes(PropertyDescriptor descr, PropertyDescriptorCollection unfilteredProperties)
        {
            short neededAtt = 0;
            bool changed = false;
            if (unfilteredProperties != null)
            {
                foreach (Attribute catt in descr.Attributes)
                {
                    Type attType = catt.GetType();

                    if (attType == typeof(DynamicBrowsableAttribute))
                    {
                        neededAtt++;
                        DynamicBrowsableAttribute dynBrAtt = catt as DynamicBrowsableAttribute;
                        // A false dependency (after any ! inversion) hides the property, and the
                        // loop stops, since a hidden property needs no name or read-only work.
                        if (GetDependsOnBoolIgnoreRefreshAll(unfilteredProperties, dynBrAtt.DependencyName) == false)
                        {
                            Attribute[] attrs = AddUniqueAttribute(descr, new BrowsableAttribute(false));
                            descr = CreateNewPropertyDescriptor(descr, attrs);
                            changed = false;
                            break;
                        }
                    }
                    else if (attType == typeof(DynamicDisplayNameAttribute))
                    {
                        neededAtt++;
                        // Passing null for the working array selects the path that reads the value
                        // without marking any descriptor; a non-string value gives a null name.
                        LocDisplayNameAttribute displayNameAtt = CreateLocDisplayNameAttribute(unfilteredProperties, null, ((DynamicDisplayNameAttribute)catt).DependencyName);
                        Attribute[] attrs = AddUniqueAttribute(descr, displayNameAtt);
                        descr = CreateNewLocDescriptor(descr, attrs);
                        changed = true;
                    }
                    else if (attType == typeof(DynamicReadOnlyAttribute))
                    {
                        neededAtt++;
                        DynamicReadOnlyAttribute dynRoAtt = catt as DynamicReadOnlyAttribute;
                        if (GetDependsOnBoolIgnoreRefreshAll(unfilteredProperties, dynRoAtt.DependencyName))
                        {
                            Attribute[] attrs = AddUniqueAttribute(descr, new ReadOnlyAttribute(true));
                            descr = CreateNewPropertyDescriptor(descr, attrs);
                        }

                    }
                    // Only three attribute kinds matter here, so once three have been seen the
                    // remaining attributes are skipped.
                    if (neededAtt == 3)
                        break;
                }
            }

            // When no display name was set, the descriptor is wrapped here so callers always
            // receive a LocPropertyDescriptor.
            if (changed == true)
                return descr;
            else
                return new LocPropertyDescriptor(descr);

        }

        /// <summary>
        /// Collects the display names of properties that carry LocDisplayNameAttribute or
        /// DisplayNameIndentAttribute, indenting where asked, sorts them so equal names sit
        /// together, and adds one more trailing space to each repeat. For example, three properties
        /// named Width become Width, Width with one space, and Width with two spaces; they look
        /// alike but the grid treats them as separate rows. Properties with neither attribute keep
        /// their own names.
        /// </summary>
        protected void MakePropertyDisplayNamesUnique(PropertyDescriptorCollection properties, bool setCategory = false)
        {
            if (properties != null)
            {
                string[] dispStrings = new string[properties.Count];
                bool hasLocAtt = false;
                bool hasDisplayAtt = false;

                List<FriendlyNameInfo> propertyNames = new List<FriendlyNameInfo>();

                for (int i = 0; i < properties.Count; i++)
                {
                    hasLocAtt = false;
                    hasDisplayAtt = false;
                    DisplayNameIndentAttribute displatAtt = null;
                    int index = -1;

                    // Stops scanning once both attribute kinds have been found for this property.
                    foreach (Attribute catt in properties[i].Attributes)
                    {
                        Type attType = catt.GetType();
                        // Uses is rather than an exact type match, so SimpleDisplayNameAttribute
                        // values produced from DynamicDisplayNameAttribute count too.
                        if (catt is LocDisplayNameAttribute)
                        {
                            LocDisplayNameAttribute locFriendAtt = (LocDisplayNameAttribute)catt;
                            dispStrings[i] = locFriendAtt.Name;
                            hasLocAtt = true;

                            if (hasDisplayAtt == false)
                                continue;
                            else
                                break;
                        }
                        else if (attType == typeof(DisplayNameIndentAttribute))
                        {
                            displatAtt = catt as DisplayNameIndentAttribute;
                            index = i;
                            hasDisplayAtt = true;

                            if (hasLocAtt == true)
                                break;
                        }
                    }

                    // The indent is applied to the localized name when there is one, otherwise to
                    // the descriptor's current display name.
                    if (hasDisplayAtt)
                    {
                        if (hasLocAtt)
                        {
                            dispStrings[index] = displatAtt.IndentDisplayName(dispStrings[index]);
                        }
                        else
                        {
                            dispStrings[index] = displatAtt.IndentDisplayName(properties[i].DisplayName);
                        }
                    }


                    // Only properties with one of the two attributes take part in the duplicate
                    // handling below.
                    if (hasLocAtt || hasDisplayAtt)
                    {
                        propertyNames.Add(new FriendlyNameInfo(dispStrings[i], i));
                    }


                }
                // Sorting with FriendlyNameInfo.CompareTo puts identical names next to each other,
                // so the single pass below finds repeats by comparing each name only with the one
                // before it.
                propertyNames.Sort();

                PropertyDescriptorCollection allProps = null;
                PropertyDescriptor[] newProps = null;
                if (setCategory)
                {
                    // Fetches this object's fully processed property list as the lookup source for
                    // category dependencies. GetProperties calls back into this method with
                    // setCategory false, so this does not recurse further.
                    allProps = GetProperties();
                    newProps = new PropertyDescriptor[allProps.Count];
                    allProps.CopyTo(newProps, 0);
                }

                string currDisplayName = string.Empty;
                string lastDisplayName = string.Empty;
                int postfix = 0;
                LocPropertyDescriptor locDesc = null;

                foreach (FriendlyNameInfo fName in propertyNames)
                {
                    locDesc = properties[fName.Index] as LocPropertyDescriptor;
                    currDisplayName = fName.Name;
                    // A repeat gets one more trailing space than the previous copy; the count
                    // resets as soon as a different name appears.
                    if (currDisplayName == lastDisplayName)
                    {
                        postfix++;

                        string appendString = string.Empty;
                        // For example, the third Width has postfix 2, so two spaces are appended.
                        for (int i = 0; i < postfix; i++)
                        {
                            appendString += " ";
                        }

                        locDesc.FriendlyDisplayName = currDisplayName + appendString;
                    }
                    else
                    {
                        postfix = 0;
                        locDesc.FriendlyDisplayName = currDisplayName;
                    }
                    // Remembered so the next entry in the sorted list can be compared with this
                    // one.
                    lastDisplayName = currDisplayName;

                    if (setCategory && locDesc != null)
                    {
                        // The descriptor with its category is put back at the same index, so the
                        // positions stored in the FriendlyNameInfo entries stay valid.
                        PropertyDescriptor newDesc = SetupDescriptorCategory(newProps, allProps, locDesc);
                        properties.RemoveAt(fName.Index);
                        properties.Insert(fName.Index, newDesc);
                    }

                }
            }
        }

        /// <summary>
        /// Returns a copy of the descriptor with a category computed from the first
        /// category-related attribute it finds; the remaining attributes are ignored. A descriptor
        /// without such an attribute is returned unchanged.
        /// </summary>
        private PropertyDescriptor SetupDescriptorCategory(PropertyDescriptor[] properties, PropertyDescriptorCollection unfilteredProperties, LocPropertyDescriptor descriptor)
        {
            foreach (Attribute catt in descriptor.Attributes)
            {
                Type attType = catt.GetType();
                if (attType == typeof(DynamicCategoryAttribute))
                {
                    DynamicCategoryAttribute dynCatAtt = catt as DynamicCategoryAttribute;
                    string dependCategory = GetDependsOnString(unfilteredProperties, properties, dynCatAtt.DependencyName);
                    CategoryAttribute categoryAtt = null;
                    if (dependCategory != null)
                        categoryAtt = new CategoryAttribute(dependCategory);
                    else
                        categoryAtt = new CategoryAttribute();

                    Attribute[] attrs = AddUniqueAttribute(descriptor, categoryAtt);
                    return CreateNewPropertyDescriptor(descriptor, attrs);
                }
                else if (attType == typeof(CategorySortHintAttribute))
                {
                    var attr = (CategorySortHintAttribute)catt;

                    return CopyAndAddCategoryAttribute(descriptor, attr.Category);
                }
                else if (attType == typeof(DynamicCategorySortHintAttribute))
                {
                    var dynCatSortHintAttribute = catt as DynamicCategorySortHintAttribute;
                    string depCategory = string.Empty;
                    if (dynCatSortHintAttribute.CategoryPropertyIsLocID)
                    {
                        var locID = GetDependsOnStringID(unfilteredProperties, properties, dynCatSortHintAttribute.CategoryPropertyName);
                        depCategory = Strings.Text(locID);
                    }
                    else
                        depCategory = GetDependsOnString(unfilteredProperties, properties, dynCatSortHintAttribute.CategoryPropertyName);

                    CategoryAttribute categoryAtt = null;
                    if (depCategory != null)
                        categoryAtt = new CategoryAttribute(depCategory);
                    else
                        categoryAtt = new CategoryAttribute();

                    Attribute[] attrs = AddUniqueAttribute(descriptor, categoryAtt);
                    return CreateNewPropertyDescriptor(descriptor, attrs);
                }
                else if (attType == typeof(LocCategoryAttribute))
                {
                    CategorySortHintAttribute categoryAtt = (CategorySortHintAttribute)catt;

                    return CopyAndAddCategoryAttribute(descriptor, categoryAtt.Category);
                }
            }

            return descriptor;
        }

        /// <summary>
        /// Replaces any existing CategoryAttribute on the descriptor with one for the given
        /// category, keeping the descriptor's wrapper kind.
        /// </summary>
        internal static PropertyDescriptor CopyAndAddCategoryAttribute(PropertyDescriptor property, string category)
        {
            CategoryAttribute catAtt = new CategoryAttribute(category);
            Attribute[] attrs = AddUniqueAttribute(property, catAtt);
            return CreateNewPropertyDescriptor(property, attrs);
        }

        /// <summary>
        /// Always throws. It is called when a property combines LocCategoryAttribute with a
        /// sort-hint category attribute, and the message names the offending properties type.
        /// </summary>
        protected void LocCategoryAttributeError()
        {
            throw new System.Exception("Error: Cannot use LocCategoryAttribute and CategorySortAttribute on the same property in properties object of type : " + this.GetType().ToString());
        }

        /// <summary>
        /// The empty attribute array makes FilterPropertiesByAttribute keep everything, so only the
        /// display-support check and the usual pipeline apply.
        /// </summary>
        public virtual PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[0]);
        }

        public virtual object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public virtual PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public virtual EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public virtual string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <summary>
        /// Wraps every descriptor, browsable or not, so names can be changed later without touching
        /// the reflected descriptors.
        /// </summary>
        private PropertyDescriptorCollection CreateLocPropertyDescriptors(PropertyDescriptorCollection baseProps)
        {
            PropertyDescriptorCollection allProps = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor desc in baseProps)
            {
                allProps.Add(new LocPropertyDescriptor(desc));
            }
            return allProps;
        }

        public PropertyDescriptorCollection GetUnprocessedFriendlyNameProperties()
        {
            return GetUnprocessedFriendlyNameProperties(false);
        }

        /// <summary>
        /// Unlike GetProperties this skips the display-support check, Filters, name de-duplication
        /// and sorting. Read-only properties are included only when allowReadOnly is true.
        /// </summary>
        public virtual PropertyDescriptorCollection GetUnprocessedFriendlyNameProperties(bool allowReadOnly)
        {
            PropertyDescriptorCollection baseProps = TypeDescriptor.GetProperties(this, true);
            return GetLocDisplayNameDescriptors(baseProps, allowReadOnly);

        }

        /// <summary>
        /// Browsable and read-only are judged on the reflected attributes before
        /// AdjustMinimalAttributes runs, so a property made read-only dynamically is still
        /// included.
        /// </summary>
        private PropertyDescriptorCollection GetLocDisplayNameDescriptors(PropertyDescriptorCollection baseProps, bool allowReadOnly)
        {
            PropertyDescriptorCollection allProps = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor desc in baseProps)
            {
                if (desc.IsBrowsable)
                {
                   if (allowReadOnly || !desc.IsReadOnly)
                    {
                        PropertyDescriptor newDesc = AdjustMinimalAttributes(desc, baseProps);
                        allProps.Add(newDesc);
                    }
                }
            }

            return allProps;
        }

        /// <summary>
        /// Returns the property's attributes with att put in place of the first attribute of the
        /// same type or of a subclass of that type, keeping its position; att is appended when none
        /// matches. For example, [Category(A), Browsable(true)] plus Browsable(false) gives
        /// [Category(A), Browsable(false)].
        /// </summary>
        protected static Attribute[] AddUniqueAttribute(PropertyDescriptor property, Attribute att)
        {
            Attribute newAtt = att;
            System.Collections.ArrayList attrs = new System.Collections.ArrayList(property.Attributes.Count + 1);
            Type attType = att.GetType();

            for (int i = 0; i < property.Attributes.Count; i++)
            {
                Type atType = property.Attributes[i].GetType();

                if ((attType == atType) || (atType.IsSubclassOf(attType)))
                {
                    attrs.Add(newAtt);
                    newAtt = null;
                }
                else
                {
                    attrs.Add(property.Attributes[i]);
                }
            }

            if (newAtt != null)
                attrs.Add(newAtt);

            Attribute[] res = new Attribute[attrs.Count];
            attrs.CopyTo(res, 0);
            return res;
        }

        /// <summary>
        /// Dependency names may start with ! to invert the result. A bool or YesNo value is used as
        /// is; any other value, including null for a property that was not found, counts as false
        /// before inversion, so !Missing yields true.
        /// </summary>
        private bool GetDependsOnBool(PropertyDescriptorCollection unFilteredProperties, PropertyDescriptor[] properties, string name)
        {
            bool reverseBooleanValue = name.StartsWith("!");
            
            // Strip out the leading '!' so when we loop through to find the specified dependency name, we will find it.
            name = name.TrimStart('!');
            bool val = false;
            object rs = GetDependsOnValue(unFilteredProperties, properties, name);

            if (rs is bool)
                val = (bool)rs;
            else if (rs is YesNo)
                val = ((YesNo)rs).Value;
            
            if (reverseBooleanValue)
                val = !val;
            
            return val;
        }

        /// <summary>
        /// A null working array marks the minimal path, which reads the value without touching any
        /// descriptor and turns a non-string into null. Otherwise GetDependsOnString marks the
        /// dependency with RefreshProperties.All and throws on a non-string.
        /// </summary>
        private LocDisplayNameAttribute CreateLocDisplayNameAttribute(PropertyDescriptorCollection unFilteredProperties, PropertyDescriptor[] properties, string propertyName)
        {
            string propVal;
            if (properties == null)
            {
                propVal = GetDependsOnStringIgnoreRefreshAll(unFilteredProperties, propertyName);
            }
            else
            {
                propVal = GetDependsOnString(unFilteredProperties, properties, propertyName);
            }
            return new SimpleDisplayNameAttribute(propVal);
        }

        /// <summary>
        /// Display-name attribute that holds an already resolved string instead of a localization
        /// key. The base constructor receives PropertyStrings.NotValid, and Name is overridden so
        /// readers of Name get the supplied text.
        /// </summary>
        [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
        class SimpleDisplayNameAttribute : LocDisplayNameAttribute
        {
            /// <summary>
            /// Stores the attribute's name value.
            /// </summary>
            private string name;

            /// <summary>
            /// Constructor for non-localized attribute
            /// </summary>
            /// <param name="name"></param>
            public SimpleDisplayNameAttribute(string name)
                : base(PropertyStrings.NotValid)
            {
                this.name = name;
            }

            /// <summary>
            /// Redefining base class's name property
            /// </summary>
            public override string Name
            {
                get
                {
                    return this.name;
                }
            }


            /// <summary>
            /// Determines whether the given object is an equal attribute
            /// </summary>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                // Two attributes are equal only if both are SimpleDisplayNameAttribute, the base
                // also considers them equal, and their texts match.
                if (this == obj)
                    return true;
                SimpleDisplayNameAttribute dnAtt = obj as SimpleDisplayNameAttribute;
                return ((dnAtt != null) && (base.Equals(dnAtt)) && (this.name == dnAtt.name));
            }

            /// <summary>
            /// Finds the Hashcode.
            /// </summary>
            public override int GetHashCode()
            {
                // Folds the name's hash into the base hash so attributes with different texts
                // usually hash differently.
                return base.GetHashCode() + name.GetHashCode() * 33119;
            }
        }

        /// <summary>
        /// Throws ArgumentException naming the dependency whenever the value is not a string, and
        /// that includes null.
        /// </summary>
        private string GetDependsOnString(PropertyDescriptorCollection unFilteredProperties, PropertyDescriptor[] properties, string name)
        {
            object value = GetDependsOnValue(unFilteredProperties, properties, name);
            if (value is String)
                return value as String;

            throw new ArgumentException(string.Format("The value ('{0}') returned from the specified property name \"{1}\" did not match the expected type of String.", value ?? "null", name), "name");
        }

        /// <summary>
        /// The value must be an enum, which the callers pass to Strings.Text as a localization key;
        /// anything else, including null, throws.
        /// </summary>
        private Enum GetDependsOnStringID(PropertyDescriptorCollection unFilteredProperties, PropertyDescriptor[] properties, string name)
        {
            object value = GetDependsOnValue(unFilteredProperties, properties, name);
            if (value is Enum)
                return value as Enum;

            throw new ArgumentException(string.Format("The value ('{0}') returned from the specified property name \"{1}\" did not match the expected type of Enum.", value ?? "null", name), "name");
        }

        /// <summary>
        /// A dependency that is not found gives null, which Convert.ToInt32 turns into 0; a
        /// non-numeric value or one outside Int32 range throws.
        /// </summary>
        private int GetDependsOnInt(PropertyDescriptorCollection unFilteredProperties, PropertyDescriptor[] properties, string name)
        {
            return Convert.ToInt32(GetDependsOnValue(unFilteredProperties, properties, name));
        }

        /// <summary>
        /// As with the int version, null gives 0; negative or non-numeric values make
        /// Convert.ToUInt32 throw.
        /// </summary>
        private uint GetDependsOnUnsignedInt(PropertyDescriptorCollection unFilteredProperties, PropertyDescriptor[] properties, string name)
        {
            return Convert.ToUInt32(GetDependsOnValue(unFilteredProperties, properties, name));
        }

        /// <summary>
        /// Finds the dependency by name among all reflected properties and reads its value from
        /// this object. As a side effect it marks that dependency's descriptor in the working array
        /// with RefreshProperties.All, so the grid refreshes every row when the dependency changes
        /// and dynamic attributes update live. Properties TypeDescriptor does not report are looked
        /// up by reflection instead.
        /// </summary>
        private object GetDependsOnValue(PropertyDescriptorCollection unFilteredProperties, PropertyDescriptor[] properties, string name)
        {
            object value = null;
            int actualIndex = -1;
            int unfilteredAttIndex = -1;

            PropertyDescriptor desc = null;
            for (int i = 0; i < unFilteredProperties.Count; i++)
            {
                if (unFilteredProperties[i].Name == name)
                {
                    desc = unFilteredProperties[i];
                    unfilteredAttIndex = i;
                    break;
                }
            }

            if (desc != null)
            {
                // Equal lengths mean nothing was filtered out, so the dependency has the same
                // index in both lists.
                if (unFilteredProperties.Count == properties.Length)
                {
                    actualIndex = unfilteredAttIndex;
                }
                else if (desc.IsBrowsable && properties.Length > unfilteredAttIndex)
                {
                    // Searches the working array backwards from the dependency's unfiltered index,
                    // since removing entries can only move a property to an equal or lower index.
                    // For example, with unfiltered A, B, C, D and working A, C, D, dependency C at
                    // index 2 is found at working index 1.
                    for (int i = unfilteredAttIndex; i >= 0; i--)
                    {
                        if (properties[i].Name == name)
                        {
                            actualIndex = i;
                            break;
                        }
                    }
                }

                if (actualIndex > -1)
                {
                    // Marks the dependency so that editing it makes the grid re-query all
                    // properties, which re-runs the dynamic attributes that depend on it.
                    Attribute[] attrs = AddUniqueAttribute(properties[actualIndex], new RefreshPropertiesAttribute(RefreshProperties.All));
                    properties[actualIndex] = CreateNewPropertyDescriptor(properties[actualIndex], attrs);
                }

                // The value is read from the unfiltered descriptor, so it is available even when
                // the dependency itself is hidden.
                value = desc.GetValue(this);
            }
            else
            {
                //  The needed property is defined in a derived class.
                Type objType = this.GetType();
                // Falls back to non-public instance properties, walking from the concrete type up
                // to, but not including, DisplayPropertiesBase. DeclaredOnly together with moving
                // to BaseType visits each level exactly once. If nothing is found the value stays
                // null.
                PropertyInfo info = null;
                while (objType != typeof(DisplayPropertiesBase) && objType != null && info == null)
                {
                    info = objType.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    if (info != null)
                    {
                        value = info.GetValue(this, null);
                    }
                    else
                        objType = objType.BaseType;
                }
            }

            return value;
        }

        /// <summary>
        /// Same ! inversion and bool or YesNo handling as GetDependsOnBool, but the value comes
        /// from ProgramSettings for the given settings type instead of from this object.
        /// </summary>
        private bool GetDependsOnProgramSetting(Type type, string name)
        {
            bool reverseBooleanValue = name.StartsWith("!");

            // Strip out the leading '!' so when we loop through to find the specified dependency name, we will find it.
            name = name.TrimStart('!');

            bool val = false;
            object rs = ProgramSettings.GetValue(type, name);

            if (rs is bool)
                val = ((bool)rs);
            else if (rs is YesNo)
                val = ((YesNo)rs).Value;

            if (reverseBooleanValue)
                val = !val;

            return val;
        }

        private string GetDependsOnStringIgnoreRefreshAll(PropertyDescriptorCollection unFilteredProperties, string name)
        {
            // A missing property or a non-string value gives null.
            return GetDependsOnValueIgnoreRefreshAll(unFilteredProperties, name) as string;
        }

        /// <summary>
        /// Same ! inversion rule as GetDependsOnBool; the value is read without marking any
        /// descriptor for refresh.
        /// </summary>
        private bool GetDependsOnBoolIgnoreRefreshAll(PropertyDescriptorCollection unFilteredProperties, string name)
        {
            bool reverseBooleanValue = name.StartsWith("!");

            // Strip out the leading '!' so when we loop through to find the specified dependency name, we will find it.
            name = name.TrimStart('!');

            object rs = GetDependsOnValueIgnoreRefreshAll(unFilteredProperties, name);

            bool val = false;

            if (rs is bool)
                val = (bool)rs;
            else if (rs is YesNo)
                val = ((YesNo)rs).Value;

            if (reverseBooleanValue)
                val = !val;

            return val;
        }

        private object GetDependsOnValueIgnoreRefreshAll(PropertyDescriptorCollection unFilteredProperties, string name)
        {
            // Find with false for ignoreCase, so the dependency name must match the property name
            // exactly, including case.
            PropertyDescriptor desc = unFilteredProperties.Find(name, false);
            if (desc != null)
            {
                return desc.GetValue(this);
            }
            else
            {
                //  The needed property is defined in a derived class.
                Type objType = this.GetType();
                // Same reflection fallback as GetDependsOnValue, returning the first non-public
                // property found, or null.
                while (objType != typeof(DisplayPropertiesBase) && objType != null)
                {
                    PropertyInfo info = objType.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    if (info != null)
                        return info.GetValue(this, null);
                    else
                        objType = objType.BaseType;
                }
            }

            return null;
        }

        /// <summary>
        /// Actions attached to this node; AddActionRecursive puts the same action on the whole
        /// subtree.
        /// </summary>
        [NonSerialized]
        protected ObjectActionCollection actions = new ObjectActionCollection();
        /// <summary>
        /// New objects start as up to date; DoPaste and SetPropertyStateRecursive change this state
        /// later.
        /// </summary>
        protected DisplayPropertiesState state = DisplayPropertiesState.UpToDate;
        protected int imageIndex = 100;
        private bool viewedAsProperties = true;
        /// <summary>
        /// Defaults allow every user mode and the standard input mode. IsDisplaySupported and
        /// ReadOnly compare these against the current application mode.
        /// </summary>
        private UserMode supportedUserMode = UserMode.AllUserModesSupported;
        private InputMode supportedInputMode = LormeNix.Settings.InputMode.Standard;

        /// <summary>
        /// When false, AdjustPropertyAttributes hides properties marked as advanced.
        /// </summary>
        [NonSerialized]
        private bool showAdvancedProps = true;

        /// <summary>
        /// Constructors
        /// </summary>
        public DisplayPropertiesBase()
        {
        }

        /// <summary>
        /// Copies display state and the UI callbacks from another instance; because the callbacks
        /// are shared, events on the copy reach the same handlers. Fields not assigned here, such
        /// as Filters, the browsable flag, ID and child nodes, keep their initial values.
        /// </summary>
        public DisplayPropertiesBase(DisplayPropertiesBase dispProps)
        {
            this.readOnly = dispProps.readOnly;
            this.md = dispProps.md;
            this.sortOn = dispProps.sortOn;

            // Actions are added one by one, so the copy has its own collection holding the same
            // action objects.
            foreach (ObjectAction oa in dispProps.actions)
                this.actions.Add(oa);

            if (dispProps.defVals != null)
            {
                // A new array is made so that later restamping on one object does not change the
                // other's slots; the values inside are the same references.
                this.defVals = new Object[dispProps.defVals.Length];
                dispProps.defVals.CopyTo(this.defVals, 0);
            }
            this.dialogCloseOK = dispProps.dialogCloseOK;
            this.disableOKWhenSelectedInTree = dispProps.disableOKWhenSelectedInTree;
            this.imageIndex = dispProps.imageIndex;
            this.itemAdded = dispProps.itemAdded;
            this.itemChecked = dispProps.itemChecked;
            this.itemDeleted = dispProps.itemDeleted;
            this.itemDoubleClicked = dispProps.itemDoubleClicked;
            this.itemMoved = dispProps.itemMoved;
            this.nameChanged = dispProps.nameChanged;
            this.propertyValueChangedDelegate = dispProps.propertyValueChangedDelegate;
            this.state = dispProps.state;
            this.updateImage = dispProps.updateImage;
            this.viewedAsDesignedDialog = dispProps.viewedAsDesignedDialog;
            // The copy shares the source's facility accessor without calling OnFacilitySet.
            this.facilityAccessor = dispProps.FacilityAccessor;
        }

        /// <summary>
        /// Derived types return their serializable settings object; the base has none.
        /// </summary>
        public virtual PropertiesBase GetBaseProperties()
        {
            return null;
        }

        /// <summary>
        /// Returns null when there are no base properties, and the base object itself when it also
        /// implements IPersistedProperties. Any other base object throws NotImplementedException
        /// with guidance on which base class to inherit.
        /// </summary>
        public virtual IPersistedProperties GetPersistedProperties()
        {
            PropertiesBase baseProperties = GetBaseProperties();
            if (baseProperties == null || baseProperties is IPersistedProperties)
                return (IPersistedProperties)baseProperties;

            throw new NotImplementedException("This DisplayPropertiesBase instance does not support the IDisplayProperties GetPersistedProperties() method. It instead defines the GetBaseProperties() method that the LormeNix Structure framework directly supports for a built-in mechanism of accessing the serializalbe setting instance. \n\nConsider inheriting PersistedPropertiesBase instead of PropertiesBase if these settings are intended to only be used within Structure. Otherwise, if other external programs require access to this particular setting type, a custom IDisplayProperties/IPersistedProperties implementation should be defined without the use of DisplayPropertiesBase.");
        }

        public virtual Image GetDisplayImage()
        {
            // Every node shows the application's property-file image unless a derived class
            // overrides this.
            return ApplicationDisplaySettings.PropertyFileImage;
        }

        public virtual string GetDisplayImageID()
        {
            return null;
        }

        /// <summary>
        /// Override to ToString() method to provide a more coherent display name
        /// </summary>
        /// <returns>returns property name</returns>
        public override string ToString()
        {
            // The tree and lists show the type name or the instance name, depending on
            // DisplayPropertyListBasedOnTypeName.
            return DisplayPropertyListName;
        }

        [System.ComponentModel.Browsable(false)]
        public virtual Guid ID
        {
            get { return id; }
            set { id = value; }
        }

        private Guid id;

        /// <summary>
        /// Empty hook that derived classes override to react when their node is selected in a
        /// container.
        /// </summary>
        public virtual void ListItemSelected(IDisplayPropertiesTree container)
        {
        }

        public bool FindPropertyDescriptor(string displayName, out PropertyDescriptor descriptor, out DisplayPropertiesBase instance)
        {
            // Searches without a category, matching display names exactly.
            return FindPropertyDescriptor(displayName, null, false, out descriptor, out instance);
        }

        /// <summary>
        /// Searches this object's processed, browsable descriptors for a display name, descending
        /// into values that expose nested display properties. It reports the first match and the
        /// object that owns it. With a category, only descriptors in that category are considered,
        /// and their names are trimmed first, which removes the trailing spaces added to
        /// duplicates; the first of several same-named properties then matches.
        /// </summary>
        public bool FindPropertyDescriptor(string displayName, string categoryName, bool allowReadOnly, out PropertyDescriptor descriptor, out DisplayPropertiesBase instance)
        {
            bool found = false;
            descriptor = null;
            instance = null;
            bool  categoryDefinedForSearching = false;
            if (!string.IsNullOrWhiteSpace(categoryName))
                categoryDefinedForSearching = true;

            foreach (PropertyDescriptor thisDesc in GetProperties())
            {
                if (thisDesc.IsBrowsable)
                {
                    string nameToCompare = thisDesc.DisplayName;
                    if (categoryDefinedForSearching)
                    {
                        if (thisDesc.Category.Trim() != categoryName) //  No localization is involved, so it's safe to do this way
                            continue;
                        nameToCompare = nameToCompare.Trim();
                    }

                    if (nameToCompare == displayName)
                    {
                        descriptor = thisDesc;
                        instance = this;
                        found = true;
                    }
                    else
                    {
                        // Reads the value only when the name did not match, to find nested display
                        // objects to search. A nested object that is this same instance is
                        // skipped, which prevents endless recursion.
                        object val = thisDesc.GetValue(this);
                        if (val is INestedCompositeProperties)
                        {
                            foreach (DisplayPropertiesBase nestedVal in (val as INestedCompositeProperties).NestedCompositeProperties)
                            {
                                if (nestedVal != this)
                                {
                                    found = nestedVal.FindPropertyDescriptor(displayName, categoryName, allowReadOnly, out descriptor, out instance);
                                    if (found)
                                        break;
                                }
                            }
                        }
                        else if (val is INestedDisplayProperties)
                        {
                            DisplayPropertiesBase nestedVal = (val as INestedDisplayProperties).NestedProps;
                            // A self-reference or an empty nested value moves on to the next
                            // descriptor.
                            if (nestedVal == this || nestedVal == null)
                                continue;
                            found = nestedVal.FindPropertyDescriptor(displayName, categoryName, allowReadOnly, out descriptor, out instance);
                            if (found)
                                break;
                        }
                    }

                    if (found)
                        break;
                }
            }

            return found;
        }

        /// <summary>
        /// Flattens this object's properties, and depth-first those of nested display objects, into
        /// one collection. Each nested object's descriptors follow directly after the property that
        /// holds it. Returns null instead of an empty collection.
        /// </summary>
        public PropertyDescriptorCollection GetCollapsedProperyDescriptors(Attribute[] attributes)
        {
            PropertyDescriptorCollection finalCollection = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
            GetCollapsedProperyDescriptors(attributes, finalCollection);

            if (finalCollection.Count > 0)
                return finalCollection;
            else
                return null;
        }

        /// <summary>
        /// Reads every listed property's value to find nested objects, so the getters of all listed
        /// properties run.
        /// </summary>
        protected void GetCollapsedProperyDescriptors(Attribute[] attributes, PropertyDescriptorCollection allProps)
        {
            PropertyDescriptorCollection thisProps = GetProperties(attributes);

            foreach (PropertyDescriptor desc in thisProps)
            {
                allProps.Add(desc);

                object val = desc.GetValue(this);

                // A composite value adds the descriptors of each of its parts except this same
                // instance.
                if (val is INestedCompositeProperties)
                {
                    foreach (DisplayPropertiesBase nestedVal in (val as INestedCompositeProperties).NestedCompositeProperties)
                    {
                        if (nestedVal != this)
                            nestedVal.GetCollapsedProperyDescriptors(attributes, allProps);
                    }
                    continue;
                }
                else if (val is INestedDisplayProperties)
                {
                    // A single nested value is searched unless it is null or this same instance.
                    DisplayPropertiesBase nestedVal = (val as INestedDisplayProperties).NestedProps;
                    if (nestedVal != this && nestedVal != null)
                        nestedVal.GetCollapsedProperyDescriptors(attributes, allProps);
                }

            }
        }

        public abstract string DisplayPropertyName { get; }

        public abstract string DisplayPropertyTypeName { get; }

        [System.ComponentModel.Browsable(false)]
        public virtual String DisplayPropertyDescription
        {
            get 
            {
                return null;
            }
        }

        /// <summary>
        /// Redeclared with Browsable(false) so the child count does not appear as a row in the
        /// grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int Count
        {
            get { return base.Count; }
        }

        [System.ComponentModel.Browsable(false)]
        public String DisplayPropertyListName
        {
            // Also used by ToString, so switching the flag changes how the node is labelled in
            // lists.
            get { return DisplayPropertyListBasedOnTypeName ? this.DisplayPropertyTypeName : this.DisplayPropertyName; }
        }

        private bool listTypeName = false;
        [System.ComponentModel.Browsable(false)]
        public bool DisplayPropertyListBasedOnTypeName
        {
            get { return this.listTypeName; }
            set { this.listTypeName = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public ObjectActionCollection Actions
        {
            get { return this.actions; }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual DisplayPropertiesState PropertyState
        {
            get { return this.state; }
            set { this.state = value; }
        }

        public void SetPropertyStateRecursive(DisplayPropertiesState state)
        {
            SetPropertyStateRecursive(this, state);
        }

        /// <summary>
        /// Assigns only when the state differs, so an overriding PropertyState setter does not run
        /// when nothing changes. Every child is cast to DisplayPropertiesBase; any other
        /// IDisplayProperties child makes the cast throw InvalidCastException.
        /// </summary>
        public static void SetPropertyStateRecursive(DisplayPropertiesBase dp, DisplayPropertiesState state)
        {
            if (dp.PropertyState != state)
                dp.PropertyState = state;

            foreach (IDisplayProperties subDp in dp)
            {
                SetPropertyStateRecursive((DisplayPropertiesBase)subDp, state);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual bool HasDynamicImage
        {
            // The image counts as dynamic as soon as a drawing provider is assigned.
            get { return this.drawingProvider != null; }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual bool ForceImageSize
        {
            get { return false; }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual bool AlwaysUpdateImage
        {
            get { return true; }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual System.Drawing.Size ImageSize
        {
            get { return new System.Drawing.Size(0, 0); }
        }

        /// <summary>
        /// Not serialized; the provider draws the node's image on request and is reattached by the
        /// UI.
        /// </summary>
        [NonSerialized]
        private IDrawingBufferProvider<DisplayPropertiesBase> drawingProvider;
        [System.ComponentModel.Browsable(false)]
        public IDrawingBufferProvider<DisplayPropertiesBase> DrawingProvider
        {
            get { return drawingProvider; }
            set { this.drawingProvider = value; }
        }

        public virtual IDrawingPrimitive GetDrawingBuffer()
        {
            // Returns null when no provider is set.
            return drawingProvider?.GetDrawingBuffer(this);
        }

        /// <summary>
        /// Ignores the level arguments and returns the same buffer as GetDrawingBuffer.
        /// </summary>
        public virtual IDrawingPrimitive GetLevelDrawingBuffer(DisplayPropertiesDrawingArgs args)
        {
            return this.GetDrawingBuffer();
        }

        [System.ComponentModel.Browsable(false)]
        public virtual int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual bool ViewedAsProperties
        {
            get { return this.viewedAsProperties; }
            set { this.viewedAsProperties = value; }
        }

        bool viewedAsScheme = false;
        [System.ComponentModel.Browsable(false)]
        public virtual bool ViewedAsScheme
        {
            get { return this.viewedAsScheme; }
            set { this.viewedAsScheme = value; }
        }

        /// <summary>
        /// A nesting counter rather than a flag: each open increments it and each close decrements
        /// it, never below zero. The object stays in designed-dialog mode until every opener has
        /// closed; for example, two opens and one close leave 1, still true.
        /// </summary>
        protected int viewedAsDesignedDialog;
        [System.ComponentModel.Browsable(false)]
        public virtual bool ViewedAsDesignedDialog
        {
            get { return this.viewedAsDesignedDialog > 0; }
        }

        /// <summary>
        /// Applies the same increment or decrement to every child that is a DisplayPropertiesBase,
        /// so the whole subtree stays in step.
        /// </summary>
        public virtual void InternalSetViewedAsDesignedDialog(bool designDialog)
        {
            if (designDialog)
                this.viewedAsDesignedDialog++;
            else
            {
                this.viewedAsDesignedDialog--;
                if (this.viewedAsDesignedDialog < 0)
                    this.viewedAsDesignedDialog = 0;
            }

            foreach (IDisplayProperties subProp in this)
            {
                if (subProp is DisplayPropertiesBase)
                    ((DisplayPropertiesBase)subProp).InternalSetViewedAsDesignedDialog(designDialog);
            }
        }

        /// <summary>
        /// When true, the dialog's OK button is disabled while this node is selected in the tree.
        /// </summary>
        protected bool disableOKWhenSelectedInTree;
        [System.ComponentModel.Browsable(false)]
        public virtual bool DisableOKWhenSelectedInTree
        {
            get { return this.disableOKWhenSelectedInTree; }
            set { this.disableOKWhenSelectedInTree = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual SettingCategory SettingDefaultCategory
        {
            get { return null; }
        }

        /// <summary>
        /// The tree-view callbacks from here on are not serialized, so a deserialized object has
        /// none until the UI assigns them again; the Trigger methods check for null before calling
        /// them.
        /// </summary>
        [NonSerialized]
        protected ItemAddedDelegate itemAdded;
        [System.ComponentModel.Browsable(false)]
        public ItemAddedDelegate ItemAdded
        {
            get { return this.itemAdded; }
            set { this.itemAdded = value; }
        }

        [NonSerialized]
        protected ItemDeletedDelegate itemDeleted;
        [System.ComponentModel.Browsable(false)]
        public ItemDeletedDelegate ItemDeleted
        {
            get { return this.itemDeleted; }
            set { this.itemDeleted = value; }
        }

        [NonSerialized]
        protected NameChangedDelegate nameChanged;
        [System.ComponentModel.Browsable(false)]
        public NameChangedDelegate NameChanged
        {
            get { return this.nameChanged; }
            set { this.nameChanged = value; }
        }

        [NonSerialized]
        protected UpdateImageDelegate updateImage;
        [System.ComponentModel.Browsable(false)]
        public UpdateImageDelegate UpdateImage
        {
            get { return this.updateImage; }
            set { this.updateImage = value; }
        }

        [NonSerialized]
        protected ItemMovedDelegate itemMoved;
        [System.ComponentModel.Browsable(false)]
        public ItemMovedDelegate ItemMoved
        {
            get { return this.itemMoved; }
            set { this.itemMoved = value; }
        }

        [NonSerialized]
        protected ItemCheckedDelegate itemChecked;
        [System.ComponentModel.Browsable(false)]
        public ItemCheckedDelegate ItemChecked
        {
            get { return this.itemChecked; }
            set { this.itemChecked = value; }
        }

        [NonSerialized]
        protected ItemDoubleClickedDelegate itemDoubleClicked;
        [System.ComponentModel.Browsable(false)]
        public ItemDoubleClickedDelegate ItemDoubleClicked
        {
            get { return this.itemDoubleClicked; }
            set { this.itemDoubleClicked = value; }
        }

        /// <summary>
        /// After a successful move the child is reported through ItemAdded so the view can place it
        /// again; a failed move raises nothing.
        /// </summary>
        public override bool ReOrderChild(IDisplayProperties childToMove, int fromIndex, int toIndex)
        {
            bool success = base.ReOrderChild(childToMove, fromIndex, toIndex);
            if (success == true)
                this.TriggerItemAdded(childToMove);

            return success;
        }

        [NonSerialized]
        protected DialogCloseOKDelegate dialogCloseOK;
        [System.ComponentModel.Browsable(false)]
        public DialogCloseOKDelegate DialogCloseOK
        {
            get { return this.dialogCloseOK; }
            set { this.dialogCloseOK = value; }
        }

        protected void TriggerNameChanged(string newName, string oldName)
        {
            // The Delegates will always be null if we are serializing properties. When this is the case, we must
            // guard against null references or serialization will crash.
            if (this.NameChanged != null)
            {
                this.NameChanged(newName, oldName);
            }
        }

        protected void TriggerUpdateImage()
        {
            // The Delegates will always be null if we are serializing properties. When this is the case, we must
            // guard against null references or serialization will crash.
            if (this.UpdateImage != null)
            {
                this.UpdateImage(ImageUpdateParameters.Default);
            }
        }
        protected void TriggerUpdateImage(ImageUpdateParameters updateParams)
        {
            // The Delegates will always be null if we are serializing properties. When this is the case, we must
            // guard against null references or serialization will crash.
            if (this.UpdateImage != null)
            {
                this.UpdateImage(updateParams);
            }
        }

        public void TriggerItemAdded(IDisplayProperties props)
        {
            // The Delegates will always be null if we are serializing properties. When this is the case, we must
            // guard against null references or serialization will crash.
            if (this.ItemAdded != null)
            {
                this.ItemAdded(props);
            }
        }

        public void TriggerItemDeleted(IDisplayProperties props)
        {
            // The Delegates will always be null if we are serializing properties. When this is the case, we must
            // guard against null references or serialization will crash.
            if (this.ItemDeleted != null)
            {
                this.ItemDeleted(props);
            }
        }

        /// <summary>
        /// Passes the check state straight to the callback, if one is set.
        /// </summary>
        public void TriggerItemChecked(int state)
        {
            if (this.itemChecked != null)
                itemChecked(state);
        }

        /// <summary>
        /// Calls the double-click callback, if one is set.
        /// </summary>
        public void TriggerItemDoubleClicked()
        {
            if (this.itemDoubleClicked != null)
                itemDoubleClicked();
        }
        /// <summary>
        /// The copy constructor copies this callback along with the other UI callbacks.
        /// </summary>
        protected PropertyValueChangedDelegate propertyValueChangedDelegate;
        [System.ComponentModel.Browsable(false)]
        public PropertyValueChangedDelegate PropertyValueChanged
        {
            get { return this.propertyValueChangedDelegate; }
            set { this.propertyValueChangedDelegate = value; }
        }

        protected PropertyValueThatChangedDelegate propertyValueThatChangedDelegate;
        [System.ComponentModel.Browsable(false)]
        public PropertyValueThatChangedDelegate PropertyValueThatChanged
        {
            get { return this.propertyValueThatChangedDelegate; }
            set { this.propertyValueThatChangedDelegate = value; }
        }

        /// <summary>
        /// Empty hook that derived classes override when the object appears merged with sibling
        /// objects.
        /// </summary>
        public virtual void AppearingMerged(DisplayPropertiesBase[] mergeSibling)
        { }

        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>A signed number indicating the relative values of this instance and the obj parameter.</returns>
        public virtual int CompareTo(object obj)
        {
            // Orders by DisplayPropertyName using string.CompareTo, which is culture-sensitive.
            // When the other object is not a DisplayPropertiesBase, or either name is null, the
            // two count as equal.
            DisplayPropertiesBase p = (obj as DisplayPropertiesBase);
            if (p != null)
            {
                if (p.DisplayPropertyName != null && this.DisplayPropertyName != null)
                    return this.DisplayPropertyName.CompareTo(p.DisplayPropertyName);
            }
            return 0;
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            // Throws ArgumentException unless both arguments are DisplayPropertiesBase, so a list
            // that mixes in other types cannot be sorted with this comparer.
            int retVal = 0;
            DisplayPropertiesBase list1 = (x as DisplayPropertiesBase);
            DisplayPropertiesBase list2 = (y as DisplayPropertiesBase);
            if (list1 != null && list2 != null)
            {
                retVal = list1.CompareTo(list2);
            }
            else
            {
                throw new ArgumentException();
            }
            return retVal;
        }

        [System.ComponentModel.Browsable(false)]
        public virtual UserMode SupportedUserModes
        {
            get { return supportedUserMode; }
            set { supportedUserMode = value; } 
        }

        [System.ComponentModel.Browsable(false)]
        public virtual InputMode SupportedInputModes
        {
            get { return supportedInputMode; }
            set { supportedInputMode = value; }
        }

        /// <summary>
        /// Not serialized; it is read directly by AdjustPropertyAttributes as the starting
        /// visibility of every property.
        /// </summary>
        [NonSerialized]
        private bool browsable = true;
        [System.ComponentModel.Browsable(false)]
        public virtual bool Browsable
        {
            get 
            {
                // An object that may not be shown in the current mode reports not browsable,
                // whatever the field says.
                if (IsDisplaySupported() == false)
                    return false;

                return this.browsable;
            }
            set 
            { this.browsable = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual bool JobSchemeBrowsable
        {
            // Base answer is always true; derived types override it.
            get { return true; }
        }

        /// <summary>
        /// Three gates in order. The current user mode must be one this object supports; a
        /// class-level DynamicBrowsableConfigAttribute may then hide it; finally any class-level
        /// ActivationAttribute that is not licensed for browsing hides it. Without
        /// ActivationAttribute, an ICommonProgramSettings object is hidden in the viewer
        /// application and every other object is shown.
        /// </summary>
        private bool IsDisplaySupported()
        {
            bool display = ApplicationModeSettings.IsUserModeValid(SupportedUserModes);

            if (display)
            {
                // The false argument means only attributes declared on the concrete type count;
                // ones declared only on a base class are ignored.
                object[] atts = this.GetType().GetCustomAttributes(typeof(DynamicBrowsableConfigAttribute), false);
                if (atts.Length > 0)
                {
                    display = ((DynamicBrowsableConfigAttribute)atts[0]).IsBrowsable;
                }

                if (display)
                {
                    atts = this.GetType().GetCustomAttributes(typeof(ActivationAttribute), false);
                    if (atts.Length > 0)
                    {
                        // One unlicensed attribute is enough to hide the object, so the loop stops
                        // at the first one.
                        foreach (ActivationAttribute activeAtt in atts)
                        {
                            if (activeAtt.IsPropertyClassLicensedBrowsable == false)
                            {
                                display = false;
                                break;
                            }
                        }
                    }
                    else
                        display = !(this is ICommonProgramSettings) || !ApplicationSettings.IsViewerApplication;
                }


            }

            return display;
        }

        protected bool IsLicenseReadOnly()
        {
            // True when any ActivationAttribute declared directly on the concrete type marks the
            // class as licensed read-only.
            object[] atts = this.GetType().GetCustomAttributes(typeof(ActivationAttribute), false);
            foreach (ActivationAttribute activeAtt in atts)
            {
                if (activeAtt.IsPropertyClassLicensedReadonly == true)
                    return true;
            }
            return false;
        }

        [NonSerialized]
        protected bool readOnly = false;
        [System.ComponentModel.Browsable(false)]
        public virtual bool ReadOnly
        {
            // Read-only if set explicitly, if the current input mode is not among the supported
            // ones, or if the class is licensed read-only.
            get { return (this.readOnly || (false == ApplicationModeSettings.IsInputModeValid(SupportedInputModes)) || IsLicenseReadOnly()); }

            set { this.readOnly = value; }
        }

        /// <summary>
        /// Adds the same action object to every node in the subtree. The foreach casts each child
        /// to DisplayPropertiesBase, so any other child type throws InvalidCastException.
        /// </summary>
        public void AddActionRecursive(ObjectAction action)
        {
            this.Actions.Add(action);

            foreach (DisplayPropertiesBase subProp in this)
                subProp.AddActionRecursive(action);
        }

        /// <summary>
        /// A single clipboard slot shared by every instance in the process. DoCopy overwrites it
        /// and DoPaste reads it without clearing it, so one copy can be pasted many times.
        /// </summary>
        protected static DisplayPropertiesBase copiedProperties;
        [System.ComponentModel.Browsable(false)]
        public static DisplayPropertiesBase CopiedProperties
        {
            get { return copiedProperties; }
            set { copiedProperties = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual bool CopyAndPasteIsSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Returns false without touching the clipboard when this type does not support copy and
        /// paste, or when the copy comes back null.
        /// </summary>
        public bool DoCopy()
        {
            bool didCopy = false;

            if (this.CopyAndPasteIsSupported)
            {
                CopiedProperties = CreateCopyForClipboard();
                didCopy = (CopiedProperties != null);
            }

            return didCopy;
        }

        /// <summary>
        /// Derived types that enable copy and paste must override this and Paste. The base always
        /// throws; the exception type tells whether the override is missing or copy is unsupported.
        /// </summary>
        protected virtual DisplayPropertiesBase CreateCopyForClipboard()
        {
            if (this.CopyAndPasteIsSupported)
                throw new NotImplementedException(this.GetType().Name + " overrides CopyAndPasteIsSupported but does not override CreateCopyForClipboard");
            else
                throw new InvalidOperationException("Called CreateCopyForClipboard on an instance of " + this.GetType().Name + " which does not support copy and paste.");
        }

        [System.ComponentModel.Browsable(false)]
        public bool CanPaste
        {
            // The copied object's type must be this object's type or a base of it. For example,
            // pasting a copied base-typed A into a derived B is allowed, because A is assignable
            // from B; pasting a copied B into an A is refused.
            get { return this.CopyAndPasteIsSupported && copiedProperties != null && copiedProperties.GetType().IsAssignableFrom(this.GetType()); }
        }

        public void DoPaste()
        {
            // The paste state is set only when Paste reports success.
            if (this.CanPaste && this.Paste(copiedProperties))
            {
                this.PropertyState = DisplayPropertiesState.CopyAndPasted;
            }
        }

        protected virtual bool Paste(DisplayPropertiesBase propsToCopyFrom)
        {
            if (this.CopyAndPasteIsSupported)
                throw new NotImplementedException(this.GetType().Name + " overrides CopyAndPasteIsSupported but does not override Paste");
            else
                throw new InvalidOperationException("Called Paste on instance of " + this.GetType().Name + " which does not support copy and paste.");
        }

        /// <summary>
        /// Records the current value of each browsable property as its default, once per instance.
        /// Values that implement ICloneable are cloned so later edits to the object do not change
        /// the stamp; other reference values are stored as the same instance.
        /// </summary>
        public virtual void StampValuesAsDefault()
        {
            if (this.DoneDefaultValueStamp || this == null)
                return;

            // Set before the values are captured, so a call from inside a property getter during
            // capture returns at once instead of stamping again.
            this.DoneDefaultValueStamp = true;

            PropertyDescriptorCollection allProps = TypeDescriptor.GetProperties(this, true);
            PropertyDescriptorCollection browsableprops = new PropertyDescriptorCollection(new PropertyDescriptor[0]); ;
            foreach (PropertyDescriptor oneProp in allProps)
            {
                if (oneProp.IsBrowsable)
                    browsableprops.Add(oneProp);
            }

            // The array follows the browsable order from TypeDescriptor, which
            // GetProperties_Internal rebuilds to find each property's slot.
            this.DefaultValues = new Object[browsableprops.Count];
            for (int i = 0; i < browsableprops.Count; ++i)
            {
                object curVal = browsableprops[i].GetValue(this);
                ICloneable c = curVal as ICloneable;
                if (c != null)
                    curVal = c.Clone();
                this.DefaultValues[i] = curVal;
            }
        }

        /// <summary>
        /// Descriptors that implement IConfigurablePropertyDisplaySetting have all their attributes
        /// replaced in place, and true tells the caller to keep the same descriptor. For a
        /// LocPropertyDescriptor only the wrapped descriptor is updated, and false is still
        /// returned, so the caller builds a new wrapper anyway.
        /// </summary>
        private static bool TryUpdatingAttributes(PropertyDescriptor pd, Attribute[] attributes)
        {
            var configurablePD = pd as IConfigurablePropertyDisplaySetting;
            if (configurablePD != null)
            {
                configurablePD.ClearAttributes();
                foreach (var attr in attributes)
                {
                    configurablePD.SetAttribute(attr);
                }

                return true;
            }

            var locPD = pd as LocPropertyDescriptor;
            if (locPD != null)
            {
                DisplayPropertiesBase.TryUpdatingAttributes(locPD.PropertyDescriptor, attributes);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds a descriptor with a new attribute set while keeping its wrapper kind: it is
        /// updated in place when configurable, otherwise rebuilt as a duplicated, composite or
        /// localized descriptor. The last resort is a plain reflected copy made by
        /// TypeDescriptor.CreateProperty.
        /// </summary>
        public static PropertyDescriptor CreateNewPropertyDescriptor(PropertyDescriptor prop, Attribute[] attrs)
        {
            if (TryUpdatingAttributes(prop, attrs))
                return prop;

            DuplicatedPropertyDescriptor dup = prop as DuplicatedPropertyDescriptor;
            if (dup != null)
                return new DuplicatedPropertyDescriptor(dup, attrs);

            if (prop is CompositePropertyDescriptor)
                return new CompositePropertyDescriptor((prop as CompositePropertyDescriptor), attrs);

            if (prop is LocPropertyDescriptor)
                return new LocPropertyDescriptor((prop as LocPropertyDescriptor), attrs);

            return TypeDescriptor.CreateProperty(prop.ComponentType, prop, attrs);
        }

        /// <summary>
        /// Always yields a LocPropertyDescriptor. A LocPropertyDescriptor updated in place is
        /// returned as is, any other descriptor updated in place is wrapped, and otherwise a
        /// reflected copy with the new attributes is wrapped.
        /// </summary>
        internal static LocPropertyDescriptor CreateNewLocDescriptor(PropertyDescriptor prop, Attribute[] attrs)
        {
            if (TryUpdatingAttributes(prop, attrs))
            {
                if (prop is LocPropertyDescriptor)
                    return (LocPropertyDescriptor)prop;
            }
            else
                prop = TypeDescriptor.CreateProperty(prop.ComponentType, prop, attrs);

            return new LocPropertyDescriptor(prop);
        }

        public static string CreateUniqueName(string proposedName, System.Collections.ArrayList existingNames)
        {
            // Every entry must be a string, because Cast throws InvalidCastException on anything
            // else.
            IEnumerable<string> names = from name in existingNames.Cast<string>() select name;
            return CreateUniqueName(proposedName, names);
        }

        /// <summary>
        /// Adds or increments a number in parentheses at the end of the name until it differs from
        /// every existing name, comparing trimmed names. For example, with Item and Item(1) taken,
        /// Item becomes Item(1); that is taken too, so its trailing 1 is bumped, giving Item(2),
        /// which is returned.
        /// </summary>
        public static string CreateUniqueName(string proposedName, IEnumerable<string> existingNames)
        {
            proposedName = proposedName.Trim();
            // Only a run of digits in parentheses at the very end of the name counts as a number,
            // so a name such as Item (3) x gets a new (1) appended.
            Regex regExMan = new Regex(@"(?<number>\([0-9]+\)$)");
            
            foreach (string inUse in existingNames)
            {
                if (proposedName == inUse.Trim())
                {
                    string num = regExMan.Match(proposedName).Groups["number"].Value;
                    num = num.TrimStart(new char[] { '(' });
                    num = num.TrimEnd(new char[] { ')' });
                    if (num.Length != 0)
                    {
                        int val = int.Parse(num) + 1;
                        // The new number is written with the current culture's digit formatting in
                        // place of the old parenthesised number.
                        proposedName = regExMan.Replace(proposedName, "(" + val.ToString(System.Globalization.CultureInfo.CurrentCulture) + ")");
                    }
                    else
                        proposedName += "(1)";

                    // Restarts the scan with the new candidate, because it may clash with a name
                    // already passed over.
                    return CreateUniqueName(proposedName, existingNames);
                }
            }
            return proposedName;
        }

        /// <summary>
        /// Depth-first search for the first node that is an instance of the type, derived types
        /// included: this object first, then each child in order. The return value tells whether
        /// one was found. When this object matches, its children are not searched.
        /// </summary>
        public virtual bool FindPropertiesOfSpecifiedType(System.Type type, out DisplayPropertiesBase specifiedProps)
        {
            bool searchInChildren = false;
            specifiedProps = null;

            if (type.IsInstanceOfType(this))
            {
                specifiedProps = this;
                searchInChildren = true;
            }
            else
            {
                foreach (System.Object child in this)
                {
                    // Children of other types are skipped, not searched into.
                    if (!(child is DisplayPropertiesBase))
                        continue;
                    else if (((DisplayPropertiesBase)child).FindPropertiesOfSpecifiedType(type, out specifiedProps))
                    {
                        searchInChildren = true;
                        break;
                    }
                }
            }

            return searchInChildren;
        }

        public T FindProperties<T>() where T : DisplayPropertiesBase
        {
            DisplayPropertiesBase properties;
            this.FindPropertiesOfSpecifiedType(typeof(T), out properties);
            // Returns null when no node of the type exists.
            return properties as T;
        }

        /// <summary>
        /// Collects children that match the type. With recursive set, it descends only into
        /// children that do not match themselves, so matches nested inside a matching child are not
        /// included.
        /// </summary>
        public virtual System.Collections.Generic.List<IDisplayProperties> GetAllPropertiesOfType(bool recursive, bool searchComposites, System.Type type)
        {
            System.Collections.Generic.List<IDisplayProperties> result = new System.Collections.Generic.List<IDisplayProperties>();
            foreach (System.Object obj in this)
            {
                if (type.IsInstanceOfType(obj))
                    result.Add((IDisplayProperties)obj);
                else if (recursive && obj is DisplayPropertiesBase)
                    result.AddRange(((DisplayPropertiesBase)obj).GetAllPropertiesOfType(recursive, searchComposites, type));
            }
            return result;
        }

        /// <summary>
        /// Checks each child of the container against the predicate, then descends into that child
        /// before moving on to the next. It returns the first match together with its direct parent
        /// container; a null container gives false.
        /// </summary>
        public static bool FindPropertiesInTree(System.Predicate<IDisplayProperties> searchPredicate, IDisplayPropertiesTree currentContainer, out IDisplayProperties matchedProperties, out IDisplayPropertiesTree parentProperties)
        {
            matchedProperties = null;
            parentProperties = null;

            if (currentContainer != null)
            {
                foreach (IDisplayProperties child in currentContainer)
                {
                    if (searchPredicate(child))
                    {
                        matchedProperties = child;
                        parentProperties = currentContainer;
                        return true;
                    }
                    else
                    {
                        IDisplayPropertiesTree childAsTree = child as IDisplayPropertiesTree;
                        if (childAsTree != null)
                        {
                            // The recursive call fills both out parameters, so a nested match
                            // reports its own parent rather than this container.
                            if (FindPropertiesInTree(searchPredicate, childAsTree, out matchedProperties, out parentProperties))
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        protected bool LicenseAllowsEditing()
        {
            // Editing is allowed everywhere except in the viewer application.
            return !ApplicationSettings.IsViewerApplication;
        }

        [System.ComponentModel.Browsable(false)]
        public bool ShowAdvancedProps
        {
            get { return this.showAdvancedProps; }
            set { this.showAdvancedProps = value; }
        }

        /// <summary>
        /// Caption string for dialog
        /// </summary>
        string md;

        /// <summary>
        /// Caption shown by the dialog, backed by the md field and copied by the copy constructor.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string CaptionText
        {
            get { return this.md; }
            set { this.md = value; }
        }

        public virtual Object Clone()
        {
            // A shallow copy. The clone shares this class's reference fields with the original,
            // such as the Filters list, the actions collection, the DefaultValues array and the
            // callbacks, so changing one of those through the clone also changes the original.
            return MemberwiseClone();
        }

        /// <summary>
        /// Pairs a display name with its position in the descriptor collection, so sorting by name
        /// still lets the caller update the right descriptor.
        /// </summary>
        private class FriendlyNameInfo : IComparable<FriendlyNameInfo>, IComparer<FriendlyNameInfo>
        {
            string name = String.Empty;
            int index = -1;

            public FriendlyNameInfo()
            {
            }

            public FriendlyNameInfo(string name, int index)
            {
                this.name = name;
                this.index = index;
            }
            
            public string Name
            {
                get { return name; }
            }

            public int Index
            {
                get { return index; }
            }

            public int CompareTo(FriendlyNameInfo other)
            {
                // Culture-sensitive string comparison; any total order works here, because the
                // caller only needs equal names to end up next to each other.
                return name.CompareTo(other.name);
            }

            public int Compare(FriendlyNameInfo x, FriendlyNameInfo y)
            {
                int retVal = 0;
                if (x != null && y != null)
                {
                    retVal = x.CompareTo(y);
                }
                else
                {
                    // Rejects null arguments rather than ordering them.
                    throw new ArgumentException();
                }
                return retVal;
            }
        }
    }
}
