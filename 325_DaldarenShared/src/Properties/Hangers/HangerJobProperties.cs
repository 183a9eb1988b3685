using System;
using System.Collections;
using System.Linq;
using Daldaren.Materials;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A consider list of connectors, by id and name.
    /// </summary>
    [Serializable]
    public class HangerConsiderList
    {
        public HangerConsiderList(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; }

        public string Name { get; }
    }

    /// <summary>
    /// Consider lists of connectors, keyed by id (Table).
    /// </summary>
    [Serializable]
    public class HangerConsiderListCollection
    {
        private readonly Hashtable _table = new Hashtable();

        public Hashtable Table
        {
            get { return _table; }
        }

        public void Add(HangerConsiderList considerList)
        {
            _table[considerList.ID] = considerList;
        }

        /// <summary>
        /// The list a connector is designed from (part 054's hanger engines); null when none is chosen.
        /// </summary>
        public HangerConsiderList Selected { get; set; }
    }

    /// <summary>
    /// A job's connector settings: the consider lists of the facility that hold each kind of
    /// connector (hangers, straps, holdowns, …); the connectors' lists are those of the framing
    /// connectors' application.
    /// </summary>
    [Serializable]
    public class HangerJobProperties : PropertiesBase
    {
        public override void InitializeDefaultValues()
        {
        }

        /// <summary>
        /// How the job's multi-ply members are fastened ply to ply unless a member keeps its own
        /// settings (the default: not designed).
        /// </summary>
        public Daldaren.Shared.DisplayProperties.PlyToPlyLaminationProperties PlyToPlyLaminationJobProperties { get; set; } = new Daldaren.Shared.DisplayProperties.PlyToPlyLaminationProperties();

        public HangerConsiderListCollection ConsiderListsAnglesAndStraps(IFacilityAccessor facilityAccessor)
        {
            return ListsHolding(facilityAccessor, MaterialCategory.AngleAndStrap);
        }

        public HangerConsiderListCollection ConsiderListsColumnCapsAndBases(IFacilityAccessor facilityAccessor)
        {
            return ListsHolding(facilityAccessor, MaterialCategory.ColumnCapBase);
        }

        public HangerConsiderListCollection ConsiderListsConcreteAndMasonry(IFacilityAccessor facilityAccessor)
        {
            return ListsHolding(facilityAccessor, MaterialCategory.ConcreteAndMasonry);
        }

        public HangerConsiderListCollection ConsiderListsConnectors(IFacilityAccessor facilityAccessor)
        {
            HangerConsiderListCollection lists = new HangerConsiderListCollection();
            foreach (ConsiderList considerList in DataMap.GetConsiderLists(facilityAccessor).GetConsiderLists(MaterialApplicationCategory.FramingConnectors))
                lists.Add(new HangerConsiderList(considerList.ID, considerList.Name));
            return lists;
        }

        public HangerConsiderListCollection ConsiderListsFasteners(IFacilityAccessor facilityAccessor)
        {
            return ListsHolding(facilityAccessor, MaterialCategory.Fastener);
        }

        public HangerConsiderListCollection ConsiderListsGeneralHardware(IFacilityAccessor facilityAccessor)
        {
            return ListsHolding(facilityAccessor, MaterialCategory.GeneralHardware);
        }

        public HangerConsiderListCollection ConsiderListsHoldowns(IFacilityAccessor facilityAccessor)
        {
            return ListsHolding(facilityAccessor, MaterialCategory.Holdown);
        }

        public HangerConsiderListCollection ConsiderListsTrussAndRafterTiedowns(IFacilityAccessor facilityAccessor)
        {
            return ListsHolding(facilityAccessor, MaterialCategory.Tiedown);
        }

        public HangerConsiderListCollection ConsiderListsTrussHangers(IFacilityAccessor facilityAccessor)
        {
            return ListsHolding(facilityAccessor, MaterialCategory.Hangers);
        }

        private static HangerConsiderListCollection ListsHolding(IFacilityAccessor facilityAccessor, MaterialCategory category)
        {
            HangerConsiderListCollection lists = new HangerConsiderListCollection();
            foreach (ConsiderList considerList in DataMap.GetConsiderLists(facilityAccessor))
            {
                if (considerList.LicensedInventoryMaterials.Any(m => m.MaterialCategory == category))
                    lists.Add(new HangerConsiderList(considerList.ID, considerList.Name));
            }
            return lists;
        }
    }
}
