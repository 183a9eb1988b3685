/*
 * Presents the PDF files found directly in one folder as a checkable list for a dialog. Each
 * constructor overload builds on the previous one. The base overload lists the folder and creates
 * the commands. The next marks the files whose full paths were passed in, and the last also marks
 * or appends files taken from management structure entries. Select-all, deselect-all and the
 * checked command only change IsSelected flags, and OkCommand passes true to the base
 * OnRequestClose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
   public class PackageDetailsSelectionViewModel : EmptyViewModel
   {
      private readonly string _windowTitle;

      /// <summary>
      /// Holds every candidate file. The field initializer runs before any constructor body, so the
      /// constructors can already fill it through FileSelections.
      /// </summary>
      private readonly ObservableCollection<PackageDetailsFileSelection> _fileSelections =
         new ObservableCollection<PackageDetailsFileSelection>();

      private readonly ICommand _checkedCommand;
      private readonly ICommand _deselectAllCommand;
      private readonly ICommand _okCommand;
      private readonly ICommand _selectAllCommand;

      /// <summary>
      /// Items targeted by CheckedCommand. This class adds nothing to it, so its contents come from
      /// whoever holds the collection.
      /// </summary>
      private readonly ObservableCollection<PackageDetailsFileSelection> _selectedItems =
         new ObservableCollection<PackageDetailsFileSelection>();

      public PackageDetailsSelectionViewModel(string folderContainingFiles, string windowTitle)
      {
         // Only the top folder is searched, not subfolders. The returned paths begin with
         // folderContainingFiles as passed, and the overloads below compare against that form. A
         // missing folder or a null path makes Directory.EnumerateFiles throw, so no view model is
         // built.
         foreach (string file in Directory.EnumerateFiles(folderContainingFiles, "*.pdf",
            SearchOption.TopDirectoryOnly))
         {
            FileSelections.Add(new PackageDetailsFileSelection(file));
         }

         _windowTitle = windowTitle;

         // The checked command takes the new flag as its parameter and applies it to SelectedItems
         // only, while the select and deselect commands cover the whole list.
         _checkedCommand = new DelegateCommand<bool>(AlterSelectedItems);
         _deselectAllCommand = new DelegateCommand(() => AlterFileSelections(false));
         _okCommand = new DelegateCommand(() => OnRequestClose(true));
         _selectAllCommand = new DelegateCommand(() => AlterFileSelections(true));
      }

      public PackageDetailsSelectionViewModel(string folderContainingFiles, string windowTitle,
         IEnumerable<string> selectedFiles)
         : this(folderContainingFiles, windowTitle)
      {
         if (selectedFiles != null)
         {
            // flip selection status for those we are sent.

            foreach (string fileName in selectedFiles)
            {
               // Matching is on the full path, ignoring case. C:\Docs\A.pdf matches c:\docs\a.pdf,
               // but a bare file name or a differently written folder does not. Names with no
               // matching file are skipped.
               var item = FileSelections.FirstOrDefault(x => string.Equals(fileName, x.FilePath, StringComparison.OrdinalIgnoreCase));
               if (item != null)
               {
                  item.IsSelected = true;
               }
            }
         }
      }

      public PackageDetailsSelectionViewModel(string folderContainingFiles, string windowTitle,
         IEnumerable<string> selectedFiles, IEnumerable<StructureFileInfo> preSelectedManagementFiles)
         : this(folderContainingFiles, windowTitle, selectedFiles)
      {
         if (selectedFiles != null)
         {
            // flip selection status for those we are sent.
            foreach (string fileName in selectedFiles)
            {
               var item = FileSelections.FirstOrDefault(
                  x => string.Equals(fileName, x.FilePath, StringComparison.OrdinalIgnoreCase));
               if (item != null)
               {
                  item.IsSelected = true;
               }
            }
         }

         // Structure entries are matched by file name without extension. An entry path such as
         // D:\Other\Plan.PDF marks the listed file whose DisplayName equals Plan, ignoring case.
         // An entry with no match is appended with true passed to the constructor, so the list can
         // hold files from outside the folder.
         if ((preSelectedManagementFiles != null) && preSelectedManagementFiles.Any())
         {
            // flip selection status for those we are sent.
            foreach (string filePath in preSelectedManagementFiles.Select(x => x.FilePath))
            {
               var item = FileSelections.FirstOrDefault(
                  x => string.Equals(Path.GetFileNameWithoutExtension(filePath), x.DisplayName,
                     StringComparison.OrdinalIgnoreCase));
               if (item != null)
               {
                  item.IsSelected = true;
               }
               else
               {
                  // add path to full list
                  FileSelections.Add(new PackageDetailsFileSelection(filePath, true));
               }
            }
         }
      }

      public ICommand CheckedCommand
      {
         get { return _checkedCommand; }
      }

      public ICommand DeselectAllCommand
      {
         get { return _deselectAllCommand; }
      }

      public ObservableCollection<PackageDetailsFileSelection> FileSelections
      {
         get { return _fileSelections; }
      }

      public ICommand OkCommand
      {
         get { return _okCommand; }
      }

      public ICommand SelectAllCommand
      {
         get { return _selectAllCommand; }
      }

      public ObservableCollection<PackageDetailsFileSelection> SelectedItems
      {
         get { return _selectedItems; }
      }

      public string WindowTitle
      {
         get { return _windowTitle; }
      }

      /// <summary>
      /// Sets the same flag on every file for the select-all and deselect-all commands. An empty
      /// list is left as is.
      /// </summary>
      private void AlterFileSelections(bool newSelectedValue)
      {
         foreach (PackageDetailsFileSelection item in FileSelections)
         {
            item.IsSelected = newSelectedValue;
         }
      }

      /// <summary>
      /// Applies the flag only to items in SelectedItems and leaves every other file unchanged.
      /// </summary>
      private void AlterSelectedItems(bool newSelectedValue)
      {
         foreach (PackageDetailsFileSelection item in SelectedItems)
         {
            item.IsSelected = newSelectedValue;
         }
      }
   }
}
