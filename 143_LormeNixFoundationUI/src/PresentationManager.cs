/*
 * Collects view types from module assemblies into a static map from grouping name to positioned
 * types, which GetViewTypes reads back in ascending position order. RegisterModule must run before
 * a module's views can be found, and the map is shared by every instance until Clear empties it.
 * The class also tears down a region's views, calling cleanup on their view models, and raises a
 * LostFocus event on a focused text box.
 */
namespace LormeNix.Foundation.UI
{
    using LormeNix.Foundation.UI.Attributes;
    using LormeNix.Foundation.UI.Interfaces;
    using Prism.Modularity;
    using Prism.Regions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Unity;

    public class PresentationManager
    {
        #region Members

        /// <summary>
        /// Static, so it outlives instances; registering the same module twice adds each of its
        /// types twice.
        /// </summary>
        private static readonly Dictionary<string, List<OrderedType>> _viewMapper = new Dictionary<string, List<OrderedType>>();
        protected readonly IUnityContainer _container;
        protected readonly IRegionManager _regionManager;

        #endregion Members

        #region Constructor

        /// <summary>
        /// Creates an instance of PresentationManager.
        /// </summary>
        /// <param name="container">The dependency injection container.</param>
        /// <param name="regionManager">The region manager.</param>
        public PresentationManager(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
        }

        #endregion Constructor

        #region Methods

        public static void RegisterModule(IModule module)
        {
            // Scans every type in the module's assembly; GetTypes throws if any type in that
            // assembly fails to load.
            Array.ForEach(module.GetType().Assembly.GetTypes(), AddToViewMapper);
        }

        public List<Type> GetViewTypes(string groupingName)
        {
            var types = new List<Type>();

            if (_viewMapper.ContainsKey(groupingName))
                types.AddRange(_viewMapper[groupingName].OrderBy(t => t.Order).Select(t => t.Type).ToList());

            return types;
        }

        public static void DeactivateLoadedViews(IRegion region)
        {
            // Except then Union gives all of Views with inactive views first and active ones
            // after; ToList snapshots it because Deactivate and Remove change the region's
            // collections.
            foreach (var view in region.Views.Except(region.ActiveViews).Union(region.Views).ToList())
            {
                if (region.ActiveViews.Contains(view))
                    region.Deactivate(view);

                if (region.Views.Contains(view))
                    region.Remove(view);

                var frameworkElement = view as FrameworkElement;
                if (frameworkElement == null) continue;

                // Cleanup runs only for FrameworkElement views whose DataContext implements
                // ICleanupable, after the view has left the region.
                var cleanupable = frameworkElement.DataContext as ICleanupable;
                if (cleanupable != null)
                    cleanupable.Cleanup();
            }
        }

        public static void Clear()
        {
            _viewMapper.Clear();
        }

        public void RaiseLostFocusOnCurrentFocusedInputField()
        {
            var focusedElement = Keyboard.FocusedElement;
            // Raises a routed LostFocus event on a focused TextBox or RichTextBox without moving
            // keyboard focus; with nothing focused, or another kind of element, nothing happens.
            if (focusedElement is TextBox || focusedElement is RichTextBox)
                focusedElement.RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent));
        }

        #endregion Methods

        #region Helpers

        private static void AddToViewMapper(Type type)
        {
            var injectionAttributes = (FusionInjectionAttribute[])type.GetCustomAttributes(typeof(FusionInjectionAttribute), false);
            if (injectionAttributes.Length == 0) return;

            foreach (var injectionAttribute in injectionAttributes)
            {
                // Attributes with no grouping name or a Position of -1 or below are skipped, while
                // 0 is kept; several attributes can place one type in several groups, or twice in
                // one.
                if (string.IsNullOrEmpty(injectionAttribute.GroupingName)
                    || injectionAttribute.Position <= -1) continue;

                if (!_viewMapper.ContainsKey(injectionAttribute.GroupingName))
                    _viewMapper.Add(injectionAttribute.GroupingName, new List<OrderedType>());
                _viewMapper[injectionAttribute.GroupingName].Add(new OrderedType { Type = type, Order = injectionAttribute.Position });
            }
        }

        #endregion Helpers
    }
}
