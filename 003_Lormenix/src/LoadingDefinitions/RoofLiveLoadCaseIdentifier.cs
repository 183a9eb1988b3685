/*
 * Names the roof live load case for one span pattern and direction sign, returning fixed
 * XML-marked names and LoadCase.LiveRoof; its only constructor needs both a pattern and a
 * direction.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.LoadingDefinitions{
    [Serializable]
	[XmlRepresentable]
	public sealed class RoofLiveLoadCaseIdentifier : PatternedLoadCaseIdentifier {
		public RoofLiveLoadCaseIdentifier(LoadSpanPattern pattern, LoadDirectionSign direction) : base(pattern, direction) {
		}

		public override string NameAbbreviated {
			[XmlElement]
			get {
				return "Lr";
			}
		}

		public override string NameGeneral {
			[XmlElement]
			get {
				return "Roof Live";
			}
		}

		public override LoadCase LoadCase {
			[XmlElement]
			get {
				return LoadCase.LiveRoof;
			}
		}
		
		/// <summary>
		/// Compares only what the base class compares; no fields are added here.
		/// </summary>
		public override bool SameContents(LoadCaseIdentifier other) {
			return base.SameContents(other);
		}
	}
}
