/*
 * Exposes a settable relative folder path, plus a read-only full path, folder name and optional
 * parent id.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
	public interface IStoresItemsLocally
	{
		string FolderRelativePath { get; set; }
		string FolderFullPath { get; }
		string FolderName { get; }
		Guid? ParentId { get; }
	}
}
