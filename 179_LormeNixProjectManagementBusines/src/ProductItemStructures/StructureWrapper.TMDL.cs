namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public partial class StructureWrapper
    {
        private string _importTMDL;

        /// <summary>
        /// The setting of the import of a tract groups (TMDL) model into the structure: the audit of
        /// a tract group import (part 182) records the file's name under it.
        /// </summary>
        public string ImportTMDL
        {
            get { return _importTMDL; }
            set { _importTMDL = value; }
        }
    }
}
