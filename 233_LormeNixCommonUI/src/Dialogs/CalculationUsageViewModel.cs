/*
 * Backs a dialog that reports where a calculation is used and can export that report to a text
 * file. Initialize must run before the dialog is shown. It stores the type name, calculation name
 * and usage list, then derives the title, the message and HasAnyUsages once. The read-only
 * properties only return these stored values, and this class raises no change notifications for
 * them. CloseCommand asks the view to close through OnRequestClose. SaveAsTextCommand writes the
 * same stored message and usage list to a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Files;
using Microsoft.Win32;
using Prism.Commands;
using System.IO;

namespace LormeNix.Common.UI.Dialogs
{
   public class CalculationUsageViewModel : EmptyViewModel
   {
      #region Fields

      private readonly DelegateCommand _closeCommand;
      private readonly DelegateCommand _saveAsTextCommand;

      private string _calculationTypename;
      private string _calculationName;
      private IEnumerable<CalculationUsageInformation> _calculationUsageInformation;

      private string _title;
      private string _calculationUsageMessage;
      private bool _hasAnyUsages;

      #endregion

      #region Constructors

      public CalculationUsageViewModel()
      {
         _closeCommand = new DelegateCommand(() => OnRequestClose());
         _saveAsTextCommand = new DelegateCommand(SaveUsagesAsText);
      }

      #endregion

      #region Public Properties

      public string Title
      {
         get { return _title; }
      }

      public IEnumerable<CalculationUsageInformation> CalculationUsageInformation
      {
         get { return _calculationUsageInformation; }
      }

      public string CalculationUsageMessage
      {
         get { return _calculationUsageMessage; }
      }

      public bool HasAnyUsages
      {
         get { return _hasAnyUsages; }
      }

      public ICommand CloseCommand
      {
         get { return _closeCommand; }
      }

      public ICommand SaveAsTextCommand
      {
         get { return _saveAsTextCommand; }
      }

      #endregion

      #region Public Methods

      public void Initialize(string calculationTypename, string calculationName, IEnumerable<CalculationUsageInformation> calculationUsageInfo)
      {
         _calculationTypename = calculationTypename;
         _calculationName = calculationName;
         // A null list becomes an empty one, so Any() below and the loop in SaveUsagesAsText never
         // see null.
         _calculationUsageInformation = calculationUsageInfo ?? new List<CalculationUsageInformation>();

         _title = string.Format(Resource.CalculationUsage_Title, _calculationTypename);

         _hasAnyUsages = _calculationUsageInformation.Any();
         // For example, an empty list gives HasAnyUsages false and the not-used message. Both
         // messages are filled with the type name and the calculation name, in that order.
         _calculationUsageMessage = _hasAnyUsages
                                       ? string.Format(Resource.CalculationUsage_Message_Used, _calculationTypename, _calculationName)
                                       : string.Format(Resource.CalculationUsage_Message_NotUsed, _calculationTypename, _calculationName);
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Runs through SaveAsTextCommand, and nothing is written if the user cancels the save
      /// dialog.
      /// </summary>
      private void SaveUsagesAsText()
      {
         var dialog = new SaveFileDialog
                      {
                         Filter = Resource.SaveTextFile_FileTypeFilter,
                         DefaultExt = Resource.SaveTextFile_DefaultExtension,
                         FileName = FileHelper.ReplaceInvalidFileNameChars(string.Format(Resource.CalculationUsage_TextFileName, _calculationTypename, _calculationName), '_')
                      };

         var result = dialog.ShowDialog();

         // ShowDialog returns a nullable bool, so comparing with true treats both false and null
         // as cancel.
         if (result == true)
         {
            try
            {
               using (var writer = new StreamWriter(dialog.FileName))
               {
                  // The file starts with the same message the dialog shows, followed by one line
                  // per usage.
                  writer.WriteLine(_calculationUsageMessage);

                  foreach (var item in _calculationUsageInformation)
                  {
                     // Each usage line is the display text of its usage type, a tab, then the
                     // reference, giving a two-column tab-separated layout.
                     var line = $"{EnumToDisplayConverter.ToDisplayString(item.UsageType)}\t{item.UsageReference}";
                     writer.WriteLine(line);
                  }
               }
            }
            catch (Exception exp)
            {
               // A failure while opening or writing the file is shown with the file name and the
               // exception message instead of escaping the command.
               MessageBoxEx.ShowErrorMessages(string.Format(Resource.CalculationUsage_CannotSaveTextFile, dialog.FileName), new[] { exp.Message });
            }
         }
      }

      #endregion

}
}
