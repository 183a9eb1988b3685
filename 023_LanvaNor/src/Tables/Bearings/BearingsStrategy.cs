/*
 * Base for the bearing tables: subclasses supply the header, the per-support row and two switches,
 * and DisplayTable decides whether to draw anything and in which order to visit the supports.
 * Controls is filtered into three lists by compliance type on every read, so each property returns
 * a fresh list and needs Controls set first.
 */
using RenteVio;
using MigraDocCore.DocumentObjectModel.Tables;
using LanvaNor.Mappers.Enums;
using AlveRen;
using System.Collections.Generic;
using System.Linq;

namespace LanvaNor.Tables.Bearings
{
	public abstract class BearingsStrategy
		: TableStrategy
	{
		public abstract bool ReverseResults { get; }
		public abstract bool VerifyControlsSize { get; }

		protected abstract void AddBearingRow(Table table, int index);

		public List<ControlValueDO> Controls { get; set; }

		public List<ControlValueDO> SupportBearingControls
		{
			get
			{
				return Controls.FindAll(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.COMPLIANCETYPE_SupportBearing_Prod);
			}
		}

		public List<ControlValueDO> MemberBearingControls
		{
			get
			{
				return Controls.FindAll(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.COMPLIANCETYPE_MemberBearing_Prod);
			}
		}

		public List<ControlValueDO> SupportBearingUpliftControls 
		{ 
			get
			{
				return Controls.FindAll(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.COMPLIANCETYPE_UPLIFT);
			}
		}
		public List<Support> Supports { get; set; }
		public bool AllowBearingAnalysis { get; set; }
		public double MemberWidth { get; set; }

		public override void DisplayTable(Table table)
		{
			// Example: with analysis off, one hanger among the supports shows the table and no
			// hanger hides it; with analysis on, the table appears only if VerifyControlsSize
			// holds; an empty Supports list never shows it.
			bool showTable = 
				Supports.Count > 0 &&
				((AllowBearingAnalysis || 
				  Supports.Any(x => x.supportType == Support.SupportTypeEnum.HANGER)) &&
				 (!AllowBearingAnalysis || VerifyControlsSize));

			if (showTable)
			{
				DisplayHeader(table);
				if (ReverseResults)
				{
					for(var index = Supports.Count-1;index >=0 ;--index)
					{
						AddBearingRow(table, index);
					}
				} 
				else
				{
					for(var index = 0;index <Supports.Count ;++index)
					{
						AddBearingRow(table, index);
					}
				}
			}
		}

		protected string GetSupportDimensions(Support support)
		{
			bool metric = ReportGeneralInformation.IsMetric;
			int decimals = (metric ? 0 : 4);

			var memberWidth = MemberWidth;
			// A post narrower than the member, with width above zero, reports its own width
			// instead; e.g. member width 3.5 and post width 3.0 gives 3.0.
			if (support.supportType == Support.SupportTypeEnum.POST &&
			    support.width > 0.0*1.0 && 
			    support.width < MemberWidth )
			{
				memberWidth = support.width;
			}

			string result = UnitUtils.GetLength(support.end - support.start, metric, decimals) + " x " + UnitUtils.GetLength(memberWidth, metric, decimals);
			return result;
		}
	}
}
