using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Infrastructure.UI.Behaviors
{
	/// <summary>
	/// Attached properties that set an element's target property (IsEnabled by default) from the
	/// current user's privilege for Permission. The privilege required depends on ViewModelMode.
	/// </summary>
	public static class AccessPermissionBehavior
	{
		/// <summary>
		/// Backing store for the Application Object Permission
		/// </summary>
		public static readonly DependencyProperty PermissionProperty = DependencyProperty.RegisterAttached("Permission", typeof(Enum), typeof(AccessPermissionBehavior));

		/// <summary>
		/// Get the value of the Permission dependency property.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static Enum GetPermission(DependencyObject obj)
		{
			return (Enum)obj.GetValue(PermissionProperty);
		}

		/// <summary>
		/// Sets the value of the dependency property.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetPermission(DependencyObject obj, Enum value)
		{
			obj.SetValue(PermissionProperty, value);
		}

		/// <summary>
		/// Backing store for the Application Object Privilege
		/// </summary>
		public static readonly DependencyProperty PrivilegeProperty = DependencyProperty.RegisterAttached("Privilege", typeof(Privilege), typeof(AccessPermissionBehavior));

		/// <summary>
		/// Get the value of the Privilege dependency property.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static Privilege GetPrivilege(DependencyObject obj)
		{
			return (Privilege)obj.GetValue(PrivilegeProperty);
		}

		/// <summary>
		/// Sets the value of the dependency property.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetPrivilege(DependencyObject obj, Privilege value)
		{
			obj.SetValue(PrivilegeProperty, value);
		}

		/// <summary>
		/// Backing store for the Target Property.
		/// </summary>
		public static readonly DependencyProperty TargetPropertyProperty = DependencyProperty.RegisterAttached("TargetProperty", typeof(DependencyProperty), typeof(AccessPermissionBehavior));

		/// <summary>
		/// Get the value of the TargetProperty dependency property.
		/// This is the DependencyProperty that should be set when the privileges and permissions are obtained.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static DependencyProperty GetTargetProperty(DependencyObject obj)
		{
			return obj.GetValue(TargetPropertyProperty) as DependencyProperty;
		}

		/// <summary>
		/// Sets the value of the UIElement's TargetProperty dependency property.
		/// This is the DependencyProperty that should be set when the privileges
		/// and permissions are obtained.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetTargetProperty(DependencyObject obj, DependencyProperty value)
		{
			obj.SetValue(TargetPropertyProperty, value);
		}

		/// <summary>
		/// Backing store for the Qualifiers, using the FrameworkPropertyMetadata to specify 
		/// change events.
		/// 
		/// This property can be either a Guid, a List of Guids or a DependencyPropery path.
		/// 
		/// This is attached to a UIElement so the supplied Property Path works.
		/// </summary>
		public static readonly DependencyProperty QualifiersProperty = DependencyProperty.RegisterAttached("Qualifiers", typeof(object), typeof(AccessPermissionBehavior),
				new FrameworkPropertyMetadata(
					defaultValue: null,
					propertyChangedCallback: OnQualifiersPropertyChanged));

		/// <summary>
		/// Gets the value of the Qualifier UIElement dependency property.
		/// This is attached to a UIElement so the supplied Property Path works.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static object GetQualifiers(DependencyObject obj)
		{
			return obj.GetValue(QualifiersProperty);
		}

		/// <summary>
		/// Sets the value of the Qualifiers UIElement dependency property.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetQualifiers(DependencyObject obj, object value)
		{
			obj.SetValue(QualifiersProperty, value);
		}

		/// <summary>
		/// Triggered when the AccessPermissionBehavior:Qualifiers dependency property value changes.
		/// </summary>
		/// <param name="target">the dependency property object whose value changed</param>
		/// <param name="e">the changed event info</param>
		private static void OnQualifiersPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Only UIElements take part. On any other DependencyObject the change is silently
			// ignored.
			UIElement element = target as UIElement;
			if (element == null)
			{
				return;
			}

			// Only a list of Guids is honoured here. A single Guid or any other value becomes
			// null, and access is checked without a qualifier.
			IList<Guid> qualifiers = e.NewValue as IList<Guid>;
			// The edit or add-new privilege is used while that mode is set; otherwise Privilege.
			Enum mode = GetViewModelMode(element);
			Privilege requiredPrivilege = GetPrivilege(element);
			if (mode is Mode && (Mode)(object)mode == Mode.Edit)
			{
				requiredPrivilege = GetEditModePrivilege(element);
			}
			else if (mode is Mode && (Mode)(object)mode == Mode.AddNew)
			{
				requiredPrivilege = GetAddNewModePrivilege(element);
			}
			SetAccess(requiredPrivilege, qualifiers, element);
		}

		/// <summary>
		/// Specify the privileges required for the UIElement when the ViewModelMode
		///  is in EditMode.
		/// 
		/// This is attached to a UIElement so the supplied Property Path works.
		/// </summary>
		public static readonly DependencyProperty EditModePrivilegeProperty = DependencyProperty.RegisterAttached("EditModePrivilege", typeof(Privilege), typeof(AccessPermissionBehavior));

		/// <summary>
		/// Gets the value of the EditModePrivilege dependency property.
		/// This is attached to a UIElement so the supplied Property Path works.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static Privilege GetEditModePrivilege(DependencyObject obj)
		{
			return (Privilege)obj.GetValue(EditModePrivilegeProperty);
		}

		/// <summary>
		/// Sets the value of the EditModePrivilege dependency property.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetEditModePrivilege(DependencyObject obj, Privilege value)
		{
			obj.SetValue(EditModePrivilegeProperty, value);
		}

		/// <summary>
		/// Specify the privileges required for the UIElement when the ViewModelMode
		///  is in AddNewMode.
		/// 
		/// This is attached to a UIElement so the supplied Property Path works.
		/// </summary>
		public static readonly DependencyProperty AddNewModePrivilegeProperty = DependencyProperty.RegisterAttached("AddNewModePrivilege", typeof(Privilege), typeof(AccessPermissionBehavior));

		/// <summary>
		/// Gets the value of the AddNewModePrivilege dependency property.
		/// This is attached to a UIElement so the supplied Property Path works.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static Privilege GetAddNewModePrivilege(DependencyObject obj)
		{
			return (Privilege)obj.GetValue(AddNewModePrivilegeProperty);
		}

		/// <summary>
		/// Sets the value of the AddNewModePrivilege dependency property.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetAddNewModePrivilege(DependencyObject obj, Privilege value)
		{
			obj.SetValue(AddNewModePrivilegeProperty, value);
		}

		/// <summary>
		/// Specify the ViewModelMode value as the Qualifier.
		/// </summary>
		/// <remarks>
		/// Added when security restrictions were implemented on commands that are invoked by
		/// enter/new mode specific buttons.
		/// </remarks>
		public static readonly DependencyProperty ViewModelModeProperty = DependencyProperty.RegisterAttached("ViewModelMode", typeof(Enum), typeof(AccessPermissionBehavior), new FrameworkPropertyMetadata(defaultValue: null, propertyChangedCallback: OnViewModelModePropertyChanged));

		/// <summary>
		/// Gets the value of the ViewModelMode dependency property.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static Enum GetViewModelMode(DependencyObject obj)
		{
			return (Enum)obj.GetValue(ViewModelModeProperty);
		}

		/// <summary>
		/// Sets the value of the ViewModelMode dependency property.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetViewModelMode(DependencyObject obj, Enum value)
		{
			obj.SetValue(ViewModelModeProperty, value);
		}

		/// <summary>
		/// Triggered when the AccessPermissionBehavior:ViewModelMode dependency property value changes.
		/// </summary>
		/// <param name="target">the dependency property object whose value changed</param>
		/// <param name="e">the changed event info</param>
		private static void OnViewModelModePropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			UIElement element = target as UIElement;
			if (element == null)
				return;

			// The mode is read back from the element rather than taken from e.NewValue. Clearing
			// the mode to null leaves the last access state in place.
			Enum mode = GetViewModelMode(element);
			if (mode == null)
				return;

			var requiredPrivilege = Privilege.None;
			// The boxed enum is unboxed as Mode. An enum of any other type set here throws
			// InvalidCastException.
			var viewModelMode = (Mode)(object)mode;
			if (viewModelMode == Mode.Edit)
			{
				requiredPrivilege = GetEditModePrivilege(element);
			}
			else if (viewModelMode == Mode.AddNew)
			{
				requiredPrivilege = GetAddNewModePrivilege(element);
			}
			else
			{
				// Any mode other than edit or add-new falls back to the general Privilege
				// property.
				requiredPrivilege = GetPrivilege(element);
			}

			// Qualifiers that are not a list of Guids count as none, so the check is made with a
			// null qualifier.
			SetAccess(requiredPrivilege, GetQualifiers(element) as IList<Guid>, element);
		}

		/// <summary>
		/// Set the desired access on the UIElement based on the specified privileges and permissions.
		/// </summary>
		/// <param name="privilegeRequired"></param>
		/// <param name="qualifiers"></param>
		/// <param name="element"></param>
		private static void SetAccess(Privilege privilegeRequired, IList<Guid> qualifiers, UIElement element)
		{
			// Without a Permission nothing is changed, so the element keeps whatever state it
			// already has.
			Enum permissionRequired = GetPermission(element);

			if (permissionRequired == null)
			{
				return;
			}

			Privilege privilegeObtained = Privilege.None;

			// The privileges for each qualifier are OR-ed together. For example, Read from one
			// Guid and Write from another satisfy a requirement of Read|Write.
			if (qualifiers != null && qualifiers.Count > 0)
			{
				// The list is copied to an array before iterating. This is needed because IList
				// has no ForEach.
				Array.ForEach(qualifiers.ToArray(), (item) =>
				{
					privilegeObtained |= SecurityLogicAPI.GetCurrentUserPrivilege(permissionRequired, item);
				});
			}
			else
			{
				privilegeObtained = SecurityLogicAPI.GetCurrentUserPrivilege(permissionRequired, null);
			}

			// If the target property was not explicitly set then use IsEnabled.
			DependencyProperty targetProperty = GetTargetProperty(element) ?? UIElement.IsEnabledProperty;

			// Every required flag must be present. A requirement of Privilege.None always passes.
			if ((privilegeObtained & privilegeRequired) == privilegeRequired)
			{
				// Granting access does not overwrite a binding on the target property, so a bound
				// IsEnabled keeps its own logic. Denying access always sets false, and this
				// replaces a binding that is set locally.
				if (BindingOperations.GetBindingExpressionBase(element, targetProperty) == null)
				{
					element.SetValue(targetProperty, true);
				}
			}
			else
			{
				element.SetValue(targetProperty, false);
			}
		}
	}
}
