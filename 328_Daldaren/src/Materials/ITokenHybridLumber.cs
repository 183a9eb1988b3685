using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Interface to Token Hybrid Lumber objects
	/// </summary>
	public interface ITokenHybridLumber : ITokenMaterial
	{
		/// <summary>
		/// Lumber material id
		/// </summary>
		Guid MaterialID1 {get; set;}
		/// <summary>
		/// Lumber material id
		/// </summary>
		Guid MaterialID2 {get; set;}
		/// <summary>
		/// Lumber material id
		/// </summary>
		Guid MaterialID3{get; set;}
	}
}
