/*
 * Lets property grids show components through pluggable display settings: each added item becomes
 * a DisplaySettingsNode that registers itself with TypeDescriptor as that item's provider, so
 * property queries reach the node instead of plain reflection. A node holds one
 * DisplaySettingsBinding per component, or per proxy of a DisplaySettingsComposite, and each
 * binding picks its IDisplaySettings objects when loaded. Handlers added to ValueChanged are kept
 * in _valueChangedCallbacks and attached to every settings object a binding loads. Changing
 * DisplaySettings or DisplaySettingsType reloads nodes at once, while SearchString and
 * PropertySort are read when a node next builds its property list. Remove and Clear undo the
 * provider registration.
 */
namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    using LormeNix.Foundation.PluginsAPI;

    /// <summary>
    /// Items are matched by reference in Contains and Remove, and Add does not check for
    /// duplicates, so adding one object twice yields two nodes and two provider registrations.
    /// </summary>
    public class DisplaySettingsManager : ICollection<object>, ICollection
    {
        #region Non-Public Fields

        /// <summary>
        /// One node per added item, in insertion order; enumeration and CopyTo return the nodes'
        /// Component values in this order.
        /// </summary>
        private readonly List<DisplaySettingsNode> _nodes = new List<DisplaySettingsNode>();

        /// <summary>
        /// Nodes sort their property arrays only when this is Alphabetical or
        /// CategorizedAlphabetical; other values keep the order the settings produced.
        /// </summary>
        private PropertySort _propertySort;

        /// <summary>
        /// Held lowercased and trimmed so nodes can compare it against lowercased display names;
        /// empty means no filtering.
        /// </summary>
        private string _searchString = string.Empty;

        /// <summary>
        /// Open generic type that bindings close over a component's runtime type to look up
        /// settings instances; null disables that lookup.
        /// </summary>
        private Type _genericIDisplaySettingsType;

        /// <summary>
        /// When non-null, used by every binding that has neither proxy-supplied settings nor an
        /// AlwaysUse provider, ahead of the type lookup.
        /// </summary>
        private IDisplaySettings _manuallyDeterminedDisplaySettings;

        /// <summary>
        /// Bindings read this field directly to attach and detach each handler on the settings
        /// objects they load, so handlers subscribed before later loads still reach new settings.
        /// </summary>
        protected EventHandler<PropertyChangedEventArgs> _valueChangedCallbacks;

        #endregion Non-Public Fields

        #region Public Constructors

        public DisplaySettingsManager()
        {
        }

        #endregion Public Constructors

        #region Public Events

        /// <summary>
        /// Handlers receive both the manager's own property-change notifications, with the manager
        /// as sender, and the ValueChanged events of loaded settings objects; nodes added later are
        /// wired when they load.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs> ValueChanged
        {
            add
            {
                this._valueChangedCallbacks += value;
                foreach (var node in this._nodes)
                {
                    node.ValueChanged += value;
                }
            }
            remove
            {
                this._valueChangedCallbacks -= value;
                foreach (var node in this._nodes)
                {
                    node.ValueChanged -= value;
                }
            }
        }

        #endregion Public Events

        #region Non-Public Properties

        protected virtual void OnValueChanged(PropertyChangedEventArgs args)
        {
            if (this._valueChangedCallbacks != null)
                this._valueChangedCallbacks(this, args);
        }

        #endregion Non-Public Properties

        #region Public Properties

        public Type DisplaySettingsType
        {
            get => this._genericIDisplaySettingsType;
            set
            {
                // Null is accepted; any other type must be generic and list IDisplaySettings among
                // its interfaces, so for example a non-generic type throws ArgumentException.
                if (value != null && (!value.IsGenericType || !value.GetInterfaces().Contains(typeof(IDisplaySettings))))
                {
                    throw new ArgumentException("value must be a generic interface that inherits from " + nameof(IDisplaySettings) + "<>");
                }
                this._genericIDisplaySettingsType = value;
                // Bindings consult the manager's DisplaySettings before the type lookup, so while
                // it is set a new type cannot change what they load and the reload is skipped.
                if (this._manuallyDeterminedDisplaySettings == null)
                {
                    foreach (var node in this._nodes)
                    {
                        node.LoadDisplaySettings();
                    }
                }
                this.OnValueChanged(new(nameof(DisplaySettingsType)));
            }
        }

        public IDisplaySettings DisplaySettings
        {
            get => this._manuallyDeterminedDisplaySettings;
            set
            {
                this._manuallyDeterminedDisplaySettings = value;
                // Reloads every node even when set to null, which sends bindings back to the type
                // lookup or leaves them without settings.
                foreach (var node in this._nodes)
                {
                    node.LoadDisplaySettings();
                }
                this.OnValueChanged(new(nameof(DisplaySettings)));
            }
        }

        public string SearchString
        {
            get => this._searchString;
            set
            {
                // Example: " Flow Rate " is stored as "flow rate". No reload happens; the filter
                // is applied the next time a node's GetProperties runs.
                this._searchString = value.ToLowerInvariant().Trim();
                this.OnValueChanged(new(nameof(SearchString)));
            }
        }

        public PropertySort PropertySort
        {
            get => this._propertySort;
            set
            {
                this._propertySort = value;
                this.OnValueChanged(new(nameof(PropertySort)));
            }
        }

        #endregion Public Properties

        #region Public Methods

        public void AddRange(IEnumerable range)
        {
            foreach (var item in range)
            {
                this.Add(item);
            }
        }

        public void Add(object item)
        {
            // The node constructor loads settings and registers the provider immediately, so
            // DisplaySettings and DisplaySettingsType values set before Add take effect without a
            // reload; later changes reload through their setters.
            this._nodes.Add(new(this, item));
        }

        public void Clear()
        {
            // Each node detaches handlers and removes its TypeDescriptor provider before the list
            // is emptied; without this TypeDescriptor would keep describing the components through
            // orphaned nodes.
            foreach (var node in this._nodes)
            {
                node.ClearDisplaySettings();
            }
            this._nodes.Clear();
        }

        public bool Contains(object item)
        {
            // Reference equality on object operands: a boxed value type added earlier is not found
            // with a fresh box of the same value.
            return this._nodes.Any(node => node.Component == item);
        }

        public void CopyTo(object[] array, int arrayIndex)
        {
            this._nodes.Select(node => node.Component).ToArray().CopyTo(array, arrayIndex);
        }

        public int Count => this._nodes.Count;

        public bool IsReadOnly => false;

        public bool Remove(object item)
        {
            // Only the first matching node is removed, so an item added twice stays once; its
            // settings and provider registration are undone before removal.
            var index = this._nodes.FindIndex(node => node.Component == item);
            if (index >= 0)
            {
                this._nodes[index].ClearDisplaySettings();
                this._nodes.RemoveAt(index);
                return true;
            }
            return false;
        }

        public IEnumerator<object> GetEnumerator()
        {
            // Projects lazily over the live node list, so adding or removing items while
            // enumerating makes the List enumerator throw.
            return this._nodes.Select(node => node.Component).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            this._nodes.Select(node => node.Component).ToArray().CopyTo(array, index);
        }

        bool ICollection.IsSynchronized => false;

        object ICollection.SyncRoot => ((ICollection)this._nodes).SyncRoot;

        #endregion Public Methods

        #region Non-Public Classes

        /// <summary>
        /// Links one component to the IDisplaySettings objects that describe it; a node has one
        /// binding for a plain item or one per proxy of a composite.
        /// </summary>
        internal class DisplaySettingsBinding
        {
            #region Non-Public Fields

            private readonly DisplaySettingsNode _parent;

            private readonly object _component;

            /// <summary>
            /// Proxy-supplied settings; when non-null they are the only settings loaded and every
            /// other source is ignored.
            /// </summary>
            private readonly IDisplaySettings _defaultDisplaySettings;

            /// <summary>
            /// Settings loaded now: zero, one, or, from the type lookup, several. Rebuilt by
            /// LoadDisplaySettings and emptied by ClearDisplaySettings.
            /// </summary>
            private readonly List<IDisplaySettings> _displaySettingsCollection = new();

            #endregion Non-Public Fields

            #region Public Constructors

            public DisplaySettingsBinding(DisplaySettingsNode parent, object component, IDisplaySettings displaySettings)
            {
                this._parent = parent;
                this._component = component;
                this._defaultDisplaySettings = displaySettings;
            }

            #endregion Public Constructors

            #region Public Events

            /// <summary>
            /// Only the settings loaded at this moment are touched; after a reload, only handlers
            /// kept in the manager's _valueChangedCallbacks are attached again.
            /// </summary>
            public event EventHandler<PropertyChangedEventArgs> ValueChanged
            {
                add
                {
                    foreach (var displaySettings in this._displaySettingsCollection)
                    {
                        displaySettings.ValueChanged += value;
                    }
                }
                remove
                {
                    foreach (var displaySettings in this._displaySettingsCollection)
                    {
                        displaySettings.ValueChanged -= value;
                    }
                }
            }

            #endregion Public Events

            #region Non-Public Properties

            /// <summary>
            /// A Func&lt;object&gt; is invoked on every access, so the component can differ between
            /// calls; when it throws, the delegate object itself is what gets returned.
            /// </summary>
            public object Component
            {
                get
                {
                    try
                    {
                        // a Func<object> supplies the component on demand
                        var func = this._component as Func<object>;
                        if (func != null)
                        {
                            return func();
                        }
                    }
                    catch
                    {
                        // if the delegate throws, fall back to the stored object
                    }
                    return this._component;
                }
            }

            public IEnumerable<IDisplaySettings> DisplaySettings => this._displaySettingsCollection;

            #endregion Non-Public Properties

            #region Non-Public Methods

            /// <summary>
            /// Both checks must hold: the component's runtime type must fit pd.ComponentType, and
            /// at least one loaded settings object must claim pd.
            /// </summary>
            public bool Contains(PropertyDescriptor pd)
            {
                return pd.ComponentType.IsAssignableFrom(this.Component.GetType()) &&
                    this._displaySettingsCollection.Any(settings => settings.Contains(pd));
            }

            public void LoadDisplaySettings()
            {
                // Clearing first detaches handlers and drops old settings, so repeated loads
                // neither accumulate settings nor double-subscribe handlers.
                this.ClearDisplaySettings();

                // Sources are tried in order: proxy settings, an AlwaysUse provider, the manager's
                // DisplaySettings, then the type lookup; the first that applies wins.
                if (this._defaultDisplaySettings != null)
                {
                    this._displaySettingsCollection.Add(this._defaultDisplaySettings);
                }
                else
                {
                    if (this.TryGetDisplaySettings(this.Component, out var displaySettings))
                    {
                        // An AlwaysUse provider that returns null leaves the binding with no
                        // settings and still blocks the manager-level fallbacks, since
                        // TryGetDisplaySettings returned true.
                        if (displaySettings != null)
                        {
                            this._displaySettingsCollection.Add(displaySettings);
                        }
                    }
                    else if (this._parent.Parent.DisplaySettings != null)
                    {
                        this._displaySettingsCollection.Add(this._parent.Parent.DisplaySettings);
                    }
                    else if (this._parent.Parent.DisplaySettingsType != null)
                    {
                        var searcher = new TypeSearcher();
                        searcher.SearchOptions = searcher.SearchOptions | TypeSearchOptions.IgnoreAssembly;
                        // Example: with an open type ISettings<> and a component of runtime type
                        // Pump, the searcher is asked for instances of ISettings<Pump>, and all it
                        // returns are added.
                        var displaySettingsType = this._parent.Parent.DisplaySettingsType.MakeGenericType(this.Component.GetType());
                        var displaySettingsCollection = searcher.GetInstances<IDisplaySettings>(new[] { displaySettingsType });
                        this._displaySettingsCollection.AddRange(displaySettingsCollection);
                    }
                }

                // Wires every handler currently registered on the manager to each newly loaded
                // settings object, so handlers subscribed before this load still hear changes.
                var valueChangedCallbacks = this._parent.Parent._valueChangedCallbacks;
                if (valueChangedCallbacks != null)
                {
                    foreach (var displaySettings in this._displaySettingsCollection)
                    {
                        // Handlers are added one at a time so ClearDisplaySettings can remove each
                        // individually even if the manager's handler set has grown in between.
                        foreach (EventHandler<PropertyChangedEventArgs> callback in valueChangedCallbacks.GetInvocationList())
                        {
                            displaySettings.ValueChanged += callback;
                        }
                    }
                }
            }

            public void ClearDisplaySettings()
            {
                // Uses the manager's current handler list; a handler unsubscribed from the manager
                // was already removed from these settings by the event's remove path.
                var valueChangedCallbacks = this._parent.Parent._valueChangedCallbacks;
                if (valueChangedCallbacks != null)
                {
                    foreach (var displaySettings in this._displaySettingsCollection)
                    {
                        foreach (EventHandler<PropertyChangedEventArgs> callback in valueChangedCallbacks.GetInvocationList())
                        {
                            displaySettings.ValueChanged -= callback;
                        }
                    }
                }
                this._displaySettingsCollection.Clear();
            }

            /// <summary>
            /// Concatenates the property lists of all loaded settings for the current Component, in
            /// load order; with no settings the result is empty.
            /// </summary>
            public IEnumerable<PropertyDisplaySettingBase> GetProperties(Attribute[] attributes)
            {
                var properties = new List<PropertyDisplaySettingBase>();
                foreach (var displaySettings in this._displaySettingsCollection)
                {
                    properties.AddRange(displaySettings.GetProperties(this.Component, attributes));
                }
                return properties;
            }

            private bool TryGetDisplaySettings(object component, out IDisplaySettings displaySettings)
            {
                displaySettings = null;
                // Only a provider with AlwaysUse precedence counts; any other precedence returns
                // false so the manager-level fallbacks apply.
                if (component is IDisplaySettingsProvider)
                {
                    var displaySettingsProvider = (IDisplaySettingsProvider)component;
                    if (displaySettingsProvider.DisplaySettingsPrecedence == DisplaySettingsPrecedence.AlwaysUse)
                    {
                        displaySettings = displaySettingsProvider.GetDisplaySettings();
                        return true;
                    }
                }
                return false;
            }

            #endregion Non-Public Methods
        }

        /// <summary>
        /// Describes one added item: registered per instance with TypeDescriptor, it answers
        /// property queries from its bindings' settings and forwards every other descriptor query
        /// to the descriptor captured at construction.
        /// </summary>
        internal class DisplaySettingsNode : TypeDescriptionProvider, ICustomTypeDescriptor
        {
            #region Non-Public Fields

            private readonly DisplaySettingsManager _parent;

            private readonly object _component;

            private readonly ICustomTypeDescriptor _originalTypeDescriptor;

            private readonly List<DisplaySettingsBinding> _bindings = new List<DisplaySettingsBinding>();

            #endregion Non-Public Fields

            #region Public Constructors

            public DisplaySettingsNode(DisplaySettingsManager parent, object component)
            {
                this._parent = parent;
                this._component = component;
                // Captured before LoadDisplaySettings registers this node as the provider, so it
                // describes the component as it was, not through this node; it serves as the
                // fallback for properties.
                this._originalTypeDescriptor = TypeDescriptor.GetProvider(this._component).GetTypeDescriptor(this._component);

                // A composite yields one binding per proxy, each with the proxy's own component
                // and settings; any other item gets a single binding with null settings so sources
                // are looked up.
                var compositeComponent = component as DisplaySettingsComposite;
                if (compositeComponent != null)
                {
                    foreach (var componentProxy in compositeComponent)
                    {
                        this._bindings.Add(new(this, componentProxy.Component, componentProxy.DisplaySettings));
                    }
                }
                else
                {
                    this._bindings.Add(new(this, component, null));
                }
                this.LoadDisplaySettings();
            }

            #endregion Public Constructors

            #region Public Events

            public event EventHandler<PropertyChangedEventArgs> ValueChanged
            {
                add
                {
                    foreach (var binding in this._bindings)
                    {
                        binding.ValueChanged += value;
                    }
                }
                remove
                {
                    foreach (var binding in this._bindings)
                    {
                        binding.ValueChanged -= value;
                    }
                }
            }

            #endregion Public Events

            #region Non-Public Properties

            /// <summary>
            /// Returns the Component that this node contains
            /// </summary>
            public object Component => this._component;

            /// <summary>
            /// Returns the parent DisplaySettingsManager
            /// </summary>
            public DisplaySettingsManager Parent => this._parent;

            #endregion Non-Public Properties

            #region Non-Public Methods

            public bool Contains(PropertyDescriptor pd, out object component)
            {
                // The first binding whose settings claim pd wins; the method also returns false
                // when that binding's Component is null.
                var foundBinding = this._bindings.Where(b => b.Contains(pd)).FirstOrDefault();
                component = foundBinding != null ? foundBinding.Component : null;
                return component != null;
            }

            public void LoadDisplaySettings()
            {
                foreach (var binding in this._bindings)
                {
                    binding.LoadDisplaySettings();
                }
                // A DisplaySettingsComposite is described through this node.
                var compositeComponent = this._component as DisplaySettingsComposite;
                if (compositeComponent != null)
                {
                    compositeComponent.TypeDescriptor = this;
                }

                // Register this instance as the component's type description provider
                TypeDescriptor.RemoveProvider(this, this._component);
                // Removing before adding keeps a single registration when the node reloads, since
                // TypeDescriptor stacks providers added for the same instance.
                TypeDescriptor.AddProvider(this, this._component);
            }

            public void ClearDisplaySettings()
            {
                foreach (var binding in this._bindings)
                {
                    binding.ClearDisplaySettings();
                }

                var compositeComponent = this._component as DisplaySettingsComposite;
                if (compositeComponent != null)
                {
                    compositeComponent.TypeDescriptor = null;
                }

                TypeDescriptor.RemoveProvider(this, this._component);
            }

            public override ICustomTypeDescriptor GetExtendedTypeDescriptor(object instance)
            {
                return this;
            }

            private IEnumerable<PropertyDescriptor> GetPropertiesFromDisplaySettings(Attribute[] attributes)
            {
                // Settings-based properties are used whenever any binding has loaded settings,
                // even if those settings yield no properties; only with none loaded does the
                // original descriptor answer.
                if (this._bindings.Any(b => b.DisplaySettings.Count() > 0))
                {
                    var properties = new List<PropertyDisplaySettingBase>();
                    foreach (var binding in this._bindings)
                    {
                        properties.AddRange(binding.GetProperties(attributes));
                    }
                    if (properties.Count > 0)
                    {
                        // Every property receives the highest CategorySortHint in the list, e.g.
                        // hints 1, 3 and 2 all get a maximum of 3.
                        var categorySortHintMax = properties.Max(pd => pd.CategorySortHint);
                        foreach (var propertyDisplaySetting in properties)
                        {
                            propertyDisplaySetting.MaximumCategorySortHint = categorySortHintMax;
                        }
                    }
                    return properties;
                }
                return this._originalTypeDescriptor.GetProperties(attributes).Cast<PropertyDescriptor>();
            }

            /// <summary>
            /// Returns true if this PropertyDescriptor's Converter exposes a nested property, at any depth, whose display name contains the substring.
            /// </summary>
            /// <param name="pd">PropertyDescriptor</param>
            /// <param name="substring">String</param>
            /// <returns>Boolean</returns>
            private bool IsExpandiblePropertyWithSubstring(PropertyDescriptor pd, string substring)
            {
                return this.IsExpandiblePropertyWithSubstring(pd, substring, this.GetPropertyOwner(pd));
            }

            /// <summary>
            /// Checks all direct child names of pd's current value before recursing into each child
            /// with that value as owner; e.g. a search for "width" matches a Size property whose
            /// converter exposes Width.
            /// </summary>
            private bool IsExpandiblePropertyWithSubstring(PropertyDescriptor pd, string substring, object owner)
            {
                var typeConverter = pd.Converter;
                if (typeConverter != null)
                {
                    var value = pd.GetValue(owner);
                    // TypeConverter returns null here when it does not expose properties, which
                    // ends the search for this branch.
                    var innerProperties = typeConverter.GetProperties(null, value, new Attribute[] { new BrowsableAttribute(true) });

                    if (innerProperties != null)
                    {
                        foreach (var property in innerProperties)
                        {
                            if (((PropertyDescriptor)property).DisplayName.ToLowerInvariant().Contains(substring))
                            {
                                return true;
                            }
                        }
                        foreach (PropertyDescriptor pd2 in innerProperties)
                        {
                            if (IsExpandiblePropertyWithSubstring(pd2, substring, value))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }

            public AttributeCollection GetAttributes()
            {
                return this._originalTypeDescriptor.GetAttributes();
            }

            public string GetClassName()
            {
                return this._originalTypeDescriptor.GetClassName();
            }

            public string GetComponentName()
            {
                return this._originalTypeDescriptor.GetComponentName();
            }

            public TypeConverter GetConverter()
            {
                return this._originalTypeDescriptor.GetConverter();
            }

            public EventDescriptor GetDefaultEvent()
            {
                return this._originalTypeDescriptor.GetDefaultEvent();
            }

            public PropertyDescriptor GetDefaultProperty()
            {
                return this._originalTypeDescriptor.GetDefaultProperty();
            }

            public object GetEditor(Type editorBaseType)
            {
                return this._originalTypeDescriptor.GetEditor(editorBaseType);
            }

            public EventDescriptorCollection GetEvents(Attribute[] attributes)
            {
                return this._originalTypeDescriptor.GetEvents(attributes);
            }

            public EventDescriptorCollection GetEvents()
            {
                return this.GetEvents((Attribute[])null);
            }

            public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                var propertiesFromDs = this.GetPropertiesFromDisplaySettings(attributes);
                try
                {
                    // components that filter themselves receive the search text directly
                    dynamic component = this._component;
                    // On success the local name filter below is skipped even for a non-empty
                    // search; a missing member or a failing setter lands in the catch.
                    component.SetFilterText = this._parent.SearchString;
                }
                catch (Exception)
                {
                    if (!string.IsNullOrEmpty(this._parent.SearchString))
                    {
                        // A property stays when its display name contains the lowercased search
                        // text or any nested property found through its converter does, e.g.
                        // "rate" keeps "Flow Rate".
                        propertiesFromDs = propertiesFromDs.Where(pd => pd.DisplayName.ToLowerInvariant().Contains(this._parent.SearchString) || this.IsExpandiblePropertyWithSubstring(pd, this._parent.SearchString));
                    }
                }
                var props = propertiesFromDs.ToArray(); //make copy
                if (this._parent.PropertySort == PropertySort.Alphabetical || this._parent.PropertySort == PropertySort.CategorizedAlphabetical)
                {
                    Array.Sort(props, new PropertyDisplaySettingComparer());
                }

                // wrap the (possibly sorted) array into a PropertyDescriptorCollection
                return new(props);
            }

            public PropertyDescriptorCollection GetProperties()
            {
                return this.GetProperties((Attribute[])null);
            }

            public object GetPropertyOwner(PropertyDescriptor pd)
            {
                // No bindings gives the item itself, one binding gives its Component (possibly
                // produced by a delegate), and several give the binding that claims pd, else the
                // item itself.
                switch (this._bindings.Count)
                {
                    case 0:
                        return this._component;
                    case 1:
                        return this._bindings[0].Component;
                    default:
                        object owner;
                        if (this.Contains(pd, out owner))
                        {
                            return owner;
                        }
                        else
                        {
                            return this._component;
                        }
                }
            }

            #endregion Non-Public Methods
        }

        #endregion Non-Public Classes
    }
}
