/*
 * Fills the StackedItem_Master table with the layout of every stacking bundle in the given parts.
 * For each bundle, DoQuery takes its row members and empty rows and orders them with ColumnSorter,
 * by bundle row and then by start position. It then writes one row per stacked panel, dummy panel
 * or empty row. The fill methods for stacked and dummy panels share the rowNumber and columnNumber
 * counters by reference, and these turn the sorted order into column positions, so sorting must
 * come before filling. Distances are converted with the job's units, which are read at the start
 * of each query.
 */
using ID = Daldaren.Interfaces.IEntityID;
using D = Daldaren.ServiceInterfaces.DisplayPropertiesUtilities;
using IM = Daldaren.Entity.InstanceModel;
using Lib = Daldaren.Libraries;
using M = Daldaren.Materials;
using MU = Daldaren.ModelUtilities;
using Mgd = Daldaren.Managed;
using Daldaren.Entity;
using Daldaren.Entity.DisplayLabels;
using Daldaren.Entity.Points;
using Daldaren.Entity.SheetZones;
using Daldaren.Interfaces;
using Daldaren.LegacyTypes;
using Daldaren.ModelUtilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AssemblyAttributes;
using Daldaren.ServiceInterfaces.CODBase;
using Daldaren.ServiceInterfaces.Commands;
using Daldaren.ServiceInterfaces.EngineeredComponents;
using Daldaren.ServiceInterfaces.MaterialManagement;
using Daldaren.ServiceInterfaces.MemberPlacement;
using Daldaren.ServiceInterfaces.PointCalculators;
using Daldaren.Shared;
using Daldaren.SubSystems.Interfaces;
using Daldaren.SuiteHelpers;
using Daldaren.Truss.Systems;
using Daldaren.Utilities;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Structure.Reporting.DataSets.DataSet.StackedItemSetTableAdapters;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider;
using Daldaren.ServiceInterfaces.Stacking;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Necc.MultiData.Data.Job;
using System;
using System.Security.Cryptography;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.Panel.Utils;
using static LormeNix.Structure.Reporting.Panel.Utils.WallUtils;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
	class StackedItemQuery : BaseQuery
	{
		public override string ReportingEngineKey
		{
			get
			{
				return "StackedItem_Master";
			}
		}

		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get
			{
				yield return DataContextType.Stacking;
			}
		}

		private Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;

		public override IReportingTable CreateTable()
		{
			return new DataSet.StackedItemMasterTable();
		}

		protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
		{
			IJob job;
			string viewID;
			IJobPortalEx jobPortal;
			JobUtils.GetJobInfo(out jobPortal, out job, out viewID);
			units = job.UnitConvert;

			EntityCollection items = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof(IBundleEx)).Select((entity) => { return entity.Item1; }));
			DataSet.StackedItemMasterTable typedTable = dataTable as DataSet.StackedItemMasterTable;
			foreach (IBundleEx bundle in items)
			{
				List<IEntity> items2 = bundle.Entities.Filter(true, typeof(IBundleRowMember), typeof(IEmptyRow)).ToList();

				items2.Sort(new ColumnSorter());

				// These counters are reset for each bundle. With rowNumber at -1, the first panel
				// whose bundle row number differs from it starts at column 0.
				int rowNumber = -1;
				int columnNumber = 0;
				foreach (IEntity item in items2)
				{
					{
						DataSet.StackedItemMasterRow row = new DataSet.StackedItemMasterRow();

						// Each entity kind has its own fill method. Only stacked and dummy panels
						// advance the column counters, while empty rows always report column 0.
						if (item is IStackedPanel)
						{
							FillStackedPanelRow(item as IBundleRowMember, row, ref columnNumber, ref rowNumber);
							typedTable.Add(row);
						}
						if (item is IDummyPanel)
						{
							FillDummyPanelRow(item as IDummyPanel, row, ref columnNumber, ref rowNumber);
							typedTable.Add(row);
						}
						if (item is IEmptyRow)
						{
							FillEmptyPanelRow(item as IEmptyRow, row);
							typedTable.Add(row);
						}

					}
				}
			}
		}

		/// <summary>
		/// Orders bundle entities by bundle row number and, within a row, by ascending Start.
		/// IBundleRow entities sort after row members and count as equal to each other. For
		/// example, members in row 0 starting at 48 and 0, plus one in row 1 at 0, sort as row 0
		/// start 0, then row 0 start 48, then row 1.
		/// </summary>
		private class ColumnSorter : IComparer<IEntity>
		{
			public int Compare(IEntity x, IEntity y)
			{
				if (x == y)
					return 0;

				if (x is IBundleRow && y is IBundleRowMember)
					return 1;

				if (x is IBundleRowMember && y is IBundleRow)
					return -1;

				if (x is IBundleRow && y is IBundleRow)
				{
					return 0;
				}

				// Past the checks above, both entities are treated as row members, and the row of
				// each is found from the IBundleRow it is parented by.
				IBundleRowMember x2 = x as IBundleRowMember;
				IBundleRowMember y2 = y as IBundleRowMember;

				int xRowNumber = x2.ParentBundle.RowNumber(x2.FindParent(typeof(IBundleRow)) as IBundleRow);
				int yRowNumber = y2.ParentBundle.RowNumber(y2.FindParent(typeof(IBundleRow)) as IBundleRow);
				if (xRowNumber == yRowNumber)
				{
					float xStart = x2.Start;
					float yStart = y2.Start;

					if (xStart > yStart)
						return 1;
					if (xStart < yStart)
						return -1;

					return 0;
				}

				if (xRowNumber < yRowNumber)
				{
					return -1;
				}
				return 1;
			}
		}

		/// <summary>
		/// Fills a dummy panel's row from its place in the bundle (row, offset and gap type) and
		/// from its size. It advances the shared column counters the same way FillStackedPanelRow
		/// does.
		/// </summary>
		private void FillDummyPanelRow(IDummyPanel dummyPanel, DataSet.StackedItemMasterRow row, ref int columnNumber, ref int rowNumber)
		{
			int rowInBundle;
			float offset;
			string gapType;
			WallUtils.FindPlaceInBundle(dummyPanel, out rowInBundle, out offset, out gapType);

			row.BundleID = dummyPanel.ParentBundle.ID;
			// If the panel is in the same bundle row as the previous panel, it takes the next
			// column. Otherwise the new row is recorded and numbering restarts at column 0. So
			// panels sorted as row 0 at starts 0, 48 and 96 get columns 0, 1 and 2, and the first
			// panel of row 1 gets column 0.
			if (dummyPanel.ParentBundle.RowNumber(dummyPanel.FindParent(typeof(IBundleRow)) as IBundleRow) == rowNumber)
			{
				row.Column = columnNumber;
				columnNumber++;
			}
			else
			{
				rowNumber = dummyPanel.ParentBundle.RowNumber(dummyPanel.FindParent(typeof(IBundleRow)) as IBundleRow);
				columnNumber = 0;
				row.Column = columnNumber;
				columnNumber++;
			}
			row.GapType = gapType;
			row.ID = dummyPanel.ID;
			row.IsEmptyRow = false;
			row.ItemName = dummyPanel.EntityName;
			row.Offset = ConvertUtils.ConvertDistanceToReportInternal(units, offset);
			// Height and width are converted to report units, like the stacked panel sizes.
			row.Thickness = ConvertUtils.ConvertDistanceToReportInternal(units, dummyPanel.Height);
			row.Length = ConvertUtils.ConvertDistanceToReportInternal(units, dummyPanel.Width);
			row.RowInBundle = rowInBundle;
		}

		/// <summary>
		/// Empty rows take column 0 and report their row through RowNumber on the empty row itself.
		/// They leave the shared column counters unchanged, and their height goes into
		/// EmptyRowThickness.
		/// </summary>
		private void FillEmptyPanelRow(IEmptyRow emptyRow, DataSet.StackedItemMasterRow row)
		{
			row.BundleID = emptyRow.ParentBundle.ID;
			int num = emptyRow.ParentBundle.RowNumber((emptyRow.FindParent(typeof(IBundleRow)) as IBundleRow));
			row.Column = 0;
			row.EmptyRowThickness = ConvertUtils.ConvertDistanceToReportInternal(units, emptyRow.Height);
			row.ID = emptyRow.ID;
			row.IsEmptyRow = true;
			row.ItemName = emptyRow.EntityName;
			row.RowInBundle = emptyRow.ParentBundle.RowNumber(emptyRow);
		}

		/// <summary>
		/// Fills a stacked panel's row and numbers its column as FillDummyPanelRow does. Length,
		/// thickness, board footage and shipping weight are added only when the stacked entity is a
		/// wood wall.
		/// </summary>
		private void FillStackedPanelRow(IBundleRowMember member, DataSet.StackedItemMasterRow row, ref int currentColumnNumber, ref int currentRowNumber)
		{
			IStackedPanel stackedPanel = member as IStackedPanel;

			int rowInBundle;
			float offset;
			string gapType;
			WallUtils.FindPlaceInBundle(stackedPanel, out rowInBundle, out offset, out gapType);

			row.BundleID = stackedPanel.ParentBundle.ID;
			if (member.ParentBundle.RowNumber(member.FindParent(typeof(IBundleRow)) as IBundleRow) == currentRowNumber)
			{
				row.Column = currentColumnNumber;
				currentColumnNumber++;
			}
			else
			{
				currentRowNumber = member.ParentBundle.RowNumber(member.FindParent(typeof(IBundleRow)) as IBundleRow);
				currentColumnNumber = 0;
				row.Column = currentColumnNumber;
				currentColumnNumber++;
			}
			row.GapType = gapType;
			row.Height = ConvertUtils.ConvertDistanceToReportInternal(units, stackedPanel.Entity.StackableHeight);
			row.ID = stackedPanel.ID;
			row.IsEmptyRow = false;
			row.ItemName = stackedPanel.EntityName;
			row.ModelID = stackedPanel.Entity.ID;
			row.Offset = ConvertUtils.ConvertDistanceToReportInternal(units, offset);
			row.RowInBundle = rowInBundle;
			// For any other stacked entity these size and weight fields stay unset. Weight is
			// written as returned, without unit conversion.
			if (stackedPanel.Entity is IWoodWall)
			{
				row.BoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, GetWallBoardFootage(stackedPanel.Entity as IWoodWall));
				row.BoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units, GetWallBoardFootage_ActualLength(stackedPanel.Entity as IWoodWall));
				row.Length = ConvertUtils.ConvertDistanceToReportInternal(units, (stackedPanel.Entity as IWoodWall).WallLength);
				row.Thickness = ConvertUtils.ConvertDistanceToReportInternal(units, (stackedPanel.Entity as IWoodWall).WallProperties.Thickness);
				row.Weight = (stackedPanel.Entity as IWoodWall).TotalShippingWeight();
			}
		}
	}
}
