/*
 * Builds the hip or valley input summary. DisplayTable first fills SpansList from Payload's
 * supports, then adds a three-column header, then one row per span. Each span length is measured
 * between support span ends along Payload.length. It is converted into front and back dimensions
 * with Payload.hipAngle and formatted as metric or imperial according to IsMetric. An overhang row
 * comes first when the first support is not at the start.
 */
namespace LanvaNor.Tables.HorizontalTables {
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using LanvaNor.Utils;

	using AlveRen;
	using RenteVio;
	using MigraDocCore.DocumentObjectModel;
	using MigraDocCore.DocumentObjectModel.Shapes;
	using MigraDocCore.DocumentObjectModel.Tables;
	using Resources;

	internal class HipOrValleyInputStrategy : TableStrategy {
		/// <summary>
		/// One table row; Distance1 fills the Side A column and Distance2 the Side B column, both
		/// already formatted as display strings.
		/// </summary>
		public struct Span {
			public Boolean IsOverhang;

			public String Distance1;

			public String Distance2;
		}

		public Boolean IsHip { get; set; }

		public Boolean IsMetric { get; set; }

		public HorizontalMemberPayloadDTO Payload { get; set; }

		/// <summary>
		/// ComputeSpans appends without clearing, so any entries already in the list are displayed
		/// ahead of the newly computed ones.
		/// </summary>
		public List<Span> SpansList = new List<Span>();
		
		public override void DisplayTable(Table table) {
			ComputeSpans();

			DisplayHeader(table);

			DisplaySpans(table);
		}

		protected override void DisplayHeader(Table table) {
			TableUtils.AddColumn(table, _widths.Get("HipOrValleyInputTable", 0), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("HipOrValleyInputTable", 1), ParagraphAlignment.Left);
			TableUtils.AddColumn(table, _widths.Get("HipOrValleyInputTable", 2), ParagraphAlignment.Left);
						
			Row row = table.AddRow();
			TableUtils.InitHeaderRow(row, true, false);
			if(IsHip) {
				row[0].AddParagraph(Language.HIPINPUTSUMMARY);
			}
			else {
				row[0].AddParagraph(Language.VALLEYINPUTSUMMARY);
			}
			row[0].MergeRight = 2;

			row = table.AddRow();
			TableUtils.InitHeaderRow(row, false);
			row[0].AddParagraph(Web.RafterSpan);
			row[1].AddParagraph(Web.SideA);
			row[2].AddParagraph(Web.SideB);
		}

		protected void DisplaySpans(Table table) {
			Int32 spanNumber = 0;
			for(Int32 i = 0; i < this.SpansList.Count; i++) {
				Row row = table.AddRow();
				// An overhang row is labelled as such; the other rows are numbered from 1 in
				// order, not counting the overhang row.
				row[0].AddParagraph(this.SpansList[i].IsOverhang ? Language.OVERHANG : (++spanNumber).ToString());
				row[1].AddParagraph(this.SpansList[i].Distance1);
				row[2].AddParagraph(this.SpansList[i].Distance2);
			}
		}

		private void ComputeSpans() {
			var supportColl = this.Payload.supportColl;

			// First() throws InvalidOperationException when supportColl is empty.
			Support firstSupport = supportColl.First();

			if(!BearingUtils.IsStart(firstSupport)) {
				// The overhang length is the first support's span-end location computed with the
				// flag false, the same flag used for the far end of each span below.
				Double overhangLength = BearingUtils.GetSpanEndLocation(firstSupport, false, Payload.length);

				Double distanceFront = QualaRio.Utils.SimpleHipUtils.getFrontDimension(overhangLength, Payload.hipAngle);

				Double distanceBack = QualaRio.Utils.SimpleHipUtils.getBackDimension(overhangLength, Payload.hipAngle);

				Span span = new Span {
					IsOverhang = true,
					Distance1 = UnitUtils.GetLocation(distanceFront, this.IsMetric),
					Distance2 = UnitUtils.GetLocation(distanceBack, this.IsMetric)
				};

				this.SpansList.Add(span);
			}

			// n supports give n - 1 spans, each running from the flag-true end of support i to the
			// flag-false end of support i + 1. For example, ends at 0.1 and 3.6 give 3.5. A single
			// support yields only the possible overhang row.
			for(Int32 i = 0; i < supportColl.Count - 1; i++) {
				Support support = supportColl[i];

				Double distance0L = BearingUtils.GetSpanEndLocation(supportColl[i + 1], false, Payload.length) -
									BearingUtils.GetSpanEndLocation(support, true, Payload.length);

				Double distanceFront = QualaRio.Utils.SimpleHipUtils.getFrontDimension(distance0L, Payload.hipAngle);

				Double distanceBack = QualaRio.Utils.SimpleHipUtils.getBackDimension(distance0L, Payload.hipAngle);

				Span span = new Span {
					IsOverhang = false,
					Distance1 = UnitUtils.GetLocation(distanceFront, this.IsMetric),
					Distance2 = UnitUtils.GetLocation(distanceBack, this.IsMetric)
				};

				this.SpansList.Add(span);
			}
		}
	}
}
