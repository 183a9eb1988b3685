/*
 * Holds one calculator entry as a serializable struct: a float value, an optional display text and
 * a pinned flag; ToString returns only the text.
 */
namespace LormeNix.DisplayProperties.CalculatorValues {
  [System.Serializable]
  public struct CalculatorDataValue {
    private string _text;
    private bool _pinned;
    private float _value;

    public string Text {
      get { return _text; }
      set { _text = value; }
    }

    public bool Pinned {
      get { return _pinned; }
      set { _pinned = value; }
    }

    public float Value {
      get { return _value; }
      set { _value = value; }
    }

    /// <summary>
    /// Chains to the value-and-pinned constructor, which sets the text to empty, and then replaces
    /// it with the given text.
    /// </summary>
    public CalculatorDataValue(float value, string text, bool pinned = false) : this(value, pinned) { _text = text; }
    public CalculatorDataValue(float value, bool pinned = false) {
      _value = value;
      _pinned = pinned;
      _text = string.Empty;
    }

    public override string ToString() { return _text; }
  }
}
