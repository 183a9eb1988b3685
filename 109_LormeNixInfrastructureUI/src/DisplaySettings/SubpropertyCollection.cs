using System;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Represents a subcomponent of another component.  Supplies settings for that subcomponent in the same manner as a component to be displayed.
	/// </summary>
	/// <typeparam name="TComponent"></typeparam>
	/// <typeparam name="TSubComponent"></typeparam>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SubpropertyCollection<TComponent, TSubComponent> : DefaultDisplaySettings<TSubComponent>, ISubpropertyCollection<TSubComponent>, ICustomTypeDescriptor
	{
		/// <summary>
		/// Null when the parent settings do not implement ISubpropertyCollection. GetSubcomponent
		/// then treats the object it is given as the top-level component itself.
		/// </summary>
		private readonly ISubpropertyCollection<TComponent> _parent;
		private TSubComponent _component;
		private readonly Func<TComponent, TSubComponent> _getComponentFunc;

		/// <summary>
		/// Passes false to the base constructor. What that flag means is defined in
		/// DefaultDisplaySettings.
		/// </summary>
		internal SubpropertyCollection(IDisplaySettings<TComponent> parent, Func<TComponent, TSubComponent> getComponentFunc) : base(false)
		{
			if (getComponentFunc == null) { throw new ArgumentNullException("getComponentFunc"); }

			//Note: we cast this to/get the parent because the IDisplaySettings interface overrides the implementation of ISubpropertyCollection.
			//We want access to the subcomponent retrieval functions for entire settings chain, not just the overridden implementations used in
			//application code.
			_parent = parent as ISubpropertyCollection<TComponent>;
			_getComponentFunc = getComponentFunc;
		}

		TSubComponent ISubpropertyCollection<TSubComponent>.GetSubcomponent(object obj)
		{
			//Ask the parent to get the component first if possible.  This way we don't have to rely on just the 
			//current reference to the component, but instead support multiple levels of subproperty collections
			var component = _parent != null ? _parent.GetSubcomponent(obj) : (TComponent)obj;

			// Each level applies its own accessor to the result of the level above, so a chain of
			// collections resolves the outermost component down to this subcomponent.
			return _getComponentFunc(component);
		}

		/// <summary>
		/// Sets the parent component for use when providing subcomponent-specific settings
		/// </summary>
		/// <param name="obj"></param>
		internal void SetSubcomponent(TComponent obj)
		{
			// Stores the resolved subcomponent, not the component passed in. The name, class name,
			// properties and property owner below all read from it.
			_component = ((ISubpropertyCollection<TSubComponent>)this).GetSubcomponent(obj);
		}

		#region ICustomTypeDescriptor Implementation

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public string GetClassName()
		{
			// Before SetSubcomponent has run, or when the accessor yields null, the class name
			// comes from the component type instead.
			if (_component == null) { return TypeDescriptor.GetClassName(typeof(TComponent)); }
			return TypeDescriptor.GetClassName(_component);
		}

		public string GetComponentName()
		{
			// With no subcomponent there is no name, so an empty string is returned.
			if (_component == null) { return string.Empty; }
			return TypeDescriptor.GetComponentName(_component);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}
		/// <summary>
		/// Properties are built against whatever subcomponent SetSubcomponent stored last, so they
		/// go stale until the next update.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			var properties = GetProperties(_component, attributes).ToArray();
			return new PropertyDescriptorCollection(properties);
		}

		public PropertyDescriptorCollection GetProperties()
		{
			var properties = base.GetProperties(_component).ToArray();
			return new PropertyDescriptorCollection(properties);
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			// Only descriptors held by this collection are owned by the subcomponent; any other
			// descriptor gets null.
			if (this.Contains(pd))
			{
				return _component;
			}
			return null;
		}
		#endregion
	}
}
