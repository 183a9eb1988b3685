// Part of LormeNix.ProductionShared.Driver, which no part of the suite holds; written from its
// callers with only the members they use.
using System;
using System.Xml.Linq;

namespace LormeNix.ProductionShared.Driver.FileControlInterface
{
    /// <summary>Which main input file a conversion needs.</summary>
    public enum MajorFileRequired
    {
        None,
    }

    /// <summary>Which further input file a conversion needs.</summary>
    public enum MinorFileRequired
    {
        None,
    }

    /// <summary>
    /// Reads a conversion control's configuration: an XML document whose root holds the folder of
    /// the conversion data (<c>DataFilePath</c>) and the folder of the log (<c>LogFilePath</c>).
    /// </summary>
    public class DataFileControl
    {
        public string DataFilePath { get; private set; }

        public string LogFilePath { get; private set; }

        /// <summary>The last error met, when <see cref="ErrorStringValid"/> is set.</summary>
        public string LastError { get; private set; }

        public bool ErrorStringValid { get; private set; }

        /// <summary>Reads the configuration file at the given path.</summary>
        public bool ReadConfigurationData(string configurationFile)
        {
            XDocument configuration;
            try
            {
                configuration = XDocument.Load(configurationFile);
            }
            catch (Exception exception)
            {
                return Fail(exception.Message);
            }

            return ReadConfigurationData(configuration);
        }

        public bool ReadConfigurationData(XDocument configuration)
        {
            var root = configuration?.Root;
            DataFilePath = (string)root?.Element("DataFilePath");
            LogFilePath = (string)root?.Element("LogFilePath");
            if (DataFilePath == null || LogFilePath == null)
            {
                return Fail("The configuration names no DataFilePath or no LogFilePath.");
            }

            ErrorStringValid = false;
            LastError = null;
            return true;
        }

        private bool Fail(string error)
        {
            LastError = error;
            ErrorStringValid = true;
            return false;
        }
    }
}
