/*
 * Wraps a TimeSpan as a tick count so XmlSerializer can read and write it. Implicit conversions
 * run to and from TimeSpan and their nullable forms.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Foundation.Utilities.Xml
{
  public struct XmlTimeSpan
  {
    private long _ticks;

    public XmlTimeSpan (TimeSpan timeSpan)
    {
      this._ticks = timeSpan.Ticks;
    }

    /// <summary>
    /// XmlText makes the tick count the element's text; for example, 1.5 seconds is written as
    /// 15000000.
    /// </summary>
    [XmlText]
    public long Ticks
    {
      get
      {
        return this._ticks;
      }
      set
      {
        this._ticks = value;
      }
    }

    public static implicit operator TimeSpan (XmlTimeSpan value)
    {
      return new TimeSpan(value._ticks);
    }

    /// <summary>
    /// A null wrapper converts to a zero TimeSpan, whereas the nullable-to-nullable operator below
    /// keeps null.
    /// </summary>
    public static implicit operator TimeSpan (XmlTimeSpan? value)
    {
      if (!value.HasValue)
        return new TimeSpan();
      return new TimeSpan(value.Value._ticks);
    }

    public static implicit operator TimeSpan? (XmlTimeSpan? value)
    {
      if (!value.HasValue)
        return new TimeSpan?();
      return new TimeSpan?(new TimeSpan(value.Value._ticks));
    }

    public static implicit operator XmlTimeSpan (TimeSpan value)
    {
      return new XmlTimeSpan(value);
    }

    /// <summary>
    /// A null TimeSpan? becomes a wrapper of zero ticks.
    /// </summary>
    public static implicit operator XmlTimeSpan (TimeSpan? value)
    {
      if (!value.HasValue)
        return new XmlTimeSpan();
      return new XmlTimeSpan(value.Value);
    }

    public static implicit operator XmlTimeSpan? (TimeSpan? value)
    {
      if (!value.HasValue)
        return new XmlTimeSpan?();
      return new XmlTimeSpan?(new XmlTimeSpan(value.Value));
    }
  }
}
