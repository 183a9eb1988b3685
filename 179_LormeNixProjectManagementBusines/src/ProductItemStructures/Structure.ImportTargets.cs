namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// What an import into the structure would overwrite besides its items and sets (part 182 asks
    /// before removing it): its model file, its variable values and its check lists.
    /// </summary>
    public partial class Structure
    {
        private EntityCollection<VariableValue> _variablesCollection = new EntityCollection<VariableValue>();
        private EntityCollection<CheckList> _checkLists = new EntityCollection<CheckList>();

        /// <summary>
        /// The full path of the structure's model file, where it was read from or stored; null
        /// when the structure has none.
        /// </summary>
        public string ModelFilePath { get; set; }

        /// <summary>
        /// The variable values held at the structure's level.
        /// </summary>
        public EntityCollection<VariableValue> VariablesCollection
        {
            get { return _variablesCollection; }
            set { _variablesCollection = value ?? new EntityCollection<VariableValue>(); }
        }

        /// <summary>
        /// The check lists filled in for the structure.
        /// </summary>
        public EntityCollection<CheckList> CheckLists
        {
            get { return _checkLists; }
            set { _checkLists = value ?? new EntityCollection<CheckList>(); }
        }
    }
}
