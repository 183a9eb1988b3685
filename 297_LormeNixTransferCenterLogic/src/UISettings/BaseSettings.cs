using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Xml.Serialization;

namespace LormeNix.TransferCenter.Logic.UISettings
{
	/// <summary>
	/// This class is the base class for all UI settings - which aren't used directly.  Instead, use one (or more) derived classes from BaseSettings.
	/// </summary>
	public abstract class BaseSettings
	{
		/// <summary>
		/// Derived types need to override this so that the end user can override this behavior
		/// </summary>
		internal abstract bool EqualsDefaults(BaseSettings defaults);

		/// <summary>
		/// Derived types need to override this to create a new item of derived type.
		/// </summary>
		internal abstract BaseSettings CreateNew();

		[XmlAttribute]
		public string Id
		{
			get
			{
				return _id;
			}

			set
			{
				// Null is stored as the empty string, so Id is never null and lookups by Id
				// compare against a real value.
				_id = value ?? string.Empty;
			}
		}

		string _id = string.Empty;

		/// <summary>
		/// Sealed so no derived settings type can redefine equality; comparison against defaults
		/// goes through EqualsDefaults instead.
		/// </summary>
		public sealed override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		public sealed override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal abstract bool HandlesUIElement(IFrameworkInputElement uiElement);

		internal abstract void ApplyToUI(IFrameworkInputElement uiElement);

		internal abstract void ExtractFromUI(IFrameworkInputElement uiElement);

		[ExcludeFromCodeCoverage]
		internal BaseSettings FindOrCreateSettings(IFrameworkInputElement uiElement, SettingsGroup group)
		{
			if(!HandlesUIElement(uiElement))
			{
				return null;
			}

			// Only returns an item when the group has registered this control name as a known
			// item; otherwise the result is null.
			return group.FindOrCreateItem(uiElement.Name, this);
		}

		protected BaseSettings()
		{ }
	}
}
