using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine;
using Daldaren;
using Daldaren.Engineering;
using Daldaren.LocalizedStrings;
using LormeNix.ModelPersistence.Utility;
using LormeNix.Persistence.Utilities;
using System;
using System.IO;
using System.Text;

namespace LormeNix.ModelPersistence.Structure
{
    /// <summary>
    /// Stores truss data as a version string, one marker character, then the JSON. The reader and
    /// writer below must agree on this layout.
    /// </summary>
    internal static class ContinuousSerializationModel
    {
        /// <summary>
        /// The reader splits at the first marker it finds, so a version string that contains this
        /// character would split in the wrong place.
        /// </summary>
        private static readonly char _versionMarker = '"';
        private static readonly char _firstOpenCurlyBrace = '{';
        /// <summary>
        /// Caps the scan so a stream without a version cannot be searched end to end.
        /// </summary>
        private static readonly int _maxMetadataSeekLength = 8;

        /// <summary>
        /// Pull the string version and the JSON data from a Continuous Serialization Model stream.
        /// </summary>
        /// <param name="stream">A structured stream of JSON stuff, from a .RWFoonktur or .RCFoonktur file.</param>
        /// <returns>The JSON data that follows the version marker.</returns>
        public static string ReadCSMData(Stream stream, out string dataVersion)
        {
            // where we'll put the version from the text, if we find one.
            dataVersion = string.Empty;
            string jsonData = string.Empty;
            // Disposing the reader also closes the caller's stream, so it cannot be read again
            // afterwards.
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                jsonData = reader.ReadToEnd();

            int colonIndex = -1, versionIndex = -1;
            // The index is raised before each check, so at most indices 0 through 8 are examined.
            // The scan stops at the first marker, or at the first '{', which ends the metadata.
            // For "2.1\"{...}" the marker is found at index 3 and the JSON starts at index 4.
            while (colonIndex < _maxMetadataSeekLength && colonIndex + 1 < jsonData.Length && versionIndex < 0)
            {
                colonIndex++;
                if (jsonData[colonIndex] == _versionMarker)
                {
                    versionIndex = colonIndex;
                }
                // The end of the metadata must always be the first open curly brace.
                // if we find that, stop looking.
                else if (jsonData[colonIndex] == _firstOpenCurlyBrace)
                    break;
            }
            // Reached when no marker lies within the scanned range or a '{' comes before it.
            if (versionIndex < 0)
            {
                throw new FormatException("No Truss data version found. Either this stream does not contain " +
                    "compatible data or it is malformed.");
            }

            //pull the version string
            dataVersion = jsonData.Substring(0, versionIndex);

            // Return the thing after the version marker --otherwise we're reading data off the end of the next
            // read, and deserialization fails.
            return jsonData.Substring(versionIndex + 1);
        }

        /// <summary>
        /// Write the truss data out, with the version in place in the continuous serialization model.
        /// </summary>
        /// <param name="stream">structured stream of JSON stuff, from a .RWFoonktur or .RCFoonktur file.</param>
        /// <param name="jsonData">This had better be JSON data already, or we're in real trouble.</param>
        /// <param name="dataVersion">The truss data version the client wants to save to.</param>
        public static void WriteCSMData(Stream stream, string jsonData, string dataVersion)
        {
            // Disposing the writer flushes it and closes the caller's stream.
            using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8))
            {
                writer.Write(dataVersion);
                writer.Write(_versionMarker);
                writer.Write(jsonData);
            }
        }

        public static ITrussList ReadCompatibleTrussData(Stream stream,
            PersistenceProgressCallback progressCallback)
        {
            TrussDesignEngineUtility.UseTrussDesignEngineReadingAndWriting(out ITrussDesignEngineReaderWriter trussDesignEngineReaderWriter);
            ITrussList trusses = null;
            // With no engine available, the stream is left unread and null is returned.
            if (trussDesignEngineReaderWriter != null)
            {
                string jsonData = ReadCSMData(stream, out string dataVersion);
                progressCallback?.Invoke(0, Strings.Text((Strings.ID)813) + "Engineered Trusses" +
                    (string.IsNullOrEmpty(dataVersion) ? "" : " (V: " + dataVersion + ")"));
                trusses = trussDesignEngineReaderWriter.ReadCompatibleData(jsonData, dataVersion);
                // Sends -1 once the engine has finished reading.
                progressCallback?.Invoke(-1, string.Empty);
            }

            return trusses;
        }

        public static void WriteCompatibleTrussData(Stream stream, ITrussList trussData, string targetVersion)
        {
            TrussDesignEngineUtility.UseTrussDesignEngineReadingAndWriting(out ITrussDesignEngineReaderWriter trussDesignEngineReaderWriter);
            // With no engine available, nothing is written to the stream.
            if (trussDesignEngineReaderWriter != null)
            {
                string jsonData = trussDesignEngineReaderWriter.WriteCompatibleData(trussData, targetVersion);
                WriteCSMData(stream, jsonData, targetVersion);
            }
        }
    }
}
