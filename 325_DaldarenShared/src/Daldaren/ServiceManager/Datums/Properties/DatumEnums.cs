namespace Daldaren.ServiceManager.Datums.Properties
{
    /// <summary>
    /// The face of its level that a datum is measured from.
    /// </summary>
    public enum DatumLevelPosition
    {
        BottomOfLevel
    }

    /// <summary>
    /// What a datum's value refers to (another datum or a level).
    /// </summary>
    public enum DatumValueType
    {
    }
}
