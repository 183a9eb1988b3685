/*
 * Reads an XML settings file into a list of LoadTestSettings, one for each test to run. When the
 * multiple-test node exists it takes precedence, and each of its entries becomes one setting;
 * otherwise the single-test node yields exactly one. Node paths and expected test names come from
 * the Resource class. CreateLoadTestSetting reads only the fields the named test needs, then adds
 * the loop count and wait time that every test has.
 */
using LormeNix.Management.LoadTest.Properties;
using System;
using System.Collections.Generic;
using System.Xml;

namespace LormeNix.Management.LoadTest
{
    public class LoadTestSettingsParser
    {
        public List<LoadTestSettings> GetLoadTestSettings(string settingsFilePath)
        {
            List<LoadTestSettings> loadTestSettings = new List<LoadTestSettings>();
            XmlDocument document = new XmlDocument();
            // Clearing the resolver keeps the document from fetching external DTDs or entities
            // while it loads.
            document.XmlResolver = null;
            document.Load(settingsFilePath);
            XmlNode testSettings = document.SelectSingleNode(Resource.NodeName_LoadTestSettings);
            XmlNode testSettingsMultiple = document.SelectSingleNode(Resource.NodeName_LoadTestMultiple);
            string name = string.Empty;

            if (testSettingsMultiple != null)
            {
                
                XmlNode singleTestSetting = testSettingsMultiple.SelectSingleNode(Resource.NodeName_TestName);
                while (singleTestSetting != null)
                {
                    // Removing the found entry before querying again is what moves the loop
                    // forward; without it SelectSingleNode would keep returning the same node. The
                    // entries are removed from the loaded document itself.
                    testSettingsMultiple.RemoveChild(singleTestSetting);
                    // In the multiple form the test name is the entry's first attribute, while the
                    // single form reads it from the inner text of a child node.
                    name = singleTestSetting.Attributes[0].Value;
                    loadTestSettings.Add(CreateLoadTestSetting(singleTestSetting, name));
                    singleTestSetting = testSettingsMultiple.SelectSingleNode(Resource.NodeName_TestName);
                }
            }
            else
            {
                name = testSettings.SelectSingleNode(Resource.NodeName_TestName).InnerText;
                loadTestSettings.Add(CreateLoadTestSetting(testSettings, name));
            }
            return loadTestSettings;
        }
        private LoadTestSettings CreateLoadTestSetting(XmlNode testSettings, string testName)
        {
            string modelPath = string.Empty;
            int waitTime = 0;
            int loopCount = 1;
            Guid importPatternId = Guid.Empty;
            string syncStructureReference = string.Empty;
            string syncOtReference = string.Empty;
            string reportName = string.Empty;
            string structureId = string.Empty;
            // Names are compared exactly and case-sensitively with the resource strings; a name
            // that matches none of them gets only a loop count and wait time.
            if (testName.Equals(Resource.TestName_ImportModel))
            {
                // An unparsable id leaves importPatternId as Guid.Empty, because TryParse writes
                // Empty on failure.
                Guid.TryParse(testSettings.SelectSingleNode(Resource.NodeName_ImportPatternId).InnerText, out importPatternId);
                modelPath = testSettings.SelectSingleNode(Resource.NodeName_ModelPath).InnerText;
            }
            else if(testName.Equals(Resource.TestName_ReSyncStructure ) || testName.Equals(Resource.TestName_ReCostStructure))
            {
                syncStructureReference = testSettings.SelectSingleNode(Resource.NodeName_SyncStructureReferenceTarget).InnerText;
                syncOtReference = testSettings.SelectSingleNode(Resource.NodeName_SyncOtReferenceTarget).InnerText;
            }
            else if(testName.Equals(Resource.TestName_RunReport))
            {
                reportName = testSettings.SelectSingleNode(Resource.NodeName_ReportName).InnerText;
                structureId = testSettings.SelectSingleNode(Resource.NodeName_StructureId).InnerText;
            }
            if (testSettings.SelectSingleNode(Resource.NodeName_LoopCount) != null)
            {
                // TryParse writes 0 on failure, so the count is reset to 1. Text "abc" gives 1,
                // "5" gives 5, and a missing node also gives 1.
                if (!int.TryParse(testSettings.SelectSingleNode(Resource.NodeName_LoopCount).InnerText, out loopCount))
                {
                    loopCount = 1;
                }
            }
            if (testSettings.SelectSingleNode(Resource.NodeName_WaitTime) != null)
            {
                if (!int.TryParse(testSettings.SelectSingleNode(Resource.NodeName_WaitTime).InnerText, out waitTime))
                {
                    waitTime = 0;
                }
            }

            LoadTestSettings settings = new LoadTestSettings(testName, modelPath, loopCount, waitTime, importPatternId, syncStructureReference,syncOtReference, reportName, structureId);
            return settings;
        }
    }
}
