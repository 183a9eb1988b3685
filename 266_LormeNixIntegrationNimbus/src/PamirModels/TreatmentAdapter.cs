/*
 * Treatment details for timber materials. GetTreatment copies the lumber's treatment text into
 * both Name and ShortName and uses Guid.Empty as the id, as no id is taken from the lumber.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class TreatmentAdapter : ITreatmentAdapter
    {
        public Guid TreatmentId { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        internal static TreatmentAdapter GetTreatment(ILumber lumber)
        {
            return new TreatmentAdapter
            {
                Name = lumber.Treatment,
                ShortName = lumber.Treatment,
                TreatmentId = Guid.Empty
            };
        }
    }
}
