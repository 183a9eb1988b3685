namespace LormeNix.Foundation.Validation
{
    public partial class BrokenRule
    {
        /// <summary>
        /// The type name of the entity the rule was broken on (e.g. "NumberingSystem"); null where
        /// the rule names no entity.
        /// </summary>
        public string EntityName
        {
            get { return Entity?.GetType().Name; }
        }
    }
}
