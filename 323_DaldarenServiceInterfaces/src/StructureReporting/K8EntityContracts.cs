using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

// Entity contracts that the structure integration (part 185) and the reports (part 186) read and
// no part declares: written from their callers, with only the members they read. The entities
// themselves (posts, roof joists, lay-in gables, markup notes, the angle of rotation, ...) are
// the add-ins' and managers' own.
namespace Daldaren.Entity
{
    /// <summary>
    /// A post of the model (a wall post or column the framing model and the costing report list):
    /// its bottom, its cut length and the material it is made of in a job.
    /// </summary>
    public interface IPost : IEntity
    {
        /// <summary>The height of the post's bottom.</summary>
        float BottomHeight { get; }

        /// <summary>The length the post is cut to.</summary>
        float CutLength { get; }

        /// <summary>The material the post is made of, as the job's material lists take it.</summary>
        SingleMemberMaterialData GetMaterialData(IJob job);
    }

    /// <summary>
    /// A joist of a roof (a rafter): the framing model gives it as a roof member, its material as
    /// a retail roof joist.
    /// </summary>
    public interface IRoofJoist : IEntity
    {
    }

    /// <summary>
    /// A gable truss laid in on a roof (the truss reports list it with the trusses, by its type).
    /// </summary>
    public interface ILayinGableTruss : IEntity, IDynamicTypedEntity
    {
        /// <summary>The truss's length along its reference segment.</summary>
        float Span { get; }

        /// <summary>The truss's height, bottom of its bottom chord to its peak.</summary>
        float Height();

        /// <summary>The number of trusses fastened side by side as one.</summary>
        int Ply { get; }

        /// <summary>The truss's settings as its entity holds them (part 318's LayinGableTrussProperties,
        /// which its Properties extension gives typed).</summary>
        LormeNix.DisplayProperties.PropertiesBase EntityProperties { get; }
    }

    /// <summary>
    /// A row of a bundle holding panels (its name is its number).
    /// </summary>
    public interface IPanelRow : IBundleRow
    {
    }

    /// <summary>
    /// A container of accessories shared by a floor panel's members (its entities are the accessories):
    /// the add-in's view of the common accessory container, with its material (part 171 reads it).
    /// </summary>
    public interface IAddinCommonAccessoryContainer : IEntity, IEntityParent, Daldaren.ServiceInterfaces.ICommonAccessoryContainer
    {
    }

    /// <summary>
    /// A text note marked up on a wall or a floor panel: its plain text, where it stands, its angle
    /// and its font.
    /// </summary>
    public interface IMarkupAnnotation : IEntity
    {
        string TextPlain { get; }

        /// <summary>Where the text starts (its top left), in the drawing's frame.</summary>
        FPoint TextLocation { get; }

        float AngleRadians { get; }

        string FontName { get; }

        float FontSize { get; }

        System.Drawing.FontStyle FontStyle { get; }

        System.Drawing.Color FontColor { get; }

        /// <summary>How the text is aligned on its location (the framing model's text annotation keeps it).</summary>
        System.Drawing.ContentAlignment TextAlignment { get; }
    }

    /// <summary>
    /// A leader line of a note: from its start (at the note) to its end (at what it points to).
    /// </summary>
    public interface ILeader : IEntity
    {
        Point3D StartPt { get; }

        Point3D EndPt { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A wind pressure zone or case: the mean height of the roof plane it loads.
    /// </summary>
    public interface IWindZone
    {
        float MeanPlaneHeight { get; }
    }

    /// <summary>
    /// The site's angle of rotation (drawn in the site loading report): the mass and area it totals.
    /// </summary>
    public interface IAngleOfRotationEx : IEntity, IDraw
    {
        float TotalMass { get; }

        float TotalArea { get; }

        float TotalMassPerArea { get; }
    }

    /// <summary>
    /// The settings a material list is made with (which materials it includes, whether it
    /// consolidates); a report's own settings are merged with the job's.
    /// </summary>
    public interface IMaterialInclusionProperties
    {
        bool Consolidate { get; }
    }

    /// <summary>
    /// The job's material list manager: it merges a report's material list settings with the
    /// job's and makes the material list tables of the given entities.
    /// </summary>
    public partial interface IMaterialListManager
    {
        /// <summary>The report's settings merged with the job's material list settings.</summary>
        IMaterialInclusionProperties MergeProperties(IMaterialInclusionProperties properties);

        /// <summary>The material list tables of the entities (all levels together when allLevels;
        /// consolidated when consolidate).</summary>
        ReportTableCollection GetReportingDataForEntities(EntityCollection entities, bool allLevels, bool consolidate, LormeNix.DisplayProperties.IPropertiesBase properties);

        /// <summary>The tables of a plan view material list: its print parameters and the material
        /// tables of its levels (part 186's plan view material list reports).</summary>
        ReportTableCollection GetReportingTables(IPlanViewMaterialList planViewMaterialList);
    }

    public partial class EntityManagers
    {
        /// <summary>The job's material list manager, or null.</summary>
        public IMaterialListManager ManagerMaterialList
        {
            get { return FindManager(typeof(IMaterialListManager)) as IMaterialListManager; }
        }
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// A holdown as the wall reports read it (part 197's holdowns): the mask its excluded framing
    /// region is drawn under, which the elevation report shows or hides.
    /// </summary>
    public interface IHoldownReporting : IEntity
    {
        Daldaren.Shared.Mask HoldownExcludedFramingRegionMask { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A wall that holds the member problem of its design, as the wall design report (part 186)
    /// and the model app (part 185) read it: the entity itself (its id, name and level), its stud
    /// spacing and its height.
    /// </summary>
    public partial interface IExposesMemberProblemWall : IExposesMemberProblem, IEntity
    {
        /// <summary>The spacing of the wall's common studs.</summary>
        float WallStudSpacing { get; }

        /// <summary>The wall's full height.</summary>
        float WallHeight { get; }
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// A corner filler (a C4 junction post) as the costing report (part 186) reads it: its scheme,
    /// material, heights, label and the names its loose rows show.
    /// </summary>
    public interface IC4JunctionReporting : IEntity
    {
        /// <summary>The name of the scheme the junction was made with.</summary>
        string CurrentScheme { get; }

        /// <summary>The junction's material.</summary>
        Daldaren.Materials.MaterialSelectionBase C4JunctionMaterialSelection { get; }

        float TopHeight { get; }

        float BottomHeight { get; }

        /// <summary>The text of the junction's label.</summary>
        string LabelText { get; }

        /// <summary>The names its loose member rows show: its kind and its material.</summary>
        string LooseEntityName { get; }

        string LooseMaterialName { get; }
    }
}

namespace Daldaren.Entity
{
    /// <summary>An attic room of a roof (the job summary counts them).</summary>
    public interface IAttic : IEntity
    {
    }

    /// <summary>A gap left in a bundle row for a forklift's forks (the framing model gives it as such a row member).</summary>
    public interface IForkGap : IBundleRowMember
    {
    }

    /// <summary>A banding row of a bundle (the straps round it), which holds no panels.</summary>
    public interface IBanding : IBundleRow
    {
    }

    /// <summary>A material list the user made in the job (the model app lists their names).</summary>
    public interface IUserDefinedMaterialList : IEntity
    {
    }

    /// <summary>An outlooker infill of a roof: how it is made.</summary>
    public interface IOutlookerInfill : IEntity
    {
        FabricatedType FabricationType { get; }
    }

    /// <summary>A blocking panel among a floor's accessories (its notches go to the framing model).</summary>
    public interface IBlockingPanel : IEntity
    {
        /// <summary>The notches cut in the panel's members (sorted when asked), unmerged and merged.</summary>
        void GetMemberNotches(bool sort, System.Collections.Generic.List<LormeNix.Integration.FramingModel.IRegularNotch> unmergedNotches, System.Collections.Generic.List<LormeNix.Integration.FramingModel.IRegularNotch> mergedNotches);
    }
}
