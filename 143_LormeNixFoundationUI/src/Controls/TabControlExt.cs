/*
 * Extends TabControl with a header, a header template and a new-item command as dependency
 * properties, and wires the template's scroll bar to jump the tab strip to either end. The scroll
 * handler is attached in OnApplyTemplate, once per applied template, and only when both named
 * parts are found with the expected types.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// TabControl with a header, a header template and a new-item command,
    /// whose tab strip is scrolled to either end from the scroll bar in its template.
    /// </summary>
    public class TabControlExt : TabControl
    {
        /// <summary>
        /// The default is an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(TabControlExt),
                new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(nameof(HeaderTemplate), typeof(DataTemplate), typeof(TabControlExt),
                new UIPropertyMetadata());

        /// <summary>Command for adding a new item.</summary>
        public static readonly DependencyProperty NewItemCommandProperty =
            DependencyProperty.Register(nameof(NewItemCommand), typeof(ICommand), typeof(TabControlExt),
                new UIPropertyMetadata(null));

        static TabControlExt()
        {
            // Makes WPF look up a style keyed to TabControlExt instead of the TabControl style, so
            // the template that supplies PART_ScrollBar and PART_ItemsHost must come from that
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TabControlExt),
                new FrameworkPropertyMetadata(typeof(TabControlExt)));
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        public ICommand NewItemCommand
        {
            get { return (ICommand)GetValue(NewItemCommandProperty); }
            set { SetValue(NewItemCommandProperty, value); }
        }

        public int ItemsCount
        {
            // One less than the item count: 4 items give 3, and an empty control gives -1.
            get { return Items.Count - 1; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ScrollBar sb = this.Template.FindName("PART_ScrollBar", this) as ScrollBar;
            StackPanel itemsHost = this.Template.FindName("PART_ItemsHost", this) as StackPanel;
            // A missing part, or one of another type, leaves the scroll bar unwired without
            // raising an error.
            if (sb != null && itemsHost != null)
            {
                // The anonymous handler captures itemsHost and scrolls through its ScrollOwner,
                // the ScrollViewer that hosts the panel, rather than through the scroll bar's
                // value.
                sb.Scroll += delegate(object sender, ScrollEventArgs e)
                {
                    switch (e.ScrollEventType)
                    {
                        // Ending a drag snaps the strip to its right end, as Last does; the
                        // increment and decrement cases below do nothing.
                        case ScrollEventType.EndScroll:
                            itemsHost.ScrollOwner.ScrollToRightEnd();
                            break;

                        case ScrollEventType.First:
                            itemsHost.ScrollOwner.ScrollToLeftEnd();
                            break;

                        case ScrollEventType.Last:
                            itemsHost.ScrollOwner.ScrollToRightEnd();
                            break;

                        case ScrollEventType.LargeDecrement:
                            break;

                        case ScrollEventType.LargeIncrement:
                            break;

                        case ScrollEventType.SmallDecrement:
                            break;

                        case ScrollEventType.SmallIncrement:
                            break;

                        default:
                            break;
                    }
                };
            }
        }
    }
}
