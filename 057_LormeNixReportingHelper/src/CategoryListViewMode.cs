namespace LormeNix.Reporting.Helper {
  /// <summary>Possible modes of viewing the CategoryList.</summary>
  public enum CategoryListViewMode {
    /// <summary>Category items are arranged as tiles in rows and columns, arrange according to their minimum sizes and the width available.</summary>
    FreeFlow,
    /// <summary>Category items are arranged as tiles in rows and columns, with all items growing and shrinking to the same size dimensions.</summary>
    UniformGrid,
    /// <summary>Category items are arranged in a list, filling the width available.</summary>
    List
  }
}
