namespace Daldaren.Shared.DisplayProperties
{
    public partial class JunctionProperties
    {
        /// <summary>
        /// The settings of a new junction of a wall framed from a library template (part 204's
        /// outer stud assembly at a corner): the wall's materials for all its members, framed from
        /// a clone of the template.
        /// </summary>
        public JunctionProperties(WoodWallMaterialProperties wallMaterials, JunctionSimulatorTemplateProperties template, JunctionSimulatorTemplateCollection library)
            : this(wallMaterials, wallMaterials, template?.ContainedTemplate?.CreateClone(), library)
        {
        }

        /// <summary>
        /// The settings of a new junction of a wall framed from the given template (a clone the
        /// wall took from its library): the wall's materials for all its members.
        /// </summary>
        public JunctionProperties(WoodWallMaterialProperties wallMaterials, IJunctionTemplate template, JunctionSimulatorTemplateCollection library)
            : this(wallMaterials, wallMaterials, template, library)
        {
        }

        /// <summary>
        /// The settings of a new junction of a wall with a wall butting it, framed from the given
        /// template: the upright studs, blocks and rungs take the wall's materials; the flat ones,
        /// which lie across the butting wall's end, take the butting wall's (the thickest one's, as
        /// the wall gives them). The template's library entry, by its name, is the chosen one and
        /// the cached library template.
        /// </summary>
        public JunctionProperties(WoodWallMaterialProperties wallMaterials, WoodWallMaterialProperties buttingWallMaterials, IJunctionTemplate template, JunctionSimulatorTemplateCollection library)
        {
            WoodWallMaterialProperties butting = buttingWallMaterials ?? wallMaterials;
            if (wallMaterials != null)
            {
                CommonStudMaterial = wallMaterials.StudMaterialPicker;
                JunctionStudMaterial = wallMaterials.JunctionStudPicker;
                BlockMaterial = wallMaterials.BlockMaterialPicker;
                RungMaterial = wallMaterials.RungMaterialPicker;
            }
            if (butting != null)
            {
                FlatStudMaterial = butting.JunctionStudPicker;
                FlatBlockMaterial = butting.BlockMaterialPicker;
                FlatRungMaterial = butting.RungMaterialPicker;
            }

            Template = template;
            string templateName = template == null ? null : (template.JunctionProperties != null ? template.JunctionProperties.JunctionName : template.Name);
            TemplateSelector = templateName == null ? JunctionTemplateSelection.NewInstance() : JunctionTemplateSelection.NewInstance(templateName);
            CachedJunctionTemplate = TemplateSelector.Template(library)?.ContainedTemplate;
        }
    }
}
