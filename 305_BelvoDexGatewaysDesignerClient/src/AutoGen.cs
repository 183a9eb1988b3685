namespace BelvoDex.Gateways.Designer.Client {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum LormeNixRegion {

        [System.Runtime.Serialization.EnumMember(Value = @"LormeNix")]
        LormeNix = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"UnitedKingdom")]
        UnitedKingdom = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"France")]
        France = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"Finland")]
        Finland = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"CzechRepublic")]
        CzechRepublic = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"Germany")]
        Germany = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"SouthAfrica")]
        SouthAfrica = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"Sweden")]
        Sweden = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"Romania")]
        Romania = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"Norway")]
        Norway = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"Latvia")]
        Latvia = 10,

        [System.Runtime.Serialization.EnumMember(Value = @"Lithuania")]
        Lithuania = 11,

        [System.Runtime.Serialization.EnumMember(Value = @"Estonia")]
        Estonia = 12,

        [System.Runtime.Serialization.EnumMember(Value = @"Ireland")]
        Ireland = 13,

        [System.Runtime.Serialization.EnumMember(Value = @"Denmark")]
        Denmark = 14,

        [System.Runtime.Serialization.EnumMember(Value = @"Slovakia")]
        Slovakia = 15,

        [System.Runtime.Serialization.EnumMember(Value = @"Russia")]
        Russia = 16,

        [System.Runtime.Serialization.EnumMember(Value = @"UnitedStatesAmerica")]
        UnitedStatesAmerica = 17,

        [System.Runtime.Serialization.EnumMember(Value = @"Canada")]
        Canada = 18,

        [System.Runtime.Serialization.EnumMember(Value = @"Australia")]
        Australia = 19,

        [System.Runtime.Serialization.EnumMember(Value = @"NewZealand")]
        NewZealand = 20,

        [System.Runtime.Serialization.EnumMember(Value = @"Poland")]
        Poland = 21,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum ModelBookmarkCameraMode {

        [System.Runtime.Serialization.EnumMember(Value = @"Perspective")]
        Perspective = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Orthographic")]
        Orthographic = 1,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum ModelBookmarkFilterType {

        [System.Runtime.Serialization.EnumMember(Value = @"Scene")]
        Scene = 0,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum ProductType {

        [System.Runtime.Serialization.EnumMember(Value = @"None")]
        None = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"RoofFrames")]
        RoofFrames = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"PosiFrames")]
        PosiFrames = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"FloorFrames")]
        FloorFrames = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"WallPanels")]
        WallPanels = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"EWP")]
        EWP = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"Traditional")]
        Traditional = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"AdvancedWallPanel")]
        AdvancedWallPanel = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"WholeHouse")]
        WholeHouse = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"ConcreteStructureForm")]
        ConcreteStructureForm = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"SpandrelPanel")]
        SpandrelPanel = 10,

        [System.Runtime.Serialization.EnumMember(Value = @"GablePanel")]
        GablePanel = 11,

        [System.Runtime.Serialization.EnumMember(Value = @"PosiAttic")]
        PosiAttic = 12,

        [System.Runtime.Serialization.EnumMember(Value = @"Frame")]
        Frame = 13,

        [System.Runtime.Serialization.EnumMember(Value = @"Wall")]
        Wall = 14,

        [System.Runtime.Serialization.EnumMember(Value = @"Truss")]
        Truss = 15,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum VerticalTextAlignment {

        [System.Runtime.Serialization.EnumMember(Value = @"Bottom")]
        Bottom = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Middle")]
        Middle = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Top")]
        Top = 2,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum WorkItemMilestoneType {

        [System.Runtime.Serialization.EnumMember(Value = @"None")]
        None = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Custom")]
        Custom = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Designed")]
        Designed = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"ReadyForProduction")]
        ReadyForProduction = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"ReleasedToProduction")]
        ReleasedToProduction = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"AtSaw")]
        AtSaw = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"Cut")]
        Cut = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"AtTable")]
        AtTable = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"Built")]
        Built = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"Delivered")]
        Delivered = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"Invoiced")]
        Invoiced = 10,

        [System.Runtime.Serialization.EnumMember(Value = @"Closed")]
        Closed = 11,
    }
}

namespace BelvoDex.Gateways.Designer.Client.Authorization {
    using BelvoDex.Gateways.Designer.Client.Common;
    using System.Threading.Tasks;


    public interface IBelvoDexAuthorization {

        Task<BelvoDexResult> LoginAsync(string email, string password);


        Task<BelvoDexResult> LoginAsync(string token);
    }
}

namespace BelvoDex.Gateways.Designer.Client.ClientFactory {
    using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;


    internal interface IBelvoDexClientFactory {

        IBelvoDexClient GetClient(string baseUrl);


        IModel3dShareClient GetModel3dShareClient(string baseUrl);
    }
}

namespace BelvoDex.Gateways.Designer.Client.CloudConfig {

    public interface IBelvoDexConnectionConfig {

        string Uri {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Common {

    public enum CloudConfigFileOwner {
        Client = 0,
        Company = 1,
    }

    /// <summary>Generic Cloud error types</summary>
    public enum ErrorType {
        None = 0,
        UnknownFailure = 1,
        InvalidCredentials = 2,
        NotSupportedApiVersion = 3,
        InvalidUrl = 4,
        Timeout = 5,
    }

    /// <summary>Cloud File Lock Release Status</summary>
    public enum FileLockReleaseStatus {
        /// <summary>Release Success</summary>
        ReleaseSuccess = 0,
        /// <summary>Release Fail</summary>
        ReleaseFail = 1,
        /// <summary>Release File Unexpected Failure</summary>
        UnexpectedFailure = 2,
        /// <summary>Failure to release FileLock due to unknown external reasons</summary>
        UnknownFailure = 3,
    }

    /// <summary>Cloud File Lock Status</summary>
    public enum FileLockStatus {
        /// <summary>Locked File</summary>
        Locked = 0,
        /// <summary>Lock Failure</summary>
        Failed = 1,
        /// <summary>Lock Failure Because File Does Not Exist</summary>
        FileNotExist = 2,
        /// <summary>Locked File By Another User</summary>
        LockedByAnotherUser = 3,
        /// <summary>Lock Available</summary>
        LockAvailable = 4,
        /// <summary>Leased by the current user</summary>
        ModifiedByCurrentUser = 5,
        /// <summary>Locked while it is rendered</summary>
        LockedForRenderer = 6,
    }

    /// <summary>The resulting status of a Pamir 3d export</summary>
    public enum BelvoDexExportResult {
        /// <summary>Login error during export</summary>
        LoginError = 0,
        /// <summary>Sales Item and Model File Updated</summary>
        Updated = 1,
        /// <summary>Sales Item and Model File Added</summary>
        Added = 2,
        /// <summary>Sales Item and Model File Added but invalid state</summary>
        AddedWithInvalidState = 3,
        /// <summary>Error occured when creating a new project</summary>
        CreateNewProjectError = 4,
        /// <summary>Sales item export specific failure</summary>
        SalesItemExportError = 5,
        /// <summary>Error occured when exporting 3d model of model file</summary>
        LormeNix3DShareError = 6,
        /// <summary>Not logged in as a Client, exports are only available as a Client</summary>
        InvalidClient = 7,
        /// <summary>Error occured when adding a new model file</summary>
        AddNewModelFileError = 8,
        /// <summary>File name or Project/Sales Item combination already exists, must use a unique combination</summary>
        DuplicateModelFile = 9,
        /// <summary>Non service layer model file export failure</summary>
        ModelFileExportError = 10,
        /// <summary>Model file is too large</summary>
        ModelFileTooLarge = 11,
        /// <summary>Model file is locked by another user, must be released or rebased on save</summary>
        ModelLockedByAnotherUser = 12,
        /// <summary>Error locking file</summary>
        UnknownLockError = 13,
        /// <summary>Observed a timeout</summary>
        Timeout = 14,
        /// <summary>Invalid information specified for sales item/model file</summary>
        InvalidInformation = 15,
        /// <summary>Error</summary>
        Error = 16,
        /// <summary>Error when no exporter can be found for given url</summary>
        NoActionFoundForGivenUrl = 17,
        /// <summary>Server error, indicates server issue or external resource in Cloud, retry may work</summary>
        UnknownServerError = 18,
        /// <summary>Unknown error</summary>
        UnknownError = 19,
        /// <summary>Error when adding a model file to a project that was created</summary>
        AddModelFileAfterProjectError = 20,
    }

    /// <summary>The resulting status of a Pamir 3d import</summary>
    public enum BelvoDexImportResult {
        /// <summary>No New Sales Item Created, found Sales Item matched the information provided</summary>
        Updated = 0,
        /// <summary>Error occured during import</summary>
        Error = 1,
        /// <summary>Import failed due to invalid client, client provided in the information package was not found</summary>
        InvalidClient = 2,
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface IBoardAdapter : IMaterialAdapter {

        string Type {
            get;
        }

        decimal Width {
            get;
        }

        decimal Length {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using BelvoDex.Gateways.Designer.Client.Common;
    using System.Collections.Generic;


    public interface IBookmarkAdapter {

        bool ShowLabels {
            get;
        }

        string Name {
            get;
        }

        bool IsOrthographic {
            get;
        }

        Position CameraPosition {
            get;
        }

        Position CameraTarget {
            get;
        }

        IList<IBookmarkFilterAdapter> Filters {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {

    public interface IBookmarkFilterAdapter {

        string Name {
            get;
        }

        string Data {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface IBracingLineItemAdapter : ILineItemAdapter {

        decimal Length {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface ICircularTimberAdapter : ITimberAdapter, IMaterialAdapter {

        decimal Diameter {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface ICladdingAdapter : IMaterialAdapter {

        string Type {
            get;
        }

        decimal Length {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface IConnectorAdapter : IMaterialAdapter {

        string Type {
            get;
        }

        string Manufacturer {
            get;
        }

        decimal HeadDiameter {
            get;
        }

        decimal Diameter {
            get;
        }

        decimal Length {
            get;
        }

        int PackageQuantity {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface IEngineeredWoodProductAdapter : IMaterialAdapter {

        string EwpType {
            get;
        }

        string Manufacturer {
            get;
        }

        string Description {
            get;
        }

        decimal Thickness {
            get;
        }

        decimal Depth {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {

    public interface IFrameLineItemAdapter : ILineItemAdapter {

        string Type {
            get;
        }

        string Family {
            get; set;
        }

        string ImageSvg {
            get; set;
        }

        decimal Length {
            get;
        }

        short PlyCount {
            get;
        }

        decimal MaterialCost {
            get;
        }

        decimal LabourCost {
            get;
        }

        decimal MiscellaneousCost {
            get;
        }

        string FrameId {
            get;
        }

        string TrussRef {
            get;
        }

        string TcPitches {
            get;
        }

        string BcPitches {
            get;
        }

        decimal BaseSpan {
            get;
        }

        decimal OverallSpan {
            get;
        }

        decimal LeftHeelHeight {
            get;
        }

        decimal RightHeelHeight {
            get;
        }

        decimal OverhangDimensionLeft {
            get;
        }

        decimal OverhangDimensionRight {
            get;
        }

        decimal CantileverDimensionLeft {
            get;
        }

        decimal CantileverDimensionRight {
            get;
        }

        decimal StubDimensionLeft {
            get;
        }

        decimal StubDimensionRight {
            get;
        }

        string SoftwareVersion {
            get;
        }

        string BasisOfStructuralDesign {
            get;
        }

        string DesignOfTimberStructures {
            get;
        }

        decimal HandlingWeight {
            get;
        }

        decimal HandlingWeightSinglePly {
            get;
        }

        decimal CladdingAndPackingWeight {
            get;
        }

        decimal AtticRoomWidth {
            get;
        }

        decimal AtticRoomHeight {
            get;
        }

        decimal FrameBodyHeight {
            get;
        }

        decimal FrameOverallHeight {
            get;
        }

        decimal FrameThickness {
            get;
        }

        decimal TcDepth {
            get;
        }

        decimal TcThickness {
            get;
        }

        decimal BcDepth {
            get;
        }

        decimal BcThickness {
            get;
        }

        string TimberGrades {
            get;
        }

        decimal TimberVolume {
            get;
        }

        int QuantityMembers {
            get;
        }

        decimal ShippingHeight {
            get;
        }

        decimal ShippingLength {
            get;
        }

        decimal Area {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface IHangerAdapter : IMaterialAdapter {

        string Manufacturer {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using BelvoDex.Gateways.Designer.Client.Common;


    public interface ILabel3dAdapter {

        Text Header {
            get;
        }

        Text Body {
            get;
        }

        bool Is2dLabel {
            get;
        }

        double RotationAngle {
            get;
        }

        bool IsQrCode {
            get;
        }

        bool ShowArrow {
            get;
        }

        double ArrowAngle {
            get;
        }

        Position Position {
            get;
        }

        ColorAlpha Border {
            get;
        }

        ColorAlpha Fill {
            get;
        }

        bool IsHotspot {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface ILayoutAdapter {

        string Name {
            get;
        }

        string ImageSvg {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface ILineItemAdapter {

        string Label {
            get;
        }

        string Description {
            get;
        }

        decimal Cost {
            get;
        }

        short Quantity {
            get;
        }

        decimal Price {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface IMaterialAdapter {

        Guid MaterialId {
            get;
        }

        string Name {
            get;
        }

        int Quantity {
            get;
        }

        decimal UnitCost {
            get;
        }

        decimal TotalCost {
            get;
        }

        decimal TotalCutLength {
            get;
        }

        decimal StockLength {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System.IO;


    public interface IObjAdapter {

        string Name {
            get;
        }

        MemoryStream ObjStream {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using BelvoDex.Gateways.Designer.Client.Common;
    using BelvoDex.Gateways.Designer.Client.Interfaces;
    using System.Threading.Tasks;


    /// <summary>Exporter</summary>
    public interface IBelvoDexExporter {

        /// <summary>Add some client attachment like screen grab, image, supporting information etc.</summary>
        /// <param name="salesItemId">Sales Item Id of the model file</param>
        /// <param name="attachments">The attachment</param>
        /// <returns>The status of the export, done asynchronously</returns>
        Task<BelvoDexExportResult> AddAttachmentAsync(long salesItemId, IFileConfig attachments);


        /// <summary>Create new Project assuming that the client and a Model File does not exist in Cloud using create information</summary>
        /// <param name="information">Create Project Information</param>
        /// <param name="modelFileInfo">Create Model File Information</param>
        /// <returns>Created Result, done asynchronously</returns>
        Task<BelvoDexCreateResult> ExportNewProjectAsync(ISalesItemCreateInformation information, IModelFileCreateInformation modelFileInfo);


        /// <summary>Create new Model File using Sales Item ID</summary>
        /// <param name="projectId">Project ID</param>
        /// <param name="salesItemId">Sales Item ID for the creation of the new Model File</param>
        /// <param name="modelFileName">Model File Name</param>
        /// <param name="modelFilePath">Model File Path</param>
        /// <param name="extension">Model File Extension</param>
        /// <returns>Created Result, done asynchronously</returns>
        Task<BelvoDexCreateResult> ExportNewModelFileAsync(long projectId, long salesItemId, string modelFileName, string modelFilePath, string extension);


        /// <summary>Send Model Information to Cloud</summary>
        /// <param name="modelSyncInformation">Model information to sync to Cloud</param>
        /// <param name="lockFile">Indicates if file should be locked at end of successful sync.</param>
        /// <returns>Lock export status</returns>
        Task<BelvoDexExportResult> SyncModel(IModelSyncInformation modelSyncInformation, bool lockFile = true);


        /// <summary>Send Model Information to Cloud</summary>
        /// <param name="modelSyncInformation">Model information to sync to Cloud</param>
        /// <param name="workItemId">Work item Id</param>
        /// <param name="lockFile">Indicates if file should be locked at end of successful sync.</param>
        /// <returns>Lock export status</returns>
        Task<BelvoDexExportResult> SyncModel(IModelSyncInformation modelSyncInformation, long workItemId, bool lockFile = true);
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface IPlateAdapter : IMaterialAdapter {

        string Type {
            get;
        }

        string Kind {
            get;
        }

        string Manufacturer {
            get;
        }

        decimal Width {
            get;
        }

        decimal Length {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface IRectangularTimberAdapter : ITimberAdapter, IMaterialAdapter {

        decimal Thickness {
            get;
        }

        decimal Depth {
            get;
        }

        decimal NominalOversizeThickness {
            get;
        }

        decimal NominalOversizeDepth {
            get;
        }

        string WoodType {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface ISteelProfileAdapter : IMaterialAdapter {

        string Type {
            get;
        }

        string Family {
            get;
        }

        string Grade {
            get;
        }

        string Description {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface ITimberAdapter : IMaterialAdapter {

        string Grade {
            get;
        }

        string Species {
            get;
        }

        ITreatmentAdapter Treatment {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface ITreatmentAdapter {

        Guid TreatmentId {
            get;
        }

        string Name {
            get;
        }

        string ShortName {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Export {
    using System;


    public interface IWallMaterialAdapter : IMaterialAdapter {

        string Type {
            get;
        }

        decimal Thickness {
            get;
        }

        decimal Width {
            get;
        }

        decimal Length {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.FileLeaseManager {
    using BelvoDex.Gateways.Designer.Client.Common;
    using System.Threading.Tasks;


    /// <summary>Wrapping of locking/unlocking logic for ease of use.</summary>
    public interface IBelvoDexFileLeaseManager {

        /// <summary>Releases the model file lease for the specified project id and model file name.</summary>
        /// <param name="projectId">The Cloud project identifier.</param>
        /// <param name="modelFileName">The name of the model file for which you would like to release the lease.</param>
        /// <returns>The status of the release</returns>
        Task<FileLockReleaseStatus> ReleaseModelFileLeaseAsync(long projectId, string modelFileName);


        /// <summary>The result to attempting to obtain the model file lease for the given model file name and Cloud project identifier.</summary>
        /// <param name="projectId">The Cloud project identifier.</param>
        /// <param name="modelFileName">The name of the model file for which you would like to obtain the lease.</param>
        /// <returns>Model file lock if successful, otherwise a status explaining why the lock was not obtained</returns>
        Task<FileLock> TryAcquireModelFileLeaseAsync(long projectId, string modelFileName);


        /// <summary>Gets the current model file lease for the give model file name and Cloud project identifier.</summary>
        /// <param name="projectId">The Cloud project identifier.</param>
        /// <param name="modelFileName">The name of the model file for which you would like to obtain the lease.</param>
        /// <returns>The current status of the specified file lock</returns>
        Task<FileLock> GetCurrentModelFileLeaseStatus(long projectId, string modelFileName);
    }
}

namespace BelvoDex.Gateways.Designer.Client.Import {
    using BelvoDex.Gateways.Designer.Client.Common;
    using System.Collections.Generic;
    using System.Threading.Tasks;


    /// <summary>Interface for Pamir Client to download content</summary>
    public interface IBelvoDexImport {

        /// <summary>Retrieves the general project information.</summary>
        /// <param name="clientName">The client name.</param>
        /// <param name="salesItemReference">The sales item reference.</param>
        /// <returns>General project information</returns>
        Task<GeneralProjectInformation> GetGeneralProjectInformationAsync(string clientName, string salesItemReference);


        /// <summary>Downloads the given file for the specified client and product type found in Cloud, if the file or client/product type do not exist the method will throw a BelvoDexApiException</summary>
        /// <param name="id">Id of attachment.</param>
        /// <param name="downloadContent">True to download the content of the file, false otherwise</param>
        /// <returns>An object containing information about the project/sales item collected from Cloud, including a temporary file path</returns>
        Task<TemporaryFileConfig<SalesItemMetaData>> GetAttachmentAsync(long id, bool downloadContent);


        /// <summary>Downloads the given file for the specified client and product type found in Cloud, if the file or client/product type do not exist the method will throw a BelvoDexApiException</summary>
        /// <param name="id">Id of client fabricator.</param>
        /// <param name="downloadContent">True to download the content of the file, false otherwise</param>
        /// <returns>An object containing information about the project/sales item collected from Cloud, including a temporary file path</returns>
        Task<TemporaryFileConfig<ConfigFileMetaData>> GetClientFabricatorAsync(long id, bool downloadContent);


        /// <summary>Downloads the given file for the specified client and product type found in Cloud, if the file or client/product type do not exist the method will throw a BelvoDexApiException</summary>
        /// <param name="id">Id of client template.</param>
        /// <param name="downloadContent">True to download the content of the file, false otherwise</param>
        /// <returns>An object containing information about the project/sales item collected from Cloud, including a temporary file path</returns>
        Task<TemporaryFileConfig<ConfigFileMetaData>> GetClientTemplateAsync(long id, bool downloadContent);


        /// <summary>Downloads the given file for the specified client and product type found in Cloud, if the file or client/product type do not exist the method will throw a BelvoDexApiException</summary>
        /// <param name="id">The id of the company fabricator to download.</param>
        /// <param name="downloadContent">True to download the content of the file, false otherwise</param>
        /// <returns>An object containing information about the project/sales item collected from Cloud, including a temporary file path</returns>
        Task<TemporaryFileConfig<ConfigFileMetaData>> GetCompanyFabricatorAsync(long id, bool downloadContent);


        /// <summary>Downloads the given file for the specified client and product type found in Cloud, if the file or client/product type do not exist the method will throw a BelvoDexApiException</summary>
        /// <param name="id">The id of the company template to download.</param>
        /// <param name="downloadContent">True to download the content of the file, false otherwise</param>
        /// <returns>An object containing information about the project/sales item collected from Cloud, including a temporary file path</returns>
        Task<TemporaryFileConfig<ConfigFileMetaData>> GetCompanyTemplateAsync(long id, bool downloadContent);


        /// <summary>Gets the client given the sales item reference.</summary>
        /// <param name="salesitemreference">The sales item reference.</param>
        /// <returns>Returns Info about the Client</returns>
        Task<ClientDto> GetClientBySalesItemReferenceAsync(string salesitemreference);


        /// <summary>Get list of company fabricator's of CloudFileList type</summary>
        /// <returns>List of company fabricators</returns>
        Task<IList<CloudFileListItem>> GetAvailableCompanyFabricatorNamesAsync();


        /// <summary>Get list of company template's of CloudFileList type</summary>
        /// <returns>List of company templates</returns>
        Task<IList<CloudFileListItem>> GetAvailableCompanyTemplateNamesAsync();


        /// <summary>Get list of client fabricator's of CloudFileList type</summary>
        /// <returns>List of client fabricators</returns>
        Task<IList<CloudFileListItem>> GetAvailableClientFabricatorNamesAsync();


        /// <summary>Get list of client template's of CloudFileList type</summary>
        /// <returns>List of client templates</returns>
        Task<IList<CloudFileListItem>> GetAvailableClientTemplateNamesAsync();


        /// <summary>Gets the sales item information for the specified reference.</summary>
        /// <param name="reference">The reference.</param>
        /// <returns>Sales item corresponding to given reference</returns>
        Task<SalesItemDto> GetSalesItemByReferenceAsync(string reference);


        /// <summary>Gets the sales item information for the specified sales item id.</summary>
        /// <param name="salesItemId">Sales Item Id.</param>
        /// <returns>Sales item corresponding to given id</returns>
        Task<SalesItemDto> GetSalesItemByIdAsync(long salesItemId);


        /// <summary>Returns a link to display a 3d Model of sales given it's Id.</summary>
        /// <param name="id">The sales item id</param>
        /// <returns>A url to a 3d Model</returns>
        Task<string> GetModel3dUrlAsync(long id);


        /// <summary>Gets the sales items corresponding to the given project id.</summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>A list containing all sales items corresponding to given project identifier</returns>
        Task<IList<SalesItemDto>> GetSalesItemsByProjectIdAsync(long projectId);


        /// <summary>Downloads the given file for the specified client and product type found in Cloud, if the file or client/product type do not exist the method will throw a BelvoDexApiException</summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="fileName">The file name.</param>
        /// <param name="download">if set to <c>true</c> [download].</param>
        /// <returns>
        /// An object containing information about the project/sales item collected from Cloud, including a temporary file path
        /// </returns>
        Task<TemporaryFileConfig<ModelFileMetaData>> GetModelFileAsync(long projectId, string fileName, bool download);


        /// <summary>Gets the model file names.</summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>A list containing model file names corresponding to given project identifier</returns>
        Task<IList<string>> GetModelFileNamesAsync(long projectId);


        /// <summary>Returns a list of Attribute Id's and their respective names from Cloud.</summary>
        /// <returns>A list of all possible attributes</returns>
        Task<IList<AttributeDto>> ListAttributesAsync();


        /// <summary>
        /// Return a value associated to a specific Sales Item reference and Attribute Id
        /// </summary>
        Task<AttributeDto> GetAttributeValueAsync(string attributeId, string salesItemReference);

        /// <summary>The clients of the account (part 266's cloud facade asks the importer).</summary>
        Task<IList<ClientDto>> GetAvailableClientsAsync();
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using System;


    /// <summary>Interface for an address</summary>
    public interface IAddressInformation {

        /// <summary>Gets the administrative area; i.e., State.</summary>
        string AdministrativeArea {
            get;
        }

        /// <summary>Gets the locality; i.e., Town or City.</summary>
        string Locality {
            get;
        }

        /// <summary>Gets the postal code, i.e. zipcode.</summary>
        string PostalCode {
            get;
        }

        /// <summary>Gets the postal country.</summary>
        string PostalCountry {
            get;
        }

        /// <summary>Gets the street address1 field, also known as the addess line 1.</summary>
        string StreetAddress1 {
            get;
        }

        /// <summary>Gets the street address2 field, also known as the addess line 2.</summary>
        string StreetAddress2 {
            get;
        }

        /// <summary>Gets the street address3 field, also known as the addess line 3.</summary>
        string StreetAddress3 {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using System;
    using System.Runtime.Serialization;


    /// <summary>Interface for client information, a client is a customer of a fabricator responsible for a individual manufacturing site that is being managed</summary>
    public interface IClientInformation {

        /// <summary>Unique ID of the client</summary>
        long Id {
            get;
        }

        /// <summary>Name of the client</summary>
        string Name {
            get;
        }

        /// <summary>A custom reference used by the for human identification</summary>
        string Reference {
            get;
        }

        /// <summary>Contact phone number for this instace of the client</summary>
        string Phone {
            get;
        }

        /// <summary>The client Tax  Number stored as a string</summary>
        string TaxNumber {
            get;
        }

        ///<summary>Free form notes</summary>
        string Notes {
            get;
        }

        /// <summary>Identifing AdressLine1</summary>
        string AddressLine1 {
            get;
        }

        /// <summary>Identifing AdressLine2</summary>
        string AddressLine2 {
            get;
        }

        /// <summary>Identifing AdressLine3</summary>
        string AddressLine3 {
            get;
        }

        /// <summary>Identifing PostalCode</summary>
        string PostalCode {
            get;
        }

        /// <summary>Identifing Locality</summary>
        string Locality {
            get;
        }

        /// <summary> Identifing PostalCountry</summary>
        string PostalCountry {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using BelvoDex.Gateways.Designer.Client;
    using System.Collections.Generic;
    using System.Threading.Tasks;


    public interface ICloudClientImport {

        /// <summary>Retrieves a client matching the given client name</summary>
        /// <param name="clientName">The client's name.</param>
        /// <returns>The client matching the information, if found</returns>
        Task<ClientDto> GetClientByNameAsync(string clientName);


        /// <summary>Retrieves a list of clients.</summary>
        /// <returns>A list of clients.</returns>
        Task<IList<ClientDto>> GetAvailableClientsAsync();
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using System;


    /// <summary>Interface for company information</summary>
    public interface ICompanyInformation {

        /// <summary>Gets the name.</summary>
        string Name {
            get;
        }

        /// <summary>Gets the address line1.</summary>
        string AddressLine1 {
            get;
        }

        /// <summary>Gets the address line2.</summary>
        string AddressLine2 {
            get;
        }

        /// <summary>Gets the address line3.</summary>
        string AddressLine3 {
            get;
        }

        /// <summary>Gets the post code.</summary>
        string PostCode {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using System.IO;


    /// <summary>Interface for all configuration files, ie. Project, Fabricator</summary>
    public interface IFileConfig {

        /// <summary>Full file path of the configuration file including the root drive and file name</summary>
        string FilePath {
            get;
        }

        /// <summary>File name including the extension</summary>
        string FileName {
            get;
        }

        /// <summary>True if the file exists, false otherwise</summary>
        bool Exists {
            get;
        }

        /// <summary>The file extension, excluding the period</summary>
        string Extension {
            get;
        }

        /// <summary>The file content</summary>
        Stream Stream {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using System.IO;
    using System.Threading.Tasks;


    public interface IFileExportApiAdapter<T> {

        byte[] Contents {
            get;
        }


        Task ExportChunk(int chunkIndex, int totalCount, MemoryStream chunk);


        Task<T> OnSuccess();


        T OnApiException(BelvoDexApiException exception);
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using System;


    /// <summary>Generic logger for logging BelvoDex.Gateways.Designer.Client operations and usage metrics</summary>
    public interface ILogger {

        /// <summary>Log the given message</summary>
        /// <param name="message">The message to log</param>
        void Log(string message);


        /// <summary>Log the given exception</summary>
        /// <param name="e">The exception to log</param>
        void Log(Exception e);


        /// <summary>Increments the named counter by the specified time span</summary>
        /// <param name="key">The key.</param>
        /// <param name="elapsed">The value.</param>
        void Increment(string key, TimeSpan elapsed);


        /// <summary>Increments a counter with a given key by the given value</summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void Increment(string key, int value);


        /// <summary>Formats the specified time.</summary>
        /// <param name="time">The time span to format.</param>
        string Format(TimeSpan time);
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {

    public interface IModelDesignPropertyAdapter {

        decimal RoofArea {
            get;
        }

        decimal FloorArea {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {

    public interface IModelFileCreateInformation {

        bool AutoReference {
            get;
        }

        string Name {
            get;
        }

        string ExternalFilePath {
            get;
        }

        string Extension {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {

    public interface IModelFileExportInformation {

        byte[] Contents {
            get;
        }

        string Name {
            get;
        }

        string ExternalFilePath {
            get;
        }

        long Revision {
            get;
        }

        string Extension {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using BelvoDex.Gateways.Designer.Client.Export;
    using System.Collections.Generic;


    public interface IModelLineItemSyncAdapter {

        ILineItemAdapter LineItemAdapter {
            get;
        }

        IList<IMaterialAdapter> MaterialAdapters {
            get;
        }

        ProductType ItemProductType {
            get;
        }

        string Grouping {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {

    public interface IModelSummary {

        decimal TcDeadLoad {
            get;
        }

        decimal BcDeadLoad {
            get;
        }

        decimal WindLoad {
            get;
        }

        decimal Pitch {
            get;
        }

        decimal OverhangLength {
            get;
        }

        decimal TrussSpacing {
            get;
        }

        decimal RoofDeadLoad {
            get;
        }

        decimal CeilingDeadLoad {
            get;
        }

        decimal WallDeadLoad {
            get;
        }

        decimal FloorDeadLoad {
            get;
        }

        decimal AtticRoomVerticalDeadLoad {
            get;
        }

        decimal AtticCeilingDeadLoad {
            get;
        }

        decimal AtticSlopingCeilingDeadLoad {
            get;
        }

        decimal BcLiveLoad {
            get;
        }

        decimal OutsideRoomLiveLoad {
            get;
        }

        decimal InsideRoomLiveLoad {
            get;
        }

        decimal PartitionLiveLoad {
            get;
        }

        decimal StaircaseLiveLoad {
            get;
        }

        decimal CollarBeamLiveLoad {
            get;
        }

        string SnowZone {
            get;
        }

        decimal SnowLoad {
            get;
        }

        decimal ThermalCoefficient {
            get;
        }

        decimal AltitudeAboveSeaLevel {
            get;
        }

        decimal BasicWindSpeed {
            get;
        }

        string DesignCode {
            get;
        }

        string DesignCodeNationalAnnex {
            get;
        }

        string DesignCodeShort {
            get;
        }

        string SoftwareVersion {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using BelvoDex.Gateways.Designer.Client.Export;
    using System.Collections.Generic;


    /// <summary>Model sync information package used for synchornizing the model file contents to Cloud</summary>
    public interface IModelSyncInformation {

        /// <summary>Gets the project id.</summary>
        long ProjectId {
            get;
        }

        /// <summary>Gets the model file export information.  Necessary for new Model File creation</summary>
        IModelFileExportInformation ModelFileExportInformation {
            get;
        }

        /// <summary>Gets the model file obj adapter.  Data used for Pamir 3D Viewer</summary>
        IObjAdapter Obj {
            get;
        }

        /// <summary>Gets the thumbnail adapter.  Image portrayed in project table for simple visualization.</summary>
        IThumbnailAdapter Thumbnail {
            get;
        }

        /// <summary>Gets the list of layouts packages in the given model file</summary>
        IList<ILayoutAdapter> Layouts {
            get;
        }

        /// <summary>Gets the list of line items to sync to the model file.</summary>
        IList<IModelLineItemSyncAdapter> LineItems {
            get;
        }

        /// <summary>Gets the list of sales items to sync to the model file.</summary>
        IList<ISalesItemSyncInformation> SalesItems {
            get;
        }

        /// <summary>Gets the model summary package with information about the model file</summary>
        IModelSummary ModelSummary {
            get;
        }

        /// <summary>Gets the list of model labels</summary>
        IList<ILabel3dAdapter> ModelLabels {
            get;
        }

        /// <summary>Gets the model design properties found in the model</summary>
        IModelDesignPropertyAdapter ModelDesignProperties {
            get;
        }

        /// <summary>Gets the 3d viewer camera bookmarks</summary>
        IList<IBookmarkAdapter> ModelBookmarks {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using System.Collections.Generic;


    /// <summary>Interface for a generic project file configuration</summary>
    public interface IProjectConfig : IFileConfig {

        /// <summary>Gets the region.</summary>
        string Region {
            get;
        }

        /// <summary>Gets the attachments.</summary>
        IList<IFileConfig> Attachments {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {

    public interface ISalesItemCreateInformation {

        long ClientId {
            get;
        }

        string Reference {
            get;
        }

        bool UseAutoReference {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {

    public interface ISalesItemInformation {

        long ClientId {
            get; set;
        }

        string ClientName {
            get; set;
        }

        string Reference {
            get;
        }

        bool UseAutoReference {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {

    public interface ISalesItemSyncInformation {

        long SalesItemId {
            get;
        }

        long ClientId {
            get;
        }

        decimal TotalPrice {
            get;
        }

        string PreviewTrussMark {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using System;
    using System.IO;


    public interface IThumbnailAdapter {

        string Name {
            get;
        }

        MemoryStream ThumbnailStream {
            get;
        }

        string ContentType {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces {
    using System;


    /// <summary>User information to supply when registering a new account.</summary>
    public interface IUserInformation {

        /// <summary>Name - Provide Name variable</summary>
        string Name {
            get;
        }

        /// <summary>Email - of the User</summary>
        string Email {
            get;
        }

        /// <summary>Password - of the new Account</summary>
        string Password {
            get;
        }

        /// <summary>First Name - of the User</summary>
        string FirstName {
            get;
        }

        /// <summary>Last Name - of the User</summary>
        string LastName {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient {
    using BelvoDex.Gateways.Designer.Client.Common;
    using System.Threading.Tasks;


    /// <summary>Generic properties and interface of a cloud client</summary>
    internal interface ICloudClient : System.IDisposable {

        /// <summary>Login to the cloud using an already provided token</summary>
        /// <param name="authToken">The authentication token to use, assuming it is valid</param>
        Task<BelvoDexResult> LoginAsync(string authToken);


        /// <summary>Login to the cloud using username and password</summary>
        /// <param name="userName">Username for login</param>
        /// <param name="password">Password for login</param>
        /// <returns>Operation result</returns>
        Task<BelvoDexResult> LoginAsync(string userName, string password);
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient {
    using System;


    /// <summary>Model3d cloud client</summary>
    internal interface IModel3dShareClient : ICloudClient, IDisposable {

        /// <summary>Model 3d Share API interface</summary>
        IModel3dShareApiInterface Model3dShareApi {
            get;
        }

        /// <summary>Client API Interface</summary>
        IClientApiInterface ClientApi {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient {
    using System;


    /// <summary>Belvodex client interface</summary>
    internal interface IBelvoDexClient : ICloudClient, IDisposable {

        /// <summary>Project API Interface</summary>
        IProjectApiInterface ProjectApi {
            get;
        }

        /// <summary>Fabricator API Interface</summary>
        IFabricatorApiInterface FabricatorApi {
            get;
        }

        /// <summary>Template API Interface</summary>
        ITemplateApiInterface TemplateApi {
            get;
        }

        /// <summary>Client API Interface</summary>
        IClientApiInterface ClientApi {
            get;
        }

        /// <summary>Seed API Interface</summary>
        ISeedApiInterface SeedApi {
            get;
        }

        /// <summary>TrackingPoint API Interface</summary>
        ITrackingPointApiInterface TrackingPointApi {
            get;
        }

        /// <summary>Migration API Interface</summary>
        IMigrationApiInterface MigrationApi {
            get;
        }

        /// <summary>ModelFile API interface</summary>
        IModelFileApiInterface ModelFileApi {
            get;
        }

        /// <summary>Attribute API Interface</summary>
        IAttributeApiInterface AttributeApi {
            get;
        }

        /// <summary>LormeNix Ember Installer API Interface</summary>
        ILormeNixEmberInstallerApiInterface LormeNixEmberInstallerApi {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces.Model3dShare {
    using BelvoDex.Gateways.Designer.Client.Export;
    using BelvoDex.Gateways.Designer.Client.Interfaces;
    using System;
    using System.Collections.Generic;


    public interface IModel3dShareExportInformation {

        string ModelName {
            get;
        }

        string ClientName {
            get; set;
        }

        IObjAdapter Obj {
            get;
        }

        IModelSummary ModelSummary {
            get;
        }

        IThumbnailAdapter Thumbnail {
            get;
        }

        string SiteName {
            get;
        }

        IAddressInformation SiteAddress {
            get;
        }

        IList<ILabel3dAdapter> ModelLabels {
            get;
        }

        IList<IBookmarkAdapter> ModelBookmarks {
            get;
        }
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces.Model3dShare {
    using BelvoDex.Gateways.Designer.Client.Common;
    using System;
    using System.Threading.Tasks;


    public interface IModel3dShareExporter {

        Task<BelvoDexExportResult> Share3dModel(IModel3dShareExportInformation information, Guid modelFileLinkDeprecated);
    }
}

namespace BelvoDex.Gateways.Designer.Client.Interfaces.Model3dShare {
    using System;
    using System.Threading.Tasks;


    public interface IModel3dShareImport {

        Task<string> GetModel3dUrlAsync(string clientName, string projectName);
    }
}
