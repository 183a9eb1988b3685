namespace Daldaren.Entity
{
    /// <summary>
    /// The lines every linear entity has: its sides and its ends (the detail of an entity segment
    /// that picks one).
    /// </summary>
    public enum CommonLineID
    {
        Left,
        Right,
        Start,
        End
    }
}
