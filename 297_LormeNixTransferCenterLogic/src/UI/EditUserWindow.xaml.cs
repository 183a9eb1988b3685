/*
 * Hosts the user editing dialog and hands all of its data binding to the view model that Unity
 * injects through ViewModel.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Unity;

namespace LormeNix.TransferCenter.Logic.UI
{
	/// <summary>
	/// Interaction logic for EditUserWindow.xaml
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Complicated UI window.")]
	internal sealed partial class EditUserWindow : Window
	{
		#region Constructors

		public EditUserWindow()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Properties

		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification = "The ViewModel is a Unity dependency.")]
		[Dependency]
		internal EditUserWindowViewModel ViewModel
		{
			get { return DataContext as EditUserWindowViewModel; }
			set { DataContext = value; }
		}

		#endregion
	}
}
