/*
 * Wraps an engine Marker for the designer, exposing its type, size and style as change-notifying
 * properties and writing it back out as a Marker XML element. The constructor fills in a missing
 * Size or Style on the underlying marker before wrapping it, so the wrappers and later checks
 * never see null.
 */
using System;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	[Serializable]
	public class DesignMarker : BaseDesignItem
	{
		private LormeNix.Reporting.ReportEngine.Core.Marker _rdlMarker;
		private DesignRSize _Size;
		private DesignStyle _Style;

		internal DesignMarker(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.Marker rdlMarker)
			: base(parent, rdlMarker)
		{
			_rdlMarker = rdlMarker;

			if (_rdlMarker.Size == null)
				_rdlMarker.Size = CreateRDLRSize(RelativeTo.NotSet);
			_Size = new DesignRSize(parent, _rdlMarker.Size);

			if (_rdlMarker.Style == null)
				_rdlMarker.Style = CreateRDLStyle();
			_Style = new DesignStyle(parent, _rdlMarker.Style);
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal MarkerTypeEnum Type
		{
			get { return _rdlMarker.Type; }
			set
			{
				// Notification is raised only on an actual change, so assigning the current value
				// is silent.
				if (_rdlMarker.Type != value)
				{
					_rdlMarker.Type = value;
					OnPropertyChanged("Type");
				}
			}
		}
		[Expandable(ExpansionMode.NotVisible)]
		public DesignRSize Size { get { return _Size; } }

		[Expandable(ExpansionMode.NotVisible)]
		public DesignStyle Style { get { return _Style; } }

		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			get
			{
				// The marker counts as populated when any part differs from its empty state. A
				// size whose original text is "0pt" is treated as unset, which matches the default
				// passed when Size is written in ToXml.
				return _rdlMarker.Type != MarkerTypeEnum.NotSet ||
					_Size.Original != "0pt" ||
					_Style.IsPopulated;
			}
		}

		internal override void ToXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("Marker");

			if (_rdlMarker.Type != MarkerTypeEnum.NotSet)
				writer.WriteElementString("Type", _rdlMarker.Type.ToString());

			Helpers.RdlPersistenceHelper.Serialize(writer, "Size", _Size.Original, "0pt");
			Helpers.RdlPersistenceHelper.Serialize(writer, _Style);

			writer.WriteEndElement();
		}
	}
}
