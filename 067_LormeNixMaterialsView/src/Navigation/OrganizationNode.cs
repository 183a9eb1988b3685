/*
 * Builds a navigation tree of businesses and their facilities from a flat business collection.
 * Businesses with an empty ParentID are the roots. Each business node creates its children in its
 * constructor, facilities first and then its sub-businesses recursively. Business nodes start
 * expanded and facility nodes start collapsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.Navigation
{
  public class OrganizationNode : HandleBase
  {
    private readonly bool _isOperatingCompany;
    private readonly bool _isFacility;
    private readonly Guid _id;
    private readonly string _name;
    private BlockHandle _block;
    private readonly List<OrganizationNode> _children;
    private bool _isExpanded;

    public bool IsOperatingCompany { get { return _isOperatingCompany; } }
    public bool IsFacility { get { return _isFacility; } }
    public Guid Id { get { return _id; } }
    public string Name { get { return _name; } }
    public BlockHandle Block { get { return _block; } }
    public bool HasBlock { get { return _block != null; } }
    public IEnumerable<OrganizationNode> Children { get { return _children; } }
    /// <summary>
    /// Calls OnPropertyChanged only when the value actually changes.
    /// </summary>
    public bool IsExpanded
    {
      get { return _isExpanded; }
      set
      {
        if (value == _isExpanded)
          return;

        _isExpanded = value;
        OnPropertyChanged(nameof(IsExpanded));
      }
    }

    public static IEnumerable<OrganizationNode> CreateTree(BusinessCollection allBusinesses)
    {
      // Select is deferred, so each enumeration of the result builds a fresh set of node objects.
      var topNodes = allBusinesses
        .Where(b => b.ParentID == Guid.Empty)
        .Select(b => new OrganizationNode(b, allBusinesses));

      return topNodes;
    }

    public OrganizationNode(FacilityHandle facility)
    {
      _id = facility.Id;
      _name = facility.Name;
      _block = facility.Block;

      // Facility nodes are leaves with an empty child list.
      _children = new List<OrganizationNode>();
      _isExpanded = false;
      _isOperatingCompany = false;
      _isFacility = true;
    }

    public OrganizationNode(BusinessHandle business, BusinessCollection allBusinesses)
    {
      _id = business.Id;
      _name = business.Name;
      _block = business.Block;

      _children = new List<OrganizationNode>();
      _children.AddRange(business.FacilityCollection.Select(f => new OrganizationNode(f)));

      var subBusinesses = allBusinesses.Where(b => b.ParentID == business.Id);
      _children.AddRange(subBusinesses.Select(b => new OrganizationNode(b, allBusinesses)));

      _isExpanded = true;
      // Only a business with no parent counts as an operating company, and facility nodes never
      // do.
      _isOperatingCompany = business.ParentID == Guid.Empty;
      _isFacility = false;
    }
  }
}
