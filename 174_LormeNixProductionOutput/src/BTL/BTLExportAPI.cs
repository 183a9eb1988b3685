/*
 * Writes a BTL job as the text of a BTL file, built in one StringBuilder. WriteBTLFileOutput
 * writes the header and general keys, then the comments, then one [PART] section per part and one
 * [COMPOSITE] section per module. Each section writer hands off to smaller writers for UIDs,
 * outlines, apertures and processings. Values are quoted and scaled through one shared helper
 * built from the design units and scheme, using the job's scale unit. Module numbers continue
 * after the highest part number, and part processings get their process IDs while they are
 * written.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System.Linq;
using System.Text;

namespace LormeNix.Production.Output.BTL
{
    public class BTLExportAPI : IBTLExportAPI
    {
        private BTLJob _btlJob;
        private BTLHelpers _helper;

        public BTLExportAPI(BTLJob btlJob, DesignUnits designUnits, BTLScheme scheme)
        {
            _btlJob = btlJob;
            _helper = new BTLHelpers(designUnits, scheme);
        }

        /// <summary>
        /// Builds the whole file in one pass and returns it as a string.
        /// </summary>
        public string WriteBTLFileOutput()
        {
            var sb = new StringBuilder();

            // Keys are padded with spaces so the values line up in one column, and string values
            // go through PutIntoQuotes.
            sb.AppendLine("VERSION:            " + _helper.PutIntoQuotes(_btlJob.Version));
            sb.AppendLine("BUILD:              " + _helper.PutIntoQuotes(_btlJob.Build));
            sb.AppendLine();
            sb.AppendLine("[GENERAL]");
            sb.AppendLine("PROJECTNUMBER:      " + _helper.PutIntoQuotes(_btlJob.ProjectNumber));
            sb.AppendLine("PROJECTNAME:        " + _helper.PutIntoQuotes(_btlJob.ProjectName));
            sb.AppendLine("EXPORTDATE:         " + _helper.PutIntoQuotes(_btlJob.ExportDate));
            sb.AppendLine("EXPORTTIME:         " + _helper.PutIntoQuotes(_btlJob.ExportTime));
            sb.AppendLine("EXPORTRELEASE:      " + _helper.PutIntoQuotes(_btlJob.ExportRelease));
            sb.AppendLine("LANGUAGE:           " + _helper.PutIntoQuotes("EN"));
            // The scale unit is written without quotes; it is the same unit later passed to every
            // ScaleNumber call.
            sb.AppendLine($"SCALEUNIT:          {_btlJob.ScaleUnit}");
            sb.AppendLine("SOURCEFILE:         " + _helper.PutIntoQuotes(_btlJob.Sourcefile));
            sb.AppendLine("EXPORTFILE:         " + _helper.PutIntoQuotes(_btlJob.Exportfile));

            WriteBTLComments(sb, _btlJob.Comments);
            WriteBTLParts(sb, _btlJob.Parts);
            // Modules are numbered after the highest part number, so parts numbered up to 42 give
            // modules 43, 44 and so on.
            var lastId = _btlJob.Parts.Max(p => p.SingleMemberNumber);
            WriteBTLModules(sb, _btlJob.Modules, lastId);

            return sb.ToString();
        }

        /// <summary>
        /// Writes each attribute on its own line as its name, a colon and the quoted value.
        /// </summary>
        private void WriteBTLUserAttributes(StringBuilder sb, System.Collections.Generic.List<BtlUserAttribute> userAttributes)
        {
            foreach (var userAttribute in userAttributes)
            {
                sb.AppendLine($"{userAttribute.Name}: {_helper.PutIntoQuotes(userAttribute.Value)}");
            }
        }

        /// <summary>
        /// Writes one COMMENT line per entry in list order; an empty list writes nothing.
        /// </summary>
        private void WriteBTLComments(StringBuilder sb, System.Collections.Generic.List<string> comments)
        {
            foreach (var comment in comments)
            {
                sb.Append("COMMENT:            ");
                sb.Append(_helper.PutIntoQuotes(comment));
                sb.AppendLine();
            }
        }

        private void WriteBTLModules(StringBuilder sb, System.Collections.Generic.List<BTLModule> modules, long singleMemberNumber)
        {
            // The lambda captures this local, and the postfix increment passes the current number
            // before raising it, so modules get consecutive numbers starting one above the given
            // value.
            var nextSingleMemberNumber = singleMemberNumber + 1;
            modules.ForEach(m => WriteBTLModule(sb, m, nextSingleMemberNumber++));
        }

        private void WriteBTLModule(StringBuilder sb, BTLModule module, long singleMemberNumber)
        {
            // The leading blank line separates this section from the one before it.
            sb.AppendLine();
            sb.AppendLine("[COMPOSITE]");
            sb.AppendLine("TYPE:               MODULE");
            sb.AppendLine($"SINGLEMEMBERNUMBER: {singleMemberNumber}");
            sb.AppendLine("ASSEMBLYNUMBER:     " + _helper.PutIntoQuotes(module.AssemblyNumber.ToString()));
            sb.AppendLine("ORDERNUMBER:        " + module.OrderNumber);
            sb.AppendLine("DESIGNATION:        " + _helper.PutIntoQuotes(module.Designation));
            sb.AppendLine("ANNOTATION:         " + _helper.PutIntoQuotes(module.Annotation));

            sb.AppendLine("STOREY:             " + _helper.PutIntoQuotes(module.LevelName));
            sb.AppendLine("GROUP:              " + _helper.PutIntoQuotes(module.GroupId.ToString()));
            sb.AppendLine("MATERIAL:           " + _helper.PutIntoQuotes(module.Material));
            sb.AppendLine("TIMBERGRADE:        " + _helper.PutIntoQuotes(module.MaterialGrade));
            sb.AppendLine("QUALITYGRADE:       " + _helper.PutIntoQuotes(module.QualityGrade));

            // A module is always written with a count of 1, and its UID repeats its single member
            // number.
            sb.AppendLine("COUNT:              1");

            sb.AppendLine("LENGTH:             " + _helper.ScaleNumber(module.Length, _btlJob.ScaleUnit));
            sb.AppendLine("HEIGHT:             " + _helper.ScaleNumber(module.Height, _btlJob.ScaleUnit));
            sb.AppendLine("WIDTH:              " + _helper.ScaleNumber(module.Width, _btlJob.ScaleUnit));
            sb.AppendLine($"UID:                {singleMemberNumber}");

            WriteBTLPartOutlines(sb, module.Outlines);
            WriteBTLPartApertures(sb, module.Apertures);
            // Raw part processings are written before the numbered processings and get no
            // PROCESSIDENT line.
            module.PartProcessings.ForEach(p => WriteBTLModuleRawPartProcessing(sb, p));

            // Module process IDs start at 1 and restart for each module; passing the counter by
            // ref lets each call move it forward.
            var processId = 1;
            module.Processings.ForEach(p => WriteBTLModuleProcessing(sb, p, ref processId));
        }

        /// <summary>
        /// Always writes a REFERENCEPLANE line, even when the plane list is empty, unlike the
        /// numbered module processings.
        /// </summary>
        private void WriteBTLModuleRawPartProcessing(StringBuilder sb, BTLProcessing processing)
        {
            sb.AppendLine("PROCESSKEY:         " + processing.GetProcessKey());
            sb.Append("REFERENCEPLANE:     ");
            WriteBTLTransformation(sb, processing.ReferencePlane);
            sb.AppendLine();
            sb.Append("PROCESSPARAMETERS:  ");
            // Parameters are written as type:value pairs separated by four spaces, which leaves
            // trailing spaces at the end of the line.
            foreach (var processParameter in processing.Parameters)
            {
                sb.Append(processParameter.ParameterType + ":" + processParameter.ParameterValue + "    ");
            }
            sb.AppendLine();
        }

        private void WriteBTLModuleProcessing(StringBuilder sb, BTLProcessing processing, ref int processId)
        {
            sb.AppendLine("PROCESSKEY:         " + processing.GetProcessKey());
            // The reference plane line is skipped when there are no positions.
            if (processing.ReferencePlane.Count > 0)
            {
                sb.Append("REFERENCEPLANE:     ");
                WriteBTLTransformation(sb, processing.ReferencePlane);
                sb.AppendLine();
            }
            sb.Append("PROCESSPARAMETERS:  ");
            foreach (var processParameter in processing.Parameters)
            {
                sb.Append(processParameter.ParameterType + ":" + processParameter.ParameterValue + "    ");
            }
            sb.AppendLine();
            sb.AppendLine($"PROCESSIDENT:  {processId++}");
        }
        private void WriteBTLTransformation(StringBuilder sb, System.Collections.Generic.List<BTLPosition> transformations)
        {
            foreach (var transformation in transformations)
            {
                // Each position prints its direction vector and coordinate in their default string
                // forms.
                sb.Append($"{transformation.DirectionVector}: {transformation.Coordinate}    ");
            }
        }

        private void WriteBTLParts(StringBuilder sb, System.Collections.Generic.List<BTLPart> parts)
        {
            foreach (var part in parts)
                WriteBTLPart(sb, part);
        }

        private void WriteBTLPart(StringBuilder sb, BTLPart part)
        {
            // The leading blank line separates each part section from the previous one.
            sb.AppendLine();
            sb.AppendLine("[PART]");
            sb.AppendLine($"SINGLEMEMBERNUMBER: {part.SingleMemberNumber}");
            sb.AppendLine("ASSEMBLYNUMBER:     " + _helper.PutIntoQuotes(part.AssemblyNumber.ToString()));
            sb.AppendLine("ORDERNUMBER:        " + part.OrderNumber);
            sb.AppendLine("DESIGNATION:        " + _helper.PutIntoQuotes(part.Designation));
            sb.AppendLine("ANNOTATION:         " + _helper.PutIntoQuotes(part.Annotation));
            sb.AppendLine("STOREY:             " + _helper.PutIntoQuotes(part.LevelName));
            sb.AppendLine("GROUP:              " + _helper.PutIntoQuotes(part.GroupId.ToString()));
            sb.AppendLine("MATERIAL:           " + _helper.PutIntoQuotes(part.Material));
            sb.AppendLine("TIMBERGRADE:        " + _helper.PutIntoQuotes(part.MaterialGrade));
            sb.AppendLine("QUALITYGRADE:       " + _helper.PutIntoQuotes(part.QualityGrade));
            // COUNT is the number of UIDs, and each UID is written below with its own
            // transformation.
            sb.AppendLine($"COUNT:              {part.UIds.Count}");
            sb.AppendLine("LENGTH:             " + _helper.ScaleNumber(part.Length, _btlJob.ScaleUnit));
            sb.AppendLine("HEIGHT:             " + _helper.ScaleNumber(part.Height, _btlJob.ScaleUnit));
            sb.AppendLine("WIDTH:              " + _helper.ScaleNumber(part.Width, _btlJob.ScaleUnit));

            WriteBTLPartUIds(sb, part.UIds);
            WriteBTLPartOutlines(sb, part.Outlines);
            // Parts write outlines and processings but no apertures; here only modules write
            // apertures.
            WriteBTLPartProcessings(sb, part.Processings);
        }

        private void WriteBTLPartProcessings(StringBuilder sb, System.Collections.Generic.List<BTLProcessing> processings)
        {
            // Processings with higher priority are written first, and OrderByDescending is stable,
            // so equal priorities keep their list order. The list itself is not reordered, but
            // each processing object keeps the ProcessId set here, starting at 1 for the first one
            // written.
            var orderedProcessings = processings.OrderByDescending(processing => processing.Priority);
            var processId = 0;
            foreach (var processing in orderedProcessings)
            {
                processId++;
                processing.ProcessId = processId;

                WriteBTLPartProcessing(sb, processing);
            }
        }

        private void WriteBTLPartProcessing(StringBuilder sb, BTLProcessing processing)
        {            
            // Unlike module processings, part processings are written without a reference plane.
            sb.AppendLine("PROCESSKEY:         " + processing.GetProcessKey());
            sb.Append("PROCESSPARAMETERS:  ");
            foreach (var processParameter in processing.Parameters)
            {
                sb.Append(processParameter.ParameterType + ":" + processParameter.ParameterValue + "    ");
            }
            sb.AppendLine();
            // The extra newline leaves a blank line after each processing.
            sb.AppendLine($"PROCESSIDENT:       {processing.ProcessId}{System.Environment.NewLine}");
        }

        private void WriteBTLPartUIds(StringBuilder sb, System.Collections.Generic.List<BTLPartUID> uIds)
        {
            foreach (var uid in uIds)
            {
                WriteBTLPartUId(sb, uid);
            }
        }

        private void WriteBTLPartOutlines(StringBuilder sb, System.Collections.Generic.List<BTLOutline> outlines)
        {
            foreach (var outline in outlines)
            {
                WriteBTLPartOutline(sb, outline);
            }
        }

        private void WriteBTLPartApertures(StringBuilder sb, System.Collections.Generic.List<BTLAperture> apertures)
        {
            foreach (var aperture in apertures)
            {
                WriteBTLPartAperture(sb, aperture);
            }
        }

        private void WriteBTLPartUId(StringBuilder sb, BTLPartUID uId)
        {
            // The transformation line lists each direction vector with its coordinate, in the same
            // format as the reference planes.
            sb.AppendLine($"UID:                {uId.Id}");
            sb.Append("TRANSFORMATION:     ");
            foreach (var transformation in uId.Transformations)
            {
                sb.Append($"{transformation.DirectionVector}: {transformation.Coordinate}    ");
            }
            sb.AppendLine();
        }

        private void WriteBTLPartOutline(StringBuilder sb, BTLOutline outline)
        {
            sb.Append("OUTLINE:  ");            
            sb.Append($"Side: {outline.Side}   ");
            // The PROCESS flag is written only for line type 0. All coordinates and the line type
            // go through ScaleNumber with the job's scale unit.
            if (outline.TypeOfLine == 0)
            {
                if (outline.Process)
                    sb.Append("PROCESS: YES  ");
                else
                    sb.Append("PROCESS: NO  ");
            }

            sb.Append("P01: " + _helper.ScaleNumber(outline.XValue, _btlJob.ScaleUnit) + "  ");
            sb.Append("P02: " + _helper.ScaleNumber(outline.YValue, _btlJob.ScaleUnit) + "  ");
            sb.Append("P03: " + _helper.ScaleNumber(outline.ZValue, _btlJob.ScaleUnit) + "  ");
            sb.Append("P08: " + _helper.ScaleNumber(outline.TypeOfLine, _btlJob.ScaleUnit) + "  ");
            sb.AppendLine();
        }

        /// <summary>
        /// Uses the same layout and the same type-0 PROCESS rule as an outline, under the APERTURE
        /// key.
        /// </summary>
        private void WriteBTLPartAperture(StringBuilder sb, BTLAperture aperture)
        {
            sb.Append("APERTURE:  ");
            sb.Append($"Side: {aperture.Side}   ");
            if (aperture.TypeOfLine == 0)
            {
                if (aperture.Process)
                    sb.Append("PROCESS: YES  ");
                else
                    sb.Append("PROCESS: NO  ");
            }

            sb.Append("P01: " + _helper.ScaleNumber(aperture.XValue, _btlJob.ScaleUnit) + "  ");
            sb.Append("P02: " + _helper.ScaleNumber(aperture.YValue, _btlJob.ScaleUnit) + "  ");
            sb.Append("P03: " + _helper.ScaleNumber(aperture.ZValue, _btlJob.ScaleUnit) + "  ");
            sb.Append("P08: " + _helper.ScaleNumber(aperture.TypeOfLine, _btlJob.ScaleUnit) + "  ");
            sb.AppendLine();
        }

        /// <summary>
        /// Writes each raw part in list order; an empty list writes nothing.
        /// </summary>
        private void WriteBTLRawParts(StringBuilder sb, System.Collections.Generic.List<BtlRawPart> rawParts)
        {
            foreach (var rawPart in rawParts)
                WriteBTLRawPart(sb, rawPart);
        }

        private void WriteBTLRawPart(StringBuilder sb, BtlRawPart rawPart)
        {
            // A raw part section has no leading blank line. Its processings are written first and
            // print whatever ProcessId they already hold. Its parts follow, and their processings
            // are renumbered by WriteBTLPartProcessings.
            sb.AppendLine("[RAWPART]");
            WriteBTLRawPartProcessing(sb, rawPart.Processings);
            WriteBTLParts(sb, rawPart.Parts);
        }

        private void WriteBTLRawPartProcessing(StringBuilder sb, System.Collections.Generic.List<BTLProcessing> processings)
        {
            foreach (var processing in processings)
            {
                WriteBTLPartProcessing(sb, processing);
            }
        }
    }
}
