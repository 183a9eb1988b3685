/*
 * Holds the header data and content lists of one BTL job as plain settable properties with no
 * logic of its own. No property is initialized here, so every list is null and ProjectGuid is
 * Guid.Empty until a caller assigns them.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Production.Output.BTL
{
    public class BTLJob
    {
        #region Properties

        public string Version { get; set; }

        public string Build { get; set; }

        public string ProjectNumber { get; set; }

        public string ProjectName { get; set; }

        public string ProjectPart { get; set; }

        public Guid ProjectGuid { get; set; }

        public string ListName { get; set; }

        public string Customer { get; set; }

        public string Architect { get; set; }

        public string Editor { get; set; }

        public string DeliveryDate { get; set; }

        public string ExportDate { get; set; }

        public string ExportTime { get; set; }

        public string ExportRelease { get; set; }

        public string Language { get; set; }

        /// <summary>
        /// Unlike the text-typed fields around it, this range choice is a single bool.
        /// </summary>
        public bool StandardOrExtendedRange { get; set; }

        public int ScaleUnit { get; set; }

        public BtlProcessingQuality ProcessingQuality { get; set; }

        public string ComputerName { get; set; }

        public string User { get; set; }

        public string Sourcefile { get; set; }

        public string Exportfile { get; set; }

        public bool AutomaticRecess { get; set; }

        /// <summary>
        /// These lists are null until assigned, so a caller must create each one before adding to
        /// it.
        /// </summary>
        public List<BtlUserAttribute> UserAttributes { get; set; }

        public List<string> Comments { get; set; }

        public List<BtlRawPart> RawParts { get; set; }

        public List<BTLPart> Parts { get; set; }

        public List<BTLModule> Modules { get; set; }

        public List<BTLLayer> Layers { get; set; }

        #endregion
    }
}
