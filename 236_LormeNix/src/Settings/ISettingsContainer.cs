#region Using Directives

using System;
using LormeNix.DisplayProperties;

#endregion // Using Directives

namespace LormeNix.Settings
{
	/// <summary>
	/// Generic interface allows for specific Settings container interfaces to be defined.
	/// Makes use of the Template pattern.
	/// </summary>
	/// <typeparam name="U">
	/// Type of settings to be extracted to adjust properties as necessary.
	/// </typeparam>
	public interface ISettingsContainer<U> {
		/// <summary>
		/// T must be a class that is both IDisplayProperties and U, so only settings of this
		/// container's family can be read out.
		/// </summary>
		T GetSettings<T>() where T : class, IDisplayProperties, U;
		/// <summary>
		/// The return value reports whether the settings were accepted.
		/// </summary>
		bool SetSettings<T>(T settings) where T : class, IDisplayProperties, U;
		Guid Id { get; }
		string Name { get; }
	}
}
