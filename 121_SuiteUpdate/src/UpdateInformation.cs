/*
 * Holds the update's settings, deserialized once per AppDomain from an embedded XML resource and
 * shared through the read-only Instance. The install search reads its ApplicationGUID and DataSet
 * to choose which installs to update.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace SuiteUpdate
{
    public class UpdateInformation : IUpdateInformation
    {
        #region Class constants and statics
        private static readonly IUpdateInformation _instance;
        private string _suiteVersion;
        private Guid _applicationGUID;
        private string _dataSet;
        #endregion

        #region Constructors
        /// <summary>
        /// XmlSerializer fills the public read-write properties through the implicit parameterless
        /// constructor. Malformed XML throws here, which surfaces as a TypeInitializationException
        /// on first use of the class.
        /// </summary>
        static UpdateInformation()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(UpdateInformation));
            using (StringReader xmlReader = new StringReader(Properties.Resources.UpdateInformation))
            {
                _instance = (IUpdateInformation) serializer.Deserialize(xmlReader);
            }
        }
        #endregion

        #region Public Properies
        public string SuiteVersion
        {
            get { return _suiteVersion;  }
            set{ _suiteVersion = value; }
        }

        public Guid ApplicationGUID
        {
            get { return _applicationGUID; }
            set { _applicationGUID = value; }
        }

        public string DataSet
        {
            get { return _dataSet; }
            set { _dataSet = value; }
        }

        public static IUpdateInformation Instance
        {
            get { return _instance; }
        }
        #endregion
    }
}
