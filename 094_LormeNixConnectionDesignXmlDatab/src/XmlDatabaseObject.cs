/*
 * Base class for stored objects: it gives each instance a fresh Guid, bases equality and hashing
 * on that Guid, and exposes static wrappers over XmlDatabaseCore.Query.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.ConnectionDesign.XmlDatabase
{
	 public class XmlDatabaseObject : ISerialise
  {
    private XmlNode _node;

    /// <summary>
    /// A new Guid is assigned at construction; deserialisation replaces it with the stored value
    /// through the Id setter.
    /// </summary>
    private Guid _id = Guid.NewGuid();

    public Guid Id
    {
	    get {return _id;}
	    set {_id = value;}
    }

    /// <summary>
    /// XmlIgnore keeps the live node out of the serialised XML.
    /// </summary>
    [XmlIgnore]
    public XmlNode Node
    {
	    get {return _node;}
	    set {_node = value;}
    }

    public override int GetHashCode()
    {
      return Id.GetHashCode();
    }
    
    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      // Objects of different runtime types are never equal, even when their Ids match.
      if (this.GetType() != obj.GetType())
        return false;

      return this.Id.Equals(((XmlDatabaseObject)obj).Id);
    }
    
    public static bool operator == (XmlDatabaseObject lhs, XmlDatabaseObject rhs)
    {
      // Casting to object avoids calling this operator again.
      if((object)lhs == null)
        return (object)rhs == null;
      return lhs.Equals(rhs);
    }
    public static bool operator != (XmlDatabaseObject lhs, XmlDatabaseObject rhs)
    {
      return !(lhs == rhs);
    }

    public XmlDatabaseObject() { }

	public static List<T> Query<T>(XmlDatabaseCore xmlDB, string query) where T : ISerialise
		{
			List<T> results = new List<T>();

			if (xmlDB != null)
		{
			results = xmlDB.Query<T>(query);
			}

			return results;
		}

    /// <summary>
    /// Returns the first match in document order, or default(T), which is null for a class, when
    /// nothing matches or xmlDB is null.
    /// </summary>
    public static T QuerySingle<T>(XmlDatabaseCore xmlDB, string query) where T : ISerialise
    {
      List<T> results = new List<T>();
      
      if (xmlDB != null)
      {
        results = xmlDB.Query<T>(query);
      }

	if (results.Count == 0)
	{
		return default(T);
	}

      return results[0];
    }

	public virtual string LegacyId ()
	{
		return string.Empty;
	}

	public virtual bool DataEquals(Object obj)
	{
		return false;
	}

	}
}
