namespace Daldaren.ServiceInterfaces
{
    // What part 266's plan picture reads of the job's levels.
    public partial interface IJob
    {
        /// <summary>
        /// The job's levels.
        /// </summary>
        EntityCollection Levels { get; }
    }

    public partial class BribeLio
    {
        /// <summary>
        /// The level's place in the building's order of levels, lowest first.
        /// </summary>
        public int SortedNumber { get; set; }

        public string EntityName
        {
            get { return Name; }
        }
    }
}
