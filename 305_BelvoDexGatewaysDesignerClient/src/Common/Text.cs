/*
 * Holds a text label and its styling, defaulting to colour "#000000", size 20, centred on both
 * axes and no font styles, and converts it to a TextDto. The styles live in a set, so SetStyleFlag
 * can toggle them without creating duplicates.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelvoDex.Gateways.Designer.Client.Common
{
  public class Text
  {
    public string Value { get; set; }

    public string TextColor { get; set; }

    public string FontName { get; set; }

    public double FontSize { get; set; }

    public ISet<FontStyle> FontStyling { get; set; }

    public VerticalTextAlignment VerticalAlignment { get; set; }

    public HorizontalTextAlignment HorizontalAlignment { get; set; }

    public Text(string value)
    {
      this.Value = value;
      this.TextColor = "#000000";
      this.FontName = "";
      this.FontSize = 20.0;
      this.FontStyling = new HashSet<FontStyle>();
      this.VerticalAlignment = VerticalTextAlignment.Middle;
      this.HorizontalAlignment = HorizontalTextAlignment.Center;
    }

    public Text()
      : this("")
    {
    }

    /// <summary>
    /// Adds the style when it is active and absent, removes it when it is inactive and present, and
    /// otherwise does nothing; setting Bold to true twice still leaves a single Bold.
    /// </summary>
    public void SetStyleFlag(FontStyle style, bool isActive)
    {
      if (isActive && !this.FontStyling.Contains(style))
        this.FontStyling.Add(style);
      if (isActive || !this.FontStyling.Contains(style))
        return;
      this.FontStyling.Remove(style);
    }

    /// <summary>
    /// ToList copies the set into a new list, so later style changes do not alter a DTO already
    /// returned.
    /// </summary>
    internal TextDto ToDto()
    {
      return new TextDto()
      {
        Text = this.Value,
        TextColor = this.TextColor,
        FontName = this.FontName,
        FontSize = this.FontSize,
        FontStyling = this.FontStyling.ToList<FontStyle>(),
        VerticalAlignment = this.VerticalAlignment,
        HorizontalAlignment = this.HorizontalAlignment
      };
    }
  }
}
