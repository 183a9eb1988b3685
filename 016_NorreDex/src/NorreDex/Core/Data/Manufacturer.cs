/*
 * Loads one manufacturer's connector data from a protobuf file at construction and hands the
 * deserialized HangerData back through getConnectorData.
 */
using System;
using System.IO;
using GalraRen.Enums;
using QuareNix;
using ProtoBuf;

namespace NorreDex.Core.Data
{
    public class Manufacturer
    {
        bool isUs;
        DALTATO_MANUFACTURER manufacturerType;
        HangerData connectorData;

        public Manufacturer(string filePath, bool isUs, DALTATO_MANUFACTURER manufacturerType, string dataDirectory)
        {
            this.isUs = isUs;
            this.manufacturerType = manufacturerType;
            var ass = dataDirectory;

            // filePath is a format string whose placeholder receives dataDirectory; the whole file
            // is read into memory before deserializing.
            using (var stream = new MemoryStream(File.ReadAllBytes(String.Format(filePath, ass))))
            {
                this.connectorData = Serializer.Deserialize<HangerData>(stream);
            }
        }

        public HangerData getConnectorData()
        {
            return connectorData;
        }
    }
}
