/*
 * Lets the user pick a group. Pressing the left button on an element copies that element's
 * DataContext into the SelectedGroup dependency property, where bindings can observe it. The
 * hosting workspace view is looked up lazily on first access and then cached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.WPF;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Panels;
using LormeNix.Reporting.ComposerModel.Panels.Controller;
using LormeNix.Reporting.View.EventClasses;
using LormeNix.Reporting.View.TabUc.Automation.Controller;

namespace LormeNix.Reporting.View.Composer
{
   /// <summary>
   /// Interaction logic for ContextGroupsControl.xaml
   /// </summary>
   public partial class ContextGroupsControl : UserControl
   {

      #region Fields

      /// <summary>
      /// Cache for WorkspaceView. It stays null until the getter finds a view.
      /// </summary>
      private ComposerWorkspaceView _workspaceView = null;

      #endregion Fields

      /// <summary>
      /// The selected group dependency property.
      /// </summary>
      public static readonly DependencyProperty SelectedGroupProperty =
      DependencyProperty.Register ("SelectedGroup", typeof (Object), typeof (ContextGroupsControl));

      public ComposerWorkspaceView WorkspaceView
      {
         get
         {
            // The lookup is repeated on every access until it returns a non-null view.
            if (_workspaceView == null)
            {
               _workspaceView = ComposerWorkspaceView.GetWorkspaceView(this);
            }
            return _workspaceView;
         }
      }

      /// <summary>
      /// Typed Object, so any bound data item can be the selection.
      /// </summary>
      public Object SelectedGroup
      {
         get
         {
            return this.GetValue(SelectedGroupProperty);
         }
         set
         {
            this.SetValue(SelectedGroupProperty, value);
         }
      }

      public ContextGroupsControl()
      {
         InitializeComponent();
      }

      private void SelectionMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
         FrameworkElement element = sender as FrameworkElement;
         // A sender that is not a FrameworkElement leaves the selection unchanged.
         if (element!=null)
         {
            // An element with no DataContext sets the selection to null.
            SelectedGroup = element.DataContext;
         }

      }
   }

}
