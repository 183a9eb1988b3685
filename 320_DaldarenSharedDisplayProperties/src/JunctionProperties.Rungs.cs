using System.Linq;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class JunctionProperties
    {
        /// <summary>Whether the junction's template has an upright rung (a ladder junction: part
        /// 283's and 103's exports code it as a ladder).</summary>
        public bool ContainsRungs
        {
            get { return HasRung(JunctionTemplateMemberOrientation.Vertical); }
        }

        /// <summary>Whether the junction's template has a flat rung.</summary>
        public bool ContainsFlatRungs
        {
            get { return TemplateMembers().Any(m => m.MemberType == JunctionTemplateMemberType.Rung && m.MemberOrientation != JunctionTemplateMemberOrientation.Vertical); }
        }

        private bool HasRung(JunctionTemplateMemberOrientation orientation)
        {
            return TemplateMembers().Any(m => m.MemberType == JunctionTemplateMemberType.Rung && m.MemberOrientation == orientation);
        }

        // The settings of the template's members (none without a template).
        private System.Collections.Generic.IEnumerable<JunctionSimulatorTemplateMemberProperties> TemplateMembers()
        {
            IJunctionTemplate template = Template;
            if (template == null || template.Entities == null)
                yield break;
            foreach (Daldaren.ServiceInterfaces.IEntity entity in template.Entities)
            {
                JunctionSimulatorTemplateMemberProperties member = (entity as IJunctionTemplateMember)?.Properties;
                if (member != null)
                    yield return member;
            }
        }
    }
}
