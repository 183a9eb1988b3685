namespace Daldaren.Entity
{
    // Whether the truss has an attic (a room in its profile), as the framing model export (part 185)
    // counts a job's attic trusses.
    public partial interface ITruss
    {
        /// <summary>
        /// Whether the truss's profile holds an attic.
        /// </summary>
        bool HasAtticProfile { get; }
    }

    public partial class RoofTrussEntity
    {
        /// <summary>
        /// Whether the truss's profile holds an attic (its profile carries attic data).
        /// </summary>
        public bool HasAtticProfile
        {
            get { return Profile?.AtticProfile != null; }
        }
    }
}
