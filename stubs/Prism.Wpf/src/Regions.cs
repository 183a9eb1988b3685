// Stand-in for Prism.Regions (Prism.Wpf): regions that hold views and track which are active, the
// region manager attached to a window, and the base classes of region adapters and behaviors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    public interface IRegion
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        /// <summary>The region manager that holds the region.</summary>
        IRegionManager RegionManager { get; set; }

        IRegionManager Add(object view);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        void Add(IRegion region);

        bool ContainsRegionWithName(string regionName);

        /// <summary>Adds the region under the name given (the region takes that name).</summary>
        void Add(string regionName, IRegion region);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager CreateRegionManager();
    }

    public interface IRegionBehavior
    {
        IRegion Region { get; set; }

        void Attach();
    }

    public interface IRegionBehaviorFactory
    {
    }

    internal sealed class ViewsCollection : IViewsCollection
    {
        private readonly ObservableCollection<object> _items = new ObservableCollection<object>();

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { _items.CollectionChanged += value; }
            remove { _items.CollectionChanged -= value; }
        }

        public bool Contains(object value) => _items.Contains(value);

        internal void Add(object item) => _items.Add(item);

        internal void Remove(object item) => _items.Remove(item);

        public IEnumerator<object> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Region : IRegion
    {
        private readonly ViewsCollection _views = new ViewsCollection();
        private readonly ViewsCollection _activeViews = new ViewsCollection();

        public string Name { get; set; }

        public IViewsCollection Views => _views;

        public IViewsCollection ActiveViews => _activeViews;

        public IRegionManager RegionManager { get; set; }

        /// <summary>Adds the view and gives the region manager that holds the region.</summary>
        public IRegionManager Add(object view)
        {
            if (_views.Contains(view))
            {
                throw new InvalidOperationException("The view is already in the region.");
            }
            _views.Add(view);
            return RegionManager;
        }

        public void Remove(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException("The view is not in the region.", nameof(view));
            }
            Deactivate(view);
            _views.Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException("The view is not in the region.", nameof(view));
            }
            if (!_activeViews.Contains(view))
            {
                _activeViews.Add(view);
            }
        }

        public virtual void Deactivate(object view)
        {
            if (_activeViews.Contains(view))
            {
                _activeViews.Remove(view);
            }
        }
    }

    /// <summary>A region that keeps at most one active view.</summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            foreach (var active in ActiveViews.Where(v => v != view).ToList())
            {
                Deactivate(active);
            }
            base.Activate(view);
        }
    }

    /// <summary>A region whose views are all active from the moment they are added.</summary>
    public class AllActiveRegion : Region
    {
        public AllActiveRegion()
        {
            Views.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (var view in e.NewItems)
                    {
                        base.Activate(view);
                    }
                }
            };
        }

        public override void Deactivate(object view)
        {
            throw new InvalidOperationException("A view of an AllActiveRegion cannot be deactivated.");
        }
    }

    public partial class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionManagerProperty =
            DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        private readonly RegionCollection _regions;

        public RegionManager()
        {
            _regions = new RegionCollection(this);
        }

        public IRegionCollection Regions => _regions;

        public static IRegionManager GetRegionManager(DependencyObject target)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            return (IRegionManager)target.GetValue(RegionManagerProperty);
        }

        public static void SetRegionManager(DependencyObject target, IRegionManager value)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            target.SetValue(RegionManagerProperty, value);
        }

        private sealed class RegionCollection : IRegionCollection
        {
            private readonly List<IRegion> _regions = new List<IRegion>();
            private readonly RegionManager _owner;

            public RegionCollection(RegionManager owner) => _owner = owner;

            /// <summary>Creates the regions named in the owner's tree first, then finds the one asked for.</summary>
            public IRegion this[string regionName]
            {
                get
                {
                    _owner.CreatePendingRegions();
                    return _regions.FirstOrDefault(r => r.Name == regionName)
                        ?? throw new KeyNotFoundException($"The region manager does not contain the region '{regionName}'.");
                }
            }

            public void Add(IRegion region)
            {
                region.RegionManager = _owner;
                _regions.Add(region);
            }

            public bool ContainsRegionWithName(string regionName)
            {
                _owner.CreatePendingRegions();
                return _regions.Any(r => r.Name == regionName);
            }

            public void Add(string regionName, IRegion region)
            {
                region.Name = regionName;
                Add(region);
            }

            public IEnumerator<IRegion> GetEnumerator() => _regions.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    public abstract class RegionBehavior : IRegionBehavior
    {
        public IRegion Region { get; set; }

        public void Attach()
        {
            if (Region == null)
            {
                throw new InvalidOperationException("The behavior has no region.");
            }
            OnAttach();
        }

        protected abstract void OnAttach();
    }

    /// <summary>Adapts a control to a region: makes the region, then lets the subclass wire the control to it.</summary>
    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            RegionBehaviorFactory = regionBehaviorFactory;
        }

        protected IRegionBehaviorFactory RegionBehaviorFactory { get; }

        public IRegion Initialize(object regionTarget, string regionName)
        {
            if (regionName == null) throw new ArgumentNullException(nameof(regionName));
            var region = CreateRegion();
            region.Name = regionName;
            Adapt(region, (T)regionTarget);
            return region;
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }
}

namespace Prism.Regions.Behaviors
{
    public interface IHostAwareRegionBehavior : IRegionBehavior
    {
        DependencyObject HostControl { get; set; }
    }
}
