using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Infrastructure.Entity
{
    [Serializable]
    public abstract class XmlSerializableBase : IXmlSerializableBase
    {
        protected XmlSerializableBase()
            : base()
        {
        }

        public virtual void OnBeforeXmlSerialize()
        {
        }

        public virtual void OnAfterXmlDeserialize()
        {
        }

        public virtual void OnDoneXmlSerialization()
        {
        }

        /// <summary>
        ///     Serializes states of attributes into an XML string.
        /// </summary>
        /// <returns>XML string that represents object states.</returns>
        /// <param name="typeName">the serialized type name.</param>
        public string ToXml(out string typeName)
        {
            // GetType gives the runtime subclass, so the serializer writes the derived type and
            // typeName lets FromXml rebuild that same subclass.
            Type callingType = GetType();

            typeName = callingType.AssemblyQualifiedName;
            var serializer = new XmlSerializer(callingType);
            // This hook runs before the try block, so if it throws, OnDoneXmlSerialization is
            // never called.
            OnBeforeXmlSerialize();
            try
            {
                using (var writer = new StringWriter())
                {
                    // Omitting the declaration keeps stored text compact; GenerateCheckSum still
                    // strips a declaration if one is present.
                    var xmlSettings = new XmlWriterSettings
                    {
                        OmitXmlDeclaration = true,
                    };

                    using (var xmlWriter = XmlWriter.Create(writer, xmlSettings))
                    {
                        // The XmlWriter must be disposed before reading the StringWriter so that
                        // all buffered output is flushed.
                        serializer.Serialize(xmlWriter, this);
                    }

                    return writer.ToString();
                }
            }
            finally
            {
                OnDoneXmlSerialization();
            }
        }

        public static XmlSerializableBase FromXml(string xml, string typeName)
        {
            var result = SerializationHelper.StringToObject<XmlSerializableBase>(xml, typeName);

            // The hooks run only on a non-null result; a null result is passed back to the caller
            // unchanged.
            if (result != null)
            {
                result.OnAfterXmlDeserialize();
                result.OnDoneXmlSerialization();
            }

            return result;
        }

        /// <summary>
        ///     Generates a CheckSum. XML must be validated outside before passed into this method.
        /// </summary>
        /// <param name="xml">XmlSerializableBase xml as a string. Include new line charactors.</param>
        /// <param name="dataId">Id of the calling object.</param>
        public static int GenerateCheckSum(String xml, Guid dataId)
        {
            // A null xml throws here, whereas ValidateCheckSum treats null or blank text as
            // corruption.
            var currentXml = xml ?? throw new ArgumentNullException(nameof(xml));

            // Assume that current XmlSerializableBase serialized to string
            // have this header which always the last included
            // <?xml version="1.0" encoding="utf-8"?>
            int startIndex = currentXml.LastIndexOf("?>");

            // If the header is found then try gets the result
            // then start finding '<' that gives final result
            if (startIndex >= 0)
            {
                int startElementIndex = currentXml.IndexOf("<", startIndex);
                if (startElementIndex >= 0)
                {
                    // Get new string
                    currentXml = currentXml.Substring(startElementIndex);
                }
            }

            // All whitespace, including spaces inside values, is removed, so reformatting the XML
            // or changing spaces in text does not change the sum.
            currentXml = currentXml
                .Replace("\r", String.Empty)
                .Replace("\n", String.Empty)
                .Replace("\t", String.Empty)
                .Replace(" ", String.Empty);

            int checkSum = HashCodeHelper.GetStableHashCode(currentXml);
            // (h << 5) + h is h * 33 in unchecked int arithmetic, mixed with the Id's hash; for
            // example h = 2 gives 66 ^ idHash.
            checkSum = ((checkSum << 5) + checkSum) ^ HashCodeHelper.GetStableHashCode(dataId);
            return checkSum;
        }

        /// <summary>
        /// Validates the XML Checksum to see if the xml has been tampered with.
        /// </summary>
        /// <exception cref="ConstraintException"></exception>
        public static void ValidateCheckSum(String xml, String typeName, Guid dataId, int? checkSum)
        {
            // Missing text, type name or sum is reported as the same corruption as a mismatched
            // sum.
            if (String.IsNullOrWhiteSpace(xml) ||
                String.IsNullOrWhiteSpace(typeName) ||
                !checkSum.HasValue ||
                checkSum.Value != GenerateCheckSum(xml, dataId))
            {
                throw new ConstraintException(
                    $"Data corruption has been detected for Id {dataId}. Users must not manually alter this data");
            }
        }
    }
}
