/*
 * Keeps the navigation tree for the configuration screen and reports leaf selections to the
 * controller. The constructor builds the root node through the factory and makes it the only entry
 * of the bindable node collection. Selecting a leaf node publishes a SelectedItemChangedEvent and
 * clears SelectionConfirmed. Until something sets SelectionConfirmed back to true, later leaf
 * selections change the property but publish nothing. Selecting a node that has children never
 * publishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Unity;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.TransferCenter.Logic.UI
{
   internal sealed class ConfigurationNavigationViewModel : EmptyViewModel
   {
      private readonly IUnityContainer _container;
      private readonly TransferCenterController _controller;
      private readonly Guid _shellId;

      private bool _isLargeSizeChecked;
      private readonly ObservableCollection<NavigationNode> _navigationNodes = new ObservableCollection<NavigationNode>();
      private NavigationNode _selectedNavigationNode;
      /// <summary>
      /// Starts true so that the first leaf selection publishes an event.
      /// </summary>
      private bool _selectionConfirmed = true;

      private readonly NavigationNode _rootNavigationNode;

      public ConfigurationNavigationViewModel(IUnityContainer container, TransferCenterController controller, ConfigurationNavigationNodeFactory nodeFactory, Guid shellId)
      {
         if (nodeFactory == null)
            throw new ArgumentNullException("nodeFactory");

         _container = container ?? throw new ArgumentNullException("container");
         _controller = controller ?? throw new ArgumentNullException("controller");
         _shellId = shellId;

         _rootNavigationNode = nodeFactory.CreateRootNode();
         // The root node is the single top-level entry; its descendants are reached through its
         // Children.
         _navigationNodes.Add(_rootNavigationNode);
      }

      public bool IsLargeSizeChecked
      {
         get => _isLargeSizeChecked;
         set => this.Set(ref _isLargeSizeChecked, value, nameof(IsLargeSizeChecked));
      }

      public NavigationNode RootNode => _rootNavigationNode;

      public IEnumerable<NavigationNode> NavigationNodes => _navigationNodes;

      public NavigationNode SelectedNavigationNode
      {
         get => _selectedNavigationNode; 
         set
         {
            // The old value is taken before Set overwrites the field, so the event can carry both
            // the previous and the new selection.
            var oldValue = _selectedNavigationNode;
            // The event logic runs only when Set reports a change.
            if (Set(ref _selectedNavigationNode, value, nameof(SelectedNavigationNode)))
            {
               if (_selectionConfirmed)
               {
                  //only send the Selected Item Changed Event if its a leaf node.
                  if (_selectedNavigationNode?.Children.Count == 0) 
                  {
                     _selectionConfirmed = false; //they have to retry to change the configuration or selected item
                     // The shell id and the module's full type name go with the event.
                     var args = new SelectedItemChangedEventArgs(this, _selectedNavigationNode, oldValue, _shellId, typeof(TransferCenterModule).FullName);
                     _controller.Publish<SelectedItemChangedEvent, SelectedItemChangedEventArgs>(args);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Setting this to true allows the next leaf selection to publish again; the shown code never
      /// sets it back to true itself.
      /// </summary>
      public bool SelectionConfirmed
      {
         get => _selectionConfirmed;
         set => this.Set(ref _selectionConfirmed, value, nameof(SelectionConfirmed));
      }
   }
}
