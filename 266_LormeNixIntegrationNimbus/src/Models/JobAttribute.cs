/*
 * Wraps an attribute record as a job attribute, with a display name from the matching
 * NimbusStrings entry's Text. Id and DisplayName are set only within the assembly, Value stays
 * publicly settable, and ToString shows DisplayName.
 */
using BelvoDex.Gateways.Designer.Client;
using Daldaren.ServiceInterfaces.Nimbus;
using LormeNix.Integration.Nimbus.Resources;
using System;

namespace LormeNix.Integration.Nimbus.Models
{
    public class JobAttribute : INimbusJobAttribute
    {
        public string Id { get; internal set; }

        public string DisplayName { get; internal set; }

        public object Value { get; set; }

        internal JobAttribute(AttributeDto dto)
        {
            // For example, id "a.b" becomes key BELVODEX_TEXTVARIABLE_A_B. With no matching enum
            // member the key itself is shown.
            var displayName = $"BELVODEX_TEXTVARIABLE_{dto.Id.ToUpper().Replace(".", "_")}";
            if(Enum.TryParse(displayName, out NimbusStrings text))
                displayName = text.Text();
            Id = dto.Id;
            DisplayName = displayName;
            // A null value becomes string.Empty, so Value is not null straight after construction.
            Value = dto.Value == null ? string.Empty : dto.Value;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
