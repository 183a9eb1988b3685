/*
 * Builds subassembly templates: NewInstance wraps a properties object in a new template, while
 * CreateCopy builds a template from another template's properties, points those properties back at
 * the copy, then adds a clone of each of the source's entities.
 */
using Daldaren.Shared.DisplayProperties;

using Daldaren.ServiceInterfaces;


namespace Daldaren.Entity
{
    public class SubassemblyTemplateFactory
    {
        public static ISubassemblyTemplate NewInstance(SubassemblyTemplateProperties props)
        {
            return new SubassemblyTemplate(props);
        }

        /// <summary>
        /// Make a copy of the template.
        /// </summary>
        /// <param name="templateToCopy">The template to copy.</param>
        /// <returns>Returns a new template.</returns>
        public static ISubassemblyTemplate CreateCopy(ISubassemblyTemplate templateToCopy)
        {
            SubassemblyTemplate newTemplate = new SubassemblyTemplate(templateToCopy.Properties);
            // Points the properties' back-reference at the copy so they do not refer to
            // templateToCopy.
            newTemplate.Properties.SubassemblyTemplate = newTemplate;
            IEntity newEntity;

            foreach (IEntity entity in templateToCopy.Entities)
            {
                newEntity = entity.Clone() as IEntity;
                newTemplate.AddEntity(newEntity);
            }

            return newTemplate;
        }
    }
}
