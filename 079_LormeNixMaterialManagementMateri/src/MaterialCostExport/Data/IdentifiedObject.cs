/*
 * Base for the export data classes. It gives each object an optional Guid plus a fallback local
 * text id, raises IdChanged the first time a Guid is assigned, and implements IXmlSerializable
 * with shared helpers that read and write id attributes. Subclasses override ReadXml and WriteXml:
 * they read their own attributes before calling base.ReadXml and write theirs after base.WriteXml.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;


 



namespace LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport.Data {
        public abstract class IdentifiedObject : IXmlSerializable {
                private Guid? _id;
                private string _localId = string.Empty;


                /// <summary>
                /// This is a public delegate field, not an event; dependent objects attach handlers
                /// to it that copy the new Guid.
                /// </summary>
                public EventHandler IdChanged;




                public IdentifiedObject() { }



                
                public IdentifiedObject(Guid id) {
                        _id = id;
                }




                #region Properties
                public Guid? Id { 
                        get { return _id; }
                        // The Id is set once only. Assigning null is ignored; assigning a Guid
                        // when none is set stores it and raises IdChanged; any assignment once a
                        // Guid exists throws, even of the same value or null.
                        set {
                                if (_id.HasValue)
                                        throw new InvalidOperationException("Cannot reassign an Id once a guid has been established.");

                                if (value.HasValue) {
                                        _id = value;

                                        OnIdChanged();
                                }
                        }
                }


                public string LocalId {
                        get { return string.IsNullOrEmpty(_localId) ? (_id.HasValue ? _id.Value.ToString() : string.Empty) : _localId; }
                }


                #endregion // Properties
 

                #region Methods
 
                protected virtual void OnIdChanged() {
                        if (IdChanged != null)
                                IdChanged(this, new EventArgs());
                }


                protected static void ReadId(XmlReader reader, string attribute, out Guid? guid, out string localId) {
                        localId = reader.GetAttribute(attribute) ?? string.Empty;

                        // Text that parses as a Guid sets the Guid and clears the local text;
                        // "row-12" leaves the Guid null and keeps "row-12"; a missing attribute
                        // gives null and an empty string.
                        if (Guid.TryParse(localId, out Guid id)) {
                                guid = id;
                                localId = string.Empty;
                        } else {
                                guid = (Guid?)null;
                        }
                }


                protected static void WriteId(XmlWriter writer, string attribute, Guid? guid, string localId) {
                        if (guid.HasValue)
                                writer.WriteAttributeString(attribute, guid.Value.ToString());
                        else
                                writer.WriteAttributeString(attribute, localId);
                }

                #endregion

 
                #region IXmlSerializable Members 

        public XmlSchema GetSchema() {
                 return (null);
         }


                public virtual void ReadXml(XmlReader reader) {
                        // This sets _id directly rather than through Id, so reading XML never
                        // raises IdChanged; Read then moves past the element, so every attribute
                        // must be read before this call.
                        ReadId(reader, "Id", out _id, out _localId);

                        reader.Read();
                }


                public virtual void WriteXml(XmlWriter writer) {
                        WriteId(writer, "Id", _id, _localId);
                }
                #endregion // IXmlSerializable Members 
        }
}
