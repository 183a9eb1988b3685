using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace LormeNix.SortEngine
{
    /// <summary>
    /// The sort engine's store of schemes (Entity Framework over SQL Server): the schemes, their
    /// sorts (each with its child sorts) and the facilities that use each scheme.
    /// </summary>
    public interface ISortEngineContext : IDisposable
    {
        DbSet<SortEngineSchemeEF> SortEngineSchemeEFs { get; }

        DbSet<FacilitySortEngineSchemeEF> FacilitySortEngineSchemeEFs { get; }

        DbChangeTracker ChangeTracker { get; }

        DbSet<TEntity> Set<TEntity>() where TEntity : class;

        int SaveChanges();
    }

    public class SortEngineContext : DbContext, ISortEngineContext
    {
        public SortEngineContext(string connectionString)
            : base(connectionString)
        {
        }

        public DbSet<SortEngineSchemeEF> SortEngineSchemeEFs { get; set; }

        public DbSet<FacilitySortEngineSchemeEF> FacilitySortEngineSchemeEFs { get; set; }

        public DbSet<EngineSortEF> EngineSortEFs { get; set; }

        public DbSet<SortEngineSchemeSortEF> SortEngineSchemeSortEFs { get; set; }
    }

    public class SortEngineSchemeEF
    {
        [System.ComponentModel.DataAnnotations.Key]
        public int SortEngineSchemeDbId { get; set; }

        public Guid SortEngineSchemeId { get; set; }

        public Guid SortSchemeDataProviderId { get; set; }

        public string Name { get; set; }

        public Guid CategoryType { get; set; }

        public virtual ICollection<SortEngineSchemeSortEF> SortEngineSchemeSortEFs { get; set; } = new List<SortEngineSchemeSortEF>();

        public virtual ICollection<FacilitySortEngineSchemeEF> FacilitySortEngineSchemeEFs { get; set; } = new List<FacilitySortEngineSchemeEF>();
    }

    /// <summary>
    /// A sort's place in a scheme.
    /// </summary>
    public class SortEngineSchemeSortEF
    {
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.Column(Order = 0)]
        public int SortEngineSchemeDbId { get; set; }

        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.Column(Order = 1)]
        public int EngineSortDbId { get; set; }

        public bool IsParent { get; set; }

        public virtual SortEngineSchemeEF SortEngineSchemeEF { get; set; }

        public virtual EngineSortEF EngineSortEF { get; set; }
    }

    /// <summary>
    /// A stored sort: its properties (rules and activities) as XML, and its child sorts.
    /// </summary>
    public class EngineSortEF
    {
        [System.ComponentModel.DataAnnotations.Key]
        public int EngineSortDbId { get; set; }

        public Guid EngineSortId { get; set; }

        public string Name { get; set; }

        public short SortOrder { get; set; }

        public string Properties { get; set; }

        public virtual ICollection<EngineSortEF> EngineSortEFs { get; set; } = new List<EngineSortEF>();
    }

    /// <summary>
    /// A facility's use of a scheme (active or not).
    /// </summary>
    public class FacilitySortEngineSchemeEF
    {
        [System.ComponentModel.DataAnnotations.Key]
        public int FacilitySortEngineSchemeDbId { get; set; }

        public int SortEngineSchemeDbId { get; set; }

        public Guid FacilitiesId { get; set; }

        public bool IsActive { get; set; }
    }
}
