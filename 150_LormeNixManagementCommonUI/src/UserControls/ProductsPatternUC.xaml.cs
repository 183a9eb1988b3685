/*
 * Code-behind for a user control that shows a tree inside a group box. ViewModel is simply the
 * DataContext cast to ProductsPatternUCViewModel. Dependency properties let the host set the
 * toolbar, name editing, selection, a group box style key and padding. The style and padding are
 * applied once, on the first Loaded event. Double-clicking a tree item whose Parent is null runs
 * the view model's DoubleClickCommand.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Management.Common.UI.UserControls
{
   // Interaction logic for ProductsPatternUC.xaml
   public partial class ProductsPatternUC : UserControl
   {
      #region Constructors

      public ProductsPatternUC()
      {
         InitializeComponent();

         Loaded += OnLoaded;
      }

      #endregion // Constructors

      #region Public Methods

      public ProductsPatternUCViewModel ViewModel
      {
         // Returns null when no DataContext is set, and throws InvalidCastException if it holds
         // another type.
         get { return (ProductsPatternUCViewModel) DataContext; }
         set
         {
            if (value != DataContext)
            {
               DataContext = value;
            }
         }
      }

      public bool ShowCommandToolbar
      {
         get { return (bool) GetValue(ShowCommandToolbarProperty); }
         set { SetValue(ShowCommandToolbarProperty, value); }
      }

      /// <summary>
      /// No metadata is given, so this and the other bool properties default to false.
      /// </summary>
      public static readonly DependencyProperty ShowCommandToolbarProperty = DependencyProperty.Register("ShowCommandToolbar", typeof(bool), typeof(ProductsPatternUC));

      public bool CanEditNodeNames
      {
         get { return (bool) GetValue(CanEditNodeNamesProperty); }
         set { SetValue(CanEditNodeNamesProperty, value); }
      }

      public static readonly DependencyProperty CanEditNodeNamesProperty = DependencyProperty.Register("CanEditNodeNames", typeof(bool), typeof(ProductsPatternUC));

      public bool CanChangeNodeSelection
      {
         get { return (bool) GetValue(CanChangeNodeSelectionProperty); }
         set { SetValue(CanChangeNodeSelectionProperty, value); }
      }

      public static readonly DependencyProperty CanChangeNodeSelectionProperty = DependencyProperty.Register("CanChangeNodeSelection", typeof(bool), typeof(ProductsPatternUC));

      /// <summary>
      /// Holds a resource key that OnLoaded looks up, not a Style object.
      /// </summary>
      public string GroupBoxStyle
      {
         get { return (string) GetValue(GroupBoxStyleProperty); }
         set { SetValue(GroupBoxStyleProperty, value); }
      }

      public static readonly DependencyProperty GroupBoxStyleProperty = DependencyProperty.Register("GroupBoxStyle", typeof(string), typeof(ProductsPatternUC));

      public Thickness GroupBoxPadding
      {
         get { return (Thickness) GetValue(GroupBoxPaddingProperty); }
         set { SetValue(GroupBoxPaddingProperty, value); }
      }

      /// <summary>
      /// Defaults to a zero Thickness, and OnLoaded writes it even when unset, giving the group box
      /// zero padding.
      /// </summary>
      public static readonly DependencyProperty GroupBoxPaddingProperty = DependencyProperty.Register("GroupBoxPadding", typeof(Thickness), typeof(ProductsPatternUC));

      private void OnTreeNodeDoubleClick(Object sender, MouseButtonEventArgs mouseEvtArgs)
      {
         // Only a sender with no logical Parent triggers the command; items with a parent ignore
         // the double-click.
         if ((sender as TreeViewItem).Parent == null)
         {
            ViewModel.DoubleClickCommand.Execute(null);
         }
      }

      #endregion // Public Methods

      #region Private Methods

      private void OnLoaded(object sender, RoutedEventArgs e)
      {
         // if GroupBox style is specified, attempt to apply it
         if (!string.IsNullOrWhiteSpace(GroupBoxStyle))
         {
            // TryFindResource returns null instead of throwing for a missing key. Together with
            // the TargetType check, this skips a key that names a non-GroupBox style.
            var style = TryFindResource(GroupBoxStyle) as Style;
            if (style != null && style.TargetType == typeof(GroupBox))
            {
               _projectTreeGroupBox.Style = style;
            }
         }

         // apply the padding to the group box
         _projectTreeGroupBox.Padding = GroupBoxPadding;

         // Unhooking makes this run only once, so later Loaded events do not reapply a changed
         // style key or padding.
         Loaded -= OnLoaded;
      }

      #endregion // Private Methods
   }
}
