namespace Daldaren.Entity
{
    public partial class StripBraceMember
    {
        /// <summary>Takes the strip out of the brace that holds it (a break through the brace drops its strips); false when nothing holds it.</summary>
        public bool Delete()
        {
            return RemoveFromParentContainer();
        }
    }
}
