using System;
using System.Linq;
using LormeNix.Foundation.Core;

namespace LormeNix.Infrastructure.ProductInfo
{
	/// <summary>
	/// Convenience class for accessing <b>LormeNix.Infrastructure.ProductInfo.DatasetType</b> enum values
	/// and converting them to <see cref="LormeNix.Foundation.Core.DatasetInfo"/> objects and vice versa.
	/// </summary>
	public static class DatasetTypeHelper
	{
		#region Private fields

		/// <summary>
		/// Read once from the ProductNameAttribute on DatasetType; every comparison against
		/// DatasetInfo.ProductName in this class uses this value.
		/// </summary>
		private static readonly string _sapphireProductName;

		#endregion

		#region Construction

		static DatasetTypeHelper()
		{
			// If DatasetType ever loses its ProductNameAttribute, productName is null and the next
			// line throws, which fails type initialization and makes every member of this class
			// unusable.
			ProductNameAttribute productName = typeof(DatasetType).GetCustomAttributes(typeof(ProductNameAttribute), false).FirstOrDefault() as ProductNameAttribute;
			_sapphireProductName = productName.ProductName;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the Sapphire product name.
		/// </summary>
		/// <value>
		/// The Sapphire product name.
		/// </value>
		public static string SapphireProductName
		{
			get
			{
				return _sapphireProductName;
			}
		}

		#endregion Public properties
		#region Public methods

		/// <summary>
		/// Converts the specified <see cref="DatasetType"/> value in the <see cref="LormeNix.Foundation.Core.DatasetInfo"/> object.
		/// </summary>
		/// <param name="dataset">The dataset enum value.</param>
		/// <returns>The dataset information</returns>
		public static DatasetInfo GetDatasetInfo(DatasetType dataset)
		{
			// None maps to a null DatasetInfo, mirroring AreEquivalent, where a null info counts
			// as equivalent only to None.
			if (dataset == DatasetType.None)
				return null;

			DatasetInfo info = new DatasetInfo(dataset);
			return info;
		}

		/// <summary>
		/// Converts the 
		/// specified <see cref="LormeNix.Foundation.Core.DatasetInfo"/> in the corresponding
		/// <see cref="DatasetType"/> value.
		/// </summary>
		/// <param name="dataset">The dataset information.</param>
		/// <returns>The dataset type.</returns>
		public static DatasetType? GetDatasetType(DatasetInfo dataset)
		{
			if (dataset == null)
				throw new ArgumentNullException("dataset");

			// The product name match ignores case. The Id is cast without a range check, so an Id
			// with no named member still yields a DatasetType value rather than null.
			if (String.Compare(_sapphireProductName, dataset.ProductName, StringComparison.InvariantCultureIgnoreCase) == 0)
				return (DatasetType)Enum.ToObject(typeof(DatasetType), dataset.Id);

			// Returns null, not None, when the info belongs to another product, so callers can
			// tell "foreign dataset" apart from "no dataset".
			return null;
		}

		/// <summary>
		/// Determines whether the specified dataset info is equivalent to the specified dataset type.
		/// </summary>
		/// <param name="info">The dataset information.</param>
		/// <param name="type">The dataset type.</param>
		/// <returns>
		///   <c>true</c> if the specified dataset info is equivalent to the specified dataset type; otherwise, <c>false</c>.
		/// </returns>
		public static bool AreEquivalent(this DatasetInfo info, DatasetType type)
		{
			// A null info is treated as the absence of a dataset, so it matches only
			// DatasetType.None.
			if (info == null)
			{
				if (type == DatasetType.None)
					return true;

				return false;
			}

			if (String.Compare(_sapphireProductName, info.ProductName, StringComparison.InvariantCultureIgnoreCase) != 0)
				return false;

			// The product names match here, so equivalence reduces to the numeric enum value, e.g.
			// an info with Id 8 equals USSuite.
			return (info.Id == (int)type);
		}

		#endregion Public Methods
	}
}
