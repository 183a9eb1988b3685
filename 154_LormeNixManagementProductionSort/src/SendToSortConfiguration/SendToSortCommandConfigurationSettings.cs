using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Management.ProductionSortAdapter.Properties;

namespace LormeNix.Management.ProductionSortAdapter.SendToSortConfiguration
{
    /// <summary>
    /// Settings for one configured send-to-sort command. The Display flags control whether the
    /// dialog shows an option, the Is...Allowed flags act as gates that the adapter always sets to
    /// true when it applies saved settings, and the remaining properties hold the chosen values.
    /// ToXML and FromXML use the same "SendToSortCommandConfig" root name. Renaming a property or
    /// that root makes saved XML fail to load, or leaves the property at its default.
    /// </summary>
    public class SendToSortCommandConfigurationSettings : ICloneable
    {
        /// <summary>
        /// Gets or sets the description. This should be set to a short description that gets displayed to the user 
        /// to visually identify the different configurations that may be defined related to this report plugin.
        /// </summary>
        public string Description { get; set; }

        #region Preview settings

        /// <summary>
        /// Gets or sets a flag to show/hide the option to show the sort dialog for the user to change the settings before sort.
        /// </summary>
        public bool DisplaySortDialog { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the sort scheme selection.
        /// </summary>
        public bool DisplaySortSchemeSelection { get; set; }

        /// <summary>
        /// Gets or sets the selected sort scheme name.
        /// </summary>
        public string SelectedSortSchemeName { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the option to include linked entity picks, ie connectors.
        /// </summary>
        public bool DisplayIncludeSchemesOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to set the option to include linked entity picks, ie connectors.
        /// </summary>
        public bool IncludeSchemesOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the multi scheme option.
        /// </summary>
        public bool DisplayIncludeMultiSchemesOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to set the multi scheme option.
        /// </summary>
        public bool IncludeMultiSchemesOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the option for runs.
        /// </summary>
        public bool DisplaySeparateTrussRunsOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to set the option to for runs.
        /// </summary>
        public bool SeparateTrussRunsOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to allow the truss run separation.
        /// </summary>
        public bool IsSeparateTrussRunsAllowed { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the option to run the entity sort.
        /// </summary>
        public bool DisplayEntitySortOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to select whether or not to run the entity sort.
        /// </summary>
        public bool EntitySortOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the option to run the member sort.
        /// </summary>
        public bool DisplayMemberSortOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to select whether or not to run the member sort.
        /// </summary>
        public bool MemberSortOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the combining group selection.
        /// </summary>
        public bool DisplayCombiningGroupSelection { get; set; }

        /// <summary>
        /// Gets or sets the selected combining group name.
        /// </summary>
        public string SelectedCombiningGroupName { get; set; }

        #endregion

        #region FileOutput settings

        /// <summary>
        /// Gets or sets a flag to show/hide the option to write output files.
        /// </summary>
        public bool DisplayFileOutputOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to enable/disable the file output option itself.
        /// </summary>
        public bool FileOutputOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the option confirm file overwrites .
        /// </summary>
        public bool IsFileOutputAllowed { get; set; }

        #endregion

        #region ProductionGroup settings

        /// <summary>
        /// Gets or sets a flag to show/hide the option to create production groups.
        /// </summary>
        public bool DisplayCreateProductionGroupsOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to enable/disable the production group creation option itself.
        /// </summary>
        public bool CreateProductionGroupsOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the option to clear previous sort results.
        /// </summary>
        public bool DisplayClearPreviousSortResultsOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to enable/disable clearing previous sort results.
        /// </summary>
        public bool ClearPreviousSortResultsOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the production group creation option itself.
        /// </summary>
        public bool IsProductionGroupCreationAllowed { get; set; }

        #endregion

        #region SingleSort settings

        /// <summary>
        /// Gets or sets a flag to show/hide the selection to use single sort option.
        /// </summary>
        public bool DisplayUseSingleSortOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to use/not use the single sort file name option.
        /// </summary>
        public bool UseSingleSortOption { get; set; }

        /// <summary>
        /// Gets or sets the selected single sort file name.
        /// </summary>
        public string SelectedSingleSortName { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the option to confirm file overwrites .
        /// </summary>
        public bool IsSingleSortFileOutputAllowed { get; set; }

        #endregion

        #region OuputToDevice settings

        /// <summary>
        /// Gets or sets a flag to show/hide output to device option
        /// </summary>
        public bool DisplayOutputToDeviceOption { get; set; }

        /// <summary>
        /// Gets or sets the selected output device name
        /// </summary>
        public string SelectedOutputDeviceName { get; set; }

        /// <summary>
        /// Gets or sets a flag to enable/disable the send to device option itself..
        /// </summary>
        public bool OutputToDeviceOption { get; set; }

        /// <summary>
        /// Gets or sets a flag to show/hide the option confirm file overwrites .
        /// </summary>
        public bool IsOutputToDeviceAllowed { get; set; }

        #endregion

        /// <summary>
        /// Converts an instance of this class to a string of XML that represents the contents of the current instance.
        /// </summary>
        /// <param name="instance">Instance of a <see cref="SendToSortCommandConfigurationSettings"/></param>
        /// <returns>A string of XML that represents an instance of this class.</returns>
        public static string ToXML(SendToSortCommandConfigurationSettings instance)
        {
            // Stays null only if serialization throws before the writer is flushed. A normal call
            // always returns XML text.
            string result = null;

            // Writing to a StringWriter produces UTF-16 text in memory. The UTF-8 encoding set
            // below only affects the encoding declared in the XML header, because the XmlWriter
            // takes its encoding from the TextWriter.
            using (StringWriter sw = new StringWriter())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                // The output is indented so that stored configuration strings stay readable when
                // someone inspects or compares them.
                settings.Indent = true;
                settings.Encoding = new System.Text.UTF8Encoding(false);

                using (XmlWriter writer = XmlWriter.Create(sw, settings))
                {
#pragma warning disable CA1861 // Constant arrays used as arguments: In this case, there isn't another API that allows us to pass the same arguments with less of a memory burden
                    // The root is overridden to "SendToSortCommandConfig" instead of the class
                    // name. FromXML must pass the same XmlRootAttribute, or deserialization
                    // rejects the document because the root element does not match. No extra types
                    // are given as an empty list, which Mono needs where the framework takes null.
                    XmlSerializerFactory serializerFactory = new XmlSerializerFactory();
                    XmlSerializer serializer = serializerFactory.CreateSerializer(typeof(SendToSortCommandConfigurationSettings), null, Type.EmptyTypes, new XmlRootAttribute("SendToSortCommandConfig"), null);
#pragma warning restore CA1861 // Avoid constant arrays as arguments
                    // A null instance serializes to an element marked xsi:nil rather than
                    // throwing.
                    serializer.Serialize(writer, instance);
                    // The writer has not been disposed at this point, so the text is read from the
                    // StringWriter while still inside the using block. Serialize writes the whole
                    // document, end element included, before it returns.
                    result = sw.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Reads an instance of this class from XML
        /// </summary>
        [SuppressMessage("Microsoft.Security.Xml", "CA3057:DoNotUseLoadXml", Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("Microsoft.Security.Xml", "CA3056:XmlDocument InnerXml properties should  Required OutlierLimitX be resolved securely", Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Reviewed. Suppression is OK here.")]
        public static SendToSortCommandConfigurationSettings FromXML(string xml)
        {
            // A null argument and an empty string are handled differently. Null throws, while an
            // empty string returns null below, so callers must check the result for null.
            if (xml == null)
            {
                throw new ArgumentNullException(nameof(xml));
            }

            SendToSortCommandConfigurationSettings settingsObject = null;

            // Whitespace-only text does not take this branch. It goes on to LoadXml, which throws
            // an XmlException.
            if (string.IsNullOrEmpty(xml))
            {
                return settingsObject;
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities in the stored XML are never fetched
            // while the document loads.
            doc.XmlResolver = null;

            // Malformed XML throws XmlException here. The exception propagates to the caller, and
            // no partial settings object is returned.
            doc.LoadXml(xml);

            using (XmlNodeReader nodeReader = new XmlNodeReader(doc))
            {

#pragma warning disable CA1861 // Avoid constant arrays as arguments - In this case, there isn't another API that allows us to pass the same arguments with less of a memory burden
                XmlSerializerFactory serializerFactory = new XmlSerializerFactory();
                // This must use the same root override as ToXML. A document whose root is not
                // "SendToSortCommandConfig" throws InvalidOperationException from Deserialize.
                XmlSerializer serializer = serializerFactory.CreateSerializer(typeof(SendToSortCommandConfigurationSettings), null, Type.EmptyTypes, new XmlRootAttribute("SendToSortCommandConfig"), null);
#pragma warning restore CA1861 // Avoid constant arrays as arguments
                // Elements that are missing from older stored XML leave their properties at the C#
                // defaults: false for the flags and null for the names.
                settingsObject = (SendToSortCommandConfigurationSettings)serializer.Deserialize(nodeReader);
            }

            return settingsObject;
        }

        /// <summary>
        /// A shallow copy is enough here because every member is a bool or an immutable string, so
        /// the clone and the original share no mutable state.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
