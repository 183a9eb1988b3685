using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Transitions;
using System;

namespace LormeNix.TransferCenter.Logic.UI
{
   /// <summary>
   /// The Switch View Event Args Event.
   /// </summary>
   /// <seealso cref="Foundation.UI.Events.ShellAwareEventArgs" />
   internal sealed class SwitchViewEventArgs : ShellAwareEventArgs
   {
      private readonly Type _viewType;
      private readonly Transition _transition;

      /// <summary>
      /// Initializes a new instance of the <see cref="SwitchViewEventArgs" /> class.
      /// </summary>
      /// <param name="viewType">Type of the view.</param>
      /// <param name="shellId">The shell identifier.</param>
      /// <param name="transition">The transition.</param>
      /// <exception cref="ArgumentNullException">viewType</exception>
      public SwitchViewEventArgs(Type viewType, Guid shellId, Transition transition = null) : base(shellId)
      {
         // The view model assigns ViewType straight to its MainWorkingViewType. There a null would
         // clear the shell's region instead of switching, so it is rejected here.
         if (viewType == null)
         {
            throw new ArgumentNullException(nameof(viewType));
         }

         _viewType = viewType;
         // Transition may be null. It is handed to the view model as given.
         _transition = transition;
      }

      /// <summary>
      /// Gets the type of the view.
      /// </summary>
      /// <value>The type of the view.</value>
      public Type ViewType
      {
         get { return _viewType; }
      }

      /// <summary>
      /// Gets the transition.
      /// </summary>
      /// <value>The transition.</value>
      public Transition Transition
      {
         get { return _transition; }
      }
   }
}
