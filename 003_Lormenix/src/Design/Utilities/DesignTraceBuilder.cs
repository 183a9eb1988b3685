/*
 * Routes every static call to one shared XmlTraceFileBuilder, so all callers add to the same
 * trace. The builder is created on first use and kept for the life of the process.
 */
using System.Xml.Linq;

namespace Lormenix.Design.Utilities
{
    public static class DesignTraceBuilder
    {
        /// <summary>
        /// Stays null until first read through Instance. Nothing here resets it, so each later
        /// tracing session reuses the same builder.
        /// </summary>
        private static LormeNix.Foundation.Utilities.Xml.XmlTraceFileBuilder _instance;
        private static LormeNix.Foundation.Utilities.Xml.XmlTraceFileBuilder Instance
        {
            get
            {
                // Any member creates the builder on first use, even a plain read of
                // IsTracingActive or OutputFolderPath.
                if (_instance == null)
                {
                    _instance = new LormeNix.Foundation.Utilities.Xml.XmlTraceFileBuilder();
                }
                return _instance;
            }
        }

        public static void BeginTracing(string fileName, string outputFolderPath)
        {
            Instance.BeginTracing(fileName, outputFolderPath);
        }

        public static bool IsTracingActive
        {
            get { return Instance.IsTracingActive; }
        }

        public static string OutputFolderPath
        {
            get { return Instance.OutputFolderPath; }
        }

        public static void AddTraceElement(XElement element)
        {
            Instance.AddTraceElement(element);
        }

        public static void AddTraceElement(string elementName, object elementObject)
        {
            Instance.AddTraceElement(elementName, elementObject);
        }

        public static void CompleteTracing()
        {
            Instance.CompleteTracing();
        }
    }
}
