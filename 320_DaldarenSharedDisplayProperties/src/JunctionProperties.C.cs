using System.Collections.Generic;
using System.Linq;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A member of a junction template with its settings (part 204's JunctionSimulatorTemplateMember):
    /// what the junction reads of it to give it its material.
    /// </summary>
    public interface IJunctionTemplateMember
    {
        JunctionSimulatorTemplateMemberProperties Properties { get; }
    }

    public partial class JunctionProperties
    {
        /// <summary>
        /// Takes the chosen template anew from the library (a junction reset for rebuilding): the
        /// library's template becomes the cached one and the junction frames from a clone of it.
        /// A choice the library (or this session's added templates) no longer has keeps the
        /// junction's template, so a job's own template is not lost.
        /// </summary>
        public void UpdateJunctionTemplate(JunctionSimulatorTemplateCollection library)
        {
            IJunctionTemplate libraryTemplate = TemplateSelector?.Template(library)?.ContainedTemplate;
            if (libraryTemplate == null)
                return;
            CachedJunctionTemplate = libraryTemplate;
            Template = libraryTemplate.CreateClone();
        }

        /// <summary>
        /// Keeps the junction where it is framed when its wall's primary and secondary faces are
        /// swapped: a junction faced to one face is faced to the other (a face of both or of the
        /// butting walls stays), and a corner's template, set from the wall's primary face, is
        /// mirrored.
        /// </summary>
        /// <summary>
        /// Gives the template's members the junction's materials after a material of the junction
        /// was replaced: each member not given a material of its own takes the junction's material
        /// of its kind (stud, block, rung) and lie (upright or flat), under its name and the names
        /// of its copies against the butting walls.
        /// </summary>
        public void UpdateMemberProperties()
        {
            IJunctionTemplate template = Template;
            if (template == null || template.Entities == null)
                return;
            foreach (Daldaren.ServiceInterfaces.IEntity entity in template.Entities)
            {
                JunctionSimulatorTemplateMemberProperties member = (entity as IJunctionTemplateMember)?.Properties;
                if (member == null || string.IsNullOrEmpty(member.MemberName) || member.MaterialMethod == JunctionTemplateMemberMaterialMethod.Specific)
                    continue;
                NonDesignMaterialSelection material = KindMaterial(member);
                if (material == null)
                    continue;
                // The member's copies against the butting walls carry its name behind a prefix.
                foreach (string name in memberMaterials.Keys.Where(key => key.EndsWith(member.MemberName, System.StringComparison.Ordinal)).ToList())
                {
                    memberMaterials[name] = material;
                }
            }
        }

        // The junction's material of the member's kind and lie, as a member that is not given its
        // own material takes it.
        private NonDesignMaterialSelection KindMaterial(JunctionSimulatorTemplateMemberProperties member)
        {
            bool vertical = member.MemberOrientation == JunctionTemplateMemberOrientation.Vertical;
            switch (member.MemberType)
            {
                case JunctionTemplateMemberType.Standard:
                    if (!vertical)
                        return FlatStudMaterial;
                    return member.StudType == JunctionTemplateMemberStudType.Common ? CommonStudMaterial : JunctionStudMaterial;
                case JunctionTemplateMemberType.Block:
                    return vertical ? BlockMaterial : FlatBlockMaterial;
                case JunctionTemplateMemberType.Rung:
                    return vertical ? RungMaterial : FlatRungMaterial;
                default:
                    return null;
            }
        }

        public void TogglePrimarySecondarySide(bool isCorner)
        {
            if (FlatFacingType == FlatFacingEnum.Primary)
                FlatFacingType = FlatFacingEnum.Secondary;
            else if (FlatFacingType == FlatFacingEnum.Secondary)
                FlatFacingType = FlatFacingEnum.Primary;
            if (isCorner)
                IsMirrored = !IsMirrored;
        }
    }
}
