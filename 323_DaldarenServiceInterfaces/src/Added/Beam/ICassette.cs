namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A cassette (a prebuilt group of floor trusses); the beam and the floor truss name it in
    /// this namespace.
    /// </summary>
    public interface ICassette
    {
    }
}
