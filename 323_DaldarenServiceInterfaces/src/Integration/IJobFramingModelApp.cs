using LormeNix.Integration.FramingModel;
using LormeNix.ModelApp.Interfaces;

namespace Daldaren.ServiceInterfaces.Integration
{
    /// <summary>
    /// The model application of a job (part 185's ModelApp): the framing model information of a job,
    /// which part 266 reads for its cloud export, and the showing of a model file in the structure program.
    /// </summary>
    public interface IJobFramingModelApp
    {
        IModelInfo GetModelInfo(IJob job, FramingModelCreationArgs creationArgs = null);

        void DisplayModel(System.Guid modelId, string modelFilePath, string engineeringJobFile);
    }
}
