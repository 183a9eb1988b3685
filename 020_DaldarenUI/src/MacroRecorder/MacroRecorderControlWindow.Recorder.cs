using System;
using Daldaren.Interfaces;

namespace MacroRecorder
{
  public partial class MacroRecorderControlWindow
  {
    /// <summary>
    /// The macro recorder (MacroRecorder.Recorder in the MacroRecorder assembly, found by name as
    /// RecorderPresent looks for it), made on first use and kept; looked for once only, so null when
    /// the assembly is not there or its type is not the window's kind of recorder (IUIMacroRecorder,
    /// part 323).
    /// </summary>
    private IUIMacroRecorder RecorderInstance
    {
      get
      {
        if (_macroRecorder == null && !_tryDiscovery)
        {
          _tryDiscovery = true;
          Type recorderType = Type.GetType(_recorderTypeName, false);
          if (recorderType != null && typeof(IUIMacroRecorder).IsAssignableFrom(recorderType))
          {
            _macroRecorder = (IUIMacroRecorder)Activator.CreateInstance(recorderType);
          }
        }

        return _macroRecorder as IUIMacroRecorder;
      }
    }
  }
}
