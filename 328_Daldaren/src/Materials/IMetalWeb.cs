namespace Daldaren.Materials
{
    public interface IMetalWeb : IMaterial
    {
    }
}
