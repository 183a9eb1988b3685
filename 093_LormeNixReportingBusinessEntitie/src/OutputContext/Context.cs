/*
 * Holds an output context made of a context string, an optional block id and a collection of
 * parameter values, and converts it to and from XML. WriteToXml writes an element named by
 * RootElementName holding Id, ContextString and ParameterValues. The XmlNode constructor reads
 * those same child names back in any order. BlockId is not part of that XML. Readers see parameter
 * values through a read-only view, while GetEditableParameterValues hands out the underlying
 * collection for changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using static System.FormattableString;

using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Resources;
using System.Data.SqlTypes;

namespace LormeNix.Reporting.BusinessEntities.OutputContext
{
    [Serializable]
    public class Context : CacheableEntity
    {
        public const string RootElementName = "OutputContext";

        private const string _contextStringElementName = "ContextString";
        private const string _parameterValuesElementName = "ParameterValues";

        private string _contextString;
        private Guid? _blockId;
        private EntityCollection<ParameterValue> _parameterValues;

        /// <summary>
        /// Set through the ref argument in ParameterValues; NonSerialized keeps it out of binary
        /// serialization.
        /// </summary>
        [NonSerialized, ClientOnly]
        private ReadOnlyObservableCollection<ParameterValue> _readOnlyParameterValues;

        public string ContextString
        {
            get { return _contextString; }
            set 
            { 
                _contextString = value; 
            }
        }

        public IReadOnlyList<ParameterValue> ParameterValues
        {
            get
            {
                // The cache field is passed by ref so the helper can store the view it creates
                // there.
                return _parameterValues.LazyCreateReadOnlyObservableCollection<ParameterValue>(ref _readOnlyParameterValues);
            }
        }

        public Guid? BlockId
        {
            get { return _blockId; }

            set
            {
                Guid? newValue = value;

                // Notifies only on a real change, so assigning the same value (including null to
                // null) raises nothing.
                if (_blockId != newValue)
                {
                    _blockId = newValue;
                    OnPropertyChanged(nameof(BlockId));
                }
            }
        }

        public Context()
        {
            // Every constructor creates the collection, so _parameterValues is never null for
            // WriteToXml or GetEditableParameterValues.
            _parameterValues = new EntityCollection<ParameterValue>();
        }

        public Context(string contextString)
        {
            _parameterValues = new EntityCollection<ParameterValue>();
            _contextString = contextString;
        }

        public Context(Guid id, string contextString, Guid? blockId, SqlBinary timestamp) : base(id)
        {
           _parameterValues = new EntityCollection<ParameterValue>();

            _contextString = contextString;
            _blockId = blockId;

            TimeStamp = timestamp;
        }

        public Context(XmlNode node)
        {
            _parameterValues = new EntityCollection<ParameterValue>();

            // Only element children are read, and unrecognised element names fall through the
            // switch, so child order does not matter.
            foreach (XmlNode child in node)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    switch (child.Name)
                    {
                        case "Id":
                            // Guid.TryParse is handed to the helper as the parser for the Id text.
                            XmlHelper.Deserialise(child, "Id", Guid.TryParse, ref _id);
                            break;

                        case _contextStringElementName:
                            XmlHelper.Deserialise(child, _contextStringElementName, ref _contextString);
                            break;

                        case _parameterValuesElementName:
                            XmlHelper.DeserialiseObjectCollection(child, _parameterValuesElementName, _parameterValues, "ParameterValue", new XmlHelper.ReadFromXml<ParameterValue>(ParameterValue.ReadFromXml));
                            break;
                    }
                }
            }

            // ContextString is the one required element; if it was absent, a deserialisation error
            // is raised using a resource format key and the id read so far.
            if (_contextString == null) XmlHelper.RaiseDeserialisationError(ReportingResourceHelper.GetResourceString, "JobPersistence_ContextContextStringErrorFormat", _id);
        }

        public EntityCollection<ParameterValue> GetEditableParameterValues()
        {
            // Returns the live collection, not a copy, so edits change this context directly.
            return _parameterValues;
        }

        public static void WriteToXml(XmlWriter writer, Context context)
        {
            writer.WriteStartElement(RootElementName);

            XmlHelper.WriteGuidElement(writer, "Id", context.Id);
            XmlHelper.Serialise<string>(writer, _contextStringElementName, context.ContextString, null);
            // Uses the private field so the underlying collection is written rather than the
            // read-only view.
            XmlHelper.SerialiseObjectsAsXml<ParameterValue>(writer, _parameterValuesElementName, "ParameterValue", context._parameterValues, ParameterValue.WriteToXml);

            writer.WriteEndElement();
        }
    }
}
