/*
 * Holds an ordered set of test steps, plus a creator name and notes, as an IMacro. The constructor
 * is internal, so code outside this assembly gets instances from OrderMacroFactory.
 */
using MacroHelpers;
using MacroHelpers.UserTest;
using MacroHelpers.Validation;
using System;
using System.Collections.Generic;

namespace OrderProcessingCore
{
    public class OrderMacro : IMacro
    {
        #region fields
        private string _createdBy;
        private List<TestStep> _testSteps;
        private string _testNotes;
        #endregion fields

        #region constructor
        internal OrderMacro(params TestStep[] steps)
        {
            // The steps are copied into a new list, and CreatedBy defaults to the OS user name of
            // the current process.
            _testSteps = new List<TestStep>(steps);
            _createdBy = Environment.UserName;
        }
        #endregion constructor

        #region properties

        /// <summary>
        /// Get returns a new array on each call, and set copies the given array into a fresh list.
        /// </summary>
        public TestStep[] TestStep
        {
            get
            {
                return _testSteps.ToArray();
            }
            set
            {
                _testSteps = new List<TestStep>(value);
            }
        }

        public string CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
            {
                _createdBy = value;
            }
        }

        public string TestNotes
        {
            get
            {
                return _testNotes;
            }
            set
            {
                _testNotes = value;
            }
        }
        #endregion properties

        public void CleanBeforeSave() { }

        public void ResetForPlayback() { }
    }
}
