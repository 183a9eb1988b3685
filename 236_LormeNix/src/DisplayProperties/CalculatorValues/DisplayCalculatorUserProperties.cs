/*
 * Wraps a copy of CalculatorUserProperties in a display-properties object that is hidden from
 * property browsing. It identifies itself as a common program setting by a fixed name and GUID.
 * GetBaseProperties hands back the wrapped copy, not the object the constructor was given.
 */
using LormeNix.Settings;
using System;
using System.ComponentModel;

namespace LormeNix.DisplayProperties.CalculatorValues {
  [Browsable(false)]
  public class DisplayCalculatorUserProperties : DisplayPropertiesBase, ICommonProgramSettings {
    private CalculatorUserProperties _containedProps;
    public DisplayCalculatorUserProperties()
      : this(new CalculatorUserProperties()) { }

    public DisplayCalculatorUserProperties(CalculatorUserProperties props)
      : base() {
      // Copies the given properties, so edits made through this wrapper do not reach the caller's
      // instance.
      _containedProps = new CalculatorUserProperties(props);
    }

    public override PropertiesBase GetBaseProperties() {
      // Runs the base implementation, then returns the contained copy in place of its result.
      base.GetBaseProperties();

      return _containedProps;
    }

    #region Common Settings
    [Browsable(false)]
    public override string DisplayPropertyName {
      get { return "Calculator User Properties"; }
    }

    [Browsable(false)]
    public override string DisplayPropertyTypeName {
      get { return "Calculator User Properties"; }
    }

    [Browsable(false)]
    public Guid SettingsID {
      // A new Guid is parsed from the same literal on every read, so the identifier stays
      // constant.
      get { return new Guid("AE08C22A-A61F-4232-BACB-F56A9F0E6683"); }
    }
    #endregion
  }
}
