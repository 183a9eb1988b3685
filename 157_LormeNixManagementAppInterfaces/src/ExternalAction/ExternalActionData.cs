/*
 * Identifies an external action by Guid, names the assembly file it refers to, and states the kind
 * of data it exports.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.ManagementApp.Interfaces.Production;

namespace LormeNix.ManagementApp.Interfaces.ExternalAction
{
    [DataContract]
    public class ExternalActionData
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string AssemblyFile { get; set; }

        [DataMember]
        public ExportDataType ExportDataType { get; set; }
    }
}
