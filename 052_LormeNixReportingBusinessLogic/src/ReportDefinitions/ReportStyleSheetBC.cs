/*
 * Validates report style sheets and extracts their styles. Insert and update require a unique
 * name. Update also runs SecurityContext.ValidateUpdate and, only if that raises nothing, loads
 * the stored sheet. It then adds an update rule when RequiresUpdateValidation holds and HasChanges
 * finds the parsed styles differ. StyleListFromSheet turns a sheet's XML into StyleInstance
 * objects keyed by name, and HasChanges compares two such dictionaries rather than the raw XML.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DataAccess.ReportDefinitions;
using LormeNix.Reporting.Resources;
using LormeNix.Infrastructure.BC;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using System.Xml;

namespace LormeNix.Reporting.BusinessLogic.ReportDefinitions
{
    public class ReportStyleSheetBC : RootEntityBC<ReportStyleSheet>
    {
        private const string Name_Field = "Name";
        /// <summary>
        /// Passed to BrokenRule directly as its description, without a resource lookup.
        /// </summary>
        private const string ReportStyleSheetNameNotUniqueDescriptionId = "ReportStyleSheet_Name_NotUnique";
        /// <summary>
        /// Field names handed to SecurityContext.ValidateUpdate as the set to ignore on update,
        /// among them the style XML compared separately through HasChanges.
        /// </summary>
        private static readonly HashSet<string> _ignoreFields = new HashSet<string>(new[] { "_styleSheetXml", "_isUserDefined", "_isActive" });

        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            if (!MyDAC.IsReportStyleSheetNameUnique(((ReportStyleSheet)entity).Name, ((ReportStyleSheet)entity).Id))
            {
                brokenRules.Add(new BrokenRule(entity, Name_Field, ReportStyleSheetNameNotUniqueDescriptionId));
            }
            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = SecurityContext.Instance.ValidateUpdate(entity, ((ReportStyleSheet)entity).Name, _ignoreFields);
            ReportStyleSheet reportStyleSheet = entity as ReportStyleSheet;

            // The stored-copy comparison runs only when the security check raised nothing, while
            // the name check below always runs.
            if (brokenRules.Count < 1)
            {
                var originalSheet = Get(entity.Id) as ReportStyleSheet;
                if (SecurityContext.Instance.RequiresUpdateValidation(originalSheet, entity) && HasChanges(originalSheet, reportStyleSheet))
                {
                    brokenRules.Add(SecurityContext.CreateUpdateBrokenRule(reportStyleSheet, reportStyleSheet.Name));
                }
            }

            if (!MyDAC.IsReportStyleSheetNameUnique(reportStyleSheet.Name, ((ReportStyleSheet)entity).Id))
            {
                brokenRules.Add(new BrokenRule(entity, Name_Field, ReportStyleSheetNameNotUniqueDescriptionId));
            }

            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            // Base delete rules come first and the security delete rules are appended.
            var brokenRules = base.ValidateForDatabaseDelete(entity);
            string name = ((ReportStyleSheet)entity).Name;
            brokenRules.AddRange(SecurityContext.Instance.ValidateDelete(entity, name));
            return brokenRules;
        }

        /// <summary>
        /// Helper method to extract the style sheet elements.
        /// </summary>
        public static bool StyleListFromSheet(ReportStyleSheet styleSheet, Dictionary<string, StyleInstance> styles)
        {
            // A null sheet returns false and leaves the dictionary untouched. Otherwise the whole
            // StyleSheetXml is loaded, and each Style element whose StyleInstance has a non-blank
            // name is stored under that name. The method returns true if at least one style was
            // stored.
            bool processed = false;
            if (styleSheet != null)
            {
                var document = new XmlDocument();
                document.LoadXml(styleSheet.StyleSheetXml);

                foreach (var styleNode in document.GetElementsByTagName("Style"))
                {
                    var styleElement = styleNode as XmlElement;
                    if ((styleElement != null) && (styleElement.LocalName == "Style"))
                    {
                        var styleInstance = new StyleInstance(styleSheet.IsUserDefined, styleElement);
                        if (!string.IsNullOrWhiteSpace(styleInstance.Name))
                        {
                            // Indexer assignment, so a later Style with the same name replaces an
                            // earlier one instead of throwing.
                            styles[styleInstance.Name] = styleInstance;
                            processed = true;
                        }
                    }
                }
            }

            return processed;
        }

        /// <summary>
        /// We'll do a test to see whether the resulting styles are identical to the original styles rather than just comparing the xml.
        /// </summary>
        private static bool HasChanges(ReportStyleSheet original, ReportStyleSheet update)
        {
            if ((original != null) && (update != null))
            {
                // An original that is user-defined and an update that is not counts as no change,
                // so no update rule is raised.
                if (original.IsUserDefined && !update.IsUserDefined)
                {
                    return false;
                }

                // Both sheets are parsed into fresh dictionaries, so duplicate style names
                // collapse before the counts are compared.
                var originalStyles = new Dictionary<string, StyleInstance>();
                var updateStyles = new Dictionary<string, StyleInstance>();
                StyleListFromSheet(original, originalStyles);
                StyleListFromSheet(update, updateStyles);
                // Equal counts and every original name found with identical InnerStyleXml means no
                // change. For example {A, B} against {A, C} returns true because B is missing.
                if (originalStyles.Count == updateStyles.Count)
                {
                    foreach (StyleInstance originalStyle in originalStyles.Values)
                    {
                        StyleInstance updateStyle;
                        if (updateStyles.TryGetValue(originalStyle.Name, out updateStyle))
                        {
                            if (updateStyle.InnerStyleXml != originalStyle.InnerStyleXml)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    return true;
                }
            }

            // Also reached when either sheet is null.
            return false;
        }

        private ReportStyleSheetDAC MyDAC
        {
            get
            {
                return (ReportStyleSheetDAC)DAC;
            }
        }
    }
}
