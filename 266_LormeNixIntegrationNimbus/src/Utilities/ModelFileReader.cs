/*
 * Reaches job models through plugins that are found once and loaded lazily: a truss file reader
 * from a named utilities assembly and a framing model app located by an assembly name pattern. The
 * methods fetch model info, read the first truss from a file, show a model, or read job settings
 * from the defaults saved in a model file.
 */
using System;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.Nimbus.Utilities.FileSystem;
using LormeNix.Integration.Utilities;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Integration;
using System.IO;

namespace LormeNix.Integration.Nimbus.Utilities
{
  public class ModelFileReader
  {
    static Lazy<IReader<ITrussList>> _trussReader = new Lazy<IReader<ITrussList>>(() => PluginsManager.GetPluginsFromAssembly<IReader<ITrussList>>("LormeNix.ReaderWriters.Utilities.dll").First());
    /// <summary>
    /// Single() makes the first access throw unless exactly one match is found, and Lazy then
    /// rethrows that same exception on every later access; First() above likewise throws when the
    /// assembly yields no reader.
    /// </summary>
    static Lazy<IJobFramingModelApp> _modelApp = new Lazy<IJobFramingModelApp>(() => TypeSearcher.GetInstancesFromRootFolder<IJobFramingModelApp>(new[] { "*Structure.Integration*.dll" }).Single());

    internal IModelInfo GetModelInfo(IJob job)
    {
      if (_modelApp.Value != null)
      {
        return _modelApp.Value.GetModelInfo(job);
      }
      return null;
    }

    internal ITruss ReadTruss(string filepath)
    {
      ITruss truss = null;
      try
      {
        // Load cases are skipped while reading; any error, including a reader plugin that failed
        // to load, yields null instead of an exception.
        truss = _trussReader.Value.Read(filepath, TreSectionsToSkip.LoadCases).FirstOrDefault();
      }
      catch
      {

      }
      return truss;
    }

    public static void DisplayModel(string modelFilePath)
    {
      _modelApp.Value?.DisplayModel(Guid.Empty, modelFilePath, null);
    }

    internal static T GetJobPropertyData<T>(string modelFilePath) where T : class, IDisplayProperties, ICommonJobSettings
    {
      // A missing file gives null without creating the persistence API, but errors while reading
      // an existing file are not caught.
      if(File.Exists(modelFilePath))
      {
        IModelPersistenceAPI modelPersistenceApi = new ModelPersistenceAPI();
        var reader = modelPersistenceApi.CreateModelReaderWriter();
        var result = reader.ReadDefaults(modelFilePath);
        return result.GetSettings<T>();
      }
      return null;
    }
  }
}
