/*
 * Exposes a job as an OBJ projection view under a given name. Each ObjStream read builds a new
 * ObjWriter whose options use the internal-unit value of one meter, then zips the job. If the
 * writer returns null, it returns an empty MemoryStream.
 */
using System.IO;
using LormeNix.Structure.FileExporters.ObjExporter;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class ProjectionViewAdapter : IObjAdapter
    {
        public string Name { get; }
        private IJobPortalEx JobPortal { get; }

        public MemoryStream ObjStream => new ObjWriter(new ObjOptionsProvider(UnitsFactory.DefaultInstance.InternalToDistance(1f, LengthUnits.Meters))).ZipToMemoryStream(JobPortal, Name)
                                          ?? new MemoryStream();

        public ProjectionViewAdapter(IJobPortalEx jobPortal, string name)
        {
            Name = name;
            JobPortal = jobPortal;
        }
    }
}
