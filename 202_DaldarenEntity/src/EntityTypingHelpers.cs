using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;

// Automatic entity typing of a placed member, which no part holds: written from part 088's
// outlooker and gable framing managers, which, when the connections of one of their members change,
// gather its connections as typing connections (those that stand, and all of them), type the member
// by them in the entity type catalogue and keep the type (or the user's, while the results hold).
namespace Daldaren.Entity
{
    using EntityType = LormeNix.EntityTypes.EntityType; // Daldaren.Entity.EntityType is a namespace

    public static class EntityTypingHelpers
    {
        /// <summary>
        /// The connections of the list as truss typing connections: with standingOnly, those that
        /// stand (not deleted, removed, to be removed or invalid), else all of them.
        /// </summary>
        public static IEnumerable<ITrussTypingConnection> GetTrussTypingConnectionList(IConnectionList connections, bool standingOnly)
        {
            var result = new List<ITrussTypingConnection>();
            if (connections == null)
                return result;
            foreach (IConnection connection in connections)
            {
                ITrussTypingConnection typing = connection as ITrussTypingConnection;
                if (typing == null)
                    continue;
                if (standingOnly && !IsStanding(connection.Status))
                    continue;
                result.Add(typing);
            }
            return result;
        }

        /// <summary>
        /// The entity type the catalogue finds for the structural's typing data (see
        /// TrussTypeDataCreator), filling in the results how each of its properties compared; where
        /// no type matches, the catalogue's special type of the structural's usage.
        /// </summary>
        public static EntityType GetEntityType(IStructural structural, IAutoTrussTypeData typingData, ref EntityTypeResults results)
        {
            ITrussTypeData data = TrussTypeDataCreator.CreateTrussTypeData(structural, typingData);
            EntityTypeManager catalogue = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
            if (results == null)
                results = new EntityTypeResults();
            EntityType type = catalogue.GetEntityType(data, ref results);
            if (type == null)
                type = catalogue.GetEntityType(catalogue.GetSpecialEntityTypeID(data.Usage));
            return type;
        }

        private static bool IsStanding(ConnectionStatus status)
        {
            switch (status)
            {
                case ConnectionStatus.Deleted:
                case ConnectionStatus.ToBeRemoved:
                case ConnectionStatus.Removed:
                case ConnectionStatus.Invalid:
                    return false;
                default:
                    return true;
            }
        }
    }
}
