/*
 * Validates report parameter and report setting definitions, which share one entity type told
 * apart by IsParameterDefinition, and offers a name-uniqueness custom function. Insert and update
 * both pass the name, Id and that flag to the DAC's uniqueness check. On update SecurityContext
 * runs first, and only if it raises nothing is the stored copy loaded with Get. Its Definition XML
 * is then compared with the new one by AreEqualIgnoringSortOrder, so a root SortOrder value change
 * alone raises no update rule. Delete combines the base rules with SecurityContext.ValidateDelete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DataAccess.ReportDefinitions;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessLogic.ReportDefinitions
{
    public class ReportParameterDefinitionBC : RootEntityBC<ReportParameterDefinition>
    {
        /// <summary>
        /// Passed to BrokenRule directly as its description, without a resource lookup.
        /// </summary>
        private const string ReportParamDefinitionNameNotUniqueDescriptionId = "ReportParamDefinition_Name_NotUnique";
        private const string NamePropertyName = "Name";

        /// <summary>
        /// The only custom function; it expects one ReportParameterDefinition parameter.
        /// </summary>
        public enum CustomFunction
        {
            IsNameUnique = 0
        }

        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            ReportParameterDefinition parameterDefinition = entity as ReportParameterDefinition;
            if (!MyDAC.IsNameUnique(parameterDefinition.Name, parameterDefinition.Id, parameterDefinition.IsParameterDefinition))
            {
                brokenRules.Add(new BrokenRule(parameterDefinition, NamePropertyName, ReportParamDefinitionNameNotUniqueDescriptionId));
            }
            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            ReportParameterDefinition parameterDefinition = entity as ReportParameterDefinition;
            // Picks the ignore set by kind of definition; both sets currently list _isActive and
            // _definition.
            HashSet<string> fieldsToSkip = parameterDefinition.IsParameterDefinition ? _parameterFieldsToIgnore : _settingFieldsToIgnore;
            List<BrokenRule> brokenRules = SecurityContext.Instance.ValidateUpdate(entity, parameterDefinition.Name, fieldsToSkip);
            // The stored-copy comparison runs only when the security check raised nothing, while
            // the name check below always runs.
            if (brokenRules.Count < 1)
            {
                brokenRules.AddRange(ValidateSharedParameterOrSettingDefinitionForUpdate(parameterDefinition));
            }

            if (!MyDAC.IsNameUnique(parameterDefinition.Name, parameterDefinition.Id, parameterDefinition.IsParameterDefinition))
            {
                brokenRules.Add(new BrokenRule(parameterDefinition, NamePropertyName, ReportParamDefinitionNameNotUniqueDescriptionId));
            }
            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            // Base delete rules come first and the security delete rules are appended.
            var ruleList = base.ValidateForDatabaseDelete(entity);
            string name = ((ReportParameterDefinition)entity).Name;
            ruleList.AddRange(SecurityContext.Instance.ValidateDelete(entity, name));
            return ruleList;
        }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.IsNameUnique:
                    VerifyParameters<ReportParameterDefinition>(customFunction, parameters);
                    result = IsNameUnique((ReportParameterDefinition)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }

        private ReportParameterDefinitionDAC MyDAC
        {
            get
            {
                return (ReportParameterDefinitionDAC)DAC;
            }
        }

        /// <summary>
        /// Returns at most one update rule. It is added when RequiresUpdateValidation holds for the
        /// stored and new definitions and their Definition strings differ even after ignoring
        /// SortOrder. Identical strings skip XML parsing because the plain comparison fails first.
        /// </summary>
        private List<BrokenRule> ValidateSharedParameterOrSettingDefinitionForUpdate(ReportParameterDefinition parameterDefinition)
        {
            var brokenRules = new List<BrokenRule>();

            var originalDefinition = (ReportParameterDefinition)Get(parameterDefinition.Id);

            if (SecurityContext.Instance.RequiresUpdateValidation(originalDefinition, parameterDefinition))
            {
                if (parameterDefinition.Definition != originalDefinition.Definition &&
                    !AreEqualIgnoringSortOrder(originalDefinition.Definition, parameterDefinition.Definition))
                {
                    brokenRules.Add(SecurityContext.CreateUpdateBrokenRule(parameterDefinition, parameterDefinition.Name));
                }
            }
            return brokenRules;
        }

        private static readonly HashSet<string> _parameterFieldsToIgnore = new HashSet<string>(new[] { "_isActive", "_definition"});
        private static readonly HashSet<string> _settingFieldsToIgnore = new HashSet<string>(new[] { "_isActive", "_definition" });

        /// <summary>
        /// Compares two definition XML strings. Both must have the same root, either
        /// ReportSettingDefinition or ReportParameter, with attributes in the same order and equal
        /// values, where the SortOrder value may differ. Their child content must also match. For
        /// example, &lt;ReportParameter Name="a" SortOrder="1"/&gt; and &lt;ReportParameter
        /// Name="a" SortOrder="2"/&gt; are equal, but swapping the order of two attributes makes
        /// them unequal.
        /// </summary>
        private static bool AreEqualIgnoringSortOrder(string lhsXml, string rhsXml)
        {
            StringReader lhsStringReader = null;
            StringReader rhsStringReader = null;
            XmlReader lhsReader = null;
            XmlReader rhsReader = null;
            try
            {
                bool val1 = string.IsNullOrWhiteSpace(lhsXml);
                bool val2 = string.IsNullOrWhiteSpace(rhsXml);

                // Both strings are parsed only when both hold text; otherwise the else branch
                // decides.
                if (!val1 && !val2)
                {
                    lhsStringReader = new StringReader(lhsXml);
                    lhsReader = XmlReader.Create(lhsStringReader);
                    rhsStringReader = new StringReader(rhsXml);
                    rhsReader = XmlReader.Create(rhsStringReader);

                    //Move to the first element if there is one...
                    val1 = XmlHelper.SkipToNextElement(lhsReader);
                    val2 = XmlHelper.SkipToNextElement(rhsReader);
                    // A root with any other name, or a root mismatch, skips this block and falls
                    // through to the final false.
                    if ((val1 == val2) &&
                        (lhsReader.LocalName == rhsReader.LocalName) &&
                        ((lhsReader.LocalName == "ReportSettingDefinition") || (lhsReader.LocalName == "ReportParameter"))
                        )
                    {
                        // One side having attributes and the other none ends the comparison as
                        // unequal.
                        val1 = lhsReader.MoveToFirstAttribute();
                        val2 = rhsReader.MoveToFirstAttribute();
                        if (val1 != val2)
                        {
                            return false;
                        }
                        // The loop stops when either side runs out; if only one runs out first,
                        // the attribute counts differ and the definitions are not equal.
                        while (val1 && val2)
                        {
                            if (lhsReader.LocalName == rhsReader.LocalName)
                            {
                                // Attributes are paired by position, so names must line up in the
                                // same order. A SortOrder attribute only needs to sit in the same
                                // place; its value is not compared.
                                if ((lhsReader.LocalName != "SortOrder") && (!lhsReader.Value.Equals(rhsReader.Value)))
                                {
                                    return false;
                                }
                                val1 = lhsReader.MoveToNextAttribute();
                                val2 = rhsReader.MoveToNextAttribute();
                            }
                            else
                            {
                                return false;
                            }
                        }
                        // One side still having attributes after the loop means the counts differ.
                        if (val1 != val2)
                        {
                            return false;
                        }
                        // Returns from the attributes to the element so IsEmptyElement can be
                        // read.
                        lhsReader.MoveToElement();
                        rhsReader.MoveToElement();
                        //Once we're on the parent element, both should be non-empty or both should be empty.
                        if (lhsReader.IsEmptyElement == rhsReader.IsEmptyElement)
                        {
                            if (lhsReader.IsEmptyElement)
                            {
                                //Both are empty, they are equal...
                                return true;
                            }
                            // Walks the child nodes in step. Element nodes go to
                            // XmlHelper.AreElementsEqual, other nodes must have equal Value, and
                            // the first EndElement on the left stops the walk with a true result.
                            val1 = lhsReader.Read();
                            val2 = rhsReader.Read();
                            while (val1 && val2)
                            {
                                if (lhsReader.NodeType != rhsReader.NodeType)
                                {
                                    return false;
                                }
                                if (lhsReader.NodeType == XmlNodeType.Element)
                                {
                                    if (XmlHelper.AreElementsEqual(lhsReader, rhsReader))
                                    {
                                        val1 = lhsReader.Read();
                                        val2 = rhsReader.Read();
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    if (lhsReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    if (!lhsReader.Value.Equals(rhsReader.Value))
                                    {
                                        return false;
                                    }
                                    val1 = lhsReader.Read();
                                    val2 = rhsReader.Read();
                                }
                            }

                            return true;
                        }
                    }
                }
                else
                {
                    //At least one is empty; they are equal only if both are
                    return val1 == val2;
                }
            }
            finally
            {
                // Each XmlReader is released before the StringReader it reads from.
                BaseDisposable.Release(ref rhsReader);
                BaseDisposable.Release(ref rhsStringReader);
                BaseDisposable.Release(ref lhsReader);
                BaseDisposable.Release(ref lhsStringReader);
            }

            // Reached when the roots differ, are not one of the two accepted names, or disagree on
            // being empty.
            return false;

        }

        private bool IsNameUnique(ReportParameterDefinition parameterDefinition)
        {
            // A null definition is reported as not unique rather than passed to the DAC.
            return parameterDefinition != null && MyDAC.IsNameUnique(parameterDefinition.Name, parameterDefinition.Id, parameterDefinition.IsParameterDefinition);
        }
    }
}
