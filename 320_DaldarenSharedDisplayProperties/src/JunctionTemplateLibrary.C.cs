using System;
using System.Collections.Generic;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class JunctionSimulatorTemplateProperties
    {
        /// <summary>
        /// The template the library entry holds: its background and members as the simulator
        /// made them (part 204's JunctionSimulatorTemplate). Junctions frame from a clone of it.
        /// </summary>
        public IJunctionTemplate ContainedTemplate { get; set; }

        /// <summary>The name of the library the template is kept in (the structure integration's
        /// group of a custom component's template).</summary>
        public string LibraryName { get; set; } = string.Empty;
    }

    public partial class JunctionSimulatorTemplateCollection
    {
        /// <summary>
        /// The library's template of that name; with includeTemporary, else the template of that
        /// name added for this session only (JunctionTemplateSelection.AddTemporaryTemplate: a
        /// job's template the library lacks, kept until the program closes). Null when neither has one.
        /// </summary>
        public JunctionSimulatorTemplateProperties Find(string junctionName, bool includeTemporary)
        {
            JunctionSimulatorTemplateProperties template = FindTemplate(junctionName);
            if (template == null && includeTemporary)
            {
                template = JunctionTemplateSelection.FindTemporaryTemplate(junctionName);
            }
            return template;
        }
    }

    public sealed partial class JunctionTemplateSelection
    {
        private static readonly List<JunctionSimulatorTemplateProperties> temporaryTemplates = new List<JunctionSimulatorTemplateProperties>();

        /// <summary>
        /// Adds a job's template that the library lacks for this session only (the junction
        /// substitution's "add temporarily"), so the selections that name it find it. A template
        /// of the same name added before is replaced.
        /// </summary>
        public static void AddTemporaryTemplate(JunctionSimulatorTemplateProperties template)
        {
            if (template == null)
                return;
            lock (temporaryTemplates)
            {
                temporaryTemplates.RemoveAll(t => string.Equals(t.JunctionName, template.JunctionName, StringComparison.Ordinal));
                temporaryTemplates.Add(template);
            }
        }

        /// <summary>The template of that name added for this session (null when none was).</summary>
        public static JunctionSimulatorTemplateProperties FindTemporaryTemplate(string junctionName)
        {
            lock (temporaryTemplates)
            {
                return temporaryTemplates.Find(t => string.Equals(t.JunctionName, junctionName, StringComparison.Ordinal));
            }
        }
    }
}
