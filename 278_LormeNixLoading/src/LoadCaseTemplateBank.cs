/*
 * Caches LoadCaseTemplateList objects by file name, so each load case file is parsed once per
 * bank. On a lookup miss, the file's dependent descriptions are read first, then its templates,
 * and the result is stored under that name.
 */
using System;
using System.Collections.Generic;
using LormeNix.Analogs.Analysis;

namespace LormeNix.Loading
{
    public class LoadCaseTemplateBank
    {
        private Dictionary<String, LoadCaseTemplateList> _masterList;

        public LoadCaseTemplateBank()
        {
            _masterList = new Dictionary<String, LoadCaseTemplateList>();
        }
        
        public Dictionary<String, LoadCaseTemplateList> MasterList
        {
            get
            {
                return _masterList;
            }
            set { _masterList = value; }
        }

        public void GetLCTemplateList(string name, out LoadCaseTemplateList value)
        {
            // Names are compared exactly as passed, so the same file under a differently written
            // path is read again. On a hit, every caller gets the same cached instance.
            if (!MasterList.TryGetValue(name, out value))
            {
                value = new LoadCaseTemplateList();
                value.ReadLoadCaseDependentDescriptions(name);
                value.ReadLoadCaseTemplates(name);
                MasterList.Add(name, value);
            }
        }
    }
}
