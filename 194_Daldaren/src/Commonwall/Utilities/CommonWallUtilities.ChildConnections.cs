using System.Collections.Generic;
using System.Linq;

using Daldaren.ServiceInterfaces;

namespace Daldaren.Commonwall.Utilities
{
    // The part of the wall utilities that no part holds: written from its caller (EntitiesConnected).
    public static partial class CommonWallUtilities
    {
        /// <summary>
        /// Whether two containers touch through the structurals they hold: each one, or a
        /// structural it holds, against the other one or a structural it holds. The first
        /// connection found is handed out.
        /// </summary>
        private static bool EntitiesConnectedByChildStructural(IStructural s1, IStructural s2, out ConnectionObject connObj, IJob job)
        {
            List<IStructural> side1 = WithChildStructurals(s1);
            List<IStructural> side2 = WithChildStructurals(s2);
            foreach (IStructural a in side1)
            {
                foreach (IStructural b in side2)
                {
                    // The two containers themselves were tried by the caller.
                    if (a == s1 && b == s2)
                        continue;

                    connObj = CreateConnection(a, b, job, true);
                    if (connObj != null)
                        return true;
                }
            }

            connObj = null;
            return false;
        }

        private static List<IStructural> WithChildStructurals(IStructural s)
        {
            List<IStructural> list = new List<IStructural> { s };
            list.AddRange(((IEntityContainer)s).Entities.OfType<IStructural>());
            return list;
        }
    }
}
