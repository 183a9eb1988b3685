using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Utilities.Xml;
using System;
using System.Xml.Linq;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Utility for completing design tracing.
    /// </summary>
    public class DesignTraceUtility
    {
        #region Public Methods
        /// <summary>
        /// This method generates a an XML trace file for the input connection, including its construct and output hanger design records.
        /// </summary>
        /// <param name="connection">The <see cref="ConnectionDesign.Objects.EngineeredConnection"/> to be generated.</param>
        /// <param name="options">The HangerDesignOptions, which is used to specify if trace files are generated and the output trace file folder path.  It must have a connection specified.</param>
        /// <param name="records">The HangerRecordCollection to be generated as XML.</param>
        public static void XmlTraceDump(ConnectionDesign.Objects.EngineeredConnection connection, ConnectionDesign.Objects.HangerDesignOptions options, ConnectionDesign.Objects.HangerRecordCollection records)
        {
            // The arguments are validated before the GenerateTraceFiles check, so null arguments
            // throw even when tracing is turned off.
            if (connection == null) { throw new ArgumentNullException("connection"); }
            if (options == null) { throw new ArgumentNullException("options"); }
            if (options.GenerateTraceFiles)
            {
                // Get the XML trace for these hanger design records
                XmlRepresentationBuilder reprBuilder = new XmlRepresentationBuilder();
                XmlTraceFileBuilder traceBuilder = new XmlTraceFileBuilder();
                // The file name comes from the connection ID with invalid file name characters
                // replaced by '_'. For example, ID "A/B" gives "A_B Connector Design".
                string connectionToken = FileHelper.ReplaceInvalidFileNameChars(connection.ConnectionID +
                                                                           " Connector Design", '_');

                // Tracing must begin before any element is added and be completed after all of
                // them. An exception while building elements leaves CompleteTracing uncalled.
                traceBuilder.BeginTracing(connectionToken, options.TraceFilePath);

                // Add the member information.
                foreach (EngineeredConstruct pce in connection.SupportingConstructs)
                {
                    XElement supportingXML = reprBuilder.CreateElement("Supporting", pce);
                    traceBuilder.AddTraceElement(supportingXML);
                }

                foreach (EngineeredConstruct pce in connection.SupportedConstructs)
                {
                    XElement supportedXML = reprBuilder.CreateElement("Supported", pce);
                    traceBuilder.AddTraceElement(supportedXML);
                }

                // Null records are allowed and give a trace that holds only the members.
                if (records != null)
                {
                    foreach (IHangerDesignRecord hdr in records)
                    {
                        XElement recordXML = reprBuilder.CreateElement("ConnectorSolution", hdr);
                        traceBuilder.AddTraceElement(recordXML);
                    }
                }
                traceBuilder.CompleteTracing();
            }
        }

        /// <summary>
        /// This method generates an XML trace file for the input connection, including its construct and output hanger design records, in folderPath,
        /// assuming the folder is already created.
        /// </summary>
        /// <param name="connection">The <see cref="ConnectionDesign.Objects.EngineeredConnection"/> to be generated</param>
        /// <param name="records">The HangerRecordCollection to be generated as XML.</param>
        /// <param name="folderPath">The folder in which the XML file will be generated.</param>
        public static void XmlTraceDump(ConnectionDesign.Objects.EngineeredConnection connection, ConnectionDesign.Objects.HangerRecordCollection records, string folderPath)
        {
            // Trace generation is always forced on here, and only the folder path comes from the
            // caller. The other options keep their defaults.
            XmlTraceDump(connection,
                new ConnectionDesign.Objects.HangerDesignOptions { GenerateTraceFiles = true, TraceFilePath = folderPath }, records);
        }
        #endregion
    }
}
