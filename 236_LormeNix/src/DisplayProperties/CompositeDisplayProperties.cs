#region <<Namespaces>>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Reflection;
using LormeNix.DisplayProperties.Utilities;
using LormeNix.DisplayProperties.Resources;
using LormeNix.DisplayProperties.Filters; 
using LormeNix.Settings;
#endregion

namespace LormeNix.DisplayProperties
{	
	/// <summary>
	/// Display properties that combine the properties of several contained display properties.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(LormeNix.DisplayProperties.CompositeListConverter))]
	public class CompositeDisplayProperties : DisplayPropertiesBase, ICustomTypeDescriptor
	{
		#region <<Fields>>
		private CompositePropertyCollection compositeProperties;
		private bool forceSortCompositeProperties;
		private bool hideCompositeActionsFromGrid;
		#endregion

		#region <<Constructors>>
		/// <summary>
		/// Initializes a new instance with an empty composite collection.
		/// </summary>
		public CompositeDisplayProperties()
		{
			this.compositeProperties = new CompositePropertyCollection(this);
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">The source.</param>
		public CompositeDisplayProperties(CompositeDisplayProperties source)
			: base(source)
		{
			// A new collection is created so that the copy registers its own event handlers. The
			// child instances are shared with the source, not cloned.
			this.compositeProperties = new CompositePropertyCollection(this);
			if (source.compositeProperties != null)
			{                
				foreach (IDisplayProperties displayProperty in source.compositeProperties)
				{
					this.compositeProperties.Add(displayProperty);
				}
			}
			this.hideCompositeActionsFromGrid = source.hideCompositeActionsFromGrid;
			this.forceSortCompositeProperties = source.forceSortCompositeProperties;
		}
        #endregion <<Constructors>>

        #region <<Public Methods>>
		/// <summary>
		/// Registers the delegates.
		/// </summary>
		/// <param name="displayProperties">The display properties.</param>
        public void RegisterDelegates(IDisplayPropertiesBase displayProperties)
        {
            if (displayProperties != null)
            {
                // Each Add subscribes again, so adding the same child twice makes its events fire
                // handlers twice.
                displayProperties.NameChanged += new NameChangedDelegate(TriggerNameChanged);
                displayProperties.ItemAdded += new ItemAddedDelegate(TriggerItemAddedComposite);
                displayProperties.ItemDeleted += new ItemDeletedDelegate(TriggerItemDeletedComposite);
            }
        }
        /// <summary>
        /// Handles the duplicated properties during the OnAddRangeComplitition or OnInsert.
        /// </summary>
        /// <param name="value">The value.</param>
        protected override void OnInsert(int index, IDisplayProperties value)
        {
            // The base insert runs first, so the item is already in the list when its duplicated
            // groups are gathered.
            base.OnInsert(index, value);
            HandleDuplicatedProperties(value);
        }
        /// <summary>
        /// Handles the duplicated properties during the OnAddRangeComplitition or OnInsert.
        /// </summary>
        /// <param name="value">The value.</param>
        protected override void OnAddRangeComplete(IEnumerable<IDisplayProperties> addedCollection)
        {
            base.OnAddRangeComplete(addedCollection);
            foreach (var addedItem in addedCollection)
            {
                HandleDuplicatedProperties(addedItem);
            }
        }
        internal virtual void OnDuplicatePropertyAdded(DuplicatedDisplayProperties props)
        {
        }
        /// <summary>
        /// Collects the duplicated properties from the value via the DuplicatedPropertiesCollector or grom direct added DuplicatedProperty. 
        /// </summary>
        /// <param name="value">The value.</param>
        private void HandleDuplicatedProperties(IDisplayProperties value)
        {
            CompositeDisplayProperties compositeProperty = value as CompositeDisplayProperties;
            if (compositeProperty != null && compositeProperty.duplicatedProps.Any())
            {
                foreach (var item in compositeProperty.duplicatedProps)
                {
                    // The child loses the group entry itself, but its dictionary keeps the key, so
                    // the group is only shown from this level.
                    compositeProperty.Remove(item.Value);
                    DuplicatedDisplayProperties existingProps;
                    if (!duplicatedProps.TryGetValue(item.Key, out existingProps))
                    {
                        duplicatedProps.Add(item.Key, item.Value);
                        OnDuplicatePropertyAdded(item.Value);
                    }
                    else
                    {
                        // A group with the same key already exists, so the values are merged into
                        // it and no second group appears.
                        existingProps.CopyFrom(item.Value);
                    }
                }
            }
            DisplayPropertiesBase addedProps = value as DisplayPropertiesBase;
            if (addedProps != null && addedProps.HasDuplicatedProperties)
            {
                foreach (PropertyDescriptor property in addedProps.GetProperties())
                {
                    var duplicateAttr = property.Attributes[typeof(DuplicatedPropertyAttribute)] as DuplicatedPropertyAttribute;
                    if (duplicateAttr != null)
                    {
                        DuplicatedDisplayProperties existingProps;
                        if (!duplicatedProps.TryGetValue(duplicateAttr.PropertyGroupName, out existingProps))
                        {
                            existingProps = new DuplicatedDisplayProperties(duplicateAttr.PropertyGroupName);
                            duplicatedProps.Add(duplicateAttr.PropertyGroupName, existingProps);
                            OnDuplicatePropertyAdded(existingProps);
                        }
                        // This runs once for each marked property, so a part with several marked
                        // properties in one group is added that many times.
                        existingProps.AddPropertiesToDuplicate(addedProps);
                    }
                }
            }
        }
		/// <summary>
		/// Sets the display state of the advanced property to all contained.
		/// </summary>
		/// <param name="value">The value.</param>
		public void SetAdvancedDisplayPropertyToAllContained(bool value)
		{
			foreach(IDisplayProperties dispProps in this.CompositeProperties)
			{
				if(dispProps is DisplayPropertiesBase)
				{
					((DisplayPropertiesBase)dispProps).ShowAdvancedProps = value;
					if(dispProps is CompositeDisplayProperties)
					{
						((CompositeDisplayProperties)dispProps).SetAdvancedDisplayPropertyToAllContained(value);
					}
				}
			}
		}
		/// <summary>
		/// Finds the and set display state of the advanced property in contained.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public bool FindAndSetAdvancedDisplayPropertyInContained(bool value)
		{
			bool advancedPropertySet = false;
			foreach(IDisplayProperties dispProps in this.CompositeProperties)
			{
				if(dispProps is DisplayPropertiesBase)
				{
					DisplayPropertiesBase props = dispProps as DisplayPropertiesBase;
					// Only attributes declared on the type itself count, because inherit is false
					// and attributes on base classes are ignored.
					object[] attrList = props.GetType().GetCustomAttributes(typeof(AdvancedPropertyAttribute), false);
					//if there is no advanced property attribute applied or if the property is advanced then set it's state to the value
					if(attrList.Length == 0)
					{
						if(dispProps is CompositeDisplayProperties)
						{
							// Parts that are not marked are searched recursively. The result is
							// true if any nested part was advanced.
							advancedPropertySet |= ((CompositeDisplayProperties)dispProps).FindAndSetAdvancedDisplayPropertyInContained(value);
						}
					}
					else
					{
						if((attrList[0] as AdvancedPropertyAttribute).IsAdvancedAttribute)
						{
							advancedPropertySet = true;
							props.ShowAdvancedProps = value;
							if(dispProps is CompositeDisplayProperties)
							{
								((CompositeDisplayProperties)dispProps).SetAdvancedDisplayPropertyToAllContained(value);
							}
						}
					}
				}
			}
			return advancedPropertySet;
		}
		/// <summary>
		/// Child items are first pulled into this list, and then the added event is raised.
		/// </summary>
		private void TriggerItemAddedComposite(IDisplayProperties props)
		{
			UpdateCompositeList();
			if(this.ItemAdded != null)
				ItemAdded(props);
		}
		private void TriggerItemDeletedComposite(IDisplayProperties props)
		{
			// The removal is passed on up the chain, even if this list never contained the item.
			if(this.Contains(props))
			{
				this.Remove(props);
			}
			if(this.ItemDeleted != null)
			{
				ItemDeleted(props);
			}
		}
		/// <summary>
		/// Updates the composite list.
		/// </summary>
		private void UpdateCompositeList()
		{			
			foreach(IDisplayProperties displayProperty in this.compositeProperties)
			{
				if(displayProperty is DisplayPropertiesBase)
				{
					DisplayPropertiesBase baseProps = (DisplayPropertiesBase)displayProperty;
					if(baseProps.Count >0)
					{
						foreach(IDisplayProperties listProperty in baseProps)
						{
							if(!this.Contains(listProperty))
							{
								this.Add(listProperty);
							}
						}
					}
				}
			}
		}
		#endregion
		#region <<Properties>>
		/// <summary>
		/// Gets or sets the composite properties.
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public CompositePropertyCollection CompositeProperties
		{

			get
			{
				return this.compositeProperties;
			}
			set
			{
				this.compositeProperties = value;
			}
		}
		/// <summary>
		/// Gets or sets the force sort composite properties.
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public bool ForceSortCompositeProperties
		{
			get
			{
				return this.forceSortCompositeProperties;
			}
			set
			{
				this.forceSortCompositeProperties = value;
			}
		}
		internal Dictionary<string, DuplicatedDisplayProperties> duplicatedProps = new Dictionary<string, DuplicatedDisplayProperties>();
		#region <<Nested Types>>
		/// <summary>
		/// Internal class to hold each default value.
		/// Since we dont allow the user to generically change the properties of the Composite Display Properties, we need to store the default value persistently for each V3 Display Props, so that the reset to defaults is maintained persistently.
		/// Its ok to declare this class public as our goal is *not* to allow generic consumers to access/change this information.
		/// </summary>
		[Serializable]
		public class DefaultValue
		{
			/// <summary>
			/// The value of the property.
			/// </summary>
			private object propertyValue;
			/// <summary>
			/// Name of the property that we are storing the default value for.
			/// </summary>
			private string propertyName;
			/// <summary>
			/// Name of the category that this property belongs to.
			/// </summary>
			private string categoryName;
			/// <summary>
			/// cnst.
			/// </summary>
			/// <param name="propertyValue">The property value.</param>
			/// <param name="propertyName">Name of the property.</param>
			/// <param name="categoryName">Name of the category.</param>
			public DefaultValue(object propertyValue, string propertyName, string categoryName)
			{
				this.propertyValue = propertyValue;
				this.propertyName = propertyName;
				this.categoryName = categoryName;
			}
			/// <summary>
			/// The value of the property.
			/// </summary>
			public object PropertyValue
			{
				get { return this.propertyValue; }
			}
			/// <summary>
			/// Name of the property that we are storing the default value for.
			/// </summary>
			public string PropertyName
			{
				get { return this.propertyName; }
			}
			/// <summary>
			/// Name of the category that this property belongs to.
			/// </summary>
			public string CategoryName
			{
				get { return this.categoryName; }
			}
		}
		#endregion <<Nested Types>>
		/// <summary>
		/// Gets or sets a value indicating whether [hide composite actions from grid].
		/// </summary>
		/// <value>
		/// <c>true</c> if [hide composite actions from grid]; otherwise, <c>false</c>.
		/// </value>
		[Browsable(false)]
		public bool HideCompositeActionsFromGrid
		{
			get
			{
				return this.hideCompositeActionsFromGrid;
			}
			set
			{
				this.hideCompositeActionsFromGrid = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance is  read only.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is  read only; otherwise, <c>false</c>.
		/// </value>
		[Browsable(false)]
		public override bool ReadOnly
		{
			get
			{
				// Besides the stored flag, the value can also be read-only because the input mode
				// is not valid or because of licensing. A setter value of false does not guarantee
				// false on the next read.
				return this.readOnly || !ApplicationModeSettings.IsInputModeValid(this.SupportedInputModes) || this.IsLicenseReadOnly();
			}
			set
			{
				this.readOnly = value;
				// The value is pushed to every child, which overwrites their own ReadOnly
				// settings.
				foreach(IDisplayProperties dispProps in this.CompositeProperties)
				{
					if(dispProps is DisplayPropertiesBase)
					{
						((DisplayPropertiesBase)(dispProps)).ReadOnly = value;
					}else if(dispProps is DisplaySettingsPluginBase)
					{
						((DisplaySettingsPluginBase)(dispProps)).ReadOnly(value);
					}
				}
			}
		}
		#endregion
        #region <<Overrides>>
        /// <summary>
		/// Stamps the values as default.
		/// Warning: Override this method only if you are sure about the definition of default.
		/// </summary>
		public override void StampValuesAsDefault()
		{
			//This way the child composite gets only stamped once. If multiple places have the same child, then after the first one
			//call this method which will cause all properties to be stamped
			if (this.DoneDefaultValueStamp)
			{
				return;
			}
			base.StampValuesAsDefault();
			this.DoneDefaultValueStamp = true;
			PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(new PropertyDescriptor[] { });
			// Only browsable composite properties are stored. The appended entries line up with
			// the descriptor order at this moment.
			propertyDescriptorCollection = this.AppendCompositeProperties(propertyDescriptorCollection, new System.Attribute[] { new BrowsableAttribute(true) });
			//get the base length
			int defaultLength = this.DefaultValues.GetLength(0);
			//create a new container
			object[] defaultValues = new object[defaultLength + propertyDescriptorCollection.Count];
			//copy the existing default values
			this.DefaultValues.CopyTo(defaultValues, 0);
			//add values for each property stored in the display properties list as a default value
			for (int iCount = 0; iCount < propertyDescriptorCollection.Count; iCount++)
			{
				object value = propertyDescriptorCollection[iCount].GetValue(this);
				ICloneable cloneable = value as ICloneable;
				// Cloneable values are copied so that later changes to the live object do not
				// change the stored default.
				if (cloneable != null)
				{
					value = cloneable.Clone();
				}
				// The DisplayName and Category are stored, not the underlying name, so a reset has
				// to match on those.
				defaultValues[iCount + defaultLength] = new DefaultValue(value, propertyDescriptorCollection[iCount].DisplayName, propertyDescriptorCollection[iCount].Category);
			}
			this.DefaultValues = defaultValues;

		}
		/// <summary>
		/// Searches for properties with specified type.
		/// </summary>
		/// <param name="recursive">if set to <c>true</c> searches as the type in this instance and all childs.</param>
		/// <param name="searchComposites">if set to <c>true</c> searches for the child property in all containing composites.</param>
		/// <param name="type">The type to search for.</param>
		/// <returns></returns>
		public override List<IDisplayProperties> GetAllPropertiesOfType(bool recursive, bool searchComposites, Type type)
		{
			List<IDisplayProperties> listToReturn = base.GetAllPropertiesOfType(recursive, searchComposites, type);
			if (searchComposites)
			{
				foreach (IDisplayProperties prop in this.CompositeProperties)
				{
					// A matching child is added, but its own children are not searched. Only
					// children that do not match are searched recursively.
					if (type.IsInstanceOfType(prop))
					{
						listToReturn.Add(prop);
					}
					else if (recursive && prop is DisplayPropertiesBase)
					{
						listToReturn.AddRange(((DisplayPropertiesBase)prop).GetAllPropertiesOfType(recursive, searchComposites, type));
					}
				}
			}
			return listToReturn;
		}
		/// <summary>
		/// Determines whether this instance is derived composite.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this instance is derived composite; otherwise, <c>false</c>.
		/// </returns>
		private bool IsDerivedComposite()
		{
			return this.GetType().IsSubclassOf(typeof(CompositeDisplayProperties));
		}
		/// <summary>
		/// Gets the display type property name.
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
            get
            {
                // A plain composite uses the name of its first child. Subclasses always use the
                // fixed name.
                if (!IsDerivedComposite() && this.compositeProperties.Count > 0)
                {
                    return this.compositeProperties[0].DisplayPropertyName;
                }
                return "CompositeProperties";
            }
		}
		/// <summary>
		/// Gets the type name for the displayProps.
		/// </summary>
		/// <value>The best type name for the displayProps.</value>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
            get
            {
                if (!IsDerivedComposite() && this.compositeProperties.Count > 0)
                {
                    return this.compositeProperties[0].DisplayPropertyTypeName;
                }
                return "CompositePropType";
            }
		}
		/// <summary>
		/// Gets or sets a value indicating whether [viewed as properties].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [viewed as properties]; otherwise, <c>false</c>.
		/// </value>
		public override bool ViewedAsProperties
		{
			get
			{
				return base.ViewedAsProperties;
			}
			set
			{
				base.ViewedAsProperties = value;
				foreach (IDisplayProperties displayProperty in this.CompositeProperties)
				{
					if (displayProperty is DisplayPropertiesBase)
					{
						((DisplayPropertiesBase)(displayProperty)).ViewedAsProperties = value;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the state of the property.
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public override DisplayPropertiesState PropertyState
		{
			get
			{
				return this.state;
			}
			set
			{
				this.state = value;
				foreach (IDisplayProperties displayProperty in this.CompositeProperties)
				{
					SetPropertiesState(displayProperty, this.state);
				}
			}
		}
		/// <summary>
		/// The state is set recursively on each child and on the items in that child's list.
		/// </summary>
		private void SetPropertiesState(IDisplayProperties dispProps, DisplayPropertiesState state)
		{
			dispProps.PropertyState = state;
			if (dispProps is DisplayPropertiesBase)
			{
				DisplayPropertiesBase baseProps = (DisplayPropertiesBase)(dispProps);
				if (baseProps.Count > 0)
				{
					foreach (IDisplayProperties listProperty in baseProps)
					{
						SetPropertiesState(listProperty, state);
					}
				}
			}
		}
		/// <summary>
		/// Sets the property grid view between properties and designed dialog.
		/// </summary>
		/// <param name="designDialog">if set to <c>true</c> the designed dialog will be used.</param>
		public override void InternalSetViewedAsDesignedDialog(bool designDialog)
		{
			base.InternalSetViewedAsDesignedDialog(designDialog);
			if (this.compositeProperties.Count > 0)
			{
				foreach (IDisplayProperties displayProperty in this.compositeProperties)
				{
					if (displayProperty is DisplayPropertiesBase)
					{
						((DisplayPropertiesBase)(displayProperty)).InternalSetViewedAsDesignedDialog(designDialog);
					}
				}
			}
		}
		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <param name="attributes">The attributes.</param>
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// Sorting is applied to the complte list including the composites
			// hence the base call must be done with sorting off
			bool sort = this.SortOn;
			this.SortOn = false;
			PropertyDescriptorCollection coll = base.GetProperties(attributes);
			this.SortOn = sort;

			coll = AppendCompositeProperties(coll, attributes);

			// Filtering happens after the properties are merged, so filters also apply to the
			// composite children's properties.
			coll = this.FilterPropertyDescriptors(coll);

			if (coll.Count > 0)
			{
				// Display names are made unique because children can expose properties that have
				// the same display name.
				this.MakePropertyDisplayNamesUnique(coll, false);
			}
			return coll;
		}
		/// <summary>
		/// Gets the unprocessed friendly name properties.
		/// </summary>
		/// <param name="allowReadOnly">set to true if you want to get all properties even if readonly.</param>
		/// <returns>PropertyDescriptorCollection.</returns>
		public override PropertyDescriptorCollection GetUnprocessedFriendlyNameProperties(bool allowReadOnly)
		{
			PropertyDescriptorCollection properties = base.GetUnprocessedFriendlyNameProperties(allowReadOnly);
			foreach (IDisplayProperties displayProps in this.CompositeProperties)
			{
				if(!(displayProps is ExpandableProperty))
				{
					PropertyDescriptorCollection pdc = null; 
					if (displayProps is DisplayPropertiesBase)
					{
						pdc = ((DisplayPropertiesBase)displayProps).GetUnprocessedFriendlyNameProperties(allowReadOnly);

					}
					else
					{
						pdc = TypeDescriptor.GetProperties(displayProps);
					}
					if (pdc != null)
					{
						foreach (PropertyDescriptor attrib in pdc)
						{
							IDisplayProperties comp = displayProps;
							CompositePropertyDescriptor cpd = attrib as CompositePropertyDescriptor;
							if (cpd != null)
							{
								// A descriptor that is already composite keeps its original
								// component, so GetValue still goes to the nested object that owns
								// the property.
								comp = cpd.Component;                            
							}
							CompositePropertyDescriptor item = new CompositePropertyDescriptor(comp, attrib);
                            properties.Add(item);
						}
					}
				}else
				{
					ExpandableProperty expProp = (ExpandableProperty)displayProps;
					CustomPropertyDescriptor customProperty = new CustomPropertyDescriptor(expProp.Property, expProp.PropertyLabel, expProp.CategoryLabel);
					properties.Add(customProperty);
				}
			}            
			return properties;
		}

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties()
		{
			return this.GetProperties(new Attribute[] { });
		}

        /// <summary>
        /// Removes the properties that the filters do not show.
        /// </summary>
        /// <param name="collection">The property descriptor collection</param>
        /// <returns>The cleaned collection.</returns>
        private PropertyDescriptorCollection RemoveHiddenProperties(PropertyDescriptorCollection collection)
        {
            var propList = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor propertyDescriptor in collection)
            {
                // we check the property filters
                bool showProperty = true; // by default we show the properties.
                foreach (IDisplayPropertyModifier filter in this.Filters)
                {
                    showProperty &= filter.IsBrowsable(propertyDescriptor, this);
                }
                if (showProperty)
                {
                    propList.Add(propertyDescriptor);
                }
            }
            // return cleaned collection.
            return new PropertyDescriptorCollection(propList.ToArray());
        }

        /// <summary>
		/// Appends the composite properties.
		/// </summary>
		/// <param name="staticProperties">The static properties.</param>
		/// <param name="attributes">The attributes.</param>
		/// <returns></returns>
		private PropertyDescriptorCollection AppendCompositeProperties(PropertyDescriptorCollection staticProperties, Attribute[] attributes)
		{
			PropertyDescriptorCollection coll = staticProperties;

			foreach (IDisplayProperties displayProperty in this.CompositeProperties)
			{
                if (!(displayProperty is ExpandableProperty))
                {
                    PropertyDescriptorCollection pdc = null;
                    if (displayProperty is DisplayPropertiesBase)
                    {
                        DisplayPropertiesBase dispBaseProperty = (DisplayPropertiesBase)(displayProperty);

                        // if the composite is read only, then the composite union properties is made read only
                        if (this.CompositeProperties.ReadOnly != null)
                        {
                            dispBaseProperty.ReadOnly = this.CompositeProperties.ReadOnly.Value;
                        }
                        bool sort = dispBaseProperty.SortOn;
                        // The child's sort flag is overridden only for this call and then
                        // restored.
                        dispBaseProperty.SortOn = this.forceSortCompositeProperties;
                        // obtain the properties of the composite display properties child
                        if (attributes != null && attributes.Length > 0)
                        {
                            pdc = dispBaseProperty.GetProperties(attributes);
                        }
                        else
                        {
                            pdc = dispBaseProperty.GetProperties(null);
                        }
                        dispBaseProperty.SortOn = sort;
                    }
                    else
                    {
                        // obtain the properties of the object defined by the type attributes
                        pdc = TypeDescriptor.GetProperties(displayProperty);
                    }
                    if (pdc != null)
                    {

                        foreach (PropertyDescriptor attrib in pdc)
                        {
                            IDisplayProperties comp = displayProperty;
                            CompositePropertyDescriptor cpd = attrib as CompositePropertyDescriptor;
                            if (cpd != null)
                            {
                                comp = cpd.Component;
                            }
                            CompositePropertyDescriptor item;
                            // Here we make the readonly property overwrite the item.
                            if (this.CompositeProperties.ReadOnly != null)
                            {
                                // The second wrap overrides any ReadOnlyAttribute the child's
                                // descriptor carried.
                                Attribute[] newAttributesWithReadonly = { new ReadOnlyAttribute(this.CompositeProperties.ReadOnly.Value) };
                                item = new CompositePropertyDescriptor(comp, attrib);
                                item = new CompositePropertyDescriptor(item, newAttributesWithReadonly);
                            }
                            else
                            {
                                item = new CompositePropertyDescriptor(comp, attrib);
                            }                            
                            coll.Add(item);
                        }
                    }
                }
                else if (displayProperty is ExpandableProperty)
                {
                    ExpandableProperty expProp = (ExpandableProperty)displayProperty;
                        CustomPropertyDescriptor customProperty = new CustomPropertyDescriptor(expProp.Property,expProp.PropertyLabel,expProp.CategoryLabel);
						coll.Add(customProperty);
				}
			}
			// if SORT was set for these display properties enable it on the composite group.
			if (this.SortOn)
			{
				PropertySortContainerCollection psc = new PropertySortContainerCollection(coll);
				coll = psc.SortedProperties;
			}
			return coll;
		}

		/// <summary>
		/// Finds the properties of specified type or type derived from the specified type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="specifiedProps">The specified properties.</param>
		/// <returns></returns>
		public override bool FindPropertiesOfSpecifiedType(Type type, out DisplayPropertiesBase specifiedProps)
		{
			bool ret = false;
			specifiedProps = null;
			foreach (IDisplayProperties displayProperty in this.CompositeProperties)
			{
				if (displayProperty is DisplayPropertiesBase &&
					((DisplayPropertiesBase)displayProperty).FindPropertiesOfSpecifiedType(type, out specifiedProps))
				{
					ret = true;
					break;
				}
			}
			if (!ret)
			{
				// The children are searched first. The composite's own base lookup is used only if
				// no child matched.
				ret = base.FindPropertiesOfSpecifiedType(type, out specifiedProps);
			}
			return ret;
		}
        #endregion

		/// <summary>
        /// Joins the specified display properties items and creates a compositeDisplayProperties as a wrapper around items. 
		/// </summary>
		/// <param name="displayPropertiesItems">The display properties items.</param>
		/// <returns>Returns CompositeDisplayProperties that contains the specified displaypropertiesItems.</returns>
        public static CompositeDisplayProperties Join(params IDisplayProperties[] displayPropertiesItems)
        {
            // A null array throws. Null items inside the array are passed straight to Add.
            if (displayPropertiesItems == null)
                throw new ArgumentNullException("displayPropertiesItems", "Parameter cannot be null.");

            CompositeDisplayProperties props = new CompositeDisplayProperties();
            foreach (var item in displayPropertiesItems)
            {
                props.compositeProperties.Add(item);
            }
            return props;
        }
    }
}
