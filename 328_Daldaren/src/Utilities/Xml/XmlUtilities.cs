using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Daldaren.Utilities.Xml
{
    /// <summary>
    /// Utilities class for working with XML - Schema defintions in this class is minimalized because of running in 64 bit. Compiled Shemas are not ran any where in 64 bit. All XSD Schemas utilized in code need to be redefined prior to running them.
    /// Additional workarounds to loading xml web sources is being utilized - xml usage under 64 bit uses a different URIXMLResolver object to correct this problem.
    /// </summary>
    public static class XmlUtilities
    {
        #region Schema Validation

        /// <summary>
        /// Validates an XmlDocument object to an external schema. Best using validate strategy.
        /// </summary>
        /// <param name="xmlDoc">The XmlDocument object to validate to an external schema.</param>
        /// <param name="nameSpace">The Schema.Namespace value to use to add schemas for object to xmlDoc.Schemas.</param>
        /// <param name="schemaUri">the schema Uri we are validating against.</param>
        /// <param name="errorMsg">Out errorMsg is appended with Validation errors.</param>
        /// <remarks>Use of a class object for event handling will work outside of RTC clinets, handling events within an
        /// anonomous delegate or lambda function on the application thread, at doc.Validate, will result in a
        /// threading error relayed to the Windows event log as an un-handled asynchronous exception
        /// error.</remarks>
        public static bool ValidateXmlDocToSchema(XmlDocument xmlDoc, string nameSpace, string schemaUri, out string errorMsg)
        {
            errorMsg = string.Empty;
            ValidateEventInfo info = new ValidateEventInfo();
            ValidationEventHandler valEvents = new ValidationEventHandler(info.HandleEvent);
            bool retVal = true;
            try
            {
                // A deep clone is validated so that adding schemas and the validation info never
                // change the caller's document.
                XmlDocument clonedDoc = xmlDoc.CloneNode(true) as XmlDocument;
                clonedDoc.Schemas.Add(nameSpace, schemaUri);
                clonedDoc.Validate(valEvents);
            }
            catch (Exception e)
            {
                // Load or compile errors of the schema end up here; validation events are reported
                // through info instead.
                errorMsg = e.Message + " ";
                retVal = false;
            }

            if (info.EventOccured)
            {
                // Only the last validation message is kept, because the handler overwrites it on
                // every event.
                errorMsg += info.EventMessage;
                retVal = false;
            }

            return retVal;
        }
        #endregion

        #region Utilities

        /// <summary>
        /// Extract the InnerText from an XmlNodeList object into list of string
        /// </summary>
        public static List<string> GetInnerTextList(XmlNodeList xmlNodeList)
        {
            List<string> lst = new List<string>();
            // Throws InvalidCastException if the list holds a node that is not an element, such as
            // text.
            foreach (XmlElement listItem in xmlNodeList)
            {
                lst.Add(listItem.InnerText);
            }

            return lst;
        }

        /// <summary>
        /// Load file into MSXML Dom Documnet object, returns True if successful, False if not, also returns error message if an exception occured in load.
        /// </summary>
        /// <param name="xmlFile">The file to load and create the XmlDocument object tree for editing.</param>
        /// <param name="xmlDoc">The XmlDocument object reference returned if the load was sucessful.</param>
        /// <param name="errMsg">Any error messages are returned via this parameter.</param>
        /// <returns>True if load, caught exception False if not, errors in two cases: Can't load, there is an exception in load.</returns>
        public static bool GetLoadedXmlDocumentObject(string xmlFile, out XmlDocument xmlDoc, out string errMsg)
        {
            errMsg = string.Empty;
            xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(xmlFile);
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does the XmlDocument object have an instance of a child tag named 'string tagName' and returns a reference to the corresponding xml element is 'true' is returned.
        /// </summary>
        /// <param name="xmlDoc">XmlDocument containing an instance of child xmlelement named 'string tagName'.</param>
        /// <param name="tagName">the tag to search for on xmlDoc.</param>
        /// <param name="childXmlElement">the found child xmlelement in the collection retrieved by GetElementByTagName</param>
        public static bool ChildTagExists(XmlDocument xmlDoc, string tagName, out XmlElement childXmlElement)
        {
            childXmlElement = null;

            XmlNodeList nodeList = xmlDoc.GetElementsByTagName(tagName);
            if (nodeList.Count > 0)
            {
                // GetElementsByTagName searches all descendants in document order, so this is the
                // first match at any depth, not just a direct child.
                childXmlElement = nodeList[0] as XmlElement;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does the XmlElement object have an instance of a child tag named 'string tagName' and returns a reference to the corresponding xml element is 'true' is returned.
        /// </summary>
        /// <param name="xmlElement">The XmlElement node containing an instance of child xmlelement named 'string tagName'.</param>
        /// <param name="tagName">the tag to search for on xmlDoc.</param>
        /// <param name="childXmlElement">the found child xmlelement if it exists.</param>
        public static bool ChildTagExists(XmlElement xmlElement, string tagName, out XmlElement childXmlElement)
        {
            childXmlElement = null;

            XmlNodeList nodeList = xmlElement.GetElementsByTagName(tagName);
            if (nodeList.Count > 0)
            {
                childXmlElement = nodeList[0] as XmlElement;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does the XmlElement object have an instance of a child tag named 'string tagName' and returns the InnerText of the child element if 'true' is returned.
        /// </summary>
        /// <param name="xmlElement">The XmlElement node containing an instance of child xmlelement named 'string tagName'.</param>
        /// <param name="tagName">the tag to search for on xmlElement.</param>
        /// <param name="childInnerText">the found child InnerText on xmlelement.</param>
        public static bool ChildTagExists(XmlElement xmlElement, string tagName, out string childInnerText)
        {
            childInnerText = string.Empty;

            XmlElement childXmlElement;
            if (ChildTagExists(xmlElement, tagName, out childXmlElement))
            {
                childInnerText = childXmlElement.InnerText;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does the XmlElement object have an instance of a child tag named 'string tagName', but all true casses the integerValue is parsable. Else the integerValue will == int.MinValue.
        /// </summary>
        /// <param name="xmlElement">The XmlElement node containing an instance of child xmlelement named 'string tagName'.</param>
        /// <param name="integerValue">the integer parsed if successful.</param>
        public static bool ChildTagIntegerExists(XmlElement xmlElement, string tagName, out int integerValue)
        {
            // On false the value may also be 0, because a failed TryParse overwrites the
            // int.MinValue set here.
            integerValue = int.MinValue;

            string childInnerText;
            if (!ChildTagExists(xmlElement, tagName, out childInnerText))
                return false;

            return int.TryParse(childInnerText, out integerValue);
        }

        /// <summary>
        /// Does the XmlElement object have an attribute named 'string attributeName'.
        /// </summary>
        /// <param name="xmlElement">The XmlElement node containing an instance of a specified attribute.</param>
        /// <param name="attributeName">the attribute to search for.</param>
        /// <param name="attributeValue">a reference to attribute value if it exists.</param>
        public static bool AttributeExists(XmlElement xmlElement, string attributeName, out string attributeValue)
        {
            attributeValue = string.Empty;

            if (xmlElement.HasAttribute(attributeName))
            {
                attributeValue = xmlElement.Attributes[attributeName].InnerText;
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Ensures multiple potential threads of execution events can be handled in a cross threaded enviornment...
        /// </summary>
        private class ValidateEventInfo
        {
            private bool eventOccured = false;
            private string eventMessage = string.Empty;

            /// <summary>
            /// An event happed on event callback if true.
            /// </summary>
            public bool EventOccured { get { return eventOccured; } }
            /// <summary>
            /// If 'EventOccured == true' this property give the event message. An anomaly could be thrown from a separate thread as a generic thread exception, if this class isn't employeed.
            /// </summary>
            public string EventMessage { get { return eventMessage; } }

            /// <summary>
            /// Stores event equals true and the event args arguments in 'this' class members.
            /// </summary>
            public void HandleEvent(object sender, ValidationEventArgs args)
            {
                eventOccured = true;
                eventMessage = args.Message;
            }

            /// <summary>
            /// Reset 'this' object's state to constructed (default) state.
            /// </summary>
            public void Reset()
            {
                eventOccured = false;
                eventMessage = string.Empty;
            }
        }
    }
}
