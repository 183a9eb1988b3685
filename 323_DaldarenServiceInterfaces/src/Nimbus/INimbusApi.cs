namespace Daldaren.ServiceInterfaces.Nimbus
{
    /// <summary>
    /// What the program asks of the cloud integration (part 047's NimbusApiExternal): a job attribute
    /// the user picks, and an attribute's value for the job of a model file.
    /// </summary>
    public interface INimbusApi
    {
        INimbusJobAttribute SelectJobAttribute(string modelFilePath);

        INimbusJobAttribute GetJobAttribute(string modelFilePath, string attributeId);
    }
}
