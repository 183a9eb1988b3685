/*
 * Holds a label's name and design tag, serialized as the XML attributes Name and DesignTag. It
 * derives a display name from either value and offers null-aware equality checks for single labels
 * and for label arrays.
 */
using System;
using System.Xml.Serialization;
using System.Linq;

namespace MacroHelpers.UserTest
{
	public class Label
	{
		private string labelText;
		private string designTag;

		///<summary>
		/// required for deserialization
		///</summary>
		private Label() { }

		public Label(string name, string designTag)
		{
			this.labelText = name;
			this.designTag = designTag;
		}


		public string DisplayName
		{
			get
			{
				// The text "ByLocation" counts as no name, so the design tag is used instead.
				if (!string.IsNullOrEmpty(Text) && Text != "ByLocation")
				{
					return Text;	
				}
				else if (!string.IsNullOrEmpty(DesignTag))
				{
					// For a tag such as "A.B.C|x", the part before the first '|' is "A.B.C", and
					// its last dot-separated segment "C" is returned; a tag with neither character
					// is returned whole.
					return DesignTag.Split('|')[0].Split('.').Last();
				}
				else
				{
					return string.Empty;
				}
			}
		}

		[XmlAttribute("Name")]
		public string Text
		{
			get { return this.labelText; }
			set
			{
				this.labelText = value;
			}
		}

		[XmlAttribute]
		public string DesignTag
		{
			get { return this.designTag; }
			set
			{
				this.designTag = value;
			}
		}

		public static bool SameContents(Label labelA, Label labelB)
		{
			if (labelA == null && labelB == null) return true;
			if (labelA != null && labelB == null || labelA == null && labelB != null) return false;
			
			return labelA.labelText == labelB.labelText && labelA.designTag == labelB.designTag;
		}

		/// <summary>
		/// Order matters: arrays match only when they have equal length and equal labels at each
		/// index. A null array matches only another null array.
		/// </summary>
		public static bool SameLabels(Label[] labelsA, Label[] labelsB)
		{
			if (labelsA == null && labelsB == null) return true;
			if (labelsA != null && labelsB == null || labelsA == null && labelsB != null) return false;
			if (labelsA.Length != labelsB.Length) return false;

			for(int i = 0; i < labelsA.Length; i++)
			{
				if (!SameContents(labelsA[i], labelsB[i])) return false;
			}
				
			
			return true;
		}
	}
}
