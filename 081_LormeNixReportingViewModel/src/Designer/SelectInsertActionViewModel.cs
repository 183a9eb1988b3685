using LormeNix.Reporting.Controls;

namespace LormeNix.Reporting.ViewModel.Designer
{
   /// <summary>
   /// Implements a ViewModel for SelectInsertActionWindow
   /// </summary>
   public class SelectInsertActionViewModel : BaseViewModel
   {
      #region Private Members

      private bool _expandParentBoundaries;
      private bool _replaceContent;
      private bool _canCellKeepCurrentSize;

      #endregion // Private Members

      #region Public Properties

      /// <summary>
      /// True to have the boundaries of the item being inserted/replaced expand to contain the 
      /// dropped item (GrowPageToFitReport).  False to define new content within the original boundaries
      /// </summary>
      public bool ExpandParentBoundaries
      {
         get { return _expandParentBoundaries; }
      }

      /// <summary>
      /// True to replace the dropped upon element with the new element.  False to insert the
      /// new element and not replace the original element
      /// </summary>
      public bool ReplaceContent
      {
         get { return _replaceContent; }
      }

      /// <summary>
      /// True if the containing report element can expand.  False if boundaries are fixed (e.g. Cells that don't 
      /// grow horizontally)
      /// </summary>
      public bool CanCellKeepCurrentSize
      {
         get { return _canCellKeepCurrentSize; }
      }
      #endregion // Public Properties

      #region Commands

      /// <summary>
      /// Command bound to buttons on the dialog
      /// </summary>
      public DelegateCommand SelectedActionCommand { get; private set; }

      #endregion // Commands

      #region Construction

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="mustParentExpand">True if the parent of the item being inserted on/into must expand</param>
      public SelectInsertActionViewModel(bool mustParentExpand)
      {
         SelectedActionCommand = new DelegateCommand(OnSelectedActionCommand);

         _expandParentBoundaries = false;
         _replaceContent = false;
         // When the parent must expand, the option to keep the current cell size is not offered.
         _canCellKeepCurrentSize = !mustParentExpand;
      }
      #endregion // Construction

      /// <summary>
      /// The parameter strings must match the command parameters in the window's markup. Any other
      /// value, or null, closes the dialog with false and leaves both flags false.
      /// </summary>
      private void OnSelectedActionCommand(object parameter)
      {
         bool actionSelected = false;

         if (parameter != null)
         {
            // Sets are from SelectInsertActionWindow.xaml
            switch (parameter.ToString())
            {
               case "ReplaceContentDefault":
                  _expandParentBoundaries = false;
                  _replaceContent = true;

                  actionSelected = true;
                  break;

               case "ReplaceContentExpandParent":
                  _expandParentBoundaries = true;
                  _replaceContent = true;

                  actionSelected = true;
                  break;

               case "InsertItem":
                  _expandParentBoundaries = false;
                  _replaceContent = false;

                  actionSelected = true;
                  break;
            }
         }

         Close(actionSelected);
      }
      /// <summary>
      /// Closing is always allowed, whatever the result.
      /// </summary>
      public override bool CanClose(bool closeResult)
      {
        return true;
      }
   }
}
