/*
 * Converts between ConcurrentLoadType and a boolean flag: DeadOnly maps to true, and LiveAndDead
 * or any other value maps to false. The reverse mapping turns true into DeadOnly and false into
 * LiveAndDead.
 */
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Defaults {
    public static class ConcurrentLoadTypeEnumMapper {
        public static bool MapToIsConcurrentLoadTypeDeadOnly(ConcurrentLoadType concurrentLoadType) {
            switch (concurrentLoadType) { 
                case ConcurrentLoadType.DeadOnly:
                    return true;
                case ConcurrentLoadType.LiveAndDead:
                    return false;
                default:
                    return false;
            }
        }

        public static ConcurrentLoadType MapFromIsConcurrentLoadTypeDeadOnlyToEnum(bool isConcurrentLoadTypeDeadOnly) {
            return isConcurrentLoadTypeDeadOnly ? ConcurrentLoadType.DeadOnly : ConcurrentLoadType.LiveAndDead;
        }
    }
}
