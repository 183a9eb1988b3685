using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.UserDefined
{
  /// <summary>
  /// ApplicationListNode class definition.
  /// </summary>
  public class ApplicationListNode : INotifyPropertyChanged
  {
    #region public update events

    /// <summary>
    /// Invoked whenever a property's value that has a notification update defined has changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion public update events

    #region private data members

    private MaterialSelectorViewModel _parentViewModel;
    private ApplicationCategoryHandle _appCat;
    private ConsiderGroupHandle _considerList;
    private ApplicationListNode _parentNode;
    private String _title;
    private readonly List<ApplicationListNode> _children;
    private Boolean? _isSelected;
    private Boolean _isEnabled;
    private readonly Boolean _isParentConsiderNode;

    #endregion private data members

    #region public properties

    /// <summary>
    /// Gets the current application category.
    /// </summary>
    /// <value><see cref="LormeNix.Materials.ModelAccess.ApplicationCategoryHandle"/></value>
    public ApplicationCategoryHandle ApplicationCategory
    {
      get { return _appCat; }
    }

    /// <summary>
    /// Gets the current consider list.
    /// </summary>
    /// <value><see cref="LormeNix.Materials.ModelAccess.ConsiderGroupHandle"/></value>
    public ConsiderGroupHandle ConsiderList
    {
      get { return _considerList; }
    }

    /// <summary>
    /// Gets the title.
    /// </summary>
    /// <value>string</value>
    public String Title
    {
      get { return _title; }
    }

    /// <summary>
    /// Gets the collection of children application list nodes.
    /// </summary>
    /// <value><see cref="System.Collections.Generic.IEnumerable{T}"/> of <see cref="ApplicationListNode"/></value>
    public IEnumerable<ApplicationListNode> Children
    {
      get { return _children; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is selected.
    /// </summary>
    /// <value>
    /// A boolean value indicating whether this instance is selected.
    /// </value>
    public Boolean? IsSelected
    {
      get { return _isSelected; }
      set
      {
        if (value != _isSelected)
        {
          _isSelected = value;
          // The event is raised before cascading, so bound checkboxes show the new value even if a
          // child later flips the parent to indeterminate.
          OnPropertyChanged();

          // Any selection change, including cascades into children, marks the dialog as changed
          // and enables Apply.
          _parentViewModel.HasChanges = true;

          // A null value is only ever set by UpdateIsSelected from below; a user click yields true
          // or false, so only definite values cascade to children and up to the parent.
          if (value.HasValue)
          {
            if (_children.Any())
            {
              // The checkbox cycles checked, unchecked, indeterminate; when an indeterminate
              // parent is clicked to false while every enabled child is already false, the cascade
              // is turned into true so the click still changes something visible.
              if (_isSelected == false && _children.Where(c => c._isEnabled).All(c => c._isSelected == false))
                value = true;

              foreach (var child in _children)
              {
                // Disabled children keep their own state, so a parent can end up indeterminate
                // after UpdateIsSelected compares it against them.
                if (child.IsEnabled)
                  child.IsSelected = value;
              }
            }

            if (_parentNode != null)
              _parentNode.UpdateIsSelected(_isSelected);
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is enabled.
    /// </summary>
    /// <value>
    /// A boolean value indicating whether this instance is enabled.
    /// </value>
    public Boolean IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        if (value != _isEnabled)
        {
          _isEnabled = value;
          OnPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a parent consider node.
    /// </summary>
    /// <value>
    /// A boolean value indicating whether this instance is a parent consider node.
    /// </value>
    public Boolean IsParentConsiderNode
    {
      get { return _isParentConsiderNode; }
    }

    #endregion public properties

    #region construction

    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationListNode"/> class.
    /// </summary>
    /// <param name="parentViewModel">The parent viewModel.</param>
    /// <param name="appCat">The application category.</param>
    public ApplicationListNode(MaterialSelectorViewModel parentViewModel, ApplicationCategoryHandle appCat)
    {
      _parentViewModel = parentViewModel;

      _appCat = appCat;
      _considerList = null;
      _parentNode = null;
      _title = appCat.Name;
      _children = new List<ApplicationListNode>();
      _isSelected = false;
      _isEnabled = true;
      // Only root category nodes are enabled and flagged as parent consider nodes; child nodes
      // start disabled and must be enabled by the caller.
      _isParentConsiderNode = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationListNode"/> class.
    /// </summary>
    /// <param name="parentNode">The parent node.</param>
    /// <param name="considerList">The consider list.</param>
    private ApplicationListNode(ApplicationListNode parentNode, ConsiderGroupHandle considerList)
    {
      _parentViewModel = parentNode._parentViewModel;

      _appCat = parentNode.ApplicationCategory;
      _considerList = considerList;
      _parentNode = parentNode;
      // The title mirrors the consider list name, which AddConsiderList later uses as the match
      // key.
      _title = considerList.Name;
      _children = new List<ApplicationListNode>();
      _isSelected = false;
      _isEnabled = false;
      _isParentConsiderNode = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationListNode"/> class.
    /// </summary>
    /// <param name="parentNode">The parent node.</param>
    /// <param name="appCat">The child application category.</param>
    /// <param name="considerList">The consider list.</param>
    private ApplicationListNode(ApplicationListNode parentNode, ApplicationCategoryHandle appCat, ConsiderGroupHandle considerList)
    {
      _parentViewModel = parentNode._parentViewModel;

      _appCat = appCat;
      _considerList = considerList;
      _parentNode = parentNode;
      // The title comes from the child category, while the consider list is shared with the parent
      // consider node.
      _title = _appCat.Name;
      _children = new List<ApplicationListNode>();
      _isSelected = false;
      _isEnabled = false;
      _isParentConsiderNode = false;
    }

    #endregion

    #region methods

    /// <summary>
    /// Adds the consider list.
    /// </summary>
    /// <param name="considerList">The consider list.</param>
    public void AddConsiderList(ConsiderGroupHandle considerList)
    {
      foreach (var child in _children)
      {
        // Consider lists are matched by name ignoring case, so a second list with the same name
        // replaces the handle of the existing child instead of adding a duplicate node.
        if (String.Equals(child._title, considerList.Name, StringComparison.InvariantCultureIgnoreCase))
        {
          child._considerList = considerList;
          child._title = considerList.Name;
          return; // already in list
        }
      }

      _children.Add(new ApplicationListNode(this, considerList));
    }

    /// <summary>
    /// Adds the consider list.
    /// </summary>
    /// <param name="appCat">The consider application category.</param>
    /// <param name="considerList">The consider list.</param>
    public void AddConsiderList(ApplicationCategoryHandle appCat, ConsiderGroupHandle considerList)
    {
      // Only a consider list already added by the one-argument overload can receive category
      // children; if none matches by name, the call is ignored.
      var child = _children.FirstOrDefault(node => String.Equals(node._title, considerList.Name, StringComparison.InvariantCultureIgnoreCase));

      if (child != null)
        child._children.Add(new ApplicationListNode(child, appCat, considerList));
    }

    /// <summary>
    /// Sorts the children.
    /// </summary>
    public void SortChildren()
    {
      if (_children.Any())
      {
        // Ordinal-free culture-sensitive comparison of titles; the sort recurses so every level is
        // ordered.
        _children.Sort((a, b) => String.Compare(a.Title, b.Title));

        foreach (var child in _children)
          child.SortChildren();
      }
    }

    /// <summary>
    /// Updates the is selected state.
    /// </summary>
    /// <param name="isSelectedChildChange">The updated state of the child.</param>
    public void UpdateIsSelected(Boolean? isSelectedChildChange)
    {
      // The parent becomes indeterminate (null) as soon as any child differs from the changed
      // child's state; it takes a definite value only when all children agree.
      if (isSelectedChildChange is not null && _children.Any(n => n.IsSelected != isSelectedChildChange))
        isSelectedChildChange = null;
      
      // Recursion upward stops at the first ancestor whose state does not change, and at the root
      // where _parentNode is null.
      if (_isSelected != isSelectedChildChange)
      {
        // The field is written directly rather than through IsSelected so the change does not
        // cascade back down into the children or set HasChanges.
        _isSelected = isSelectedChildChange;
        OnPropertyChanged(nameof(IsSelected));

        if (_parentNode != null)
          _parentNode.UpdateIsSelected(_isSelected);
      }
    }

    /// <summary>
    /// Raises the <see cref="PropertyChanged" /> event for the specified property.
    /// </summary>
    /// <param name="propertyName">The name of the property that has changed.</param>
    protected virtual void OnPropertyChanged([CallerMemberName] String propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion methods
  }
}
