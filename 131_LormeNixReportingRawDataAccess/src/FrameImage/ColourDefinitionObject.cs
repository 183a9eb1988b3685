/*
 * Holds one colour definition string for a colour entity inside a colour scheme, as a child XML
 * entity of that scheme. Its parent id is the scheme id. Its entity id is composed by
 * ColourDefinitionObjectDac from the scheme id and the entity id, so the same entity id can appear
 * under different schemes. Turning it into a row is delegated to
 * ColourDefinitionObjectDac.RowFromObject.
 */
using System;
using LormeNix.Reporting.RawDataAccess.Objects;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
    public class ColourDefinitionObject : ChildXmlEntity
    {
        private string _colourEntityId;
        private Guid _colourSchemeId;
        private string _definition;

        public string ColourEntityId
        {
            get { return _colourEntityId; }
            set { _colourEntityId = value; }
        }

        public Guid ColourSchemeId
        {
            get { return _colourSchemeId; }
            set { _colourSchemeId = value; }
        }

        public string Definition
        {
            get { return _definition; }
            set { _definition = value; }
        }

        public override object EntityId
        { get { return ColourDefinitionObjectDac.MakeIdentifier(_colourSchemeId, _colourEntityId); } }

        public override object ParentEntityId
        { get { return _colourSchemeId; } }

        internal override object[] AsRow
        { get { return ColourDefinitionObjectDac.RowFromObject(this); } }

        /// <summary>
        /// The parentId argument becomes the scheme id, and that id feeds both EntityId and
        /// ParentEntityId.
        /// </summary>
        internal ColourDefinitionObject(Guid parentId, string entityId, string definition)
        {
            _colourSchemeId = parentId;
            _colourEntityId = entityId;
            _definition = definition;
        }
        
        public override string ToString()
        {
            return string.Format("{0} = {1}", _colourEntityId, _definition);
        }

        /// <summary>
        /// Clone builds a new object from the same three fields, so the copy keeps the same entity
        /// id and parent id as the source.
        /// </summary>
        public override object Clone()
        {
            return new ColourDefinitionObject(_colourSchemeId, _colourEntityId, _definition);
        }
    }
}
