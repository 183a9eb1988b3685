using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// What a job load leaves to tidy in its junctions: the junctions and outer stud assemblies
    /// (and their walls' settings) that still hold the junction kinds of a file from before
    /// junction templates, to be mapped to templates, and those whose template the library no
    /// longer has, to be substituted. The loaded entities queue themselves here; the junction
    /// mapper and the substitution dialog take them per job. Written from its callers (part 204's
    /// junction, outer stud assembly, junction mapper and substitution dialog).
    /// </summary>
    internal static class JunctionCleanup
    {
        private static readonly List<Junction> junctionsForMapping = new List<Junction>();

        private static readonly List<OuterStudAssembly> outerStudsForMapping = new List<OuterStudAssembly>();

        /// <summary>The junctions whose template the library no longer has.</summary>
        public static EntityCollection JunctionsNeedSubstituted { get; } = new EntityCollection();

        /// <summary>The wall settings whose junction templates the library no longer has.</summary>
        public static List<WoodWallProperties> WallPropertiesNeedSubstituted { get; } = new List<WoodWallProperties>();

        /// <summary>The outer stud assemblies' settings whose end templates the library no longer has.</summary>
        public static List<OuterStudProperties> OuterStudPropertiesNeedSubstituted { get; } = new List<OuterStudProperties>();

        public static void AddJunctionForMapping(Junction junction)
        {
            if (junction != null && !junctionsForMapping.Contains(junction))
            {
                junctionsForMapping.Add(junction);
            }
        }

        public static void AddOuterStudForMapping(OuterStudAssembly outerStud)
        {
            if (outerStud != null && !outerStudsForMapping.Contains(outerStud))
            {
                outerStudsForMapping.Add(outerStud);
            }
        }

        /// <summary>The queued junctions of the job that still hold old junction kinds.</summary>
        public static JunctionEntityCollection GetJunctionsForMappingForJob(IJob job)
        {
            JunctionEntityCollection junctions = new JunctionEntityCollection();
            foreach (Junction junction in junctionsForMapping)
            {
                if (junction.ContainingJob == job && junction.Properties.UseOldJunctionProperties)
                {
                    junctions.Add(junction);
                }
            }
            return junctions;
        }

        /// <summary>The queued outer stud assemblies of the job.</summary>
        public static EntityCollection GetOuterStudsForMappingForJob(IJob job)
        {
            EntityCollection outerStuds = new EntityCollection();
            foreach (OuterStudAssembly outerStud in outerStudsForMapping)
            {
                if (outerStud.ContainingJob == job)
                {
                    outerStuds.Add(outerStud);
                }
            }
            return outerStuds;
        }

        /// <summary>
        /// The settings of the job's walls holding queued junctions or outer stud assemblies that
        /// still hold old junction kinds (each once).
        /// </summary>
        public static List<WoodWallProperties> GetWallPropertiesForMappingToReplace(IJob job)
        {
            List<WoodWallProperties> properties = new List<WoodWallProperties>();
            List<IEntity> queued = new List<IEntity>(junctionsForMapping);
            queued.AddRange(outerStudsForMapping);
            foreach (EntityBase entity in queued)
            {
                WoodWall wall = entity.ContainingJob == job ? entity.FindParent<WoodWall>() : null;
                if (wall != null && wall.Properties != null && wall.Properties.UseOldJunctionProperties && !properties.Contains(wall.Properties))
                {
                    properties.Add(wall.Properties);
                }
            }
            return properties;
        }

        /// <summary>The settings of the job's queued outer stud assemblies that still hold old junction kinds (each once).</summary>
        public static List<OuterStudProperties> GetOuterStudPropertiesForMappingToReplace(IJob job)
        {
            List<OuterStudProperties> properties = new List<OuterStudProperties>();
            foreach (OuterStudAssembly outerStud in outerStudsForMapping)
            {
                OuterStudProperties props = outerStud.Props;
                if (outerStud.ContainingJob == job && props != null && props.UseOldJunctionProperties && !properties.Contains(props))
                {
                    properties.Add(props);
                }
            }
            return properties;
        }
    }

    /// <summary>Junctions, walked as entities or as junctions.</summary>
    internal class JunctionEntityCollection : EntityCollection, IEnumerable<Junction>
    {
        IEnumerator<Junction> IEnumerable<Junction>.GetEnumerator()
        {
            foreach (object junction in InnerList)
            {
                yield return (Junction)junction;
            }
        }
    }
}
