/*
 * Scales a command's timeout by the number of entity batches it handles.
 */
using System;
using System.Data.Common;
using LormeNix.Configuration;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    public static class TimeoutHelper
    {
        public static void SetDbCommandTimeoutValue(DbCommand command, int entityCount, double quantityFactor)
        {
            double count = Math.Max(entityCount, quantityFactor);
            // Example: 250 entities, factor 100, base 30 gives ceiling(2.5) = 3, so 90 seconds.
            command.CommandTimeout = (int)Math.Ceiling((count / quantityFactor)) * Math.Max(ConfigLibrary.GetCommandTimeout(), command.CommandTimeout);
        }
    }
}
