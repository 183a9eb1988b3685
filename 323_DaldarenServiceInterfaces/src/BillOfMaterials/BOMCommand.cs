using System;
using System.Reflection;

// The bill of materials' commands that its view starts through the main frame by their unique
// ID (part 020's BomControl and BomGridControl): changing the material of the consolidation
// groups chosen, and managing the material group the user picked (the presenter's
// CurrentMaterialGroup). The manager that offers them registers its commands under these IDs.
namespace Daldaren.ServiceInterfaces.BillOfMaterials
{
    /// <summary>
    /// The unique ID of a command, given to the value of a command enumeration.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CommandIDAttribute : Attribute
    {
        public CommandIDAttribute(string commandID)
        {
            CommandID = new Guid(commandID);
        }

        public Guid CommandID { get; }
    }

    public enum BOMCommand
    {
        [CommandID("6A1F0C52-3E7B-4D0A-9B15-2F8E4C7D9A31")]
        ChangeMaterial,
        [CommandID("B3D94E17-8C26-4F5B-A0E3-71C5D2F86B4E")]
        ManageMaterialGroup
    }

    public static class BOMCommandExtensions
    {
        /// <summary>
        /// The unique ID the command is registered under (Guid.Empty for a value without one).
        /// </summary>
        public static Guid GetCommandID(this BOMCommand command)
        {
            FieldInfo field = typeof(BOMCommand).GetField(command.ToString());
            CommandIDAttribute attribute = field?.GetCustomAttribute<CommandIDAttribute>(false);
            return attribute == null ? Guid.Empty : attribute.CommandID;
        }
    }
}
