// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    /// <summary>How an output writer's run ended; Success is the default.</summary>
    public enum ConvertResult
    {
        Success,
        Passed,
        ProductionWarning,
        Error,
        Failure,
        FatalError,
        ConversionFailure,
        CapabilityNotSupported,
        DataError,
        InputError,
        InvalidData,
        ValidationError,
        NoOutputDirectory,
        OutputFormatNotSupported,
        InsufficientPermissions,
        LicenseFailure,
        OutputLicenseInvalid,
        Failure_CreatingGeometricElement,
        Failure_MachineIdNotFound,


    }
}
