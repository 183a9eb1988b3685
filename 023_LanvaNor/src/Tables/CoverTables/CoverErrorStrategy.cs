/*
 * Writes the cover-page error table that lists members whose status is modeling error. Errors
 * walks the folder tree recursively and stops at the first such member. Only then does
 * DisplayTable add the header, one row per failing member via AddFolder, and a closing message
 * row. Null member or subfolder collections are skipped at every level, but Folders itself must be
 * set.
 */
using System.Collections.Generic;
using System.Linq;
using AlveRen;
using static AlveRen.AnalysisProblems;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables.CoverTables
{
	class CoverErrorStrategy : TableStrategy
	{
		public List<Folder> Folders {get; set;}

		public override void DisplayTable(Table table)
		{
			if (Errors(Folders) == true)
			{
				DisplayHeader(table);
				foreach (var folder in Folders)
				{
					AddFolder(table, folder);
				}
			
				table.AddRow()[0].AddParagraph("Report generation failed for the selected members. Please verify their information and try again.");
			}	
		}

		protected override void DisplayHeader(MigraDocCore.DocumentObjectModel.Tables.Table table)
		{
			// This one column holds the title, the 'Design' sub-header, each member name and the
			// closing message.
			TableUtils.AddColumn(table, MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(20.1), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);

			Row firstRow = table.AddRow();
			TableUtils.InitHeaderRow(firstRow, true, false, false, MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Top, false);
			firstRow.Format.SpaceBefore = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(1);
			firstRow[0].AddParagraph(Resources.Web.ERRORMESSAGES);
			Row secondRow = table.AddRow();
			TableUtils.InitHeaderRow(secondRow, false, true, false, MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Top, false);
			secondRow[0].AddParagraph("Design");
		}

		public static bool Errors(List<Folder> folders)
		{
			foreach(var folder in folders)
			{
				if (folder.memberPayloadColl != null && folder.memberPayloadColl.Any(member => member.status == MemberPayload.MemberStatus.BCStatus_ModelingError))
				{
					return true;
				}

				if (folder.subFolderColl != null && Errors(folder.subFolderColl))
				{
					return true;
				}
			}

			return false;
		}

		protected void AddFolder(Table table, Folder folder)
		{
			// Subfolders are written before the folder's own members; e.g. folder A with failing
			// member Z and a subfolder holding failing A1 lists A1 then Z.
			if (folder.subFolderColl != null && folder.subFolderColl.Any())
			{
				folder.subFolderColl.ForEach(x => AddFolder(table,x));
			}

			if (folder.memberPayloadColl != null && folder.memberPayloadColl.Any())
			{
				//Sort the members names alphabetically
				var members = folder.memberPayloadColl.Where(member => member.status == MemberPayload.MemberStatus.BCStatus_ModelingError).OrderBy(x => x.memberName);
				foreach(var member in members)
				{
					table.AddRow()[0].AddParagraph(member.memberName);
				}
			}
		}
	}
}
