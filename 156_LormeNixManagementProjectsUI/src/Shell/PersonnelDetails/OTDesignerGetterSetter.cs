using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using LormeNix.Projects.UI.Shared.PersonnelDetails;

namespace LormeNix.Management.Projects.UI.Shell.PersonnelDetails
{
	/// <summary>
	/// Gets and sets one designer for a group of structures at once.
	/// </summary>
	public class OTDesignerGetterSetter : IPersonnelGetter, IPersonnelSetter
	{
		private readonly IEnumerable<StructurePersonnelModel> _structurePersonnelModels;

		public OTDesignerGetterSetter(IEnumerable<StructurePersonnelModel> structurePersonnelModels)
		{
			_structurePersonnelModels = structurePersonnelModels;
		}

		public DataRowView GetFromDataTable(DataTable dataTable, string idColumnName)
		{
			DataRowView result = null;

			// An empty group returns null without searching the table.
			if(_structurePersonnelModels.Any())
			{
				// If the Structures have the same Designers, they will be the same guid.
				// If they don't have the same designers, Guid.Empty will be searched, which should simply not return any DataRowViews.
				int distinctGuids = _structurePersonnelModels.GroupBy(s => s.DesignerId).Count();
				Guid estimatorToSearchFor = distinctGuids > 1 ? Guid.Empty : _structurePersonnelModels.First().DesignerId;

				// Field<Guid> expects the id column to hold non-null Guids.
				result = dataTable.DefaultView.Cast<DataRowView>().FirstOrDefault(rowView => rowView.Row.Field<Guid>(idColumnName) == estimatorToSearchFor);
			}

			return result;
		}

		public void SetPersonnel(Guid personnelId)
		{
			// Assigns the same designer to every structure in the group.
			foreach(var structurePersonnel in _structurePersonnelModels)
			{
				structurePersonnel.DesignerId = personnelId;
			}
		}
	}
}
