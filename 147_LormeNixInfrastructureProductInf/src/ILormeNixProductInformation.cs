using System;
using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Core;

namespace LormeNix.Infrastructure.ProductInfo
{
	/// <summary>
	/// Defines the product information contract.
	/// </summary>
	public interface ILormeNixProductInformation
	{
		#region Properties

		/// <summary>
		/// Gets or sets the dataset type.
		/// </summary>
		/// <value>The dataset type.</value>
		DatasetType Dataset { set; get; }

		/// <summary>
		/// Gets the product id.
		/// </summary>
		/// <value>The product id.</value>
		Guid ProductId { get; }

		/// <summary>
		/// Gets the database version.
		/// </summary>
		/// <value>The database version.</value>
		SchemaVersion DatabaseVersion { get; }

		/// <summary>
		/// Gets the min supported database version.
		/// </summary>
		/// <value>The min supported database version.</value>
		SchemaVersion MinSupportedDatabaseVersion { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Determines whether this instance is compatible with the specified dataset type.
		/// </summary>
		/// <param name="datasetType">The dataset type.</param>
		/// <returns>
		///   <c>true</c> if this instance is compatible with the specified dataset type; otherwise, <c>false</c>.
		/// </returns>
		bool IsCompatibleWithDataset(DatasetType datasetType);

		/// <summary>
		/// Determines whether this instance is compatible with the specified database version.
		/// </summary>
		/// <param name="databaseVersion">The database version.</param>
		/// <returns>
		///   <c>true</c> if this instance is compatible with the specified database version; otherwise, <c>false</c>.
		/// </returns>
		bool IsCompatibleWithDatabaseVersion(SchemaVersion databaseVersion);

		/// <summary>
		/// Gets the suite version.
		/// </summary>
		/// <value>The suite version.</value>
		SuiteVersion SuiteVersion { get; }

		/// <summary>
		/// Gets the update URL.
		/// </summary>
		/// <value>The update URL.</value>
		string UpdateURL { get; }

		#endregion Methods
	}
}
