/*
 * Pairs a Mask with a visibility flag and an enum value, and reads the SlaveLineIDs attributes
 * attached to that enum value's field through reflection. LineIDs is computed on its first read
 * and then cached, and assigning LineIDs replaces the cache.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
  public class MaskVisibilityInfo
  {
    private Mask _mask;
    private Boolean _isVisible;
    private Enum _maskEnum;
    private IEnumerable<SlaveLineIDs> _lineIDs;

    public Mask Mask
    {
      get => _mask;
      set => _mask = value;
    }

    public Boolean IsVisible
    {
      get => _isVisible;
      set => _isVisible = value;
    }

    public Enum MaskEnum
    {
      get => _maskEnum; 
      set => _maskEnum = value;
    }

    public IEnumerable<SlaveLineIDs> LineIDs
    {
      get
      {
        // Null means not yet computed, so an empty result is also cached and reflection runs again
        // only if LineIDs is set back to null.
        if (_lineIDs == null)
        {
          // Finds the enum field by its name, so MaskEnum must be non-null and name a single
          // declared member.
          FieldInfo fi = MaskEnum.GetType().GetField(MaskEnum.ToString());
          // The false argument skips inherited attributes.
          _lineIDs = fi.GetCustomAttributes(typeof(SlaveLineIDs), false).OfType<SlaveLineIDs>();
        }

        return _lineIDs;
      }
      set => _lineIDs = value;
    }

    public enum MaskVisibilityEnum
    {
        Placeholder = 0,
        IgnoreMask = 1,
        Attic = 2,
        FrameImageDimension = 3
    }

    public MaskVisibilityInfo()
    {
    }

    /// <summary>
    /// LineIDs is left unset here and is derived from maskEnum on first access.
    /// </summary>
    public MaskVisibilityInfo(Mask mask, Boolean isVisible, Enum maskEnum)
    {
      this._mask = mask;
      this._isVisible = isVisible;
      this._maskEnum = maskEnum;
    }
  }
}
