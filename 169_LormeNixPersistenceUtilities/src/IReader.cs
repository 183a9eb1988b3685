namespace LormeNix.Persistence.Utilities
{
	/// <summary>
	/// T is the profile type that each Read overload produces.
	/// </summary>
	public interface IReader<T>
	{
		/// <summary>
		/// Reads the contents of the profile given in uri
		/// </summary>
		/// <param name="path">Name of the profile to read</param>
		/// <returns>A profile stored a list</returns>
		T Read(string path);

		/// <summary>
		/// Reads the contents of the profile given in the stream
		/// </summary>
		/// <param name="stream">Stream of the profile to read</param>
		/// <returns></returns>
		T Read(System.IO.StreamReader stream);

		/// <summary>
		/// Read the contents of the profile as defined in by the <paramref name="treSectionsToSkip"/>.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="treSectionsToSkip">The sections to skip.</param>
		/// <returns>The data read.</returns>
		T Read(string path, TreSectionsToSkip treSectionsToSkip);
	}

  /// <summary>
  /// TRE sections to skip
  /// </summary>
  [System.Flags]
	public enum TreSectionsToSkip
	{
    /// <summary>
    /// These are bit flags, so they can be combined. For example, MaterialDefaults | LoadCases is
    /// 0x3 and skips both sections.
    /// </summary>
    None = 0x0,

    /// <summary>
    /// Skip material defaults.
    /// </summary>
    MaterialDefaults = 0x1,
     
    /// <summary>
    /// Skip load cases
    /// </summary>
	  LoadCases = 0x2,

    /// <summary>
    /// Skip components (read by the job conversion, part 287).
    /// </summary>
    Component = 0x4,
    InvalidTreSections,
    // Part 185: skip the data sections (a free bit).
    Data = 0x8
	}
}
