using System;
using Daldaren.ServiceInterfaces;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.Loading;
using LormeNix.DisplayProperties;
using InfraStrings = LormeNix.Infrastructure.Resources.Strings.Strings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The wood wall settings part 204 reads from its junctions, beam pockets and loading: the
    /// library templates its corner, tee, break and alternate ladder junctions are framed from,
    /// its beam pocket settings and the material its weight is taken from for loading.
    /// </summary>
    public partial class WoodWallProperties
    {
        /// <summary>The library template the wall's corner junctions are framed from (null when the library has none of the chosen name).</summary>
        public IJunctionTemplate CornerTemplate(JunctionSimulatorTemplateCollection library)
        {
            return LibraryTemplate(CornerTemplateSelection, library);
        }

        /// <summary>The library template the wall's tee (butting) junctions are framed from.</summary>
        public IJunctionTemplate TeeTemplate(JunctionSimulatorTemplateCollection library)
        {
            return LibraryTemplate(TeeTemplateSelection, library);
        }

        /// <summary>The library template the wall's mid-wall break junctions are framed from.</summary>
        public IJunctionTemplate MidBreakTemplate(JunctionSimulatorTemplateCollection library)
        {
            return LibraryTemplate(MidBreakTemplateSelection, library);
        }

        /// <summary>The library template the wall's side break junctions are framed from.</summary>
        public IJunctionTemplate SideBreakTemplate(JunctionSimulatorTemplateCollection library)
        {
            return LibraryTemplate(SideBreakTemplateSelection, library);
        }

        /// <summary>The library ladder template a junction falls back on when its own ladder does not fit.</summary>
        public IJunctionTemplate AlternateLadderTemplate(JunctionSimulatorTemplateCollection library)
        {
            return LibraryTemplate(AlternateLadderTemplateSelection, library);
        }

        // The library's template (its members) of the selection; the callers clone it before they change it.
        private static IJunctionTemplate LibraryTemplate(JunctionTemplateSelection selection, JunctionSimulatorTemplateCollection library)
        {
            return selection?.Template(library)?.ContainedTemplate;
        }

        private WallBeamPocketProperties beamPocketProps;

        /// <summary>How the wall frames the beam pockets under the beams it carries: their library templates and when a pocket is taken for continuously supported.</summary>
        public WallBeamPocketProperties BeamPocketProps
        {
            get { return beamPocketProps ?? (beamPocketProps = new WallBeamPocketProperties()); }
            set { beamPocketProps = value; }
        }

        /// <summary>
        /// The material the wall's weight is taken from for loading (its load per area): the job's
        /// default wall material once SetDefaultWallMaterialLoadingProperties has run.
        /// </summary>
        public MaterialLoadingProperties WallMaterialLoadingProperties { get; set; }

        /// <summary>
        /// Gives a wall without a loading material the default of the job's wall loading materials
        /// (the library's wall list: its default entry, else its first), or a weightless wall
        /// material when the job's library has none. A wall that has its material keeps it.
        /// </summary>
        public void SetDefaultWallMaterialLoadingProperties(IJob job)
        {
            if (WallMaterialLoadingProperties != null)
                return;
            MaterialLoadingProperties found = null;
            BattenMaterialsLoadingLibrary library = job == null ? null : job.CreateFromLibrary(typeof(LormeNix.Engineering.Loading.Display.DisplayBattenMaterialsLoadingLibrary)) as BattenMaterialsLoadingLibrary;
            MaterialLoadingPropsCollection wallMaterials = library?.FindCopy(InfraStrings.Text(BuildingCodeStrings.LoadingMaterialPropsCollProps_WallLoadingMaterialsLibName));
            if (wallMaterials != null)
            {
                foreach (PropertiesBase item in wallMaterials)
                {
                    MaterialLoadingProperties material = item as MaterialLoadingProperties;
                    if (material == null)
                        continue;
                    if (found == null || (material.IsDefault && !found.IsDefault))
                        found = material;
                }
            }
            if (found == null)
            {
                found = new MaterialLoadingProperties(string.Empty, MaterialLoadingProperties.FixingMethod.None, MaterialLoadingProperties.RestraintEdge.None, 0f,
                    0f, MaterialLoadingProperties.SpacingMethod.None, 0f, 0f, 0f, true, MaterialLoadingProperties.PropertyType.WallLoading);
            }
            WallMaterialLoadingProperties = new MaterialLoadingProperties(found);
        }

        private void CopyWallLoadingFrom(WoodWallProperties source)
        {
            beamPocketProps = source.beamPocketProps == null ? null : new WallBeamPocketProperties(source.beamPocketProps);
            WallMaterialLoadingProperties = source.WallMaterialLoadingProperties == null ? null : new MaterialLoadingProperties(source.WallMaterialLoadingProperties);
        }
    }

    /// <summary>
    /// A wood wall's beam pocket settings: the beam width up to which a pocket is taken for
    /// continuously supported, and the library templates a pocket is framed from either way (by
    /// name; a name the library lacks gives the default template, which the wall then makes
    /// from its own settings, see BeamPocketTemplate.IsDefaultTemplateName).
    /// </summary>
    [Serializable]
    public class WallBeamPocketProperties
    {
        public WallBeamPocketProperties()
        {
            GeneralProps = new BeamPocketGeneralProperties();
            EndSupportTemplateName = BeamPocketTemplate.DefaultTemplateName;
            ContinuousSupportTemplateName = BeamPocketTemplate.DefaultTemplateName;
        }

        public WallBeamPocketProperties(WallBeamPocketProperties source)
        {
            GeneralProps = new BeamPocketGeneralProperties(source.GeneralProps);
            EndSupportTemplateName = source.EndSupportTemplateName;
            ContinuousSupportTemplateName = source.ContinuousSupportTemplateName;
        }

        /// <summary>The settings that choose between the two templates.</summary>
        public BeamPocketGeneralProperties GeneralProps { get; set; }

        /// <summary>The library template of pockets wider than the continuous support limit (beams bearing on their ends).</summary>
        public string EndSupportTemplateName { get; set; }

        /// <summary>The library template of pockets up to the continuous support limit.</summary>
        public string ContinuousSupportTemplateName { get; set; }

        /// <summary>The end support template of the library (a default template, continuously supported off, when it has none of that name).</summary>
        public BeamPocketTemplate AsEndSupportProperties(BeamPocketTemplateContainer library)
        {
            return FindTemplate(library, EndSupportTemplateName, false);
        }

        /// <summary>The continuous support template of the library (a default template, continuously supported, when it has none of that name).</summary>
        public BeamPocketTemplate AsContinuousSupportProperties(BeamPocketTemplateContainer library)
        {
            return FindTemplate(library, ContinuousSupportTemplateName, true);
        }

        private static BeamPocketTemplate FindTemplate(BeamPocketTemplateContainer library, string name, bool continuouslySupported)
        {
            if (library != null && !string.IsNullOrEmpty(name))
            {
                foreach (PropertiesBase item in library)
                {
                    BeamPocketTemplate template = item as BeamPocketTemplate;
                    if (template != null && template.BeampocketTemplateName == name)
                        return template;
                }
            }
            return new BeamPocketTemplate { BeampocketTemplateName = BeamPocketTemplate.DefaultTemplateName, ContinuouslySupported = continuouslySupported };
        }
    }

    /// <summary>The beam pocket settings that hold for all of a wall's pockets.</summary>
    [Serializable]
    public class BeamPocketGeneralProperties
    {
        public BeamPocketGeneralProperties()
        {
        }

        public BeamPocketGeneralProperties(BeamPocketGeneralProperties source)
        {
            if (source != null)
                MaximumSizeForContinuouslySupportedPocket = source.MaximumSizeForContinuouslySupportedPocket;
        }

        /// <summary>
        /// The widest beam pocket taken for continuously supported (half of it is allowed on each
        /// side of the beam's centre); a wider one is framed for support at its ends. None on a new
        /// wall, so every pocket is framed for end support.
        /// </summary>
        public float MaximumSizeForContinuouslySupportedPocket { get; set; }
    }
}
