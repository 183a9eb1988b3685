using System.Collections.Generic;
using System.Windows.Input;

using LormeNix.Reporting.Controls;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel.Viewer
{
   /// <summary>
   /// This view model is used to display the progress of files that are created
   /// based on the currently active selection.
   /// </summary>
   class MultiContextProgressViewModel : BaseViewModel
   {
      /// <summary>
      /// One descriptor per context label, in the same order as the labels. Indexes passed to
      /// SetProcessingIndex refer to this order. The list stays null if the manager returns no
      /// labels.
      /// </summary>
      private List<ContextProgressDescriptor> _contextDescriptors;
      private int _currentlyProcessing;
      /// <summary>
      /// The view model only records the abort request. The code driving the processing has to poll
      /// AbortProcessing between contexts.
      /// </summary>
      private bool _abortProcessing;
      
      #region Constructor

      internal MultiContextProgressViewModel(ContextSelectionManager selectionManager)
      {
         List<string> labels = selectionManager.GetContextLabels();
         if (labels != null)
         {
            _contextDescriptors = new List<ContextProgressDescriptor>(labels.Count);
            foreach (var label in labels)
            {
               _contextDescriptors.Add(new ContextProgressDescriptor(label));
            }
         }

         AbortProcessingCommand = new DelegateCommand(SetAbortFlag);
      }
      #endregion Constructor

      #region Properties

      public List<ContextProgressDescriptor> ContextDescriptors
      {
         get { return _contextDescriptors; }
      }

      public int CurrentlyProcessing
      {
         get { return _currentlyProcessing; }
         set
         {
            if (_currentlyProcessing != value)
            {
               _currentlyProcessing = value;
               OnNonEntityPropertyChanged("CurrentlyProcessing");
            }
         }
      }

      public bool AbortProcessing
      {
         get { return _abortProcessing; }
         set
         {
            if (value != _abortProcessing)
            {
               _abortProcessing = value;
               OnNonEntityPropertyChanged("AbortProcessing");
            }
         } // end: set
      } // end: AbortProcessing

      #endregion Properties

      #region ICommand Properties

      public ICommand AbortProcessingCommand { get; private set; }

      #endregion ICommand Properties

      #region Public Methods

      /// <summary>
      /// currentlyProcessing must be a valid index into ContextDescriptors, otherwise the list
      /// throws. The status is set before the index changes, so the row is already marked
      /// processing when the change notification fires.
      /// </summary>
      public void SetProcessingIndex(int currentlyProcessing)
      {
         _contextDescriptors[currentlyProcessing].Status = ReportingResourceHelper.GetResourceString("MultiContextProgress_Status_Processing");
         CurrentlyProcessing = currentlyProcessing;
      } // end: SetProcessingIndex

      /// <summary>
      /// Despite the fact that this method relies upon the CurrentlyProcessing property,
      /// it's critical that it only be called after the above SetProcessingIndex method
      /// has been called.
      /// </summary>
      public void SetProcessingComplete()
      {
         // CurrentlyProcessing starts at 0, so calling this before any SetProcessingIndex marks
         // the first context complete.
         _contextDescriptors[CurrentlyProcessing].Status = ReportingResourceHelper.GetResourceString("MultiContextProgress_Status_Complete");
      }// end: SetProcessingComplete

      #endregion Public Methods

      #region Private Methods

      private void SetAbortFlag(object parameter)
      {
         // Aborting only sets the flag and never clears it, so repeated clicks raise no further
         // notifications.
         AbortProcessing = true;
      } // end: SetAbortFlag

      #endregion Private Methods

      #region Sub-Classes

      /// <summary>
      /// This class is used to wrap the strings used to populate the binding to a 
      /// control's collection of items. It support enough of the ViewModel paradigm
      /// to include updating the execution status directly.
      /// </summary>
      public class ContextProgressDescriptor : BaseObservable
      {
         #region Fields
         private string _name;
         private string _status;
         #endregion Fields

         #region Properties

         public string Name
         {
            get { return _name; }
         }

         public string Status
         {
            get { return _status; }
            set
            {
               if (_status != value)
               {
                  _status = value;
                  OnPropertyChanged("Status");
               }
            }
         }

         #endregion Properties

         #region Constructor

         public ContextProgressDescriptor(string name)
         {
            _name = name;
            _status = ReportingResourceHelper.GetResourceString("MultiContextProgress_Status_Waiting");
         }

         #endregion Constructor

      } // end class ContextProgressDescriptor

      #endregion Sub-Classes
   } // end: class MultiContextProgressViewModel
} // end: namespace LormeNix.Reporting.ViewModel.Viewer
