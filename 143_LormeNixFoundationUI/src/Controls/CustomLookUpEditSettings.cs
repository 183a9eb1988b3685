/*
 * Settings type that DevExpress uses to build and configure CustomLookUpEdit, adding an
 * IsDefaultEditor flag that is passed on to the editor.
 */
namespace LormeNix.Foundation.UI.Controls
{
	using DevExpress.Xpf.Editors;
	using DevExpress.Xpf.Editors.Helpers;
	using DevExpress.Xpf.Grid.LookUp;

	using DependencyProperty = System.Windows.DependencyProperty;
	using PropertyMetadata = System.Windows.PropertyMetadata;

	public class CustomLookUpEditSettings : LookUpEditSettings
	{
		public static readonly DependencyProperty IsDefaultEditorProperty = DependencyProperty.Register("IsDefaultEditor", typeof(bool), typeof(CustomLookUpEditSettings));
		public bool IsDefaultEditor
		{
			get
			{
				return (bool)GetValue(IsDefaultEditorProperty);
			}
			set
			{
				SetValue(IsDefaultEditorProperty, value);
			}
		}

		public static void RegisterCustomEdit()
		{
			// Pairs the editor type and settings type with factories for each, so the provider can
			// create either one.
			EditorSettingsProvider.Default.RegisterUserEditor(
				typeof(CustomLookUpEdit),
				typeof(CustomLookUpEditSettings),
				() => new CustomLookUpEdit(),
				() => new CustomLookUpEditSettings()
			);
		}

		static CustomLookUpEditSettings()
		{
			RegisterCustomEdit();
		}

		/// <summary>
		/// The base call copies the standard lookup settings first. IsDefaultEditor is copied
		/// through SetValueFromSettings only when the target is a CustomLookUpEdit.
		/// </summary>
		protected override void AssignToEditCore(IBaseEdit edit)
		{
			base.AssignToEditCore(edit);
			var editor = edit as CustomLookUpEdit;
			if (editor == null)
			{
				return;
			}
			SetValueFromSettings(IsDefaultEditorProperty, () => editor.IsDefaultEditor = IsDefaultEditor);
		}
	}
}
