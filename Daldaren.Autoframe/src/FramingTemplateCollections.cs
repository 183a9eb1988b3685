using System;
using System.Collections;
using System.Collections.Generic;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// A roofscape's templates; they are listed by name.
    /// </summary>
    [Serializable]
    public class FramingTemplateCollection : List<FramingTemplate>
    {
        /// <summary>
        /// Puts the templates in order of their names (whatever their case).
        /// </summary>
        public void SortTemplates()
        {
            Sort((a, b) => string.Compare(a.Properties.Name, b.Properties.Name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// A template's entities in the template's order: each knows its place, so a sort of them (part 088
    /// sorts them before making them) keeps that order.
    /// </summary>
    [Serializable]
    public class FramingTemplateEntityCollection : CollectionBase
    {
        public FramingTemplateEntity this[int index]
        {
            get { return (FramingTemplateEntity)List[index]; }
        }

        public int Add(FramingTemplateEntity entity)
        {
            entity.Position = Count;
            return List.Add(entity);
        }
    }

    public partial class FramingTemplateEntity : IComparable
    {
        /// <summary>
        /// The entity's place among its template's entities.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Template entities come in their template's order.
        /// </summary>
        public int CompareTo(object obj)
        {
            FramingTemplateEntity other = obj as FramingTemplateEntity;
            return other == null ? -1 : Position.CompareTo(other.Position);
        }
    }
}
