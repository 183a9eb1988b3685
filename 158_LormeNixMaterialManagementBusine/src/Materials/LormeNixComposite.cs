using System;
using System.Collections;
using System.Collections.Generic;

using LormeNix.Common.BusinessEntities.Cloning;
using LormeNix.Foundation.Extensions;
using LormeNix.Framework.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities.Materials
{
  /// <summary>
  /// Base for composite materials. Each subclass decides how the member IDs are derived.
  /// </summary>
  [Serializable]
  [IncludeInOutputGroup("material")]
  public abstract class LormeNixComposite : ProprietaryMaterial, IComposite
  {
    private IEnumerable<Guid> _compositeMemberIds;
    private readonly short _prioritySort;

    /// <summary>
    /// Starts empty and is never replaced here, so it is never null.
    /// </summary>
    protected EntityCollection<CompositeMemberItem> _compositeMembers = new EntityCollection<CompositeMemberItem>();

    public LormeNixComposite()
      : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the composite from stored values.
    /// </summary>
    /// <param name="materialsId">The materials id.</param>
    /// <param name="name">The name.</param>
    /// <param name="description">The description.</param>
    /// <param name="alias">The alias.</param>
    /// <param name="extension">The extension.</param>
    /// <param name="imagesID">The images identifier.</param>
    /// <param name="image">The image.</param>
    /// <param name="materialCategoriesId">The material categories identifier.</param>
    /// <param name="manufacturersId">The manufacturers identifier.</param>
    /// <param name="prioritySort">The priority sort.</param>
    /// <param name="isObsolete">if set to <c>true</c> [is obsolete].</param>
    /// <param name="timestamp">The timestamp.</param>
    public LormeNixComposite(Guid materialsId,
                          string name,
                          string description,
                          string alias,
                          string extension,
                          Guid? imagesID,
                          object image,
                          Guid materialCategoriesId,
                          Guid manufacturersId,
                          short prioritySort,
                          bool isObsolete,
                          System.Data.SqlTypes.SqlBinary timestamp)
      : base(materialsId,
             materialCategoriesId,
             manufacturersId,
             name,
             description,
             alias,
             extension,
             imagesID,
             image,
             true,
             false,
             isObsolete,
             timestamp)
    {
      // Priority sort is set only by this constructor. The no-argument constructor leaves it at 0.
      _prioritySort = prioritySort;
    }
    /// <summary>
    /// Exposed read-only through the interface. Internal code edits the concrete collection through
    /// GetCompositeMembers.
    /// </summary>
    [ExcludeFromOutput]
    public IEnumerable<ICompositeMemberItem> CompositeMembers { get { return _compositeMembers; } }

    /// <summary>
    /// IDs of the member items which comprise this composite.
    /// </summary>
    [ExcludeFromOutput]
    public IEnumerable<Guid> CompositeMemberIds
    {
      get 
      {
        // Built on the first read and then cached. Nothing here clears the cache, so later member
        // changes do not show up in this list.
        if (_compositeMemberIds == null)
        {
          _compositeMemberIds = CreateCompositeMemberIds();
        }

        return _compositeMemberIds; 
      }

    }

    protected abstract IEnumerable<Guid> CreateCompositeMemberIds();

    internal EntityCollection<CompositeMemberItem> GetCompositeMembers()
    {
      return _compositeMembers;
    }
    [ExcludeFromOutput]
    public override Manufacturer Manufacturer
    {
      get
      {
        return base.Manufacturer;
      }
      internal set
      {
        // Compares references, so assigning the same instance raises no notifications. Assigning
        // null sets ManufacturersId to Guid.Empty.
        if (!object.ReferenceEquals(base.Manufacturer, value))
        {
          base.Manufacturer = value;
          ManufacturersId = value != null ? value.Id: Guid.Empty;
          this.OnPropertyChanged("Manufacturer");
          this.OnPropertyChanged("ManufacturersId");
        }
      }
    }

    /// <summary>
    /// Gets the priority sort.
    /// </summary>
    /// <value>The priority sort.</value>
    public short PrioritySort
    {
      get { return _prioritySort; }
    }
  }
}
