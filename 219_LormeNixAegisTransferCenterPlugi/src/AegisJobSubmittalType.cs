/*
 * Defines the job submittal kinds and tags each one with a SubmittalType attribute that names its
 * property manager type and job package type, so each value carries both of the types that go with
 * it.
 */
using System;

namespace LormeNix.Aegis.TransferCenterPlugin
{
	/// <summary>
	/// Every member has an explicit number, so reordering or adding members leaves existing values
	/// unchanged; C# would accept a repeated number, and two names would then share one value.
	/// </summary>
	public enum AegisJobSubmittalType
	{
		#region defined submittal types

		// submittal type token, object[] { PropertyManager Type, AegisJobPackage Type }

		[SubmittalType(typeof(PropertyManagers.StandardPropertyManager), typeof(JobPackages.StandardJobPackage))]
		Standard = 25,

		[SubmittalType(typeof(PropertyManagers.RepairPropertyManager), typeof(JobPackages.RepairJobPackage))]
		Repair = 3,

		[SubmittalType(typeof(PropertyManagers.BracingLayoutPropertyManager), typeof(JobPackages.BracingLayoutJobPackage))]
		BracingLayout = 12,

		[SubmittalType(typeof(PropertyManagers.BracingLayoutRevisionPropertyManager), typeof(JobPackages.BracingLayoutRevisionJobPackage))]
		BracingLayoutRevision = 22,

		[SubmittalType(typeof(PropertyManagers.TrussToBearingConnectionPropertyManager), typeof(JobPackages.TrussToBearingConnectionJobPackage))]
		TrussToBearingConnection = 23,

		[SubmittalType(typeof(PropertyManagers.TrussToTrussConnectionPropertyManager), typeof(JobPackages.TrussToTrussConnectionJobPackage))]
		TrussToTrussConnection = 24,

		[SubmittalType(typeof(PropertyManagers.TheWorksPropertyManager), typeof(JobPackages.TheWorksJobPackage))]
		TheWorks = 26,

		[SubmittalType(typeof(PropertyManagers.TheWorksRevisionPropertyManager), typeof(JobPackages.TheWorksRevisionJobPackage))]
		TheWorksRevision = 27,

		[SubmittalType(typeof(PropertyManagers.OtherPropertyManager), typeof(JobPackages.OtherJobPackage))]
		Other = 28,

		/// <summary>
		/// Seals is listed last but holds the lowest value, 1, because the explicit numbers set
		/// each value, not the order of declaration.
		/// </summary>
		[SubmittalType(typeof(PropertyManagers.SealsPropertyManager), typeof(JobPackages.SealsJobPackage))]
		Seals = 1,

		#endregion
	}
}
