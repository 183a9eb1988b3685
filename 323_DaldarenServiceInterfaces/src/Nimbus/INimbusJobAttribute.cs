namespace Daldaren.ServiceInterfaces.Nimbus
{
    /// <summary>
    /// A cloud job attribute (part 266's JobAttribute): its id, the name shown for it, and the
    /// value written into the job (part 047 sets it to the name in brackets).
    /// </summary>
    public interface INimbusJobAttribute
    {
        string Id { get; }

        string DisplayName { get; }

        object Value { get; set; }
    }
}
