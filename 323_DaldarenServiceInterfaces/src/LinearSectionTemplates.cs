using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Materials;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// One member of a linear section template (a custom beam built of several members): its
    /// name, its material and whether it is the section's core member.
    /// </summary>
    [Serializable]
    public class LinearSectionMember
    {
        public LinearSectionMember(string name, bool isCore, MaterialSelectionBase material)
        {
            Name = name;
            IsCore = isCore;
            Material = material;
        }

        public string Name { get; }

        public bool IsCore { get; }

        /// <summary>
        /// Material selections are not changed in place (they are copied with a change), so a
        /// member shares its selection with the member it was copied from.
        /// </summary>
        public MaterialSelectionBase Material { get; set; }
    }

    /// <summary>
    /// The members of a linear section.
    /// </summary>
    [Serializable]
    public class LinearSectionTemplate
    {
        public LinearSectionTemplate()
        {
            Members = new List<LinearSectionMember>();
        }

        public LinearSectionTemplate(LinearSectionTemplate src)
        {
            Members = src.Members.Select(m => new LinearSectionMember(m.Name, m.IsCore, m.Material)).ToList();
        }

        public List<LinearSectionMember> Members { get; }
    }

    /// <summary>
    /// A template of the linear section library: its name, overall size and members.
    /// </summary>
    public interface ILinearSectionTemplateProperties
    {
        string Name { get; }

        float OverallWidth { get; }

        float OverallHeight { get; }

        LinearSectionTemplate Template { get; }
    }

    /// <summary>
    /// A named collection of templates of the linear section library.
    /// </summary>
    public interface ILinearSectionTemplateCollection : IEnumerable<ILinearSectionTemplateProperties>
    {
        string CollectionName { get; }
    }

    /// <summary>
    /// The template collections of one material application category.
    /// </summary>
    public interface ILinearSectionCategoryCollection : IEnumerable<ILinearSectionTemplateCollection>
    {
    }

    /// <summary>
    /// The linear section library: its collections by material application category.
    /// </summary>
    public interface ILinearSectionLibraryCollection
    {
        ILinearSectionCategoryCollection GetLibrary(MaterialApplicationCategory category);
    }

    /// <summary>
    /// The library setting under which the linear section library is found.
    /// </summary>
    public interface IDisplayLinearSectionLibraryCollection
    {
    }

    /// <summary>
    /// A template taken from the linear section library: a copy of it, with the collection and
    /// category it came from, so that a beam's changes to its members stay with the beam.
    /// </summary>
    [Serializable]
    public class LinearSectionTemplateSelection
    {
        [Serializable]
        private class SelectedTemplateProperties : ILinearSectionTemplateProperties
        {
            public SelectedTemplateProperties(ILinearSectionTemplateProperties src)
            {
                Name = src.Name;
                OverallWidth = src.OverallWidth;
                OverallHeight = src.OverallHeight;
                Template = src.Template == null ? null : new LinearSectionTemplate(src.Template);
            }

            public string Name { get; }

            public float OverallWidth { get; }

            public float OverallHeight { get; }

            public LinearSectionTemplate Template { get; }
        }

        public LinearSectionTemplateSelection(ILinearSectionTemplateProperties template, string collectionName, MaterialApplicationCategory category)
        {
            SelectedTemplate = template == null ? null : new SelectedTemplateProperties(template);
            CollectionName = collectionName;
            Category = category;
        }

        public LinearSectionTemplateSelection(LinearSectionTemplateSelection src)
            : this(src.SelectedTemplate, src.CollectionName, src.Category)
        {
        }

        public ILinearSectionTemplateProperties SelectedTemplate { get; }

        public string CollectionName { get; }

        public MaterialApplicationCategory Category { get; }

        public override string ToString()
        {
            return SelectedTemplate == null ? string.Empty : SelectedTemplate.Name;
        }
    }

    /// <summary>
    /// A beam's linear section template in the property grid.
    /// </summary>
    public class DisplayLinearSectionTemplateSelection
    {
        public DisplayLinearSectionTemplateSelection(LinearSectionTemplateSelection selection)
        {
            ContainedSelection = selection;
        }

        public LinearSectionTemplateSelection ContainedSelection { get; }

        public override string ToString()
        {
            return ContainedSelection == null ? string.Empty : ContainedSelection.ToString();
        }
    }
}
