/*
 * Exposes a file's name, last update time and existence.
 */
using System;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
	public interface IFileItem
	{
		string FileName { get; }
		DateTime LastUpdateTime { get; }
		bool Exists { get; }
	}
}
