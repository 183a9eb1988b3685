// Stand-in for DevExpress.Mvvm.UI and DevExpress.Mvvm.UI.Interactivity (DevExpress.Xpf.Core.v22.1):
// the behaviors attached to an element through Interaction.Behaviors, and EventToCommand, which runs a
// command with its parameter when the named event of the element it is attached to is raised, and the
// base of the converters that turn an event's arguments into a command parameter.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Mvvm.UI.Interactivity;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/mvvm", "DevExpress.Mvvm.UI")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/mvvm", "DevExpress.Mvvm.UI.Interactivity")]

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>A behavior, attached to one element at a time.</summary>
    public abstract class Behavior : Freezable
    {
        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>The behaviors of one element: each one added is attached to it, each one removed detached.</summary>
    public class BehaviorCollection : FreezableCollection<Behavior>
    {
        internal DependencyObject Owner { get; set; }

        internal BehaviorCollection(DependencyObject owner)
        {
            Owner = owner;
            ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (Behavior behavior in e.OldItems)
                    {
                        behavior.Detach();
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (Behavior behavior in e.NewItems)
                    {
                        behavior.Attach(Owner);
                    }
                }
            };
        }
    }

    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("BehaviorsInternal", typeof(BehaviorCollection), typeof(Interaction));

        /// <summary>The element's behaviors, made on first use.</summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}

namespace DevExpress.Mvvm.UI
{
    /// <summary>Runs Command with CommandParameter when the attached element raises the event named EventName.</summary>
    public class EventToCommand : Behavior
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(EventToCommand));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(EventToCommand));

        private static readonly MethodInfo HandlerMethod = typeof(EventToCommand).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);

        private EventInfo _event;
        private Delegate _handler;

        public string EventName { get; set; }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void OnAttached()
        {
            _event = string.IsNullOrEmpty(EventName) ? null : AssociatedObject.GetType().GetEvent(EventName);
            if (_event != null)
            {
                _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, HandlerMethod);
                _event.AddEventHandler(AssociatedObject, _handler);
            }
        }

        protected override void OnDetaching()
        {
            if (_event != null)
            {
                _event.RemoveEventHandler(AssociatedObject, _handler);
                _event = null;
            }
        }

        private void OnEvent(object sender, EventArgs e)
        {
            var command = Command;
            var parameter = CommandParameter;
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}

namespace DevExpress.Mvvm.UI
{
    /// <summary>Turns the arguments of an event into the parameter of a command.</summary>
    public interface IEventArgsConverter
    {
        object Convert(object sender, object args);
    }

    /// <summary>Converts the arguments of events of one type; arguments of another type give null.</summary>
    public abstract class EventArgsConverterBase<TArgs> : IEventArgsConverter
    {
        object IEventArgsConverter.Convert(object sender, object args)
        {
            return args is TArgs typedArgs ? Convert(sender, typedArgs) : null;
        }

        protected abstract object Convert(object sender, TArgs args);
    }
}
