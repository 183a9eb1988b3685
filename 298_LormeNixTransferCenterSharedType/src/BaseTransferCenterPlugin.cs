/*
 * Base for plugins that implements filter validation, job updating and the submittal-package flow,
 * while subclasses supply job creation, update-with-validation and package creation.
 * RequestSubmittalPackage reuses UpdateJobInformation and builds a package only when the updated
 * job's properties are valid, otherwise returning a failure that carries the updated job.
 */
using LormeNix.TransferCenter.SharedTypes.API;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.TransferCenter.SharedTypes
{
	/// <summary>
	/// Base transfer center plugin class.
	/// </summary>
	public abstract class BaseTransferCenterPlugin : LifetimeMarshalByRefObject, ITransferCenterPlugin, ILifetimeSponsor
	{
		public abstract CreateJobInformationResponse CreateJobInformation(CreateJobInformationRequest request);

		#region ITransferCenterPlugin
		public uint TransferCenterAPIVersion
		{
			get
			{
				return API.TransferCenterAPI.TransferCenterAPIVersion;
			}
		}

		public ValidateGridFilterResponse ValidateFilter(ValidateGridFilterRequest request)
		{
			// A null filter skips validation and comes back as null in the response.
			var filter = request.Filter;

			if (filter != null)
			{
				Validate(filter);
			}

			var response = new ValidateGridFilterResponse
			{
				Filter = filter
			};

			return response;
		}

		public UpdateJobInformationResponse UpdateJobInformation(UpdateJobInformationRequest request)
		{
			var response = new UpdateJobInformationResponse
			{
				JobInfo = UpdateAndValidateJobInformation(request)
			};

			// Flags are cleared after the subclass has updated the job, so returned properties
			// carry no modified marks.
			response.JobInfo.Properties.ClearModifiedFlags();

			return response;
		}
		public SubmittalPackageResponse RequestSubmittalPackage(SubmittalPackageRequest request)
		{
			var updateRequest = new UpdateJobInformationRequest()
			{
				Scheme = request.Scheme,
				SchemeFactors = request.SchemeFactors,
				JobInfo = request.JobInfo
			};

			// The package request is rebuilt with the updated job rather than the caller's
			// original JobInfo.
			var response = UpdateJobInformation(updateRequest);

			if (response.JobInfo.Properties.IsValid())
			{
				SubmittalPackageRequest packageRequest = new SubmittalPackageRequest()
				{
					Scheme = request.Scheme,
					SchemeFactors = request.SchemeFactors,
					JobInfo = response.JobInfo
				};

				return CreateSubmittalPackage(packageRequest);
			}

			return SubmittalPackageResponse.Failure(response.JobInfo);
		}

		#endregion

		protected virtual void Validate(GridFilter gridFilter) { }

		protected abstract JobInfo UpdateAndValidateJobInformation(UpdateJobInformationRequest request);
		protected abstract SubmittalPackageResponse CreateSubmittalPackage(SubmittalPackageRequest request);
	}
}
