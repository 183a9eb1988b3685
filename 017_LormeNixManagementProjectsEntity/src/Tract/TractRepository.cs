/*
 * Query and change operations over TractDataContext. No method here calls SaveChanges, so
 * additions and removals stay pending in the context until its owner saves. The AsEnumerable reads
 * and GetMasterOptionModels are deferred and run against the database only when enumerated.
 */
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using System;
using System.Data;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tract
{
  public class TractRepository : BaseRepository<TractDataContext>, ITractRepository
  {
    public TractRepository(TractDataContext context) : base(context)
    {
    }
    public IEnumerable<TractOptionModel> GetTractOptionsByProjectsId(long projectId)
    {
      return DataContext.TractOptions.Include(x => x.SubOptions).Include(x => x.TractElevationOptions).Where(x => x.ProjectsId == projectId).AsEnumerable();
    }

    public void AddTractOptions(TractOptionModel[] tractOptions)
    {
      DataContext.TractOptions.AddRange(tractOptions);
    }

    public void RemoveTractOption(TractOptionModel tractOption)
    {
      // ToList copies the children so the collection is not enumerated while removals may change
      // it. The recursion removes the deepest sub-options before their parents.
      foreach (var subOption in tractOption.SubOptions.ToList())
      {
        RemoveTractOption(subOption);
      }

      DataContext.TractOptions.Remove(tractOption);
    }
    public void RemoveTractOptionElevation(TractOptionElevationModel tractOption)
    {
      DataContext.TractOptionStructures.Remove(tractOption);
    }

    public IEnumerable<TractElevationModel> GetTractElevationModels(long projectId)
    {
      return DataContext.TractElevations.Include(x => x.PlanModel).Where(x => x.PlanModel.ProjectsId == projectId).AsEnumerable();
    }

    public IEnumerable<TractElevationModel> GetTractElevationModelsByTransactionId(long transactionId)
    {
      return DataContext.TractElevations.Include(x => x.TractElevationOptions).Include(x => x.PlanModel)
        .Where(x => x.PlanModel.DatabaseId == transactionId).AsEnumerable();
    }

    public IEnumerable<TractOptionElevationModel> GetTractOptionsByStructureIds(IEnumerable<long> structureIds)
    {
      // Duplicate ids are dropped before the set is used as the filter for StructuresId.
      var containedStructureIds = new System.Collections.Generic.HashSet<long>(structureIds);
      return DataContext.TractOptionStructures.Include(x => x.TractOption.TractElevationOptions)
        .Where(x => containedStructureIds.Contains(x.StructuresId)).AsEnumerable();
    }
    public Guid? GetLinkedModelId(long structureId)
    {
      return DataContext.GetLinkedModelId(structureId);
    }

    public void AddTractMasterOptionModel(TractMasterOptionModel masterOptionModel)
    {
      DataContext.TractMasterOptionModels.Add(masterOptionModel);
    }

    public IEnumerable<TractMasterOptionModel> GetMasterOptionModels(long projectId)
    {
      // A master option is returned when at least one of its options belongs to the given project,
      // so it may also include options from other projects.
      return DataContext.TractMasterOptionModels.ThenInclude(x => x.Options, x => x.Options.Select(y => y.TractOption), x => x.Options.Select(y => y.ElevationModel.PlanModel)).Where(x => x.Options.Any(y => y.TractOption.ProjectsId == projectId));
    }

    public void RemoveTractOptionModel(TractMasterOptionModel tractMasterOption)
    {
      DataContext.TractMasterOptionModels.Remove(tractMasterOption);
    }
  }
}
