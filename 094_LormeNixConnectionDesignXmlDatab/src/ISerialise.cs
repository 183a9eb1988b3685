/*
 * Contract for stored objects: a Guid and the XmlNode holding their XML.
 */
using System;
using System.Xml;

namespace LormeNix.ConnectionDesign.XmlDatabase
{
	public interface ISerialise
	{
		Guid Id { get; set; }
		XmlNode Node { get; set; }
	}
}
