namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface IBasicTruss
    {
        /// <summary>
        /// How the truss is made (its properties' truss fabrication); part 185's framing model tells
        /// built-up and solid trusses apart by it.
        /// </summary>
        Daldaren.ServiceInterfaces.FabricatedType FabricationType { get; }
    }
}
