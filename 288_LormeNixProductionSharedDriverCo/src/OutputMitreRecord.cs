/*
 * Records a mitre for a named member: its reference end, text, group and quantity, and the
 * assembly features that belong to it. Copying clones each assembly feature, so a lateral brace,
 * marking line or reduction record in the list reaches its own copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputMitreRecord : IOutputMitreRecord
    {
		public OutputMitreRecord()
		{
		}

		public OutputMitreRecord(OutputMitreRecord mitreRecord)
		{
			NameMemberInternal = mitreRecord.NameMemberInternal;
			ReferenceEnd = mitreRecord.ReferenceEnd;
			Text = mitreRecord.Text;
			Group = mitreRecord.Group;
			Quantity = mitreRecord.Quantity;
			// A null feature list stays null in the copy; otherwise ToList builds the new list at
			// once, so the copy keeps the features as they were when it was made.
			AssemblyFeatures = mitreRecord.AssemblyFeatures?.Select(a => a.Clone()).ToList();
		}

		public string NameMemberInternal { get; set; }
		public int ReferenceEnd { get; set; }
		public string Text { get; set; }
		public int Group { get; set; }
		public int Quantity { get; set; }
		public IEnumerable<IOutputAssemblyFeature> AssemblyFeatures { get; set; }

		public IOutputMitreRecord Clone()
		{
			return new OutputMitreRecord(this);
		}
    }
}
