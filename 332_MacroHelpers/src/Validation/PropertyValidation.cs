/*
 * Checks one property, named in a baseline file, against its live value on the job's selected
 * entities, in program settings, or in libraries. Validate loads the name, class, category,
 * expected values, optional path and optional limits through LoadData, then picks a route by
 * Location. Every route ends in ValidateProperty, which reads the actual value and compares it
 * with the expected values, first raw and then converted to the property's type, and in
 * HandlePropertyError. All messages go into one StringBuilder: a non-empty builder means failure
 * and is written to the difference file, while ValidateProperty writes the actual value to the
 * result file. The settings and library property trees are cached in static fields until
 * ValidationsFinished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using MacroHelpers.Helpers;
using LormeNix.DisplayProperties;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.Utilities;

namespace MacroHelpers.Validation
{
    public class PropertyValidation : BaseValidation
    {
        /// <summary>
        /// These trees are shared by every PropertyValidation instance, so each is built once per
        /// run; ValidationsFinished resets both.
        /// </summary>
        [XmlIgnore] private static DisplayPropertiesBase _cachedLibraryProps;
        [XmlIgnore] private static DisplayPropertiesBase _cachedProgramSettingsProps;

        public enum PropertyLocation
        {
            Job,
            ProgramSettings,
            Libraries
        }

        /// <summary>
        /// Selects the property source that Validate checks. An instance built with the
        /// parameterless constructor keeps the enum default, Job.
        /// </summary>
        public PropertyLocation Location { get; set; }
        #region constructors

        PropertyValidation()
        {

        }

        /// <summary>
        /// propName and value only shape the display name. The name and expected value that are
        /// actually checked are read from the baseline file in LoadData.
        /// </summary>
        internal PropertyValidation(string baselineFilePath, string propName, string value, PropertyLocation location) : base(string.Format("Validate {0} is {1}", propName, value))
        {
            BaselineFilePath = baselineFilePath;
            Location = location;
        }

        #endregion

        /// <summary>
        /// Keys of the baseline file. EnsureLoadedFully requires Name, Category and Value; Class
        /// and Path are optional; either Max or Min turns on limit checks.
        /// </summary>
        internal enum PropertyValidationItems
        {
            Class,
            Category,
            Name,
            Value,
            Max,
            Min,
            Path
        }

        /// <summary>
        /// Holds one loaded baseline entry. PropertyClass is settable because ValidateJobProperty
        /// blanks it for a lookup and ValidateProperty restores it.
        /// </summary>
        private class PropertyData
        {
            List<string> _splitValues = null;
            public string Category { get; private set; }
            public string PropertyClass { get; set; }
            public string MaxValue { get; private set; }
            public string MinValue { get; private set; }
            public string Name { get; private set; }
            public string Value { get; private set; }
            public string Path { get; private set; }
            public List<string> SplitValues
            {
                get
                {
                    // Expected values may list several values separated by "╠", the values of
                    // the entities the baseline was taken from; each entity passes on any one of
                    // them, and HandlePropertyError reports those that no entity matched.
                    if (_splitValues == null) _splitValues = new List<string>(Value.Split(new []{"╠"}, StringSplitOptions.None));
                    return _splitValues;
                }
            }
            /// <summary>
            /// Built by the first ValidateProperty call whose raw comparison fails, then reused for
            /// every later entity. Values that convert to blank are left out.
            /// </summary>
            public List<string> ConvertedSplitValues { get; set; }

            public PropertyData(string name, string propertyClass, string category, string value, string path)
            {
                Category = category;
                PropertyClass = propertyClass;
                Name = name;
                Value = value;
                Path = path;
            }
            public PropertyData(string name, string propertyClass, string category, string value, string minValue, string maxValue, string path)
                : this (name, propertyClass, category, value, path)
            {
                MaxValue = maxValue;
                MinValue = minValue;
            }

            /// <summary>
            /// Reports the first of Name, Category or Value that is empty or missing. Class, Path
            /// and the limits are not checked here.
            /// </summary>
            public bool EnsureLoadedFully(out string error)
            {
                error = null;
                if (String.IsNullOrEmpty(Name))
                {
                    error = "Validation did not load correctly. Missing the 'Property Name' value.";
                    return false;
                }
                if (String.IsNullOrEmpty(Category))
                {
                    error = "Validation did not load correctly. Missing the 'Category' value.";
                    return false;
                }
                if (String.IsNullOrEmpty(Value))
                {
                    error = "Validation did not load correctly. Missing the 'Value' value.";
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A load error stops all checks. Otherwise exactly one location branch runs, and its
        /// errors collect in one builder.
        /// </summary>
        public override bool Validate(IJobPortalEx jobPortal, out string error)
        {
            CleanUpGeneratedFiles();
            StringBuilder errorBuilder = new StringBuilder();
            bool usesMinMax;
            PropertyData prop = LoadData(out error, out usesMinMax);
            if(!String.IsNullOrWhiteSpace(error)) errorBuilder.AppendLine(error);
            else
            {         
                // A Job check needs a selection, because only selected entities are walked.
                if (Location == PropertyLocation.Job && jobPortal.Job.SelectedItems.Count < 1)
                {
                    errorBuilder.AppendLine("Validation step " + prop.Name + ": Unable to validate the property as no items were selected in the job.");
                }
                else if (Location == PropertyLocation.Job)
                {
                    ValidateJobProperty(jobPortal, prop, usesMinMax, errorBuilder);
                }
                else if (Location == PropertyLocation.Libraries)
                {
                    ValidateLibraryProperty(prop, usesMinMax, errorBuilder);
                }
                else if (Location == PropertyLocation.ProgramSettings)
                {
                    ValidateProgramSettingsProperty(prop, usesMinMax, errorBuilder);
                }
            }
            // The difference file is written only on failure and is overwritten each time.
            error = errorBuilder.ToString();
            if (!String.IsNullOrEmpty(error))
            {
                using (StreamWriter sw = new StreamWriter(DifferenceFilePath, false))
                {
                    sw.Write(error);
                }
            }
            
            return String.IsNullOrEmpty(error);
        }

        /// <summary>
        /// Clears both cached trees so the next run rebuilds them from current settings.
        /// </summary>
        internal override void ValidationsFinished()
        {
            _cachedLibraryProps = null;
            _cachedProgramSettingsProps = null;
        }

        private void ValidateProgramSettingsProperty(PropertyData prop, bool usesMinMax, StringBuilder errorBuilder)
        {
            
            if (_cachedProgramSettingsProps == null)
            {
                // The method from ReflectionHelper is invoked statically with two null arguments.
                // The CommandStep it returns carries the program-settings property tree.
                _cachedProgramSettingsProps = ((CommandStep)Helpers.ReflectionHelper.SchemeTemplateCommandHandler_GetProgramSettingsMethod.Invoke(null, new object[] { null, null })).ModalGridStyle.Properties;
            }
            ValidateModalProperty(_cachedProgramSettingsProps, prop, usesMinMax, "Program Settings", errorBuilder);
        }

        private void ValidateLibraryProperty(PropertyData prop, bool usesMinMax, StringBuilder errorBuilder)
        {
           
            if (_cachedLibraryProps == null)
            {
                // Running the library manager dialog against a fresh CommandStep fills its
                // ModalGridStyle, and those properties become the cache.
                CommandStep cStep = new CommandStep();
                LibraryManager.DoLibraryManagerDialog(cStep, null);
                _cachedLibraryProps = cStep.ModalGridStyle.Properties;
            }
            ValidateModalProperty(_cachedLibraryProps, prop, usesMinMax, "Libraries", errorBuilder);
        }

        /// <summary>
        /// Finds the node named by prop.Path in a modal tree and checks the property there once. A
        /// missing tree or path adds an error and skips the check.
        /// </summary>
        private void ValidateModalProperty(DisplayPropertiesBase modalProperties, PropertyData prop, bool usesMinMax, string modalLocation, StringBuilder errorBuilder)
        {
            if (modalProperties != null)
            {
                //We need to find the properties based on the path.
                DisplayPropertiesBase props = GetPropertiesBasedOnPath(modalProperties, prop.Path, null);

                if (props == null)
                {
                    errorBuilder.AppendLine("Unable to find the property path '" + prop.Path + "' in " +
                                                          modalLocation + ".");
                    return;
                }
                bool finished;
                // Only one tree is checked, so finished is ignored and HandlePropertyError decides
                // what is still missing.
                List<string> usedProperties = ValidateProperty(props, prop, usesMinMax, errorBuilder, modalLocation, null, out finished);
                HandlePropertyError(usedProperties, prop, errorBuilder);
            }
            else
            {
                errorBuilder.AppendLine("No properties were generated for " + modalLocation + ".");
            }
        }

        /// <summary>
        /// Walks every manager of every selected entity; a match ends the search of that entity's
        /// managers and clears the errors gathered so far, and the next entity is still checked.
        /// </summary>
        private void ValidateJobProperty(IJobPortalEx jobPortal, PropertyData prop, bool usesMinMax, StringBuilder errorBuilder)
        {
            // Holds each distinct actual value that matched an expected value, gathered across all
            // entities and managers.
            List<string> usedProperties = new List<string>();
            foreach (var ent in EntitiesToValidate_SelectedOnly<IEntity>(jobPortal))
            {
                foreach (EntityManagerBase entManager in jobPortal.Managers.GetManagersForEntity(ent))
                {
                    //get the display properties
                    DisplayPropertiesBase dispProps = entManager.GetDisplayProperties(ent);
                    bool groupSelected = false;
                    // Keeps the baseline class so it can be restored after a lookup that blanks
                    // prop.PropertyClass.
                    string savedPropClass = prop.PropertyClass;
                    bool finished;
                    if (!String.IsNullOrWhiteSpace(prop.PropertyClass))
                    {
                        // Whether the manager can group this entity's properties decides whether
                        // the grouped advanced properties are searched below.
                        if (entManager.TryGroupDisplayPropertiesEntity(ent))
                        {
                            groupSelected = true;
                        }
                        foreach (var keyValuePair in entManager.GetAdvancedDisplayProperties(ent))
                        {
                            // On a type-name match, that advanced property set replaces the
                            // default one. PropertyClass is blanked so the lookup in
                            // ValidateProperty runs without a class, and ValidateProperty puts the
                            // saved class back.
                            if (keyValuePair.DisplayProps.DisplayPropertyTypeName == prop.PropertyClass)
                            {
                                dispProps = keyValuePair.DisplayProps;
                                savedPropClass = prop.PropertyClass;
                                prop.PropertyClass = String.Empty;
                                break;
                            }
                        }
                    }
                    // Reached with a class still set only when no advanced set matched, because a
                    // match blanks PropertyClass.
                    if (!String.IsNullOrWhiteSpace(prop.PropertyClass) && groupSelected)
                    {
                        foreach (var keyValuePair in entManager.GetGroupedAdvancedDisplayPropertiesData())
                        {
                            if (keyValuePair.DisplayProps.DisplayPropertyTypeName == prop.PropertyClass)
                            {
                                dispProps = keyValuePair.DisplayProps;
                                savedPropClass = prop.PropertyClass;
                                prop.PropertyClass = String.Empty;
                                break;
                            }
                        }
                    }

                    // savedPropClass is passed so ValidateProperty can restore the class that was
                    // blanked above.
                    foreach (string splitVal in ValidateProperty(dispProps, prop, usesMinMax, errorBuilder, ent.EntityName, savedPropClass, out finished))
                    {
                        if(!usedProperties.Contains(splitVal)) usedProperties.Add(splitVal);
                    }

                    // The break leaves only this entity's managers; this clear covers the whole
                    // run's earlier mismatches.
                    if (finished) //once we have a successful match we dont have to ensure the rest.
                    {
                        errorBuilder.Clear();
                        break;
                    }
                }
            }
            HandlePropertyError(usedProperties, prop, errorBuilder);
        }

        /// <summary>
        /// Runs only when no mismatch was recorded, and compares the count of distinct matched
        /// values with the count of expected values. With expected "A╠B" and only "A" matched, 1
        /// differs from 2, so "B" is listed as not found; any converted form that is not among the
        /// matches is listed too.
        /// </summary>
        private void HandlePropertyError(List<string> usedProperties, PropertyData prop, StringBuilder errorBuilder)
        {
            if (errorBuilder.Length == 0 && usedProperties.Count != prop.SplitValues.Count)
            {
                List<string> propsNotFound = new List<string>();
                foreach (string expectedSplit in prop.SplitValues)
                {
                    if (!usedProperties.Contains(expectedSplit)) propsNotFound.Add(expectedSplit);
                }
                if(prop.ConvertedSplitValues != null) foreach (string expectedSplit in prop.ConvertedSplitValues)
                {
                    if (!usedProperties.Contains(expectedSplit)) propsNotFound.Add(expectedSplit);
                }
                if (propsNotFound.Any())
                    errorBuilder.AppendLine("We were expecting to find \"" + String.Join(", ", propsNotFound) +
                                            "\" in the properties set and they did not exist.");
            }
        }

        /// <summary>
        /// Reads the actual value from displayProps and compares it with the expected values. On a
        /// match it returns that value and sets finished. On a mismatch it appends messages and
        /// writes the result file.
        /// </summary>
        private List<string> ValidateProperty(DisplayPropertiesBase displayProps, PropertyData prop, bool usesMinMax, StringBuilder errorBuilder, string specificName, string savedPropClass, out bool finished)
        {
            List<string> usedSplit = new List<string>();
            finished = false;
            // Null means the caller did not blank the class, so the current class is the one to
            // restore.
            if (savedPropClass == null)
                savedPropClass = prop.PropertyClass;
            //We are looking at a specific entity that supports this property class.
            if (displayProps != null)
            {
                string propertyClass, error;
                // propertyClass holds the actual value as a string. A blank result means the
                // lookup failed, and error says why.
                propertyClass = PropertiesHelper.GetProperty(displayProps, prop.Name, prop.PropertyClass, prop.Category, out error);
                if (String.IsNullOrWhiteSpace(propertyClass))
                {
                    errorBuilder.AppendLine(error);
                }
                else
                {
                    // The limits are compared as strings before the value. A null expected limit
                    // differs from any non-null actual one.
                    if (usesMinMax)
                    {
                        string max, min, limitInfo;
                        max = PropertiesHelper.PropertyMax(displayProps, prop.Name, prop.PropertyClass, prop.Category, out limitInfo);
                        min = PropertiesHelper.PropertyMin(displayProps, prop.Name, prop.PropertyClass, prop.Category, out limitInfo);
                        if (prop.MaxValue != max) errorBuilder.AppendLine("When looking at \"" + specificName + "\", the max value for \"" + prop.Name + "\" was \"" + prop.MaxValue + "\" and we were expecting \"" + max + "\"");
                        if (prop.MinValue != min) errorBuilder.AppendLine("When looking at \"" + specificName + "\", the min value for \"" + prop.Name + "\" was \"" + prop.MinValue + "\" and we were expecting \"" + min + "\"");
                    }
                    // An exact match with any raw expected value ends the check and returns before
                    // the result-file step below.
                    if (prop.SplitValues.Contains(propertyClass))
                    {
                        if (!usedSplit.Contains(propertyClass)) usedSplit.Add(propertyClass);
                        prop.PropertyClass = savedPropClass;
                        finished = true;
                        return usedSplit;
                    }
                    // Conversion runs once per PropertyData, using the properties of the first
                    // entity that reaches this point.
                    if (prop.ConvertedSplitValues == null)
                    {
                        List<string> convertedValues = new List<string>();
                        foreach (string sv in prop.SplitValues)
                        {
                            string convertedValue = PropertiesHelper.ConvertValueToPropertyTypeString(displayProps,
                                                                                                       prop.Name,
                                                                                                       prop.PropertyClass,
                                                                                                       prop.Category, sv,
                                                                                                       out error);
                            if (!String.IsNullOrWhiteSpace(convertedValue)) convertedValues.Add(convertedValue);
                        }
                        prop.ConvertedSplitValues = convertedValues;
                    }
                    // This catches expected values written in a different form from the one the
                    // property reports. The mismatch message lists the converted values when there
                    // are any, otherwise the raw ones.
                    if (prop.ConvertedSplitValues.Contains(propertyClass))
                    {
                        if (!usedSplit.Contains(propertyClass)) usedSplit.Add(propertyClass);
                        prop.PropertyClass = savedPropClass;
                        finished = true;
                        return usedSplit;
                    }
                    else 
                    errorBuilder.AppendLine("When looking at \"" + specificName + "\", the property for \"" + prop.Name + "\" was \"" + propertyClass + "\" and we were expecting \"" + ((prop.ConvertedSplitValues != null && prop.ConvertedSplitValues.Any()) ? String.Join(", ", prop.ConvertedSplitValues) : String.Join(", ", prop.SplitValues)) + "\"");
                }
                // The builder may already hold messages from earlier entities or managers. The
                // actual value is written as new baseline data under the saved class; since the
                // file is overwritten, the last failing check's value is the one that remains.
                if (!String.IsNullOrEmpty(errorBuilder.ToString()))
                {
                    PropertyData convDat = new PropertyData(prop.Name, savedPropClass, prop.Category, propertyClass, prop.MinValue,
                                                             prop.MaxValue, prop.Path);
                    Dictionary<PropertyValidationItems, string> valDat = new Dictionary<PropertyValidationItems, string>
                        {
                            {PropertyValidationItems.Class, convDat.PropertyClass},
                            {PropertyValidationItems.Category, convDat.Category},
                            {PropertyValidationItems.Name, convDat.Name},
                            {PropertyValidationItems.Value, convDat.Value},
                            {PropertyValidationItems.Path, convDat.Path},
                            {PropertyValidationItems.Max, convDat.MaxValue},
                            {PropertyValidationItems.Min, convDat.MinValue}
                        };
                    using (StreamWriter sw = new StreamWriter(ResultFilePath, false))
                    {
                        foreach (string result in GenerateBaselineFileData(valDat))
                        {
                            sw.Write(result);
                        }
                    }
                }
                // Restores the class on the failure path too, so the next manager or entity starts
                // from the baseline class.
                prop.PropertyClass = savedPropClass;
            }
            return usedSplit;
        }

        /// <summary>
        /// Depth-first search that builds each node's path by joining DisplayPropertyName values
        /// with "-&gt;" from the root. It returns the first node whose path equals pathToMatch, so
        /// "A-&gt;B" finds child B of root A, and null when nothing matches.
        /// </summary>
        private DisplayPropertiesBase GetPropertiesBasedOnPath(DisplayPropertiesBase curProps, string pathToMatch, string curPath)
        {
            if (String.IsNullOrWhiteSpace(curPath))
            {
                curPath = curProps.DisplayPropertyName;
            }
            else
            {
                curPath = curPath + "->" + curProps.DisplayPropertyName;
            }
            if (pathToMatch == curPath) return curProps;

            foreach (DisplayPropertiesBase subProps in DisplayPropertyTracker.GetAllNecessaryProperties(curProps))
            {
                DisplayPropertiesBase checkProps = GetPropertiesBasedOnPath(subProps, pathToMatch, curPath);
                if (checkProps != null) return checkProps;
            }
            return null;
        }

        /// <summary>
        /// The returned data is used only when error is empty; EnsureLoadedFully sets error when a
        /// required field is missing.
        /// </summary>
        private PropertyData LoadData(out string error, out bool usesMinMax)
        {
            PropertyData data = LoadData_RobustFileHandling(out usesMinMax);
            data.EnsureLoadedFully(out error);
            return data;
        }

        /// <summary>
        /// Fields absent from the file stay null. The presence of Max or Min alone turns on limit
        /// checks and selects the constructor, even when the other limit is missing.
        /// </summary>
        private PropertyData LoadData_RobustFileHandling(out bool usesMinMax)
        {
            Dictionary<PropertyValidationItems, string> valDat = ReadFile<PropertyValidationItems>(BaselineFilePath);
            string category = null;
            string propertyClass = null;
            string name = null;
            string value = null;
            string path = null;
            string max = null;
            string min = null;
            usesMinMax = false;
            foreach (KeyValuePair<PropertyValidationItems, string> keyValuePair in valDat)
            {
                switch (keyValuePair.Key)
                {
                    case PropertyValidationItems.Category:
                        category = keyValuePair.Value;
                        break;
                    case PropertyValidationItems.Class:
                        propertyClass = keyValuePair.Value;
                        break;
                    case PropertyValidationItems.Max:
                        usesMinMax = true;
                        max = keyValuePair.Value;
                        break;
                    case PropertyValidationItems.Min:
                        usesMinMax = true;
                        min = keyValuePair.Value;
                        break;
                    case PropertyValidationItems.Name:
                        name = keyValuePair.Value;
                        break;
                    case PropertyValidationItems.Value:
                        value = keyValuePair.Value;
                        break;
                    case PropertyValidationItems.Path:
                        path = keyValuePair.Value;
                        break;
                }
            }
            if (usesMinMax) return new PropertyData(name, propertyClass, category, value, min, max, path);
            return new PropertyData(name, propertyClass, category, value, path);
        }
    }
}
