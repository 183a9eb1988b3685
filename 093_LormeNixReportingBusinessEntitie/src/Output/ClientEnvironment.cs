using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    [Serializable]
    public class ClientEnvironment
    {
        public const string RootElementName = "ClientEnvironment";
        private const string _userIdElementName = "UserId";
        private const string _seatIdElementName = "Me";
        private const string _localeElementName = "Locale";
        private const string _acrobatInstalledElementName = "IsAcrobatReaderInstalled";
        private const string _machineNameElementName = "MachineName";
        private const string _processIdElementName = "ProcessId";

        private Guid _userId;
        private string _seatId;
        private string _userLocale;
        private string _machineName;
        private Int32 _processId;
        private bool _isAcrobatReaderInstalled;
        
        /// <summary>
        /// The ID of the user that initiated the request that the XML is packaged for.
        /// </summary>
        public Guid UserId
        {
            get { return _userId; }
        }

        /// <summary>
        /// The name of the 'seat' (i.e. the machine name or terminal ID name) that the user initiated the request from.
        /// </summary>
        public string SeatId
        {
            get { return _seatId; }
        }

        /// <summary>
        /// The culture name of the locale of the user, which identifies the culture the user's UI uses.
        /// </summary>
        public string Locale
        {
            get { return _userLocale; }
        }

        /// <summary>
        /// The name of the machine the environment was captured on.
        /// </summary>
        public string MachineName
        {
            get { return _machineName; }
        }

        /// <summary>
        /// The ID of the process the environment was captured in.
        /// </summary>
        public Int32 ProcessId
        {
            get { return _processId; }
        }

        /// <summary>
        /// The indicator on whether the user's machine has Acrobat Reader installed.
        /// </summary>
        public bool IsAcrobatReaderInstalled
        {
            get { return _isAcrobatReaderInstalled; }
        }

        public ClientEnvironment(
            Guid userId,
            string seatId,
            bool isAcrobatReaderInstalled)
        {
            _userId = userId;
            _seatId = seatId;
            _userLocale = CultureInfo.CurrentCulture.Name;
            _isAcrobatReaderInstalled = isAcrobatReaderInstalled;
            _machineName = Environment.MachineName;
            _processId = Process.GetCurrentProcess().Id;
        }

        #region Serialisation

        public ClientEnvironment(
            XmlNode node)
        {
            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case _userIdElementName:
                            XmlHelper.Deserialise(childNode, _userIdElementName, Guid.TryParse, ref _userId);
                            break;
                        case _seatIdElementName:
                            _seatId = ReadSeatIdFromXml(childNode);
                            break;
                        case _localeElementName:
                            XmlHelper.Deserialise(childNode, _localeElementName, ref _userLocale);
                            break;
                        case _acrobatInstalledElementName:
                            XmlHelper.Deserialise(childNode, _acrobatInstalledElementName, Boolean.TryParse,
                                ref _isAcrobatReaderInstalled);
                            break;
                        case _machineNameElementName:
                            XmlHelper.Deserialise(childNode, _machineNameElementName, ref _machineName);
                            break;
                        case _processIdElementName:
                            XmlHelper.Deserialise(childNode, _processIdElementName, Int32.TryParse, ref _processId);
                            break;
                    }
                }
            }
        }

        public static void WriteToXml(XmlWriter writer, ClientEnvironment environment)
        {
            writer.WriteStartElement(RootElementName);
            XmlHelper.WriteGuidElement(writer, _userIdElementName, environment.UserId);
            XmlHelper.SerialiseObjectAsXml(writer, environment.SeatId, WriteSeatIdToXml);
            XmlHelper.Serialise(writer, _localeElementName, environment.Locale);
            XmlHelper.Serialise(writer, _acrobatInstalledElementName, environment.IsAcrobatReaderInstalled);
            XmlHelper.Serialise(writer, _machineNameElementName, environment.MachineName);
            XmlHelper.Serialise(writer, _processIdElementName, environment.ProcessId);
            writer.WriteEndElement();
        }

        // We want to store the seat ID as base64 for simplicity in parsing i.e. to avoid issues with valid machine names with characters that conflict with delimiters.
        private static void WriteSeatIdToXml(XmlWriter writer, string seatId)
        {
            writer.WriteStartElement(_seatIdElementName);

            // Do any suitable serialisation and convert to bytes, in order to write as binary content in the XML.
            // This writes a representation of the data in pure ASCII; the XML file itself may be encoded in a different fashion.
            byte[] seatIdBytes = Foundation.Utilities.Serialization.SerializationHelper.ToBytes(seatId);
            writer.WriteBase64(seatIdBytes, 0, seatIdBytes.Length);

            writer.WriteEndElement();
        }

        private static string ReadSeatIdFromXml(XmlNode node)
        {
            // Convert binary content in the XML to bytes, then deserialise the seat ID string; the binder refuses any other type.
            var formatter = new BinaryFormatter { Binder = new SeatIdSerializationBinder() };
            var seatId = Foundation.Utilities.Serialization.SerializationHelper.ToObject(formatter, Convert.FromBase64String(node.InnerText)) as string;

            return seatId;
        }

        /// <summary>
        /// Binds no type: the seat ID is written as a string, which the formatter reads without binding.
        /// </summary>
        private sealed class SeatIdSerializationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException(string.Format(CultureInfo.InvariantCulture, "A seat ID holds no {0}.", typeName));
            }
        }
        #endregion
    }
}
