namespace Daldaren.Materials.External
{
	/// <summary>
	/// Merge is 0, the default.
	/// </summary>
	public enum SourceCombine
	{
		// There are lists of materials and there are lists of consider lists.  Merge behavior is slightly different for each.

		// Materials - A merged material is determined if he has the same ManufacturerGuid.  Currently, Manufacturers are stored with the global list of manu's.  When that is changed, you also need to
		// also load and store manu's with a source.  When a merged material is saved, all the original materials will also be saved and previously made links to treated materials from the original
		// materials will be migrated to the new and all indirectly links will be migrated (Primary alternate, alternate's treated, etc).
		// 
		// Consider Lists - A merged consider list is determined if both lists contain a a material with the same SOURCE and ID.  Just like materials the source manufacturers must also be stored.  When
		// a merged consider list is ultimately saved, all the original consider lists and all dependant materials will also be saved and original links will be migrated just like materials.
		// 
		// Essentially when a merge is finished you should not see any difference after the save.
		Merge,
		// Provider sources by manufacturer Guid that are already stored: their materials and consider lists are removed instead of migrated.
		Remove
	}
}
