/*
 * Keeps a list of components, each wrapped in a read-only proxy with an optional display settings
 * object; Remove drops every entry holding the same component reference.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	public class DisplaySettingsComposite : List<IDisplaySettingProxy>
	{
		private ICustomTypeDescriptor _customTypeDescriptor;

		internal ICustomTypeDescriptor TypeDescriptor
		{
			get { return _customTypeDescriptor; }
			set { _customTypeDescriptor = value; }
		}

		/// <summary>
		/// Each item from the untyped sequence goes through Add(object), so its proxy gets null
		/// display settings.
		/// </summary>
		public void AddRange(IEnumerable components)
		{
			foreach (var component in components)
				Add(component);
		}

		public void Add(object component)
		{
			Add(component, null);
		}

		/// <summary>
		/// The cast reaches the inherited list Add; calling Add directly would bind to Add(object)
		/// declared here and recurse.
		/// </summary>
		public void Add(object component, IDisplaySettings displaySettings)
		{
			((ICollection<IDisplaySettingProxy>)this).Add(new DisplaySettingProxy(component, displaySettings));
		}

		public void Remove(object component)
		{
			var i = 0;
			// i advances only when nothing was removed, because RemoveAt shifts the next entry
			// into slot i; for [a, a, b], removing a deletes index 0 twice and then keeps b.
			while (i < Count)
			{
				if (this[i].Component == component)
					RemoveAt(i);
				else
					i++;
			}
		}

		private class DisplaySettingProxy : IDisplaySettingProxy
		{
			private readonly object _component;
			private readonly IDisplaySettings _displaySettings;

			public DisplaySettingProxy(object component, IDisplaySettings displaySettings)
			{
				_component = component;
				_displaySettings = displaySettings;
			}

			public object Component
			{
				get { return _component; }
			}

			public IDisplaySettings DisplaySettings
			{
				get { return _displaySettings; }
			}
		}
	}
}
