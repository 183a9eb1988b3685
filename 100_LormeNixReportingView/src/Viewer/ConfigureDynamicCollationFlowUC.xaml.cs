/*
 * A user control that passes its ShowAll value out to its data context through a private mirror
 * property. Setting ShowAll runs a change callback that copies the new value into InternalShowAll.
 * The constructor binds InternalShowAll one-way-to-source to the ShowAll path of the data context,
 * so each change is pushed there. Both properties default to true.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using LormeNix.Reporting.BusinessEntities;
using ActiproSoftware.Windows.Media;
using System.Windows.Threading;

namespace LormeNix.Reporting.View.Viewer
{
	/// <summary>
	/// Interaction logic for ConfigureDynamicCollationFlowUC.xaml
	/// </summary>
	public partial class ConfigureDynamicCollationFlowUC : UserControl
	{

		private static readonly DependencyProperty ShowAllProperty =
			DependencyProperty.Register(
				"ShowAll", typeof(Boolean), typeof(ConfigureDynamicCollationFlowUC),
				new FrameworkPropertyMetadata(true, UpdateInternalShowAll));


		private static readonly DependencyProperty InternalShowAllProperty =
			DependencyProperty.Register(
				"InternalShowAll", typeof(Boolean), typeof(ConfigureDynamicCollationFlowUC),
				new FrameworkPropertyMetadata(true));


		public Boolean ShowAll
		{
			get { return (Boolean)GetValue(ShowAllProperty); }
			set { SetValue(ShowAllProperty, value); }
		}


		private Boolean InternalShowAll
		{
			get { return (Boolean)GetValue(InternalShowAllProperty); }
			set { SetValue(InternalShowAllProperty, value); }
		}

		/// <summary>
		/// Change callback for ShowAll, which copies the new value into InternalShowAll for the
		/// constructor's binding to write out; the type check skips any other sender.
		/// </summary>
		private static void UpdateInternalShowAll(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ConfigureDynamicCollationFlowUC control = d as ConfigureDynamicCollationFlowUC;

			if (control != null)
			{
				control.InternalShowAll = (Boolean)e.NewValue;
			}
		}


		/// <summary>
		/// Plain field behind UseRibbonStyling, not a dependency property, so a markup binding
		/// cannot target it.
		/// </summary>
		private bool _useRibbonStyling;



		public ConfigureDynamicCollationFlowUC()
		{
			InitializeComponent();

			// This control needs access a property on the ConfigureDeliveryTargetGroup, which isnt available
			// at xaml-time. So we get around this by eagerly performing a binding here.
			Binding binding = new Binding("ShowAll");
			// With this mode the control only writes: the data context's ShowAll receives the
			// value, and changes made there never flow back into the control.
			binding.Mode = BindingMode.OneWayToSource;
			SetBinding(InternalShowAllProperty, binding);
		}



		public bool UseRibbonStyling
		{
			get { return _useRibbonStyling; }
			set { _useRibbonStyling = value; }
		}
	}
}
