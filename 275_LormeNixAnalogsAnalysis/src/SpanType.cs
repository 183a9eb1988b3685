namespace LormeNix.Analogs.Analysis
{
  /// <summary>
  /// ST_TRUSS is 0 and is the default span type.
  /// </summary>
  public enum SpanType
  {
    ST_TRUSS,
    ST_CANTILEVER,
    ST_OVERHANG
  } // public enum SpanType
} // namespace LormeNix.Analogs.Analysis
