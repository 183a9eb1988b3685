using System;
using System.Runtime.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A wall material layer template: its settings, and the entities it is edited through (its
    /// background, the wall outline and core lines the layers are linked to). Written from its
    /// callers (part 204's material layer template background).
    /// </summary>
    [Serializable]
    public class MaterialLayerTemplate : EntityParentBase, IEntityContainer, ISerializable
    {
        private EntityCollection entities = new EntityCollection();

        public MaterialLayerTemplate(MaterialLayerTemplateProperties properties)
        {
            Properties = properties;
        }

        /// <summary>The template's settings; its background edits them through its display.</summary>
        public MaterialLayerTemplateProperties Properties { get; set; }

        public override EntityCollection InternalEntities
        {
            get { return entities ?? (entities = new EntityCollection()); }
        }

        public override string EntityName
        {
            get { return Strings.Text(Strings.ID.MaterialLayerTemplateName); }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.MaterialLayerTemplateName); }
        }

        #region ISerializable

        protected MaterialLayerTemplate(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion
    }
}
