/*
 * Moves job model files in and out of zip packages and does small file chores for the export code.
 * Extract writes an incoming zip stream to disk, unpacks it and returns the path of the model
 * file, renaming one when no name matches. CompressDirectory copies a model and its companion
 * files into a fresh temporary folder and zips that folder. File access goes through shared static
 * wrapper instances, and the job file copier plugins are loaded once, on first use.
 */
using Daldaren.ServiceInterfaces;
using BelvoDex.Gateways.Designer.Client.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Integration.Nimbus.Utilities.FileSystem;
using LormeNix.JobFileCopierService.Interface;
using LormeNix.Foundation.PluginsAPI;

namespace LormeNix.Integration.Nimbus.Utilities
{
  public class FileUtilities : IFileUtilities
  {
    static readonly Logger _logger = new Logger();
    private static readonly IDirectory _directory = new DirectoryWrapper();
    private static readonly IPath _path = new PathWrapper();
    private static readonly IZipFile _zipFile = new ZipFileWrapper();
    private static readonly IFile _file = new FileWrapper();
    public static readonly string ModelExtension = ".mmdl";
    public static readonly string StructureLockFileExtension = ".mmdl.lok";
    public static readonly string ZipExtension = ".zip";
    public static readonly string ZipExtensionNoDot = "zip";
    /// <summary>
    /// Plugins are searched for only on the first access to Value and then reused for every later
    /// copy.
    /// </summary>
    private static Lazy<IJobFileCopierServiceEx[]> _fileCopiers = new Lazy<IJobFileCopierServiceEx[]>(() => 
      PluginsManager.GetPluginsFromAssembly<IJobFileCopierServiceEx>("JobFileCopier*.dll", PluginsManager.SearchFolder.Programs));

    /// <summary>
    /// Resolves to a LormeNix\Projects folder under the current user's roaming application data
    /// folder.
    /// </summary>
    public static string ProjectDirectory = _path.Combine(
      Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LormeNix", "Projects");

    public string Extract(TemporaryFileConfig<ModelFileMetaData> modelFile, string directory)
    {
      _directory.CreateDirectory(directory);

      var filePath = _path.Combine(directory, modelFile.FileName);

      var modelFileName = _path.GetFileNameWithoutExtension(modelFile.FileName);

      // The using blocks close the written zip before ExtractToDirectory opens it below; the
      // incoming stream is read from its current position into memory and then written out whole.
      using (var tempFileStream = new FileStreamWrapper(filePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
      using (var memoryStream = new MemoryStreamWrapper())
      {
        modelFile.Stream.CopyTo(memoryStream.MemoryStream);
        memoryStream.WriteTo(tempFileStream);
      }

      // The zip is unpacked beside itself and then deleted, so only its contents stay in
      // directory.
      _zipFile.ExtractToDirectory(filePath, directory);
      _file.Delete(filePath);

      var modelFiles = _directory.GetFiles(directory, $"*{ModelExtension}");

      // Prefers a model file whose name without extension matches the upload's, compared
      // case-sensitively; for example, Job1.zip looks for Job1.mmdl. Otherwise the first model
      // file is renamed to that name, and an archive with no model file makes First() in
      // RenameModelFile throw.
      return modelFiles.FirstOrDefault(x => _path.GetFileNameWithoutExtension(x) == modelFileName)
        ?? RenameModelFile(modelFiles, directory, modelFileName);
    }

    /// <summary>
    /// Staging in a new GUID-named folder keeps each call's files apart; the zip goes straight into
    /// the temp path as zipFileName plus .zip (for example Job1 gives Job1.zip), any earlier zip of
    /// that name is deleted first, and the staging folder is removed afterwards.
    /// </summary>
    public IFileInfo CompressDirectory(IFileInfo modelFileInfo, string zipFileName)
    {
      var tempDirectory = _path.GetTempPath();
      var tempId = Guid.NewGuid().ToString();
      var directory = _path.Combine(tempDirectory, tempId);

      var filePath = _path.Combine(directory, _path.GetFileName(modelFileInfo.FullName));

      var directoryInfo = _directory.CreateDirectory(_path.GetDirectoryName(filePath));

      CopyJobFilesToDirectory(directoryInfo, filePath, modelFileInfo.FullName);

      var zipPath = _path.Combine(tempDirectory, $"{zipFileName}{ZipExtension}");
      _file.Delete(zipPath);

      _zipFile.CreateFromDirectory(directory, zipPath);
      _directory.Delete(directory, true);

      return new FileInfoWrapper(zipPath);
    }

    /// <summary>
    /// Copies the model into the staging folder, lets each file copier plugin bring the files the
    /// new name needs, and then deletes every other model file in that folder.
    /// </summary>
    private void CopyJobFilesToDirectory(IDirectoryInfo directoryInfo, string newFilePath, string sourceFilePath)
    {
      // When the two paths match ignoring case, nothing is copied, but the cleanup below still
      // runs.
      if (!newFilePath.Equals(sourceFilePath, StringComparison.CurrentCultureIgnoreCase))
      {
        _file.Copy(sourceFilePath, newFilePath, true);
        // We might call SaveAs several times during the life of a model, and each time we need to put
        // any required item for the new file name to work in the new directory.
        // We will also remove any old file, whose name wouldn't match to the job new name
        foreach (var fileCopier in _fileCopiers.Value)
        {
          fileCopier.SaveAsNewJob(sourceFilePath, newFilePath, null, false);
        }
      }

      foreach (var fileInfo in directoryInfo.GetFiles($"*{ModelExtension}").Where(x => x.Name != _path.GetFileName(newFilePath)))
      {
        _file.Delete(fileInfo.FullName);
      }
    }

    private string RenameModelFile(string[] modelFiles, string directory, string newModelFileName)
    {
      // The file is moved rather than copied, so only the new name remains.
      var modelFilePath = modelFiles.First();

      // The name passed in carries no extension; the model extension is appended here.
      var newfilePath = _path.Combine(directory, newModelFileName + ModelExtension);

      _file.Move(modelFilePath, newfilePath);

      return newfilePath;
    }

    /// <summary>
    /// Deletes the directory's files, except those whose full name ends with ignoreExt, and then
    /// every subdirectory with its contents, leaving the directory itself in place. Passing
    /// StructureLockFileExtension keeps files such as A.mmdl.lok. EndsWith here is case-sensitive
    /// and uses the current culture.
    /// </summary>
    public void ClearDirectory(IDirectoryInfo directory, string ignoreExt = null)
    {
      foreach (var fileInfo in directory.GetFiles().Where((fi) => ignoreExt == null || !fi.FullName.EndsWith(ignoreExt)))
      {
        fileInfo.Delete();
      }

      foreach(var directoryInfo in directory.GetDirectories())
        directoryInfo.Delete(true);
    }

    /// <summary>
    /// Builds a file dialog filter fragment: "zip" gives " (*.zip)|*.zip", starting with a space.
    /// </summary>
    public string MakeFileFilter(string extension)
    {
      var filter = string.Empty;
      filter += " (*." + extension + ")";
      filter += "|*." + extension;
      return filter;
    }

    /// <summary>
    /// The job folder is the directory part of the job's full model path.
    /// </summary>
    public string GetJobFolder(IJobPortalEx jobPortal)
    {
      var modelFileName = jobPortal.Job.FullPath;
      return _path.GetDirectoryName(modelFileName);
    }

    /// <summary>
    /// Returns false after logging the exception if creating or writing the file throws, and true
    /// otherwise.
    /// </summary>
    public bool SaveFile(string fullFilePath, IStream fileContentStream)
    {
      try
      {
        using (var desktopFile = _file.Create(fullFilePath))
        {
          // CopyTo starts at the current position, so rewinding keeps earlier reads of the stream
          // from cutting the file short.
          fileContentStream.Seek(0, System.IO.SeekOrigin.Begin);
          fileContentStream.CopyTo(desktopFile);
        }
      }
      catch (Exception ex) // Bad path or permissions issues
      {
        _logger.Log(ex);
        return false;
      }

      return true;
    }
  }
}
