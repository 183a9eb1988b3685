using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Channel;

namespace LormeNix.Management.Diagnostics
{
    /// <summary>
    /// Stamps every telemetry item with the same role instance, so items from different machines
    /// are told apart by other properties such as uuid, not by instance.
    /// </summary>
    public class CloudRoleNameTelemetryInitializer : ITelemetryInitializer
    {
        /// <summary>
        /// Observe: this code is in a .dll, however, the log files are on the local customer's PC.
        /// </summary>
        /// <param name="telemetry">The telemetry.</param>
        public void Initialize(ITelemetry telemetry)
        {
             telemetry.Context.Cloud.RoleInstance = "LocalPC";
        }
    }
}
