namespace Daldaren.Materials
{
    public interface IJoistBox : IMaterial
    {
    }
}
