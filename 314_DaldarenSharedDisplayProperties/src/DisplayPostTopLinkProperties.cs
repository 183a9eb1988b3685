using System;
using System.Linq;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using System.ComponentModel;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
  /// <summary>
  /// Represents the top link properties to be displayed in the Properties window
  /// </summary>
  [Serializable]
  public class DisplayPostTopLinkProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayPostTopLinkProperties" /> class.
    /// </summary>
    public DisplayPostTopLinkProperties()
    {
      containedProperties = new PostProperties();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayPostTopLinkProperties" /> class.
    /// </summary>
    /// <param name="props">The props.</param>
    public DisplayPostTopLinkProperties(PostProperties props)
    {
      // A null source leaves the contained properties null, so every property that reads
      // ContainedProperties will throw until a value is supplied.
      if (props == null)
      {
        containedProperties = null;
      }
      else
      {
        // Works on a copy, so edits made in the grid do not reach the caller's instance through
        // this object.
        containedProperties = new PostProperties(props);
      }
    }
    #endregion

    #region Generic Properties Code

    PostProperties containedProperties;
    /// <summary>
    /// Gets the base properties.
    /// </summary>
    public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
    {
      return this.containedProperties;
    }

    /// <summary>
    /// Gets the contained properties.
    /// </summary>
    /// <value>The contained properties.</value>
    [Browsable(false)]
    public PostProperties ContainedProperties
    {
      get { return this.GetBaseProperties() as PostProperties; }
    }
    #endregion

    #region reference link
    private LormeNix.DisplayProperties.StringPickerNodeCollection topReferenceArray = new LormeNix.DisplayProperties.StringPickerNodeCollection();
    private LormeNix.DisplayProperties.StringPickerNode topLinkNode;
    /// <summary>
    /// Gets or sets the top reference array.
    /// </summary>
    /// <value>The top reference array.</value>
    [Browsable(false)]
    public LormeNix.DisplayProperties.StringPickerNodeCollection TopReferenceArray
    {
      get { return topReferenceArray; }
      set { this.topReferenceArray = value; }
    }
    /// <summary>
    /// Gets a value indicating whether [is top end cut displayed].
    /// </summary>
    /// <value><c>true</c> if [is top end cut displayed]; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool IsTopEndCutDisplayed
    {
      get
      {
        // The end cut is offered only when the top is linked, a node is selected, its data is an
        // APINode, and that node is sloped; the "(None)" entry, whose data is this object, never
        // qualifies.
        if (this.TopIsLinked)
        {
          LormeNix.DisplayProperties.StringPickerNode topLink = this.TopLinkNode;
          if (topLink != null)
          {
            APINode topNode = topLink.data as APINode;
            if (topNode != null)
            {
              if (topNode.IsObjectSloped)
              {
                return true;
              }
            }
          }
        }
        return false;
      }
    }
    /// <summary>
    /// Gets a value indicating whether [top is linked].
    /// </summary>
    /// <value><c>true</c> if [top is linked]; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool TopIsLinked
    {
      get
      {
        // Drives the DynamicBrowsable attribute on the top link object picker.
        return this.ContainedProperties.LinkTop;
      }
    }
    /// <summary>
    /// Gets or sets the top link node.
    /// </summary>
    /// <value>The top link node.</value>
    [Browsable(false)]
    public LormeNix.DisplayProperties.StringPickerNode TopLinkNode
    {
      get { return topLinkNode; }
      set { topLinkNode = value; }
    }
    #endregion


    #region Public LinkTop
    /// <summary>
    /// Gets or sets the display link top.
    /// </summary>
    /// <value>The display link top.</value>
    [LocCategory(Strings.ID.ElementProperties), LocDescription(Strings.ID.TopLinkDescription), LocDisplayName(Strings.ID.TopLink)]
    [SortHint(1), RefreshProperties(RefreshProperties.All)]
    public LormeNix.DisplayProperties.YesNo DisplayLinkTop
    {
      get
      {
        return new LormeNix.DisplayProperties.YesNo(ContainedProperties.LinkTop);
      }
      set
      {
        ContainedProperties.LinkTop = value.Value;
      }
    }
    #endregion


    #region Public TopLinkObject

    [LocCategory(Strings.ID.ElementProperties), LocDescription(Strings.ID.TopLinkNameDescription), LocDisplayName(Strings.ID.TopLinkName)]
    [DynamicBrowsable("TopIsLinked"), SortHint(2), RefreshProperties(RefreshProperties.All)]
    public LormeNix.DisplayProperties.StringPicker DisplayTopLinkObject
    {
      get
      {
        // Seeds a lone "(None)" entry on first read so the picker never opens on an empty list;
        // once the list has entries it is left untouched.
        if (this.TopReferenceArray.Count == 0)
        {
          this.TopLinkNode = new LormeNix.DisplayProperties.StringPickerNode("(None)", this);
          this.TopReferenceArray.Add(this.TopLinkNode);
        }
        return new LormeNix.DisplayProperties.StringPicker(this.TopReferenceArray, this.TopLinkNode);
      }
      set
      {
        // Anything other than a StringPickerNode becomes null, which hides the end cut option.
        this.TopLinkNode = value.CurrentData as LormeNix.DisplayProperties.StringPickerNode;
      }
    }
    #endregion




    /// <summary>
    /// One display instance is reused and re-synced from TopEndCut on every read, so the grid
    /// always sees the stored value.
    /// </summary>
    PostEndConditionDisplay pecd = new PostEndConditionDisplay();
    [LocCategory(Strings.ID.ElementProperties), LocDescription(Strings.ID.TopEndCutDescription), LocDisplayName(Strings.ID.TopEndCut)]
    [DynamicBrowsable("IsTopEndCutDisplayed"), SortHint(6)]
    public PostEndConditionDisplay DisplayTopEndCut
    {
      get 
      {
        // Selected holds the integer value of the PostEndCondition enum, so the two must stay
        // aligned.
        pecd.Selected = (int)this.ContainedProperties.TopEndCut;
        return pecd;
      }
      set 
      {
        // The incoming instance replaces the cached one, and its selection is written back as the
        // enum.
        pecd = value;
        this.ContainedProperties.TopEndCut = (PostEndCondition)pecd.Selected;
      }
    }

    #region Display property name overrides
    /// <inheritdoc cref="DisplayPropertiesBase.DisplayPropertyName"/>
    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return "Top Link Properties"; }
    }

    /// <inheritdoc cref="DisplayPropertiesBase.DisplayPropertyTypeName"/>
    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return "Top Link Properties"; }
    }
    #endregion
  }
}
