// Stand-in for the Blend SDK's System.Windows.Interactivity: the behaviors and triggers attached to an
// element (Interaction.Behaviors, Interaction.Triggers), the event trigger that runs its actions when
// the element raises an event, trigger actions and InvokeCommandAction, which runs a command.
using System.Reflection;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            var behaviors = (BehaviorCollection)element.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(element);
                element.SetValue(BehaviorsProperty, behaviors);
            }

            return behaviors;
        }

        public static TriggerCollection GetTriggers(DependencyObject element)
        {
            var triggers = (TriggerCollection)element.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(element);
                element.SetValue(TriggersProperty, triggers);
            }

            return triggers;
        }
    }

    /// <summary>The behaviors of an element; each is attached as it is added.</summary>
    public class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly DependencyObject _owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
            ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                foreach (Behavior behavior in e.NewItems ?? new Behavior[0])
                {
                    behavior.Attach(_owner);
                }

                foreach (Behavior behavior in e.OldItems ?? new Behavior[0])
                {
                    behavior.Detach();
                }
            };
        }
    }

    /// <summary>The triggers of an element; each is attached as it is added.</summary>
    public class TriggerCollection : FreezableCollection<TriggerBase>
    {
        private readonly DependencyObject _owner;

        internal TriggerCollection(DependencyObject owner)
        {
            _owner = owner;
            ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                foreach (TriggerBase trigger in e.NewItems ?? new TriggerBase[0])
                {
                    trigger.Attach(_owner);
                }
            };
        }
    }

    public class TriggerActionCollection : FreezableCollection<TriggerAction>
    {
    }

    /// <summary>Runs its actions, attached to the same element, when it fires.</summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Animatable
    {
        public TriggerActionCollection Actions { get; } = new TriggerActionCollection();

        protected DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject element)
        {
            AssociatedObject = element;
            foreach (var action in Actions)
            {
                action.Attach(element);
            }

            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }

        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>Fires when the element raises the event of the name.</summary>
    public class EventTrigger : TriggerBase
    {
        public string EventName { get; set; }

        protected override void OnAttached()
        {
            var eventInfo = AssociatedObject.GetType().GetEvent(EventName ?? "Loaded", BindingFlags.Instance | BindingFlags.Public);
            if (eventInfo == null)
            {
                throw new ArgumentException("The element has no event " + EventName + ".");
            }

            var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic));
            eventInfo.AddEventHandler(AssociatedObject, handler);
        }

        private void OnEvent(object sender, EventArgs e)
        {
            InvokeActions(e);
        }
    }

    /// <summary>What a trigger does when it fires.</summary>
    public abstract class TriggerAction : Animatable
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled", typeof(bool), typeof(TriggerAction), new PropertyMetadata(true));

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject element)
        {
            AssociatedObject = element;
        }

        internal void CallInvoke(object parameter)
        {
            if (IsEnabled)
            {
                Invoke(parameter);
            }
        }

        protected abstract void Invoke(object parameter);

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>Runs a command with its parameter where the command can run.</summary>
    public class InvokeCommandAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandAction));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandAction));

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

        protected override void Invoke(object parameter)
        {
            object argument = GetCommandArgument(parameter);
            if (Command != null && Command.CanExecute(argument))
            {
                Command.Execute(argument);
            }
        }

        /// <summary>What the command runs with: the CommandParameter.</summary>
        protected virtual object GetCommandArgument(object parameter) => CommandParameter;
    }
}
