namespace Daldaren.Materials
{
    public interface IEndCap : IMaterial
    {
    }
}
