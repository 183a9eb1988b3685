/*
 * WCF service contract for calls on schemes, delivery addresses, user options, passwords, job
 * search, compatibility and seals. Each older operation is marked obsolete and has a
 * request/response overload. WCF needs unique operation names, so every overload that shares a
 * method name carries an explicit Name ending in V2.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ServiceModel;
using LormeNix.TransferCenter.SharedTypes.Search;

#endregion

namespace LormeNix.TransferCenter.SharedTypes
{
	/// <summary>
	/// Clients and the service must agree on operation names, so renaming a method or a Name value
	/// changes the wire contract.
	/// </summary>
	[ServiceContract]
	public interface ILinkService
	{
		// Schemes.
		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		SchemeFactors GetSchemeFactors(string suiteId);

		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		Scheme GetDefaultScheme(string suiteId);

		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		IEnumerable<Scheme> GetSchemes(string suiteId);

		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		Scheme CreateNewScheme(string suiteId);

		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		void SaveScheme(string suiteId, Scheme scheme);

		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		void DeleteScheme(string suiteId, Scheme scheme);

		/// <summary>
		/// Delivery address operations take a suite id and the address; only AddDeliveryAddress
		/// returns a value, a string.
		/// </summary>
		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		string AddDeliveryAddress(string suiteId, DeliveryAddress address);

		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		void UpdateDeliveryAddress(string suiteId, DeliveryAddress address);

		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		void DeleteDeliveryAddress(string suiteId, DeliveryAddress address);

		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		UserOptions GetUserOptions(string suiteId);

		/// <summary>
		/// This older form takes a JobSearchQuery rather than a suite id.
		/// </summary>
		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		IEnumerable<UserInfo> GetUserInfo(JobSearchQuery query);

		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		void SaveUserOptions(string suiteId, UserOptions options);

		/// <summary>
		/// The older password operations take neither a suite id nor a request object.
		/// </summary>
		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		void RestorePassword();

		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		void ChangePassword(string newPassword);

		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		IEnumerable<JobSearchResults> SearchForJobs(JobSearchQuery query);

		/// <summary>
		/// Takes the caller's schema version and returns the same response type as its V2 overload.
		/// </summary>
		[OperationContract]
		[Obsolete("Use the overload instead. This will be removed in the future.")]
		TransferCenterCompatibilityResponse IsTransferCenterSchemaCompatible(uint schemaVersion);

		/// <summary>
		/// From here the overloads take one request object and return one response object, so new
		/// fields can go into those types without changing the method signatures.
		/// </summary>
		[OperationContract(Name = "GetSchemeFactorsV2")]
		SchemeFactorsResponse GetSchemeFactors(SchemeFactorsRequest request);

		/// <summary>
		/// Clients call the Name value, not the method name, so it must stay exactly as written.
		/// </summary>
		[OperationContract(Name = "GetDefaultSchmeV2")]
		DefaultSchemeResponse GetDefaultScheme(DefaultSchemeRequest request);

		[OperationContract(Name = "GetSchemesV2")]
		SchemesResponse GetSchemes(SchemesRequest request);

		[OperationContract(Name = "CreateNewSchemeV2")]
		CreateNewSchemeResponse CreateNewScheme(CreateNewSchemeRequest request);

		[OperationContract(Name = "SaveSchemeV2")]
		SaveSchemeResponse SaveScheme(SaveSchemeRequest request);

		[OperationContract(Name = "DeleteSchemeV2")]
		DeleteSchemeResponse DeleteScheme(DeleteSchemeRequest request);

		[OperationContract(Name = "AddDeliveryAddressV2")]
		AddDeliveryAddressResponse AddDeliveryAddress(AddDeliveryAddressRequest request);

		[OperationContract(Name = "UpdateDeliveryAddressV2")]
		UpdateDeliveryAddressResponse UpdateDeliveryAddress(UpdateDeliveryAddressRequest request);

		[OperationContract(Name = "DeleteDeliveryAddressV2")]
		DeleteDeliveryAddressResponse DeleteDeliveryAddress(DeleteDeliveryAddressRequest request);

		// UserOptions collection

		[OperationContract]
		UserOptionCollectionResponse GetUserOptionCollection(UserOptionCollectionRequest request);

		/// <summary>
		/// Like GetUserOptionCollection, these have no older overload, so the method names serve as
		/// operation names.
		/// </summary>
		[OperationContract]
		DeleteUserOptionsResponse DeleteUserOptions(DeleteUserOptionsRequest request);

		[OperationContract]
		AddUserOptionsResponse AddUserOptions(AddUserOptionsRequest request);

		[OperationContract(Name = "GetUserOptionsV2")]
		UserOptionsResponse GetUserOptions(UserOptionsRequest request);

		[OperationContract(Name = "GetUserInfoV2")]
		UserInfoResponse GetUserInfo(UserInfoRequest request);

		[OperationContract(Name = "SaveUserOptionsV2")]
		SaveUserOptionsResponse SaveUserOptions(SaveUserOptionsRequest request);

		[OperationContract(Name = "RestorePasswordV2")]
		RestorePasswordResponse RestorePassword(RestorePasswordRequest request);

		[OperationContract(Name = "ChangePasswordV2")]
		ChangePasswordResponse ChangePassword(ChangePasswordRequest request);

		[OperationContract(Name = "SearchForJobsV2")]
		SearchForJobsResponse SearchForJobs(SearchForJobsRequest request);

		/// <summary>
		/// Same return type as the obsolete overload; only the request shape differs.
		/// </summary>
		[OperationContract(Name = "IsTransferCenterSchemaCompatibleV2")]
		TransferCenterCompatibilityResponse IsTransferCenterSchemaCompatible(TransferCenterCompatibilityRequest request);

		/// <summary>
		/// The operations from here on have no obsolete counterparts and keep their default
		/// operation names.
		/// </summary>
		[OperationContract]
		SendSealsJobResponse SendPackageToSeals(SendSealsJobRequest request);

		[OperationContract]
		ArtifactsResponse GetArtifacts(ArtifactsRequest request);

		[OperationContract]
		GetSealInfoResponse GetSealInfo(GetSealInfoRequest request);
		
		/// <summary>
		/// RemoveJob reuses the GetSealInfo request and response types.
		/// </summary>
		[OperationContract]
		GetSealInfoResponse RemoveJob(GetSealInfoRequest request);

		[OperationContract]
		GetCommentsResponse GetSubmittedComments(GetCommentsRequest request);

		[OperationContract]
		GetTrussListResponse GetTrussList(GetTrussListRequest request);

		[OperationContract]
		SendAutoSealResponse SendAutoSeal(SendAutoSealRequest request);

		[OperationContract]
		GetAutoReSealJobResponse GetAutoReSealJobCandidate(GetAutoReSealJobRequest request);

		/// <summary>
		/// The two company operations form a read and save pair over the same set of assigned
		/// companies.
		/// </summary>
		[OperationContract]
		GetCompaniesResponse GetUserAssignedCompanies(GetCompaniesRequest request);

		[OperationContract]
		SaveCompaniesResponse SaveUserAssignedCompanies(SaveCompaniesRequest request);
	}
}
