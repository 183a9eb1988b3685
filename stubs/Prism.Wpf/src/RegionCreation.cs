// Stand-in for Prism.Wpf's region creation: the RegionName attached property that names a control
// as a region, the adapter mappings that turn a control into a region (content controls show the
// active view, items controls hold the views), scoped region managers and the XAML namespace map.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]

namespace Prism.Regions
{
    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
    }

    /// <summary>The adapter for each control type; a control takes the mapping of its nearest base type.</summary>
    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            if (controlType == null) throw new ArgumentNullException(nameof(controlType));
            if (adapter == null) throw new ArgumentNullException(nameof(adapter));
            if (_mappings.ContainsKey(controlType))
            {
                throw new InvalidOperationException($"A region adapter is already mapped to {controlType.Name}.");
            }
            _mappings.Add(controlType, adapter);
        }

        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var type = controlType; type != null; type = type.BaseType)
            {
                if (_mappings.TryGetValue(type, out var adapter))
                {
                    return adapter;
                }
            }
            throw new KeyNotFoundException($"No region adapter is mapped to {controlType.Name}.");
        }
    }

    /// <summary>Shows a single-active region's active view as the control's content.</summary>
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        public ContentControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            region.ActiveViews.CollectionChanged += (sender, e) => regionTarget.Content = region.ActiveViews.FirstOrDefault();
        }

        protected override IRegion CreateRegion() => new SingleActiveRegion();
    }

    /// <summary>Holds a region's views as the items of an items control (tab control, list…).</summary>
    public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
    {
        public ItemsControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, ItemsControl regionTarget)
        {
            region.Views.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (var view in e.NewItems) regionTarget.Items.Add(view);
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (var view in e.OldItems) regionTarget.Items.Remove(view);
                }
            };
            region.ActiveViews.CollectionChanged += (sender, e) =>
            {
                if (regionTarget is System.Windows.Controls.Primitives.Selector selector && e.NewItems != null)
                {
                    selector.SelectedItem = e.NewItems[0];
                }
            };
        }

        protected override IRegion CreateRegion() => new SingleActiveRegion();
    }

    public partial class RegionManager
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        /// <summary>Controls named as regions and not yet made into one.</summary>
        private static readonly List<WeakReference<DependencyObject>> _pendingTargets = new List<WeakReference<DependencyObject>>();

        /// <summary>The adapters that make regions; the bootstrapper sets them.</summary>
        public static RegionAdapterMappings AdapterMappings { get; set; }

        public static string GetRegionName(DependencyObject target) => (string)target.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject target, string value) => target.SetValue(RegionNameProperty, value);

        /// <summary>A new, empty region manager: a scope of its own for the region names of one view.</summary>
        public IRegionManager CreateRegionManager() => new RegionManager();

        private static void OnRegionNameChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            lock (_pendingTargets)
            {
                _pendingTargets.Add(new WeakReference<DependencyObject>(target));
            }
        }

        /// <summary>Makes a region of each named control whose nearest region manager is this one.</summary>
        internal void CreatePendingRegions()
        {
            List<DependencyObject> targets;
            lock (_pendingTargets)
            {
                _pendingTargets.RemoveAll(r => !r.TryGetTarget(out _));
                targets = _pendingTargets.Select(r => r.TryGetTarget(out var t) ? t : null).Where(t => t != null && FindRegionManager(t) == this).ToList();
                _pendingTargets.RemoveAll(r => r.TryGetTarget(out var t) && targets.Contains(t));
            }
            foreach (var target in targets)
            {
                var mappings = AdapterMappings ?? DefaultMappings();
                _regions.Add(mappings.GetMapping(target.GetType()).Initialize(target, GetRegionName(target)));
            }
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            while (element != null)
            {
                var manager = GetRegionManager(element);
                if (manager != null)
                {
                    return manager;
                }
                element = LogicalTreeHelper.GetParent(element) ?? (element is Visual ? VisualTreeHelper.GetParent(element) : null);
            }
            return null;
        }

        /// <summary>The mappings Prism makes before any of its own are added.</summary>
        public static RegionAdapterMappings DefaultMappings()
        {
            var factory = new RegionBehaviorFactory();
            var mappings = new RegionAdapterMappings();
            mappings.RegisterMapping(typeof(ContentControl), new ContentControlRegionAdapter(factory));
            mappings.RegisterMapping(typeof(ItemsControl), new ItemsControlRegionAdapter(factory));
            return mappings;
        }
    }
}
