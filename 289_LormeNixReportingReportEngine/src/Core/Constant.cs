using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Text that is not an expression (it does not start with '='): it stands as it is.
    /// </summary>
    [Serializable]
    internal class Constant : ConstantString
    {
        public Constant(string text) : base(text)
        {
        }
    }
}
