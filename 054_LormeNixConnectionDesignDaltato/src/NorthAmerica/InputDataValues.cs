/*
 * Gathers the input for one connection design: load and uplift durations written as percentages, a
 * header, a joist list and a TFSlope setting.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Daldaren.Shared.DisplayProperties;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	[XmlRepresentable]
	internal sealed class InputDataValues
	{
		#region Fields

		private Int32 loadDuration;
		private Int32 upliftDuration;
		private HeaderValues header;
		private IList<JoistValues> joistList = new List<JoistValues>();
		/// <summary>
		/// Starts as TFSlopeType.None at angle 0, whereas header starts null.
		/// </summary>
		private TFSlopeValues tfSlope = new TFSlopeValues(TFSlopeType.None, 0);

		#endregion Fields

		#region Publics

		public Int32 LoadDuration
		{
			[XmlElement]
			[XmlElementFormatter("{0} Percent")]
			get { return loadDuration; }
			set { loadDuration = value; }
		}

		public Int32 UpliftDuration
		{
			[XmlElement]
			[XmlElementFormatter("{0} Percent")]
			get { return upliftDuration; }
			set { upliftDuration = value; }
		}

		public HeaderValues Header
		{
			[XmlElement]
			get { return header; }
			set { header = value; }
		}

		/// <summary>
		/// The list is get-only and created empty, so callers add joists in place; it is serialized
		/// as JoistList with one Joist child for each entry.
		/// </summary>
		public IList<JoistValues> JoistList
		{
			[XmlEnumerableElement(Name = "JoistList", ChildName = "Joist")]
			get { return joistList; }
		}

		public TFSlopeValues TFSlope
		{
			[XmlElement]
			get { return tfSlope; }
			set { tfSlope = value; }
		}

		#endregion Publics
	}
}
