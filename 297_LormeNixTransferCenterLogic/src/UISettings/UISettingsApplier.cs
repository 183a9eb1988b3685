using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

using Unity;

using LormeNix.TransferCenter.Logic.UI;

namespace LormeNix.TransferCenter.Logic.UISettings
{
	/// <summary>
	/// This class is responsible for applying and extracting UI settings to & from a view.
	/// This capability is only used via SupportsSettingsPersistenceAttribute
	/// derived types.  They call ApplySettings for the controls they care about, and
	/// settings are applied & extracted for those controls.
	/// </summary>
	[ExcludeFromCodeCoverage]
	sealed class UISettingsApplier
	{
		/// <summary>
		/// Prototypes tried in order for each named control; the first whose type matches handles
		/// the extraction.
		/// </summary>
		static readonly List<BaseSettings> _settingsTypes = new List<BaseSettings>
		{
			new ExpanderSettings(),
			new ComboBoxSettings(),
			new GridSettings(),
		};

		readonly FrameworkElement _view;
		readonly List<Tuple<DependencyObject, SettingsGroup>> _settings = new List<Tuple<DependencyObject, SettingsGroup>>();

		public UISettingsApplier(FrameworkElement view)
		{
			if (view == null)
			{
				throw new ArgumentNullException("view");
			}

			_view = view;
			// Hooked in the constructor so settings are extracted even when ApplySettings is never
			// called, though only the groups added through it are extracted.
			HookUnloadShutdown();
		}

		/// <summary>
		/// This should be called to apply and extract settings within the context of the specified
		/// starting point and settings group ids.
		/// </summary>
		public void ApplySettings(DependencyObject startingObject, params string[] settingsGroupIds)
		{
			if (startingObject == null)
			{
				throw new ArgumentNullException("startingObject");
			}

			if (settingsGroupIds == null)
			{
				throw new ArgumentNullException("settingsGroupIds");
			}

			if (settingsGroupIds.Length == 0)
			{
				throw new ArgumentException("Must contain at least one item", "settingsGroupIds");
			}

            var uiSettingsStorage = TransferCenterUI.Instance.Container.Resolve<UISettingsStorage>();
            var group = uiSettingsStorage.Settings;

			foreach (var groupId in settingsGroupIds)
			{
				// Each id steps one level deeper; an unregistered id stops the walk and nothing is
				// applied or tracked.
				group = group.FindOrCreateSubGroup(groupId);
				if (group == null)
				{
					break;
				}
			}

			if (group != null)
			{
				ApplySettingsForGroup(startingObject, group);
				// The pair is remembered so the same subtree is read back into the same group on
				// unload or shutdown.
				_settings.Add(Tuple.Create(startingObject, group));
			}
		}

		/// <summary>
		/// This is an internal method used to recurse through the visual tree and apply settings for any
		/// named control.
		/// </summary>
		void ApplySettingsForGroup(DependencyObject startingObject, SettingsGroup group)
		{
            var uiElement = startingObject as IFrameworkInputElement;
            var name = uiElement?.Name;
            // Unnamed elements are skipped because items are matched to controls by Name; children
            // are still visited.
            var item = string.IsNullOrEmpty(name)
                       ? null
                       : group.FindItem(name);

            if (item != null)
			{
                item.ApplyToUI(uiElement);
            }

            var childCount = VisualTreeHelper.GetChildrenCount(startingObject);
			for(var index = 0; index < childCount; ++index)
			{
				var childObject = VisualTreeHelper.GetChild(startingObject, index);
				ApplySettingsForGroup(childObject, group);
			}
		}

		/// <summary>
		/// This is an internal method which is called by both Unloaded and DispatcherShutdownStarted
		/// to actually scan the visual tree and update settings node for each group.
		/// </summary>
		void ExtractUISettings()
		{
			// Unhooked first so the work runs once even when both Unloaded and ShutdownStarted
			// fire.
			UnhookUnloadShutdown();

			foreach (var settingsTuple in _settings)
			{
				ExtractSettingsToGroup(settingsTuple.Item1, settingsTuple.Item2);
			}
		}

		/// <summary>
		/// This is an internal method used to recurse through the visual tree and apply settings
		/// from any named control in each settings group.
		/// </summary>
		void ExtractSettingsToGroup(DependencyObject startingObject, SettingsGroup group)
		{
			var uiElement = startingObject as IFrameworkInputElement;
			if (!string.IsNullOrEmpty(uiElement?.Name))
			{
				foreach (var proto in _settingsTypes)
				{
					var settings = proto.FindOrCreateSettings(uiElement, group);
					if (settings != null)
					{
						settings.ExtractFromUI(uiElement);
						// Stops after the first matching settings type so a control is extracted
						// at most once per group.
						break;
					}
				}
			}

			var childCount = VisualTreeHelper.GetChildrenCount(startingObject);
			for (var index = 0; index < childCount; ++index)
			{
				var childObject = VisualTreeHelper.GetChild(startingObject, index);
				ExtractSettingsToGroup(childObject, group);
			}
		}

		// Normally, we would want both the Unloaded event handler _and_ the Dispatcher.ShutdownStated event handler,
		// because if you don't handle both, you'll be missing settings - or crashing.  However, UISettingsApplier is used
		// exclusively by the three views for TransferCenter for searching, sending jobs, and addresses.  None of these
		// views will ever be hosted in a dispatcher-less environment, so both handlers will trigger.  Still, if they
		// do get used in a dispatcher-less environment, the Unloaded event handler would need to be implemented.

		void HookUnloadShutdown()
		{
			_view.Unloaded += View_Unloaded;
			_view.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
		}

		void UnhookUnloadShutdown()
		{
			_view.Unloaded -= View_Unloaded;
			_view.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
		}

		void Dispatcher_ShutdownStarted(object sender, EventArgs e)
		{
			ExtractUISettings();
		}

		void View_Unloaded(object sender, RoutedEventArgs e)
		{
			ExtractUISettings();
		}
	}
}
