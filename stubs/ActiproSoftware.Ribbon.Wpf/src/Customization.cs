// Stand-in for ActiproSoftware.Ribbon.Wpf's customization types
// (ActiproSoftware.Windows.Controls.Ribbon.Customization), as the quick access toolbar
// customization of the report windows (part 081) uses them: the ribbon's controls grouped by tab,
// references to them, and the toolbar's items read and replaced.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.UI;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    /// <summary>A collection of ribbon controls (the quick access toolbar's items), telling its listeners when it changes.</summary>
    public class RibbonControlCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        /// <summary>The first control whose name or label is the key; null where none is.</summary>
        public T this[string key]
        {
            get
            {
                return this.FirstOrDefault(item => (item as FrameworkElement)?.Name == key
                    || item is object control && control.GetType().GetProperty("Label")?.GetValue(control) as string == key);
            }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Customization
{
    /// <summary>A control of the ribbon, as a customization list shows it.</summary>
    public class RibbonControlReference
    {
        public RibbonControlReference(UIElement control)
        {
            Control = control;
        }

        public UIElement Control { get; }

        /// <summary>The control's name, which stands for it in the toolbar's saved items.</summary>
        public string Name => (Control as FrameworkElement)?.Name;

        /// <summary>Whether the list holds this control, or another one of the same name.</summary>
        public bool IsAlreadyAdded(IEnumerable<RibbonControlReference> items)
        {
            return items != null && items.Any(item => ReferenceEquals(item.Control, Control)
                || !string.IsNullOrEmpty(Name) && item.Name == Name);
        }

        /// <summary>A copy of the control for the toolbar, made by its clone handlers; null where none makes one.</summary>
        public UIElement Clone()
        {
            return CloneService.CreateClone(Control) as UIElement;
        }

        public override string ToString() => Name ?? Control?.ToString() ?? string.Empty;
    }

    /// <summary>The controls of one ribbon tab, offered for the quick access toolbar.</summary>
    public class RibbonControlCustomizationCategory
    {
        private readonly Tab _tab;

        private RibbonControlCustomizationCategory(Tab tab)
        {
            _tab = tab;
        }

        public string Label => _tab.Label ?? _tab.Id ?? _tab.Name;

        /// <summary>The named controls of the tab, group by group.</summary>
        public DeferrableObservableCollection<RibbonControlReference> GetControls()
        {
            var controls = new DeferrableObservableCollection<RibbonControlReference>();
            AddNamedControls(_tab, controls);
            return controls;
        }

        /// <summary>One category for each tab of the ribbon.</summary>
        public static DeferrableObservableCollection<RibbonControlCustomizationCategory> GetCategories(Ribbon ribbon)
        {
            return new DeferrableObservableCollection<RibbonControlCustomizationCategory>(
                ribbon.Tabs.Select(tab => new RibbonControlCustomizationCategory(tab)));
        }

        public static DeferrableObservableCollection<RibbonControlReference> GetQuickAccessToolBarItems(Ribbon ribbon)
        {
            return new DeferrableObservableCollection<RibbonControlReference>(
                ribbon.QuickAccessToolBarItems.Select(item => new RibbonControlReference(item)));
        }

        /// <summary>Puts the referenced controls on the toolbar in place of its items.</summary>
        public static void SetQuickAccessToolBarItems(Ribbon ribbon, IEnumerable<RibbonControlReference> items)
        {
            ribbon.QuickAccessToolBarItems.Clear();
            foreach (RibbonControlReference item in items)
            {
                if (item.Control != null) ribbon.QuickAccessToolBarItems.Add(item.Control);
            }
        }

        /// <summary>Disposes the clones in the list that are not on the toolbar.</summary>
        public static void DisposeUnusedClones(Ribbon ribbon, IEnumerable<RibbonControlReference> items)
        {
            foreach (RibbonControlReference item in items)
            {
                if (!ribbon.QuickAccessToolBarItems.Contains(item.Control)) CloneService.DisposeClone(item.Control);
            }
        }

        private static void AddNamedControls(ItemsControl parent, ICollection<RibbonControlReference> controls)
        {
            foreach (object item in parent.Items)
            {
                if (item is FrameworkElement element && !string.IsNullOrEmpty(element.Name)) controls.Add(new RibbonControlReference(element));
                if (item is ItemsControl children) AddNamedControls(children, controls);
            }
        }

        public override string ToString() => Label ?? string.Empty;
    }
}
