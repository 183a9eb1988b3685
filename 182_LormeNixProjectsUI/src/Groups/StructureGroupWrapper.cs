/*
 * Pairs a StructureGroup with its RelatedGroupData so the two travel as one object; the
 * constructor stores both references and the read-only properties return them unchanged.
 */
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.Projects.UI.Groups
{
    public class StructureGroupWrapper
    {
        #region Attributes

        private StructureGroup _structureGroup;
        private RelatedGroupData _relatedData;

        #endregion Attributes

        #region Constructors

        /// <summary>
        /// No null check is made, so either argument may be null and is handed back as given.
        /// </summary>
        public StructureGroupWrapper(StructureGroup structureGroup, RelatedGroupData relatedData)
        {
            this._structureGroup = structureGroup;
            this._relatedData = relatedData;
        }

        #endregion Constructors

        #region Properties

        public StructureGroup StructureGroup { get { return _structureGroup; } }

        public RelatedGroupData RelatedData { get { return _relatedData; } }

        #endregion Properties
    }
}
