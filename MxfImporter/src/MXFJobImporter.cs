using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Daldaren.MxfUtilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Importing.FloorContainer;
using Daldaren.ServiceInterfaces.Importing.Plane;
using Daldaren.ServiceInterfaces.Importing.Wall;

namespace Daldaren.MxfImporter
{
    /// <summary>
    /// Reads an MXF job file. No part of the suite tells the file's layout, so it is the plainest
    /// one that holds what the importer hands on: an XML document (root "Mxf", attribute
    /// "Version") listing the entities, each with its name, kind and import data, e.g.
    /// &lt;MxfEntityData Name="W1" ObjectType="Wall"&gt;&lt;EntityInformation xsi:type="WallImportArgs" ...
    /// </summary>
    public class MXFJobImporter
    {
        /// <summary>
        /// The latest MXF version this reader knows.
        /// </summary>
        public static readonly Version SupportedVersion = new Version(1, 0);

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(MxfFile), new[]
        {
            typeof(WallImportArgs), typeof(OpeningImportArgs), typeof(PlaneImportArgs), typeof(FloorContainerImportArgs)
        });

        /// <summary>
        /// The version of the file GetBuildData read last.
        /// </summary>
        public Version MXFVersion { get; private set; }

        /// <summary>
        /// The entities of the file; throws InvalidDataException when it is no MXF file.
        /// </summary>
        public List<MxfEntityData> GetBuildData(string fileName, IJobPortalEx jobPortal)
        {
            MxfFile file;
            try
            {
                using (FileStream stream = File.OpenRead(fileName))
                {
                    file = (MxfFile)serializer.Deserialize(stream);
                }
                MXFVersion = Version.Parse(file.Version);
            }
            catch (Exception e) when (e is InvalidOperationException || e is ArgumentException || e is FormatException || e is OverflowException)
            {
                throw new InvalidDataException(fileName + " is not an MXF file.", e);
            }

            return file.Entities;
        }

        /// <summary>
        /// Imports the traced entities again as full objects of the job. Building a wall, opening,
        /// plane or floor container from its import data belongs to those entities' parts, which
        /// are not in the build, so this throws (part 213's convert command has by then deleted the
        /// traces, in its undoable step).
        /// </summary>
        public void ImportData(List<MxfImportData> data, IJobPortalEx jobPortal)
        {
            throw new NotSupportedException("Building full objects from MXF data waits for the wall, opening, plane and floor container entities.");
        }
    }

    /// <summary>
    /// An MXF file's content.
    /// </summary>
    [XmlRoot("Mxf")]
    public class MxfFile
    {
        [XmlAttribute]
        public string Version { get; set; } = MXFJobImporter.SupportedVersion.ToString();

        public List<MxfEntityData> Entities { get; set; } = new List<MxfEntityData>();
    }
}
