/*
 * Turns design units and a configuration dictionary into unit settings and an XmlPanelScheme,
 * keeping errors as it goes. Each failure sets a ConvertResult and adds an exception to one shared
 * list. For the failures they catch, the Try methods return false instead of throwing. Callers run
 * TrySetInternalUnits and TryParseConfigurationValues first, then read the combined state through
 * GetOutputResult or GetOutputMultiResult.
 */
using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    public class XMLValidator
    {
        /// <summary>
        /// The shown code never clears these two fields, so an earlier failure stays on the
        /// instance after later calls succeed.
        /// </summary>
        private List<Exception> _exceptionList = new List<Exception>();
        private ConvertResult _convertResult = ConvertResult.Success;

        private const string ERROR_MARK = "ERR: ";
        private const string OUTPUT_FORMAT_WALL_XML = "DralaLor_Panel";
        private const string OUTPUT_FORMAT_TRUSS_XML = "DralaLor_Truss";
        private const string USE_FLOOR_ASSEMBLY_KEY = "UseFloorAssembly";

        public ConvertResult ConvertResult
        {
            get { return _convertResult; }
            set { _convertResult = value; }
        }
        public List<Exception> ExceptionList
        {
            get { return _exceptionList; }
            set { _exceptionList = value; }
        }

        /// <summary>
        /// Matches the design-unit name to an InternalUnits value. If no name matches, nothing is
        /// set and the method still returns true. A throw from either setter is recorded as a
        /// failure.
        /// </summary>
        public bool TrySetInternalUnits(DesignUnits designUnits)
        {
            if (Enum.TryParse(designUnits.ToString(), out InternalUnits internalUnits))
            {
                try
                {
                    UnitsAPI.Instance.SetInternalUnits(internalUnits);
                    Tolerance.InitializeUnits(internalUnits);
                }
                catch (Exception)
                {
                    NotifyError(ConvertResult.Failure, SET_INTERNAL_UNITS_FAILED);
                    return false;
                }
            }

            return true;
        }

        public bool TryParseConfigurationValues(Dictionary<string, string> configurationValues, LayoutHelper layoutHelper, out XmlPanelScheme scheme)
        {
            scheme = null;

            // A null or empty dictionary fails at once with InvalidData, without the prefix that
            // NotifyError adds.
            if (configurationValues == null || configurationValues.Count == 0)
            {
                _exceptionList.Add(new Exception(INCORRECT_DATA_PROFILE));
                _convertResult = ConvertResult.InvalidData;
                return false;
            }

            try
            {
                // Only InvalidOperationException, which XmlSerializer raises for malformed XML,
                // and FormatException from bool.Parse are caught; any other exception reaches the
                // caller.
                scheme = ParseConfigurationValues(configurationValues);
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is FormatException)
            {
                scheme = null;
                NotifyError(ConvertResult.InvalidData, ex.Message);
                return false;
            }
            // An empty part list is filled from the layout helper's wall member markings, whether
            // it came empty from the XML or from a scheme built with no format key.
            if (!scheme.PartDefinitionList.Any())
            {
                scheme.PartDefinitionList = layoutHelper.GetWallMemberMarking();
            }

            return true;
        }
        private XmlPanelScheme ParseConfigurationValues(Dictionary<string, string> configurationValues)
        {
            XmlPanelScheme scheme = new XmlPanelScheme();
            // With no format key the default-built scheme is returned. If both keys exist, the
            // truss XML is read last and replaces the wall result.
            if (configurationValues.ContainsKey(OUTPUT_FORMAT_WALL_XML))
            {
                scheme = Deserialize<XmlPanelScheme>(configurationValues[OUTPUT_FORMAT_WALL_XML]);
            }
            if (configurationValues.ContainsKey(OUTPUT_FORMAT_TRUSS_XML))
            {
                scheme = Deserialize<XmlPanelScheme>(configurationValues[OUTPUT_FORMAT_TRUSS_XML]);
            }
            // Applied after deserializing, so it overrides any value in the XML; bool.Parse
            // accepts only true or false, in any letter case.
            if (configurationValues.ContainsKey(USE_FLOOR_ASSEMBLY_KEY))
            {
                scheme.IsUseFloorAssembly = bool.Parse(configurationValues[USE_FLOOR_ASSEMBLY_KEY]);
            }

            return scheme;
        }
        private T Deserialize<T>(string value) where T : class
        {
            using (TextReader reader = new StringReader(value))
            {
                var ser = new XmlSerializer(typeof(T));

                return ser.Deserialize(reader) as T;
            }
        }

        public const string INCORRECT_DATA_PROFILE = "Missing input configuration data.";
        public const string SET_INTERNAL_UNITS_FAILED = "Failed to set internal units.";

        /// <summary>
        /// Each call replaces the result, so the last error decides the outcome, while every
        /// message is kept with the ERR prefix.
        /// </summary>
        public void NotifyError(ConvertResult convertResult, string errorMessage)
        {
            _convertResult = convertResult;
            _exceptionList.Add(new Exception(ERROR_MARK + errorMessage));
        }

        public OutputResult GetOutputResult()
        {
            return new OutputResult(_convertResult, _exceptionList);
        }
        public OutputMultiResult GetOutputMultiResult()
        {
            return new OutputMultiResult(_convertResult, _exceptionList);
        }
    }
}
