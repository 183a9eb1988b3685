using System;

namespace Daldaren.Materials.External
{
	/// <summary>
	/// Global Source of Materials
	/// </summary>
	public interface IMaterialSource
	{
		/// <summary>
		/// The same Guid also serves as the key into the database.
		/// </summary>
		Guid ID { get; } // Source unique identifier and reference into the database

		Guid ManufacturerID { get; }

		string Name { get; }

		string Site { get; }

		IInventoryMaterialCollection Materials { get; }
		bool IsSameMaterial(IInventoryMaterial materialA, IInventoryMaterial materialB);

		SourceCombine SourceCombineFlag { get; }
		bool AskToImportFlag { get; }
		string ISOCurrencySymbol { get; }

		// token MUST be in the following format V0.0SP0 where Digits are Major.Minor.SP.  SP can actually be a non-integer actualy in the future it could be a fractional value like like 1.1 or 1.2.
		string CurrentVersionToken { get; }

		/// <summary>
		/// Compares the given token against this source's current version; the result tells whether
		/// a mirror is needed.
		/// </summary>
		VersionCompare CompareVersion(string token);

		Version CurrentFriendlyVersion { get; }

		// You should do a CompareVersion before attempting a Mirror.
		void Mirror(IInventoryConsiderListCollection considerLists);
		/// <summary>
		/// Call CompareVersion first, as with the consider-list overload.
		/// </summary>
		void Mirror(IInventoryMaterialCollection materials);


		// This Determines if a source is New, Updated or has the same Version.  It will setection the materials appropriately.
		bool RegisterForSave { get; }

		/// <summary>
		/// Raw key bytes.
		/// </summary>
		byte[] Key { get; }

		ConsumptionMethod ConsumptionMethod { get; }
	}
}
