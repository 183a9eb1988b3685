namespace Daldaren.Shared.Properties.Connectors
{
    /// <summary>
    /// The kind of connector a schedule is for.
    /// </summary>
    public enum ScheduleConnectorMaterialCategoryType
    {
        Holdowns
    }
}
