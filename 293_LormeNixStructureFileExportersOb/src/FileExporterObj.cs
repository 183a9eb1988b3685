/*
 * Exposes OBJ export through the host exporter contract. Each export builds a fresh writer at unit
 * scale, which writes the .obj file and a matching .mtl file beside it.
 */
using System;
using LormeNix.Infrastructure.APISecurity;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.FileExporters.ObjExporter
{
    [LormeNixAccessComponentID("8b29c9bc-2d2a-46e4-a577-04da3435e9a4")]
    public sealed class FileExporterObj : IFileExporter
    {
        public bool ExportFile(string fileName, IJobPortal portal)
        {
            var objWriter = new ObjWriter(new ObjOptionsProvider());
            return objWriter.WriteFiles(portal, fileName);
        }
        
        public string FileTypeDescription => "Wavefront Object Format";
        public string SupportedFileExtension => "obj";
    }
}
