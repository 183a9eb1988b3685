namespace Daldaren.Shared.DisplayProperties
{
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
