/*
 * Runs a modal dialog in which the user reviews and edits the attachments for an output report,
 * grouped by directory. SelectAttachments first fills a flat observable list. Each directory gets
 * a header row, indented file or "no files" rows, and a closing separator row. A dictionary maps
 * each directory path to its header so later files join the same group. The list's default view is
 * sorted by this class through Compare, so rows can be appended in any order and still show as
 * groups. On OK the file rows are expanded against the disk into the returned paths, and the last
 * browsed folder is saved in the viewer settings.
 */
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Preferences;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.ComposerModel.WindowData;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using static LormeNix.Reporting.SystemHelper.PathHelper;
using LormeNix.Reporting.UI.ImageHelper;
using LormeNix.Reporting.UI.WindowDataActivators;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
  /// <summary>
  /// Serves as both the window's data context and the IComparer for its list view. The comparer has
  /// to live here because its final tie-break reads row positions in _descriptors.
  /// </summary>
  public class AttachmentSelectionViewModel : BaseViewModel, IInteractiveSelectAttachments, IComparer
  {
    /// <summary>
    /// The sort is attached once to the collection's default view, which SelectAttachments also
    /// walks to pick the first header. If that view is not a ListCollectionView, no sort is
    /// applied.
    /// </summary>
    public AttachmentSelectionViewModel()
    {
      _descriptors = new System.Collections.ObjectModel.ObservableCollection<IAttachmentSelectionDescriptor>();
      _descriptorCollationDictionary = new Dictionary<string, DirectoryDescriptor>();
      ListCollectionView view = CollectionViewSource.GetDefaultView(_descriptors) as ListCollectionView;
      if (view != null)
      {
        view.CustomSort = this;
      }

      OkCommand = new DelegateCommand(ExecuteOk);
      // Adding needs a directory header to be selected, because the file dialog opens on that
      // header's folder when the folder exists.
      AddAttachmentsCommand = new DelegateCommand(AddAttachments, CanAddAttachments);
      RemoveAttachmentsCommand = new DelegateCommand(RemoveAttachments, CanRemoveAttachments);
    }

    public IAttachmentSelectionDescriptor SelectedDescriptor 
    {
      get 
      {
        return _selectedDescriptor;
      }
      set
      {
        // A change notification is raised only when the reference actually changes.
        if (_selectedDescriptor != value)
        {
          _selectedDescriptor = value;
          OnNonEntityPropertyChanged("SelectedDescriptor");
        }
      }
    }

    public System.Collections.ObjectModel.ObservableCollection<AttachmentSelectionViewModel.IAttachmentSelectionDescriptor> Descriptors
    {
      get 
      { 
        return _descriptors; 
      }
    }

    public OutputReportWrapper OutputReport
    {
      get 
      { 
        return _outputReport; 
      }
    }

    public ICommand OkCommand { get; private set; }
    public ICommand AddAttachmentsCommand { get; private set; }
    public ICommand RemoveAttachmentsCommand { get; private set; }

    private bool CanAddAttachments(object parameter)
    {
      return _selectedDescriptor is DirectoryDescriptor;
    }

    /// <summary>
    /// Opens a multi-select file dialog. The picked files are merged into an existing group for
    /// their folder, or a new group is created, and the first new row (or the header) is selected.
    /// </summary>
    private void AddAttachments(object parameter)
    {
      DirectoryDescriptor descriptor = (DirectoryDescriptor) _selectedDescriptor;
      IAttachmentSelectionDescriptor attachmentSelectionDescriptor = null;

      System.Collections.Generic.List<string> attachments = new System.Collections.Generic.List<string>();

      // For a missing folder the previous dialog data is kept, so the dialog opens on the last
      // browsed or saved folder instead.
      if (descriptor.DirectoryExists)
      {
        _openFileDialogData = new OpenFileDialogData(descriptor.DirectoryPath, ReportingResourceHelper.GetResourceString("AttachmentSelectionViewModel_SelectAttachmentsTitle"), ReportingResourceHelper.GetResourceString("AttachmentSelectionViewModel_AllFilesFilter"), true);
      }

      // attachments[0] is read below, so a true result is taken to mean at least one file was
      // picked.
      if (PathHelper.SelectFiles(_openFileDialogData, attachments))
      {
        // The first file's folder is the group key for the whole batch. Keys use the dictionary's
        // default case-sensitive comparer, so paths that differ only in case form separate groups.
        string directoryPath = PathHelper.EnsureDirectoryPathEndsInSeparator(Path.GetDirectoryName(attachments[0]));

        if (_descriptorCollationDictionary.ContainsKey(directoryPath))
        {
          DirectoryDescriptor matchingDescriptor = _descriptorCollationDictionary[directoryPath];
          // Only paths not already in the group come back. Each is appended to the flat list,
          // where the sort places it inside its group.
          var fileDescriptorsToAdd = matchingDescriptor.AddAttachments(attachments);

          foreach (var fileDescriptor in fileDescriptorsToAdd)
          {
            _descriptors.Add(fileDescriptor);
          }

          if (fileDescriptorsToAdd.Count > 0)
          {
            attachmentSelectionDescriptor = fileDescriptorsToAdd[0];
            
            // The group was showing its placeholder. Now that it holds files, the placeholder row
            // is removed and the reference cleared so CanRemoveAttachments and RemoveAttachments
            // treat the group as non-empty.
            if (matchingDescriptor.NoFilesDescriptor != null)
            {
              _descriptors.Remove(matchingDescriptor.NoFilesDescriptor);
              matchingDescriptor.NoFilesDescriptor = null;
            }
          }
          else
          {
            // Every picked file was already listed, so the group's header is selected instead.
            attachmentSelectionDescriptor = _descriptorCollationDictionary[directoryPath];
          }
        }
        else
        {
          // Groups created from dialog picks are always removable and are marked as existing
          // without a disk check.
          DirectoryDescriptor newDescriptor = new DirectoryDescriptor(directoryPath, attachments);
          _descriptors.Add(newDescriptor);
          // The separator is added before the files, but Compare still sorts it to the end of the
          // group.
          _descriptors.Add(newDescriptor.SeparatorDescriptor);

          if (newDescriptor.NoFilesDescriptor == null)
          {
            foreach (var fd in newDescriptor.FileDescriptors)
            {
              _descriptors.Add(fd);
            }

            if (newDescriptor.FileDescriptors.Count > 0)
            {
              attachmentSelectionDescriptor = newDescriptor.FileDescriptors[0];
            }
            else
            {
              attachmentSelectionDescriptor = newDescriptor;
            }
          }
          else
          {
            _descriptors.Add(newDescriptor.NoFilesDescriptor);
            attachmentSelectionDescriptor = newDescriptor;
          }

          // Registered under the same key checked above, so the next batch from this folder merges
          // into this group.
          _descriptorCollationDictionary.Add(newDescriptor.DirectoryPath, newDescriptor);
        }

        // The next dialog starts in the folder just used, and SelectAttachments saves this folder
        // when the window closes.
        _openFileDialogData = new OpenFileDialogData(PathHelper.EnsureDirectoryPathEndsInSeparator(Path.GetDirectoryName(attachments[0])), ReportingResourceHelper.GetResourceString("AttachmentSelectionViewModel_SelectAttachmentsTitle"), ReportingResourceHelper.GetResourceString("AttachmentSelectionViewModel_AllFilesFilter"), true);
      }

      // Stays null when the dialog was cancelled, leaving the selection unchanged.
      if (attachmentSelectionDescriptor != null)
      {
        SelectedDescriptor = attachmentSelectionDescriptor;
      }
    }

    /// <summary>
    /// A header qualifies when its whole group may be removed, or when it has no placeholder and so
    /// still lists files to clear. Any file row qualifies. Placeholders, separators and an empty
    /// selection do not.
    /// </summary>
    private bool CanRemoveAttachments(object parameter)
    {
      DirectoryDescriptor directoryDescriptor = _selectedDescriptor as DirectoryDescriptor;

      if (directoryDescriptor != null)
      {
        return directoryDescriptor.CanBeRemoved || directoryDescriptor.NoFilesDescriptor == null;
      }

      return _selectedDescriptor is FileDescriptor;
    }

    /// <summary>
    /// For a header, the group's files are cleared. Then either the whole group is removed or a
    /// placeholder is added. For a file row, only that file is removed.
    /// </summary>
    private void RemoveAttachments(object parameter)
    {
      DirectoryDescriptor directoryDescriptor = _selectedDescriptor as DirectoryDescriptor;

      if (directoryDescriptor != null)
      {
        foreach (var fileDescriptor in directoryDescriptor.FileDescriptors)
        {
          _descriptors.Remove(fileDescriptor);
        }

        // The group's own list is emptied after the rows leave the flat list, so both stay in
        // step.
        directoryDescriptor.FileDescriptors.Clear();

        // A removable group disappears entirely, including its dictionary entry, so a later add
        // from the same folder recreates it.
        if (directoryDescriptor.CanBeRemoved)
        {
          if (directoryDescriptor.NoFilesDescriptor != null)
          {
            _descriptors.Remove(directoryDescriptor.NoFilesDescriptor);
          }

          _descriptors.Remove(directoryDescriptor);
          _descriptors.Remove(directoryDescriptor.SeparatorDescriptor);

          _descriptorCollationDictionary.Remove(directoryDescriptor.DirectoryPath);
        }
        else if (directoryDescriptor.NoFilesDescriptor == null)
        {
          // A fixed group, such as one seeded from the prompt directories, stays visible and shows
          // a placeholder once it is emptied.
          NoFilesDescriptor noFilesDescriptor = new NoFilesDescriptor(directoryDescriptor.DirectoryPath, directoryDescriptor.DirectoryExists);

          directoryDescriptor.NoFilesDescriptor = noFilesDescriptor;
          _descriptors.Add(noFilesDescriptor);
        }
      }
      else
      {
        // Only a file row reaches here, because CanRemoveAttachments allows no other kind of row
        // besides headers.
        FileDescriptor fileDescriptor = (FileDescriptor)_selectedDescriptor;
        _descriptors.Remove(fileDescriptor);

        // The file's DirectoryPath is used as the dictionary key, so it must match the key its
        // group was registered under.
        _descriptorCollationDictionary[fileDescriptor.DirectoryPath].FileDescriptors.Remove(fileDescriptor);

        // Example: removing the last of two files leaves Count at 0 with no placeholder yet, so
        // one is added carrying the group's existence flag.
        if (_descriptorCollationDictionary[fileDescriptor.DirectoryPath].FileDescriptors.Count == 0 && _descriptorCollationDictionary[fileDescriptor.DirectoryPath].NoFilesDescriptor == null)
        {
          NoFilesDescriptor noFilesDescriptor = new NoFilesDescriptor(fileDescriptor.DirectoryPath, _descriptorCollationDictionary[fileDescriptor.DirectoryPath].DirectoryExists);

          _descriptorCollationDictionary[fileDescriptor.DirectoryPath].NoFilesDescriptor = noFilesDescriptor;
          _descriptors.Add(noFilesDescriptor);
        }
      }

      // With no selection, both CanAddAttachments and CanRemoveAttachments return false.
      SelectedDescriptor = null;
    }

    private void ExecuteOk(object parameter)
    {
      Close(true);
    }

    /// <summary>
    /// Orders rows into groups by three keys. Existing directories come before missing ones, then
    /// groups are ordered by directory path. Within a group, separators go last and everything else
    /// keeps insertion order.
    /// </summary>
    public int Compare(object lhs, object rhs)
    {
      IAttachmentSelectionDescriptor left = lhs as IAttachmentSelectionDescriptor;
      IAttachmentSelectionDescriptor right = rhs as IAttachmentSelectionDescriptor;

      if (lhs != null && rhs != null)
      {
        int result;

        if (left.DirectoryExists != right.DirectoryExists)
        {
          // The comparison is reversed so existing directories come first. With left existing and
          // right missing, false.CompareTo(true) gives -1.
          return right.DirectoryExists.CompareTo(left.DirectoryExists);
        }

        if (!left.DirectoryPath.Equals(right.DirectoryPath))
        {
          // String.CompareTo is culture-sensitive, so groups follow the current culture's ordering
          // of the path text.
          return left.DirectoryPath.CompareTo(right.DirectoryPath);
        }

        // false sorts before true, so each separator ends its own group.
        result = left.IsSeparator.CompareTo(right.IsSeparator);

        if (result != 0)
        {
          return result;
        }

        // A header and its entries fall back to their positions in the collection, so the order
        // they were added wins. Each IndexOf call scans the whole list.
        return _descriptors.IndexOf(left).CompareTo(_descriptors.IndexOf(right));
      }

      return 0;
    }

    /// <summary>
    /// Returns the expanded file paths on OK, or null on cancel. directoriesForPrompt seeds fixed
    /// groups. filesForPrompt supplies paths, which may contain file-name wildcards, to group under
    /// their folders.
    /// </summary>
    public List<string> SelectAttachments(OutputReport outputReport, ref List<string> directoriesForPrompt, List<string> filesForPrompt)
    {
      List<string> selectedAttachments = new List<string>();

      _outputReport = new OutputReportWrapper(outputReport);
      _descriptors.Clear();
      _descriptorCollationDictionary.Clear();

      // The dialog starts from the last saved folder until an add changes it.
      _openFileDialogData = new OpenFileDialogData(PathHelper.EnsureDirectoryPathEndsInSeparator(ReportViewerSettings.Instance.PreviousAttachmentFolder), ReportingResourceHelper.GetResourceString("AttachmentSelectionViewModel_SelectAttachmentsTitle"), ReportingResourceHelper.GetResourceString("AttachmentSelectionViewModel_AllFilesFilter"), true);

      AttachmentSelectionWindow attachmentSelectionWindow = new AttachmentSelectionWindow();
      attachmentSelectionWindow.DataContext = this;

      if (directoriesForPrompt != null)
      {
        foreach (string directoryPath in directoriesForPrompt)
        {
          // Prompt directories become fixed, non-removable groups that start with only a
          // placeholder row.
          DirectoryDescriptor newDescriptor = new DirectoryDescriptor(PathHelper.EnsureDirectoryPathEndsInSeparator(directoryPath), false);

          _descriptors.Add(newDescriptor);
          _descriptors.Add(newDescriptor.NoFilesDescriptor);
          _descriptors.Add(newDescriptor.SeparatorDescriptor);

          _descriptorCollationDictionary.Add(newDescriptor.DirectoryPath, newDescriptor);
        }
      }

      // Groups created from files are removable only when the caller supplied prompt directories.
      // Otherwise every group is fixed.
      bool canBeRemoved = directoriesForPrompt != null;

      foreach (string filePath in filesForPrompt)
      {
        // Each file is parsed into a throwaway group first to learn its normalized directory key.
        // Parse errors raise ProcessingAbortException out of this method before the window is
        // shown.
        DirectoryDescriptor newDescriptor = new DirectoryDescriptor(filePath, canBeRemoved);

        if (_descriptorCollationDictionary.ContainsKey(newDescriptor.DirectoryPath))
        {
          var matchingDescriptor = _descriptorCollationDictionary[newDescriptor.DirectoryPath];
          // Merging rebuilds the file rows from their full paths, so their folder existence and
          // wildcard resolving are recomputed.
          var fileDescriptorsToAdd = matchingDescriptor.AddAttachments(newDescriptor);

          foreach (var fileDescriptor in fileDescriptorsToAdd)
          {
            _descriptors.Add(fileDescriptor);
          }

          // The placeholder is dropped only when at least one new file actually joined the group.
          if (fileDescriptorsToAdd.Count > 0 && matchingDescriptor.NoFilesDescriptor != null)
          {
            _descriptors.Remove(matchingDescriptor.NoFilesDescriptor);
            matchingDescriptor.NoFilesDescriptor = null;
          }
        }
        else
        {
          _descriptors.Add(newDescriptor);

          if (newDescriptor.NoFilesDescriptor == null)
          {
            foreach (var fd in newDescriptor.FileDescriptors)
            {
              _descriptors.Add(fd);
            }
          }
          else
          {
            _descriptors.Add(newDescriptor.NoFilesDescriptor);
          }

          _descriptors.Add(newDescriptor.SeparatorDescriptor);

          _descriptorCollationDictionary.Add(newDescriptor.DirectoryPath, newDescriptor);
        }
      }

      if (directoriesForPrompt == null)
      {
        // When the caller passed no directories, it gets back, through the ref parameter, the
        // directories derived from the files, in dictionary enumeration order.
        directoriesForPrompt = new List<string>(_descriptorCollationDictionary.Keys);
      }

      // The sorted view is walked so the preselected header is the first one displayed. The field
      // is set directly, without a change notification, before the window is shown.
      foreach (IAttachmentSelectionDescriptor item in CollectionViewSource.GetDefaultView(_descriptors))
      {
        if (item is DirectoryDescriptor)
        {
          _selectedDescriptor = item;
          break;
        }
      }

      // A null result from ShowDialog counts as cancel.
      bool DialogResult = attachmentSelectionWindow.ShowDialog() ?? false;

      if (DialogResult)
      {
        // Paths are collected in collection order, not display order. Headers, placeholders and
        // separators contribute nothing.
        foreach (IAttachmentSelectionDescriptor item in _descriptors)
        {
          FileDescriptor fileDescriptor = item as FileDescriptor;

          if (fileDescriptor != null)
          {
            selectedAttachments.AddRange(fileDescriptor.ResolveFiles());
          }
        }

        attachmentSelectionWindow.DataContext = null;
        ResetCloseResult();
      }
      else
      {
        // Null, rather than an empty list, tells the caller the dialog was cancelled.
        selectedAttachments = null;
      }

      // The folder is saved on both OK and cancel.
      ReportViewerSettings.Instance.PreviousAttachmentFolder = PathHelper.EnsureDirectoryPathEndsInSeparator(_openFileDialogData.InitialFolder);

      return selectedAttachments;
    }

    /// <summary>
    /// Exposes the report's name, image and delivery comment for display. The comment stays null
    /// when no delivery definition is found.
    /// </summary>
    public class OutputReportWrapper
    {
      public OutputReportWrapper(OutputReport wrappedReport)
      {
        _wrappedReport = wrappedReport;

        DeliveryDefinition deliveryDefinition;

        if (OutputReportBC.TryGetDeliveryDefinition(wrappedReport, out deliveryDefinition))
        {
          _reportComment = deliveryDefinition.Comment;
        }
      }

      public OutputReport WrappedReport
      {
        get
        {
          return _wrappedReport;
        }
      }

      public string ReportName
      {
        get
        {
          return _wrappedReport.ReportDefinition.Name;
        }
      }

      public string ReportComment
      {
        get
        {
          return _reportComment;
        }
      }

      public SharedImage Image
      {
        get
        {
          return _wrappedReport.ReportDefinition.SharedImage;
        }
      }

      private OutputReport _wrappedReport;
      private string _reportComment;
    }

    /// <summary>
    /// Every row in the list implements this. DirectoryExists, DirectoryPath and IsSeparator drive
    /// Compare, while Indent, Enabled and DisplayText hold the row's display settings.
    /// </summary>
    public interface IAttachmentSelectionDescriptor
    {
      bool DirectoryExists { get; }
      string DirectoryPath { get; }
      bool Indent { get; }
      bool Enabled { get; }
      string DisplayText { get; }
      bool IsSeparator { get; }
    }

    /// <summary>
    /// A group header that owns its file rows, an optional placeholder for when it has no files,
    /// and its separator. Callers add and remove the placeholder as the group empties and fills.
    /// </summary>
    private class DirectoryDescriptor : IAttachmentSelectionDescriptor
    {
      /// <summary>
      /// Parses one path into a folder key plus a file row, or into a folder with a placeholder. It
      /// throws ProcessingAbortException for wildcards in the folder part or when no folder
      /// remains.
      /// </summary>
      internal DirectoryDescriptor(string attachmentPath, bool canBeRemoved)
      {
        _canBeRemoved = canBeRemoved;
        _fileDescriptors = new List<FileDescriptor>();

        // Paths free of invalid characters are normalized with the Path helpers. Otherwise the
        // else branch splits the text by hand.
        if (attachmentPath.IndexOfAny(Path.GetInvalidPathChars()) == -1)
        {
          string normalizedPath;
          string directoryName = Path.GetDirectoryName(attachmentPath);
          string fileName = Path.GetFileName(attachmentPath);

          // Wildcards are accepted only in the file-name part.
          if (directoryName.IndexOfAny(new char[] { '*', '?' }) == -1)
          {
            if (fileName.IndexOfAny(new char[] { '*', '?' }) == -1)
            {
              normalizedPath = Path.GetFullPath(attachmentPath);

              // A trailing separator leaves an empty file name, so the path is kept as a
              // directory.
              if (string.IsNullOrWhiteSpace(fileName))
              {
                normalizedPath = PathHelper.EnsureDirectoryPathEndsInSeparator(normalizedPath);
              }
            }
            else
            {
              // The wildcard name is appended to the full directory path without going through
              // GetFullPath. Example: C:\Reports\*.pdf keeps *.pdf and is grouped under
              // C:\Reports\.
              normalizedPath = Path.Combine(Path.GetFullPath(directoryName), fileName);
            }
          }
          else
          {
            throw new ProcessingAbortException(string.Format(ReportingResourceHelper.GetResourceString("AttachmentSelectionViewModel_PathContainsWildcardsFormat"), directoryName));
          }

          _directoryPath = PathHelper.EnsureDirectoryPathEndsInSeparator(Path.GetDirectoryName(normalizedPath));
          fileName = Path.GetFileName(normalizedPath);

          // The whole path may itself be an existing folder, such as C:\Reports without a trailing
          // separator. It then becomes the group, with a placeholder.
          if (Directory.Exists(normalizedPath))
          {
            _directoryPath = PathHelper.EnsureDirectoryPathEndsInSeparator(normalizedPath);
            _noFilesDescriptor = new NoFilesDescriptor(_directoryPath);
          }
          else if (Directory.Exists(_directoryPath))
          {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
              // A file name or pattern in an existing folder. Its row is expanded against the disk
              // on OK.
              _fileDescriptors.Add(new FileDescriptor(normalizedPath));
            }
            else
            {
              _noFilesDescriptor = new NoFilesDescriptor(_directoryPath);
            }
          }
          else
          {
            // The folder is missing. The group is kept but marked non-existent, so Compare sorts
            // it after existing ones.
            _directoryExists = false;

            if (string.IsNullOrWhiteSpace(_directoryPath))
            {
              throw new ProcessingAbortException(string.Format(ReportingResourceHelper.GetResourceString("AttachmentSelectionViewModel_AttachmentHasNoDirectoryFormat"), normalizedPath));
            }

            if (!string.IsNullOrWhiteSpace(fileName))
            {
              _fileDescriptors.Add(new FileDescriptor(normalizedPath));
            }
            else
            {
              _noFilesDescriptor = new NoFilesDescriptor(_directoryPath);
            }
          }
        }
        else
        {
          // Splits at the last slash of either kind without using the Path helpers.
          int lastSeparatorIndex = attachmentPath.LastIndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });

          // With no separator at all, or one at the very end, the whole text is treated as a
          // directory with a placeholder.
          if (lastSeparatorIndex == -1 || lastSeparatorIndex == (attachmentPath.Length - 1))
          {
            _directoryPath = PathHelper.EnsureDirectoryPathEndsInSeparator(attachmentPath);
            _noFilesDescriptor = new NoFilesDescriptor(_directoryPath);
            _directoryExists = false;
          }
          else
          {
            _directoryPath = PathHelper.EnsureDirectoryPathEndsInSeparator(attachmentPath.Substring(0, lastSeparatorIndex));
            bool pathUsesValidChars = _directoryPath.IndexOfAny(Path.GetInvalidPathChars()) == -1;
            // Existence is checked only when the directory part itself has valid characters.
            _directoryExists = pathUsesValidChars ? Directory.Exists(_directoryPath) : false;

            // Built with the four-argument constructor, so this row never resolves to files on OK.
            _fileDescriptors.Add(new FileDescriptor(attachmentPath, _directoryPath, attachmentPath.Substring(lastSeparatorIndex + 1), _directoryExists));
          }
        }

        // Created after the directory path and existence are final, so the separator sorts into
        // the same group.
        _separatorDescriptor = new SeparatorDescriptor(_directoryPath, _directoryExists);
      }
      /// <summary>
      /// Groups built from dialog picks are removable and keep the default existence flag of true.
      /// The placeholder is created only when no names were given.
      /// </summary>
      internal DirectoryDescriptor(string directoryPath, IEnumerable<string> fileNames)
      {
        _canBeRemoved = true;
        _directoryPath = directoryPath;

        _fileDescriptors = new List<FileDescriptor>();
        _separatorDescriptor = new SeparatorDescriptor(_directoryPath, _directoryExists);

        foreach (string fileName in fileNames)
        {
          _fileDescriptors.Add(new FileDescriptor(fileName));
        }

        if (_fileDescriptors.Count == 0)
        {
          _noFilesDescriptor = new NoFilesDescriptor(_directoryPath);
        }
      }

      public bool CanBeRemoved
      {
        get
        {
          return _canBeRemoved;
        }
      }

      public List<FileDescriptor> FileDescriptors
      {
        get
        {
          return _fileDescriptors;
        }
      }

      public NoFilesDescriptor NoFilesDescriptor
      {
        get
        {
          return _noFilesDescriptor;
        }
        set
        {
          _noFilesDescriptor = value;
        }
      }

      public SeparatorDescriptor SeparatorDescriptor
      {
        get
        {
          return _separatorDescriptor;
        }
      }

      public bool DirectoryExists
      {
        get
        {
          return _directoryExists;
        }
      }

      public string DirectoryPath
      {
        get
        {
          return _directoryPath;
        }
      }

      public bool Indent
      {
        get
        {
          return false;
        }
      }

      public bool Enabled
      {
        get
        {
          return true;
        }
      }

      public string DisplayText
      {
        get
        {
          return _directoryPath;
        }
      }

      public bool IsSeparator
      {
        get
        {
          return false;
        }
      }

      /// <summary>
      /// Adds only paths not already present, comparing exact strings and also dropping repeats
      /// within the batch, and returns just the new rows. Example: existing {a.txt} and new [a.txt,
      /// b.txt, b.txt] return [b.txt].
      /// </summary>
      public List<FileDescriptor> AddAttachments(IEnumerable<string> newAttachments)
      {
        HashSet<string> existingAttachments = new HashSet<string>();
        List<FileDescriptor> addedAttachments = new List<FileDescriptor>();

        foreach (FileDescriptor fileDescriptor in _fileDescriptors)
        {
          existingAttachments.Add(fileDescriptor.FullPath);
        }

        foreach (string newAttachment in newAttachments)
        {
          if (!existingAttachments.Contains(newAttachment))
          {
            FileDescriptor descriptor = new FileDescriptor(newAttachment);

            _fileDescriptors.Add(descriptor);
            addedAttachments.Add(descriptor);

            existingAttachments.Add(newAttachment);
          }
        }

        return addedAttachments;
      }

      /// <summary>
      /// Merges another group's files by their full paths, rebuilding each through the single-path
      /// FileDescriptor constructor.
      /// </summary>
      public List<FileDescriptor> AddAttachments(DirectoryDescriptor descriptor)
      {
        List<string> newFilePaths = new List<string>();

        foreach (FileDescriptor fileDescriptor in descriptor.FileDescriptors)
        {
          newFilePaths.Add(fileDescriptor.FullPath);
        }

        return AddAttachments(newFilePaths);
      }

      private bool _canBeRemoved;
      private List<FileDescriptor> _fileDescriptors;
      private NoFilesDescriptor _noFilesDescriptor;
      private SeparatorDescriptor _separatorDescriptor;
      /// <summary>
      /// Defaults to true. Only the path-parsing constructor sets it to false.
      /// </summary>
      private bool _directoryExists = true;
      private string _directoryPath;
    }

    /// <summary>
    /// An indented file row whose name may be a wildcard pattern, resolved to real files only on
    /// OK.
    /// </summary>
    private class FileDescriptor : IAttachmentSelectionDescriptor
    {
      /// <summary>
      /// Derives the directory, name and folder existence from the path. Resolving is enabled only
      /// when the folder existed at construction.
      /// </summary>
      public FileDescriptor(string path) : this(path, PathHelper.EnsureDirectoryPathEndsInSeparator(Path.GetDirectoryName(path)), Path.GetFileName(path), Directory.Exists(Path.GetDirectoryName(path)))
      {
        _shouldResolveFiles = _directoryExists;
      }
      /// <summary>
      /// Used for paths that cannot be parsed by the Path helpers, and leaves resolving off.
      /// </summary>
      public FileDescriptor(string path, string directoryPath, string fileName, bool directoryExists)
      {
        _path = path;
        _directoryExists = directoryExists;
        _fileName = fileName;
        _directoryPath = directoryPath;
        _shouldResolveFiles = false;
      }

      public string FullPath
      {
        get
        {
          return _path;
        }
      }

      public string FileName
      {
        get
        {
          return _fileName;
        }
      }

      public string DirectoryPath
      {
        get
        {
          return _directoryPath;
        }
      }

      public bool DirectoryExists
      {
        get
        {
          return _directoryExists;
        }
      }

      public bool Indent
      {
        get
        {
          return true;
        }
      }

      public bool Enabled
      {
        get
        {
          return true;
        }
      }

      public string DisplayText
      {
        get
        {
          return FileName;
        }
      }

      public bool IsSeparator
      {
        get
        {
          return false;
        }
      }

      /// <summary>
      /// Returns an empty list when resolving is off, so such rows add nothing to the result.
      /// </summary>
      public IEnumerable<string> ResolveFiles()
      {
        List<string> files = new List<string>();

        if (_shouldResolveFiles)
        {
          // FileName acts as a search pattern. *.pdf expands to every match, while a plain name
          // yields the file only if it still exists.
          IEnumerable<string> matchingFiles = Directory.GetFiles(DirectoryPath, FileName);

          if (matchingFiles != null)
          {
            files.AddRange(matchingFiles);
          }
        }

        return files;
      }

      private string _path;
      private bool _directoryExists;
      private string _fileName;
      private string _directoryPath;
      private bool _shouldResolveFiles;
    }

    /// <summary>
    /// A disabled, indented placeholder shown under a header whose group holds no files. Its text
    /// comes from resources.
    /// </summary>
    private class NoFilesDescriptor : IAttachmentSelectionDescriptor
    {
      public NoFilesDescriptor(string directory, bool directoryExists)
      {
        _directory = directory;
        _directoryExists = directoryExists;
      }
      /// <summary>
      /// Checks the disk for the folder's existence.
      /// </summary>
      public NoFilesDescriptor(string directory) : this(directory, Directory.Exists(directory))
      {
      }

      public bool DirectoryExists
      {
        get
        {
          return _directoryExists;
        }
      }

      public string DirectoryPath
      {
        get
        {
          return _directory;
        }
      }

      public bool Indent
      {
        get
        {
          return true;
        }
      }

      public bool Enabled
      {
        get
        {
          return false;
        }
      }

      public string DisplayText
      {
        get
        {
          return ReportingResourceHelper.GetResourceString("AttachmentSelectionViewModel_NoFileDescriptor_DisplayText");
        }
      }

      public bool IsSeparator
      {
        get
        {
          return false;
        }
      }

      private string _directory;
      private bool _directoryExists;
    }

    /// <summary>
    /// A disabled row with no text that closes a group. IsSeparator being true makes Compare place
    /// it last in its group.
    /// </summary>
    private class SeparatorDescriptor : IAttachmentSelectionDescriptor
    {
      public SeparatorDescriptor(string directory, bool directoryExists)
      {
        _directory = directory;
        _directoryExists = directoryExists;
      }

      public SeparatorDescriptor(string directory) : this(directory, Directory.Exists(directory))
      {
      }

      public bool DirectoryExists
      {
        get
        {
          return _directoryExists;
        }
      }

      public string DirectoryPath
      {
        get
        {
          return _directory;
        }
      }

      public bool Indent
      {
        get
        {
          return false;
        }
      }

      public bool Enabled
      {
        get
        {
          return false;
        }
      }

      public string DisplayText
      {
        get
        {
          return null;
        }
      }

      public bool IsSeparator
      {
        get
        {
          return true;
        }
      }

      private string _directory;
      private bool _directoryExists;
    }

    private OutputReportWrapper _outputReport;
    private System.Collections.ObjectModel.ObservableCollection<AttachmentSelectionViewModel.IAttachmentSelectionDescriptor> _descriptors;
    /// <summary>
    /// Holds one header per normalized directory path. It must stay in step with the headers in
    /// _descriptors so merges find existing groups.
    /// </summary>
    private Dictionary<string, DirectoryDescriptor> _descriptorCollationDictionary;
    /// <summary>
    /// SelectAttachments sets this directly, while the commands go through SelectedDescriptor so
    /// changes are announced.
    /// </summary>
    private IAttachmentSelectionDescriptor _selectedDescriptor;
    /// <summary>
    /// Shared between AddAttachments and SelectAttachments. Its InitialFolder is what gets saved as
    /// the previous attachment folder.
    /// </summary>
    private OpenFileDialogData _openFileDialogData;
  }
}
