using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.Production.Output.BTL
{
	// this simply exist so I can strongly type to BTL file output and avoid
	// typos.  Needs some fancy footwork to make this happen since the drop down
	// list for the part type options get populated at runtime with a particular
	// list of part types, and users can create all sorts of special types to
	// these names create special naming that needs to be desecrently handled.
	// simple switch statements to an enum screw this up.
	[Serializable]
	public class PartDefinition
	{
		public const string OPENING      = "Opening";
		public const string LADDER       = "Ladder";
		public const string COMPONENT_KING       = "ComponentKing";

		public string PartType { get => _partType;
			set
			{
				_partType = value;
				// IsDefined is case-sensitive and also accepts numeric strings, so only exact enum
				// names or defined numbers set a real member type.
				if(Enum.IsDefined(typeof(OutputMemberType), value)) {
					MemberType = (OutputMemberType)Enum.Parse(typeof(OutputMemberType), value);
				} else {
					// Custom part types such as Ladder or Opening fall back to the enum default,
					// so several definitions can share that MemberType and lookups by type return
					// the first.
					MemberType = default(OutputMemberType);
				}
			}
		}

		/// <summary>
		/// Only PartType is serialized; MemberType is rebuilt from it when the setter runs on load.
		/// </summary>
		[XmlIgnore]
		public OutputMemberType MemberType { get => _memberType;
			set
			{
				_memberType = value;
			}
		}

		private string _partType;
		private OutputMemberType _memberType;

		private string _label         = string.Empty;
		private string _markingSymbol = string.Empty;
		private bool   _markMe;
		private bool   _markIntersection;
		private bool   _flipMarkings;

		public PartDefinition()
		{
		}

		public string Label
		{
			get => _label;
			set => _label = value;
		}

		public string MarkingSymbol
		{
			get => _markingSymbol;
			set => _markingSymbol = value;
		}

		public bool MarkMe
		{
			get => _markMe;
			set => _markMe = value;
		}

		public bool MarkIntersection
		{
			get => _markIntersection;
			set => _markIntersection = value;
		}
		
		/// <summary>
		/// For top and bottom edges in this member type, flip the intersection markings to a 'reverse view'
		/// This should only matter when using intersection markings.
		/// </summary>
		public bool FlipMarkings
		{
			get => _flipMarkings;
			set => _flipMarkings = value;
		}

		// This offers the ability to return a part definition strictly by member type
		// unless that member type is a stud, in which case this utilizes our part type fallback functionality or uses 
		// the declared default part from the part definitions.
		public static PartDefinition GetPartDefinition(
			OutputMemberType                 memberType,
			IOutputAssemblyRecord            parentAssemblyRecord,
			List<LormeNix.Production.Output.BTL.PartDefinition> partDefinitions)
		{
			// Component studs prefer the ComponentKing definition and drop back to a plain member
			// type match when none exists.
			if(MemberUtils.IsComponentStud(memberType, parentAssemblyRecord))
			{
				var kingPart = partDefinitions.FirstOrDefault(p => p.PartType == PartDefinition.COMPONENT_KING);

				if(kingPart is null)
				{
					// Returns null when no definition matches, same as the non-stud path.
					return partDefinitions.FirstOrDefault(p => p.MemberType == memberType);
				}

				return kingPart;
			}

			return partDefinitions.FirstOrDefault(p => p.MemberType == memberType);
		}

		public static PartDefinition GetPartDefinition(string typeInString, IOutputAssemblyRecord parentAssemblyRecord, List<LormeNix.Production.Output.BTL.PartDefinition> partDefinitions)
		{
			// TryParse also accepts numeric strings and undefined values, which then match no
			// definition and return null instead of trying the PartType match.
			if(Enum.TryParse(typeInString, out OutputMemberType memberType))
			{
				return GetPartDefinition(memberType, parentAssemblyRecord, partDefinitions);
			}

			// Exact, case-sensitive match on the stored name; the first duplicate wins.
			return partDefinitions.FirstOrDefault(p => p.PartType == typeInString);
		}

		public static PartDefinition GetPartDefinition(IOutputMemberRecord memberRecord, IOutputAssemblyRecord parentAssemblyRecord, List<LormeNix.Production.Output.BTL.PartDefinition> partDefinitions)
		{
			 return GetPartDefinition(memberRecord.MemberType, parentAssemblyRecord, partDefinitions);
		}

        /// <summary>
        /// Intended solely for non-standard or special types such as:
        /// Ladder, Opening
        /// </summary>
        public static PartDefinition GetPartDefinitionByPartType(string specialType,
            List<LormeNix.Production.Output.BTL.PartDefinition> partDefinitions)
		{
			// Skips the component stud fallback, so ComponentKing can be fetched directly here.
			return partDefinitions.FirstOrDefault(p => p.PartType == specialType);
		}
	}
}
