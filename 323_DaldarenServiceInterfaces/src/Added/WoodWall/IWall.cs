namespace Daldaren.Entity
{
    /// <summary>
    /// A wall of the model (the common wall and the wood wall built on it). The engineering process
    /// (part 134) finds the job's walls by this type; the members come with the common wall entity.
    /// </summary>
    public interface IWall
    {
    }
}
