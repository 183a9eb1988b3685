// Stand-in for DevExpress.Xpf.Editors.Settings / Helpers: editor settings that a grid column
// carries and copies onto the editor it makes, and the registry of user editors.
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : DependencyObject
    {
        /// <summary>Copies these settings onto an editor.</summary>
        public void ApplyToEdit(IBaseEdit edit)
        {
            AssignToEditCore(edit);
        }

        protected virtual void AssignToEditCore(IBaseEdit edit)
        {
        }

        /// <summary>Runs the copy only when the property was set on these settings.</summary>
        protected void SetValueFromSettings(DependencyProperty property, Action setter)
        {
            if (ReadLocalValue(property) != DependencyProperty.UnsetValue)
            {
                setter();
            }
        }
    }

    public class PopupBaseEditSettings : BaseEditSettings
    {
    }

    public class LookUpEditSettingsBase : PopupBaseEditSettings
    {
    }
}

namespace DevExpress.Xpf.Editors.Helpers
{
    public class EditorSettingsProvider
    {
        private readonly Dictionary<Type, Tuple<Type, Func<BaseEdit>, Func<BaseEditSettings>>> _userEditors =
            new Dictionary<Type, Tuple<Type, Func<BaseEdit>, Func<BaseEditSettings>>>();

        public static EditorSettingsProvider Default { get; } = new EditorSettingsProvider();

        public void RegisterUserEditor(Type editType, Type editSettingsType, Func<BaseEdit> createEdit, Func<BaseEditSettings> createEditSettings)
        {
            _userEditors[editSettingsType] = Tuple.Create(editType, createEdit, createEditSettings);
        }

        /// <summary>Makes the editor registered for a settings type, or null.</summary>
        public BaseEdit CreateEditor(Type editSettingsType)
        {
            return _userEditors.TryGetValue(editSettingsType, out var entry) ? entry.Item2() : null;
        }
    }
}
