using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>
    /// Settings that hold setting entities (styles, schemes, viewports, definitions) by kind and id,
    /// and let the settings dialogs add, change and remove them.
    /// </summary>
    public abstract class SettingsDatabase : ISettingsDatabase
    {
        private List<SettingEntity> _entities = new List<SettingEntity>();

        /// <summary>The setting entities these settings hold.</summary>
        public IList<SettingEntity> Entities => _entities;

        /// <summary>A supplier setting may be changed by a supplier user only; a user-defined one by anyone.</summary>
        public bool CanEditEntity(SettingEntity entity, bool isLormeNixUser)
        {
            return isLormeNixUser || entity.IsUserDefined;
        }

        public bool TryGetEntity(Type entityType, Guid id, out SettingEntity entity)
        {
            entity = _entities.FirstOrDefault(item => entityType.IsInstanceOfType(item) && item.Id == id);
            return entity != null;
        }

        public ICollection GetAllEntities(Type entityType) => _entities.Where(entityType.IsInstanceOfType).ToList();

        public void InsertEntity(SettingEntity entity) => _entities.Add(entity.Owner == this ? entity : entity.Clone(this));

        /// <summary>Puts the entity in place of the one of its kind with its id (adds it where there is none).</summary>
        public void UpdateEntity(SettingEntity entity)
        {
            int index = _entities.FindIndex(item => item.GetType() == entity.GetType() && item.Id == entity.Id);
            SettingEntity held = entity.Owner == this ? entity : entity.Clone(this);
            if (index < 0) _entities.Add(held);
            else _entities[index] = held;
        }

        public void DeleteEntity(SettingEntity entity) => _entities.RemoveAll(item => item.GetType() == entity.GetType() && item.Id == entity.Id);

        /// <summary>Keeps the given entities of the kind in place of those held.</summary>
        protected void ReplaceEntities<T>(IEnumerable<T> entities) where T : SettingEntity
        {
            _entities.RemoveAll(item => item is T);
            foreach (T entity in entities) InsertEntity(entity);
        }

        /// <summary>A copy of these settings, each entity copied for it.</summary>
        protected SettingsDatabase CloneDatabase()
        {
            var clone = (SettingsDatabase)MemberwiseClone();
            clone._entities = _entities.Select(entity => entity.Clone(clone)).ToList();
            return clone;
        }

        /// <summary>An entity's own properties, as the definition XML its stored row keeps.</summary>
        protected static string PropertiesXml(CascadingPropertySet properties, params XElement[] parts)
        {
            XElement root = properties.ToXElement("Definition");
            foreach (XElement part in parts) if (part != null) root.Add(part);
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The definition element of a stored row's XML; none where the row holds none.</summary>
        protected static XElement ReadDefinition(string definitionXml)
        {
            if (string.IsNullOrWhiteSpace(definitionXml)) return null;
            try
            {
                XElement root = XElement.Parse(definitionXml);
                return root.Name == "Definition" ? root : null;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
    }
}
