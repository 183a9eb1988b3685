using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.Settings;

namespace LormeNix.PlugIn.PanelExportShared
{
    /// <summary>
    /// Writes a job's floor panels to their files through a floor panel writer (part 171's WUP
    /// writers), one file a panel, as part 015 writes its CDT files: in the scheme's destination
    /// folder (in a folder named after the job where the scheme makes one), named after the panel
    /// with the scheme's postfix and the writer's extension.
    /// </summary>
    public sealed class FileAssembler
    {
        private static readonly FileAssembler _instance = new FileAssembler();

        private readonly FloorPanelNailLineHelper _nailLineHelper = new FloorPanelNailLineHelper();

        private FileAssembler()
        {
        }

        /// <summary>The one assembler.</summary>
        public static FileAssembler Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Writes each floor panel of the job to its own file: the header, the joists, trusses,
        /// beams and accessories, the decking, the decking's nail lines (where the scheme names a
        /// decking fastener tool; the decking taken as one piece where the panel's nails are
        /// placed over the panel's extent), the perimeter cuts, the lifting points and the
        /// obstructions. A panel the writer could not write whole is left without a file; the
        /// other panels are written, and then an exception names the ones left out.
        /// </summary>
        public void WriteFloorPanelsToFile(JobObj jobObj, SchemeDef options, IFloorPanelWriter writer)
        {
            if (jobObj == null)
            {
                throw new ArgumentNullException(nameof(jobObj));
            }
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }
            // The writers append to the text of their base; the assembler takes it panel by panel.
            if (!(writer is ObjectWriterBase writerBase))
            {
                throw new ArgumentException("The floor panel writer is no ObjectWriterBase.", nameof(writer));
            }

            string folder = options.FileDestination;
            if (options.CreateJobFolder)
            {
                folder = options.FileDestination + Path.DirectorySeparatorChar + jobObj.JobID;
            }
            string postfix = (options.FilePostfix ?? string.Empty).Trim();

            var notWritten = new List<string>();
            foreach (FloorPanelObj panel in jobObj.FloorPanels)
            {
                writerBase._output.Clear();
                if (WriteFloorPanel(jobObj, panel, options, writer))
                {
                    string fileName = string.Format("{0}{1}{2}{3}.{4}", folder, Path.DirectorySeparatorChar, panel.PanelLabel, postfix, writer.Extension);
                    File.WriteAllText(fileName, writerBase._output.ToString(), Encoding.ASCII);
                }
                else
                {
                    notWritten.Add(panel.PanelLabel);
                }
                writerBase._output.Clear();
            }

            if (notWritten.Any())
            {
                throw new InvalidOperationException("Floor panels not written (a member, sheet or cut the file cannot hold): " + string.Join(", ", notWritten));
            }
        }

        /// <summary>Whether every part of the panel was written.</summary>
        private bool WriteFloorPanel(JobObj jobObj, FloorPanelObj panel, SchemeDef options, IFloorPanelWriter writer)
        {
            bool written = writer.WriteHeader(panel, options, jobObj.DesignSoftware, jobObj.JobID);
            written &= writer.WriteJoists(panel.Joists);
            written &= writer.WriteTrusses(panel.Trusses);
            written &= writer.WriteBeams(panel.Beams);
            written &= writer.WriteAccessories(panel.Accessories);
            written &= writer.WriteDecking(panel.Decking);

            // A decking fastener tool index of 0 or below turns the nailing off, as in the CDT files.
            if (options.DeckingFastenerToolIndex > 0)
            {
                bool combineDecking = panel.SpacingAndOffsets != null &&
                                      panel.SpacingAndOffsets.NailPlacementMethod == NailPlacementMethod.MemberGeneralPanelExtent;
                written &= writer.WriteNailing(_nailLineHelper.GetMemberNailingForDecking(panel, combineDecking), options);
            }

            written &= writer.WritePerimeterRoutLines(panel.PlanPolygon, panel.Decking, options);
            written &= writer.WriteLiftingPoints(panel.LiftingPoints, options);
            // From the panel's top, where its lifting points are cut from too.
            written &= writer.WriteObstructions(panel.Obstructions, options, panel.CoordZStop);
            return written;
        }
    }
}
