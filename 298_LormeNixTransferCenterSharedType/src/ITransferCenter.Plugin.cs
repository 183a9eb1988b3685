/*
 * Defines what a Transfer Center plugin implements: an API version, plus request-to-response calls
 * for filter validation, creating and updating job information, and submittal packages.
 */
namespace LormeNix.TransferCenter.SharedTypes
{
    public interface ITransferCenterPlugin : ILifetimeSponsor
    {
        uint TransferCenterAPIVersion { get; }

        ValidateGridFilterResponse ValidateFilter(ValidateGridFilterRequest request);

        CreateJobInformationResponse CreateJobInformation(CreateJobInformationRequest request);

        UpdateJobInformationResponse UpdateJobInformation(UpdateJobInformationRequest request);
        SubmittalPackageResponse RequestSubmittalPackage(SubmittalPackageRequest request);
    }
}
