/*
 * Button subclass that stores a Guid entity id in a registered dependency property, so the id can
 * be set through data binding and read back from the button.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Scheduling.UI.Main
{
    public class ScheduledEntityButton : Button
    {
        public Guid EntityId
        {
            get { return (Guid)GetValue(EntityIdProperty); }
            set { SetValue(EntityIdProperty, value); }
        }

        public static readonly DependencyProperty EntityIdProperty =
            DependencyProperty.Register("EntityId", typeof (Guid), typeof (ScheduledEntityButton), new PropertyMetadata());
    }
}
