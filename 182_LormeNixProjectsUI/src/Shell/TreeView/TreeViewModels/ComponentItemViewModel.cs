/*
 * Tree node for a component item that exposes display values of the component it currently points
 * to: the truss image flag, entity type, wall panel flag, wall type and design status. The item
 * can swap its Component, so the node watches the item for Component changes. On such a change it
 * moves its listener from the old component to the new one and raises every property derived from
 * the component.
 */
using Component = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Component;
using System;
using System.ComponentModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Defaults;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class ComponentItemViewModel : ItemViewModel
    {
        private readonly ComponentItem _componentItem;
        /// <summary>
        /// The component currently being listened to, kept separately so its listener can be
        /// removed after the item has switched to another component.
        /// </summary>
        private Component _component;

        public ComponentItemViewModel(ComponentItem item, TreeViewModel parent, Guid shellId)
            : base(item, parent)
        {
            _componentItem = item;
        }

        public bool HasEntityTypeImage
        {
            get { return _componentItem.Component.IsFloorTruss || _componentItem.Component.IsRoofTruss; }
        }

        public Guid? EntityTypeId
        {
            get { return _componentItem.Component.EntityTypeId; }
        }

        public bool IsWallPanel
        {
            // Wall panels nested inside another component item are not reported as wall panels.
            get { return _componentItem.Component.IsWallPanel && !_componentItem.IsChildOfComponentItem; }
        }
        
        public WallType? WallType
        {
            get
            {
                // Stays null for any component that is not a ComponentWall.
                WallType? wallType = null;
                ComponentWall component = _componentItem.Component as ComponentWall;
                if (component != null)
                {
                    wallType = component.WallType;
                }

                return wallType;
            }
        }

        public override SimpleDesignStatus? DesignStatus
        {
            get { return _componentItem.Component.DesignStatus; }
        }

        protected override void InitializeEvents()
        {
            base.InitializeEvents();
            // Captured before registering, so OnComponentItemChanged and Dispose remove the
            // listener from the same instance it was added to.
            _component = _componentItem.Component;
            EventManager.AddPropertyChangedListener(_componentItem, OnComponentItemChanged);
            EventManager.AddPropertyChangedListener(_component, OnItemPropertyChanged);
        }

        private void OnComponentItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Component")
            {
                // The old listener is removed first; otherwise the replaced component would keep
                // raising changes into this node.
                EventManager.RemoveListeners(_component);
                _component = _componentItem.Component;
                EventManager.AddPropertyChangedListener(_component, OnItemPropertyChanged);
                OnPropertyChanged("DesignStatus");
                OnPropertyChanged("EntityTypeId");
                OnPropertyChanged("HasEntityTypeImage");
                OnPropertyChanged("IsWallPanel");
                OnPropertyChanged("WallType");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventManager.RemoveListeners(_componentItem);
                EventManager.RemoveListeners(_component);
            }

            base.Dispose(disposing);
        }
    }
}
