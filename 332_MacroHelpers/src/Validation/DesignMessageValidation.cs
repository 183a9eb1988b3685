/*
 * Compares the engineering messages of the job's first design entity against a baseline file.
 * GetValidationData turns each message into a record of level, severity, tag-masked label, text
 * and help ID, in a fixed sort order. GetDesignMessages formats the records through the base
 * class, and GetDesignMessagesInternal regroups that output into one trimmed string per message.
 * Validate hands those strings to ValidationHelpers.RunFileCheckpoint with the baseline,
 * difference and result paths, and an empty error means a pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.Shared.UIMessages;
using MacroHelpers.Helpers;
using LormeNix.Settings;

namespace MacroHelpers.Validation
{
    public class DesignMessageValidation : BaseValidation
    {
        private DesignMessageValidation()
        {
        }
        #region constructors

        public DesignMessageValidation(string displayName, string baselineFilePath) : base(displayName)
        {
            BaselineFilePath = baselineFilePath;
        }
        #endregion



        /// <summary>
        /// Keys for the fields kept from each message in the baseline data.
        /// </summary>
        internal enum DesignMessageValidationItems
        {
            Level,
            Severity,
            EntityLabel,
            Text,
            HelpID
        }
        public override bool Validate(IJobPortalEx jobPortal, out string error)
        {
            // Only the first IDesignEntity is checked; with none, designEnt is null and the data
            // reduces to the "No Design Messages" placeholder.
            IDesignEntity designEnt = jobPortal.Job.Entities.Filter(false, typeof(IDesignEntity)).FirstOrDefault() as IDesignEntity;
            // The strings are built lazily and only as the checkpoint enumerates them; the
            // three-newline string is passed as the separator.
            ValidationHelpers.RunFileCheckpoint(BaselineFilePath, GetDesignMessagesInternal(designEnt), out error,
                                                DifferenceFilePath, ResultFilePath, new[] { Environment.NewLine + Environment.NewLine + Environment.NewLine });
            // The default display name is applied after the checkpoint runs, and only when none
            // was given.
            if (String.IsNullOrEmpty(DisplayName)) DisplayName = "Validate Design Messages";
            return String.IsNullOrEmpty(error);
        }

        private static List<Dictionary<DesignMessageValidationItems, string>> GetValidationData(IDesignEntity ent)
        {
            List<Dictionary<DesignMessageValidationItems, string>> data = new List<Dictionary<DesignMessageValidationItems, string>>();
            // Sorting by level, severity, entity type and label fixes the record order, so the
            // entity's own message order does not affect the comparison.
            foreach (IUIMessage message in ent.EngineeringMessages.OrderBy(a => a.LevelName)
                                              .ThenBy(a => a.Severity).ThenBy(a => a.EntityTypeName).ThenBy(a => a.EntityLabel))
            {
                Dictionary<DesignMessageValidationItems, string> valDat = new Dictionary<DesignMessageValidationItems, string>();
                valDat.Add(DesignMessageValidationItems.Level, message.LevelName);
                valDat.Add(DesignMessageValidationItems.Severity, message.Severity.ToString());
                // A parenthesized tag of one to five non-digits followed by one to five digits is
                // masked, so "Beam (B12)" becomes "Beam (Design Tag Excluded)" and differing tags
                // still match.
                valDat.Add(DesignMessageValidationItems.EntityLabel, Regex.Replace(message.EntityLabel,@"\(\D{1,5}\d{1,5}\)","(Design Tag Excluded)"));
                valDat.Add(DesignMessageValidationItems.Text, message.Text);
                valDat.Add(DesignMessageValidationItems.HelpID, message.HelpID);
                data.Add(valDat);
            }
            return data;
        }

        /// <summary>
        /// A line containing "[Message]" starts a new block, so each yielded string holds one
        /// message. Lines before the first header join the first block.
        /// </summary>
        private IEnumerable<string> GetDesignMessagesInternal(IDesignEntity designEnt)
        {
            if (designEnt != null)
            {
                IEnumerable<string> newMsgsDat = GetDesignMessages(designEnt);
                if (newMsgsDat.Any())
                {
                    StringBuilder strBuilder = new StringBuilder();
                    bool alreadyRunOnce = false;
                    string headerDelimiter = "[Message]";
                    foreach (string data in newMsgsDat)
                    {
                        if (data.Contains(headerDelimiter))
                        {
                            // The first header has nothing before it to flush; each later header
                            // yields the block built so far.
                            if (alreadyRunOnce)
                            {
                                yield return strBuilder.ToString().TrimEnd();
                                strBuilder = new StringBuilder();
                            }
                            alreadyRunOnce = true;
                        }
                        strBuilder.Append(data);
                    }
                    // The last block has no header after it, so it is flushed here.
                    yield return strBuilder.ToString().Trim();
                }
                else
                {
                    // A missing entity and an entity with no messages both yield this same single
                    // string.
                    yield return "No Design Messages";
                }
            }
            else
            {
                yield return "No Design Messages";
            }
        }

        internal static IEnumerable<string> GetDesignMessages(IDesignEntity designEnt)
        {
            return GenerateBaselineFileData("Message", GetValidationData(designEnt));
        }
    }
}
