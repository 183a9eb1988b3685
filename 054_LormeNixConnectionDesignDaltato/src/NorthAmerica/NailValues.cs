/*
 * Holds one nail group of a design result: its use, type, quantity and name.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	[XmlRepresentable]
	internal class NailValues
	{
		#region Fields

		private Enum use;
		private Enum type;
		private int qty;
		private string name;

		#endregion Fields

		#region Constructors

		public NailValues()
		{
		}

		/// <summary>
		/// Copies the four properties; OutputDataValues uses this so that its copy owns separate
		/// NailValues objects.
		/// </summary>
		public NailValues(NailValues other)
		{
			Name = other.Name;
			Qty = other.Qty;
			Type = other.Type;
			Use = other.Use;
		}

		#endregion Constructors

		#region Publics

		public Enum Use
		{
			[XmlElement]
			get { return use; }
			set { use = value; }
		}

		public Enum Type
		{
			[XmlElement]
			get { return type; }
			set { type = value; }
		}

		public int Qty
		{
			[XmlElement]
			get { return qty; }
			set { qty = value; }
		}

		public string Name
		{
			[XmlElement]
			get { return name; }
			set { name = value; }
		}

		#endregion Publics

		#region Overrides

		/// <summary>
		/// Produces e.g. "10 x N on X" for Qty 10, Name N and Use X; Use must not be null because
		/// its ToString is called.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} x {1} on {2}", Qty, Name, Use.ToString());
		}

		#endregion Overrides
	}
}
