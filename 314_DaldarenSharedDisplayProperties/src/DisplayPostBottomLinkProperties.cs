using System;
using System.Linq;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using System.ComponentModel;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
  /// <summary>
  /// Represents the bottom link properties to be displayed in the Properties window
  /// </summary>
  [Serializable]
  public class DisplayPostBottomLinkProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayPostBottomLinkProperties" /> class.
    /// </summary>
    public DisplayPostBottomLinkProperties()
    {
      containedProperties = new PostProperties();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayPostBottomLinkProperties" /> class.
    /// </summary>
    /// <param name="props">The props.</param>
    public DisplayPostBottomLinkProperties(PostProperties props)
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
      // Goes through GetBaseProperties so a subclass override of that method also changes what
      // these properties read and write.
      get { return this.GetBaseProperties() as PostProperties; }
    }
    #endregion

    #region reference link
    private LormeNix.DisplayProperties.StringPickerNodeCollection bottomReferenceArray = new LormeNix.DisplayProperties.StringPickerNodeCollection();
    private LormeNix.DisplayProperties.StringPickerNode bottomLinkNode;
    /// <summary>
    /// Gets or sets the bottom reference array.
    /// </summary>
    /// <value>The bottom reference array.</value>
    [Browsable(false)]
    public LormeNix.DisplayProperties.StringPickerNodeCollection BottomReferenceArray
    {
      get { return bottomReferenceArray; }
      set { this.bottomReferenceArray = value; }
    }
    /// <summary>
    /// Gets or sets the bottom link node.
    /// </summary>
    /// <value>The bottom link node.</value>
    [Browsable(false)]
    public LormeNix.DisplayProperties.StringPickerNode BottomLinkNode
    {
      get { return bottomLinkNode; }
      set { bottomLinkNode = value; }
    }
    /// <summary>
    /// Gets a value indicating whether [bottom is linked].
    /// </summary>
    /// <value><c>true</c> if [bottom is linked]; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool BottomIsLinked
    {
      get
      {
        // Drives the DynamicBrowsable attribute on the link object picker, which is shown only
        // while this is true.
        return this.ContainedProperties.LinkBottom;
      }
    }
    #endregion


    #region Public LinkBottom
    /// <summary>
    /// Gets or sets the display link bottom.
    /// </summary>
    /// <value>The display link bottom.</value>
    [LocCategory(Strings.ID.ElementProperties), LocDescription(Strings.ID.BottomLinkDescription), LocDisplayName(Strings.ID.BottomLink)]
    [SortHint(1), RefreshProperties(RefreshProperties.All)]
    public LormeNix.DisplayProperties.YesNo DisplayLinkBottom
    {
      get
      {
        return new LormeNix.DisplayProperties.YesNo(ContainedProperties.LinkBottom);
      }
      set
      {
        ContainedProperties.LinkBottom = value.Value;
      }
    }
    #endregion


    [LocCategory(Strings.ID.ElementProperties), LocDescription(Strings.ID.BottomLinkNameDescription), LocDisplayName(Strings.ID.BottomLinkName)]
    [DynamicBrowsable("BottomIsLinked"), SortHint(2), RefreshProperties(RefreshProperties.All)]
    public LormeNix.DisplayProperties.StringPicker DisplayBottomLinkObject
    {
      get
      {
        // Seeds a lone "(None)" entry on first read so the picker never opens on an empty list;
        // once the list has entries it is left untouched.
        if (this.BottomReferenceArray.Count == 0)
        {
          this.BottomLinkNode = new LormeNix.DisplayProperties.StringPickerNode("(None)", this);
          this.BottomReferenceArray.Add(this.BottomLinkNode);
        }
        return new LormeNix.DisplayProperties.StringPicker(this.BottomReferenceArray, this.BottomLinkNode);
      }
      set
      {
        // Anything other than a StringPickerNode becomes null, which leaves no selected link node.
        this.BottomLinkNode = value.CurrentData as LormeNix.DisplayProperties.StringPickerNode;
      }
    }

    #region Display property name overrides
    /// <inheritdoc cref="DisplayPropertiesBase.DisplayPropertyName"/>
    [Browsable(false)]
    public override string DisplayPropertyName
    {
      // A fixed literal, not a localized string, unlike the category and display names.
      get { return "Bottom Link Properties"; }
    }

    /// <inheritdoc cref="DisplayPropertiesBase.DisplayPropertyTypeName"/>
    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return "Bottom Link Properties"; }
    }
    #endregion
  }
}
