using LormeNix.Common.BusinessEntities;
using LormeNix.Common.Database.Builder;
using LormeNix.Common.Database.Result;
using LormeNix.Configurations;
using Daldaren.LocalizedStrings;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;
using Daldaren.Serialization;
using static Daldaren.Serialization.SerializeHelper;
using Daldaren.SystemExtensions;
using LormeNix.Settings.Service;
using System.IO;

namespace LormeNix.ModelPersistence.Structure
{
  internal class DatabaseAccess
  {
    /// <summary>
    /// Reads the model template from the creation data of the given record
    /// </summary>
    /// <param name="blob">The record holding the serialized creation data</param>
    /// <returns>The model template, or null if there is none</returns>
    internal static IModelTemplate LoadCreationData(ModelData blob)
    {
      IModelTemplate template = null;
      // A record with no creation data gives a null template; data that does not deserialize to
      // IModelTemplate also gives null.
      if (blob.CreationData != null)
      {
        using (MemoryStream ms = new MemoryStream())
        {
          ms.Write(blob.CreationData, 0, blob.CreationData.Length);
          ms.Position = 0;
          template = SerializeHelper.JobSerializer.Deserialize(ms, PersistType.SetProject) as IModelTemplate;
        }
      }

      return template;
    }

    /// <summary>
    /// Saves the requested sections of a job into the given record
    /// </summary>
    /// <param name="content">The job content to save</param>
    /// <param name="section">The flags of the sections that should be saved</param>
    /// <param name="data">A reference to the record that receives the serialized data</param>
    /// <returns>True on success, false otherwise</returns>
    internal static bool SaveJob(IJobContent content, ModelDataTypes section, ref ModelData data)
    {
      bool retValue = false;
      PersistType persistType = PersistType.SetProject;

      // Templates is the only section this method saves; any other flag leaves the record
      // unchanged and returns false.
      if (section.HasFlag(ModelDataTypes.CreationData))
      {
        retValue |= SaveTemplates(content.CreationData, persistType, ref data);
      }

      return retValue;
    }

    /// <summary>
    /// Serializes the model template into the creation data of the given record
    /// </summary>
    /// <param name="template">The model template; null clears the creation data</param>
    /// <param name="persistType">The persist type used for serializing</param>
    /// <param name="data">A reference to the record that receives the serialized data</param>
    /// <returns>Always true</returns>
    private static bool SaveTemplates(IModelTemplate template, PersistType persistType, ref ModelData data)
    {
      // A null template clears the stored creation data instead of leaving the old bytes in place.
      if (template != null)
      {
        using (MemoryStream ms = new MemoryStream())
        {
          SerializeHelper.JobSerializer.Serialize(ms, template, persistType);
          ms.Position = 0;
          // ToArray copies the whole stream no matter what its position is.
          data.CreationData = ms.ToArray();
        }                
      }
      else
      {
        data.CreationData = null;
      }

      return true;
    }
  }
}
