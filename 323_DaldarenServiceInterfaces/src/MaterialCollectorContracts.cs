using System.Collections;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The manager that gathers the material list of entities (part 206's export reads the lengths
    /// of its members from it).
    /// </summary>
    public interface IMaterialCollector
    {
        void GetMaterialData(EntityCollection entities, out IMaterialData[] materialData, out IConnectorData[] connectorData, out IOpeningData[] openingData, out IPanelData[] panelData, out IAdditionalMaterialData[] additionalMaterialData);
    }

    /// <summary>
    /// One line of the material list: the entities that share a material, and its cut length.
    /// </summary>
    public interface IMaterialData
    {
        IMaterialEntity[] Entities { get; }

        float Length { get; }
    }

    /// <summary>
    /// A connector line of the material list.
    /// </summary>
    public interface IConnectorData
    {
    }

    /// <summary>
    /// An opening line of the material list.
    /// </summary>
    public interface IOpeningData
    {
    }

    /// <summary>
    /// A panel line of the material list.
    /// </summary>
    public interface IPanelData
    {
    }

    /// <summary>
    /// An additional product line of the material list.
    /// </summary>
    public interface IAdditionalMaterialData
    {
        // What the additional materials report (part 186) reads of each line.

        /// <summary>The material's label and ID.</summary>
        string Label { get; }

        System.Guid MaterialID { get; }

        /// <summary>How many of the material, and the name of the unit it is counted in.</summary>
        float Quantity { get; }

        string QuantityUnitType { get; }

        /// <summary>The entity the material is added to: its label and ID.</summary>
        string AssociatedEntityLabel { get; }

        System.Guid AssociatedEntityID { get; }

        /// <summary>The floor container the entity is in (empty when none): its label and ID.</summary>
        string FloorContainerLabel { get; }

        System.Guid FloorContainerID { get; }

        /// <summary>The level the entity is on: its name and ID.</summary>
        string Level { get; }

        System.Guid LevelID { get; }
    }

    /// <summary>
    /// The additional materials of entities as the material collector gathers them with the rest of
    /// their material list (the additional materials report reads only those).
    /// </summary>
    public static class MaterialCollectorAdditionalMaterials
    {
        public static void GetAdditionalMaterialData(this IMaterialCollector collector, EntityCollection entities, out IAdditionalMaterialData[] additionalMaterialData)
        {
            IMaterialData[] materialData;
            IConnectorData[] connectorData;
            IOpeningData[] openingData;
            IPanelData[] panelData;
            collector.GetMaterialData(entities, out materialData, out connectorData, out openingData, out panelData, out additionalMaterialData);
        }
    }

    public partial class EntityManagers
    {
        public IMaterialCollector ManagerMaterialCollector
        {
            get { return FindManager(typeof(IMaterialCollector)) as IMaterialCollector; }
        }
    }

    public partial interface IJob
    {
        /// <summary>
        /// The job's entities, under the name part 206 reads them (those of Entities).
        /// </summary>
        EntityCollection InternalEntities { get; }
    }

    public partial class BribeLio
    {
        /// <summary>
        /// The level's entities, under the name part 206 reads them.
        /// </summary>
        public EntityCollection InternalEntities
        {
            get { return Entities; }
        }
    }

    public partial interface IView
    {
        /// <summary>
        /// The view's name (part 206 names its trace file after it).
        /// </summary>
        string EntityName { get; }
    }

    /// <summary>
    /// How a solid member is designed: under uniform load, centred (a concentric compression
    /// member) or fully supported.
    /// </summary>
    public enum SupportCondition
    {
        TypeOfDesign_Uniform,
        TypeOfDesign_Centered,
        TypeOfDesign_FullySupported,
    }

    public partial interface IMemberProblemSolid
    {
        SupportCondition TypeOfDesign { get; set; }
    }

    public partial interface IMemberProblemHorizontalSolid
    {
        /// <summary>
        /// The holes the member is designed with.
        /// </summary>
        ICollection GetDesignHoles();
    }

    /// <summary>
    /// The member problem of a solid member standing up (a column, a stud).
    /// </summary>
    public interface IMemberProblemVerticalSolid : IMemberProblemSolid
    {
        ICollection GetDesignHoles();
    }
}
