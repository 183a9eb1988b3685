namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that carries a design tag, the name engineering reports show for it (parts 134, 204).
    /// </summary>
    public interface IDesignTag
    {
        string DesignTag { get; set; }

        /// <summary>
        /// Whether the entity's design came to a result.
        /// </summary>
        Daldaren.Engineering.ProblemStatus DesignStatus { get; }
    }
}
