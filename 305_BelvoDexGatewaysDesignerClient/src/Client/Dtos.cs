using System.Collections.Generic;

namespace BelvoDex.Gateways.Designer.Client
{
    // The data the cloud API sends and takes, as JSON, with the members the client's code reads
    // and writes. A type that only stands in the signature of an API call and whose members no code
    // touches has none here.

    public class AddClientRequestDto
    {
    }

    public class AddressDto
    {
        public string AdministrativeArea { get; set; }
        public string Locality { get; set; }
        public string PostalCode { get; set; }
        public string PostalCountry { get; set; }
        public string StreetAddress1 { get; set; }
        public string StreetAddress2 { get; set; }
        public string StreetAddress3 { get; set; }
    }

    public class AttachmentDto
    {
        public byte[] Contents { get; set; }
        public string Filename { get; set; }
        public long SalesItemId { get; set; }
        public string SalesItemReference { get; set; }
    }

    public class AttributeDto
    {
        public string Id { get; set; }
        public object Value { get; set; }
    }

    public class AttributeValueRequestDto
    {
        public string AttributeId { get; set; }
        public string SalesItemReference { get; set; }
    }

    public class AuthorizationDto
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }

    public class BaseFileDto
    {
        public long Id { get; set; }
        public string Filename { get; set; }
        public byte[] Contents { get; set; }
        public int Revision { get; set; }
        public string ContentMd5 { get; set; }
    }

    public class ClientFabricatorDto : BaseFileDto
    {
        public long ClientId { get; set; }
    }

    public class ClientTemplateDto : BaseFileDto
    {
        public long ClientId { get; set; }
    }

    public class CompanyFabricatorDto : BaseFileDto
    {
        public long CompanyId { get; set; }
    }

    public class CompanyTemplateDto : BaseFileDto
    {
        public long CompanyId { get; set; }
    }

    public class ClientDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }

    public class ClientFileRequestDto
    {
        public long FileId { get; set; }
        public bool DownloadContent { get; set; }
    }

    public class CompanyFileRequestDto
    {
        public long FileId { get; set; }
        public bool DownloadContent { get; set; }
    }

    public class SalesItemFileRequestDto
    {
        public long FileId { get; set; }
        public bool DownloadContent { get; set; }
    }

    public class ColorAlphaDto
    {
        public string Color { get; set; }
        public double Transparency { get; set; }
    }

    public class Create3dProjectRequestDto
    {
        public long ClientId { get; set; }
        public string Name { get; set; }
        public System.Guid ModelFileLinkDeprecated { get; set; }
        public string SiteName { get; set; }
        public AddressDto SiteAddress { get; set; }
    }

    public class CreateNewProjectResponseDto
    {
        public long ProjectId { get; set; }
        public long SalesItemId { get; set; }
        public string SalesItemReference { get; set; }
        public string ModelFileName { get; set; }
    }

    public class EmberInstallerRequestDto
    {
        public string CefSharpVersion { get; set; }
    }

    public class GetModelFileRevisionRequestDto
    {
        public long ProjectId { get; set; }
        public string FileName { get; set; }
    }

    public class LayoutDto
    {
        public string Name { get; set; }
        public string ImageSvg { get; set; }
    }

    public class LeaseDetailsResponseDto
    {
        public bool IsModelFileLeased { get; set; }
        public bool HasCurrentUserTheLease { get; set; }
        public string LeaseOwnerDisplayName { get; set; }
    }

    public class LineItemDto
    {
        public string Label { get; set; }
        public string Description { get; set; }
        public decimal Cost { get; set; }
        public short Quantity { get; set; }
        public decimal Price { get; set; }
    }

    public class FrameLineItemDto : LineItemDto
    {
        public decimal Length { get; set; }
        public string Type { get; set; }
        public string Family { get; set; }
        public string ImageSvg { get; set; }
        public short PlyCount { get; set; }
        public decimal MaterialCost { get; set; }
        public decimal LabourCost { get; set; }
        public decimal MiscellaneousCost { get; set; }
        public string FrameId { get; set; }
        public string TrussRef { get; set; }
        public string TcPitches { get; set; }
        public string BcPitches { get; set; }
        public decimal BaseSpan { get; set; }
        public decimal OverallSpan { get; set; }
        public decimal LeftHeelHeight { get; set; }
        public decimal RightHeelHeight { get; set; }
        public decimal OverhangDimensionLeft { get; set; }
        public decimal OverhangDimensionRight { get; set; }
        public decimal CantileverDimensionLeft { get; set; }
        public decimal CantileverDimensionRight { get; set; }
        public decimal StubDimensionLeft { get; set; }
        public decimal StubDimensionRight { get; set; }
        public string SoftwareVersion { get; set; }
        public string BasisOfStructuralDesign { get; set; }
        public string DesignOfTimberStructures { get; set; }
        public decimal HandlingWeight { get; set; }
        public decimal HandlingWeightSinglePly { get; set; }
        public decimal CladdingAndPackingWeight { get; set; }
        public decimal AtticRoomWidth { get; set; }
        public decimal AtticRoomHeight { get; set; }
        public decimal FrameBodyHeight { get; set; }
        public decimal FrameOverallHeight { get; set; }
        public decimal FrameThickness { get; set; }
        public decimal TcDepth { get; set; }
        public decimal TcThickness { get; set; }
        public decimal BcDepth { get; set; }
        public decimal BcThickness { get; set; }
        public string TimberGrades { get; set; }
        public decimal TimberVolume { get; set; }
        public int QuantityMembers { get; set; }
        public decimal ShippingHeight { get; set; }
        public decimal ShippingLength { get; set; }
        public decimal Area { get; set; }
    }

    public class BracingLineItemDto : LineItemDto
    {
        public decimal Length { get; set; }
    }

    public class HangerLineItemDto : LineItemDto
    {
    }

    public class DeckingLineItemDto : LineItemDto
    {
    }

    public class SheetingLineItemDto : LineItemDto
    {
    }

    public class LooseTimberLineItemDto : LineItemDto
    {
    }

    public class SundryLineItemDto : LineItemDto
    {
    }

    public class MaterialDto
    {
        public System.Guid MaterialId { get; set; }
        public string Name { get; set; }
        public int Quantity { get; set; }
        public decimal UnitCost { get; set; }
        public decimal TotalCost { get; set; }
    }

    public class PlateDto : MaterialDto
    {
        public string Type { get; set; }
        public string Kind { get; set; }
        public string Manufacturer { get; set; }
        public decimal Width { get; set; }
        public decimal Length { get; set; }
    }

    public class EngineeredWoodProductDto : MaterialDto
    {
        public decimal TotalCutLength { get; set; }
        public decimal StockLength { get; set; }
        public string Manufacturer { get; set; }
        public string Description { get; set; }
        public string EwpType { get; set; }
    }

    public class SteelProfileDto : MaterialDto
    {
        public decimal StockLength { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public string Family { get; set; }
        public string Grade { get; set; }
    }

    public class CircularTimberDto : MaterialDto
    {
        public string Grade { get; set; }
        public string Species { get; set; }
        public decimal Diameter { get; set; }
        public decimal TotalCutLength { get; set; }
        public decimal StockLength { get; set; }
        public string TreatmentName { get; set; }
        public string TreatmentShortName { get; set; }
    }

    public class RectangularTimberDto : MaterialDto
    {
        public string Grade { get; set; }
        public string Species { get; set; }
        public decimal Thickness { get; set; }
        public decimal Depth { get; set; }
        public decimal NominalOversizeThickness { get; set; }
        public decimal NominalOversizeDepth { get; set; }
        public decimal TotalCutLength { get; set; }
        public decimal StockLength { get; set; }
        public string WoodType { get; set; }
        public string TreatmentName { get; set; }
        public string TreatmentShortName { get; set; }
    }

    public class ConnectorDto : MaterialDto
    {
        public int PackageQuantity { get; set; }
        public decimal Length { get; set; }
        public decimal HeadDiameter { get; set; }
        public decimal Diameter { get; set; }
        public string Manufacturer { get; set; }
        public string Type { get; set; }
    }

    public class BoardDto : MaterialDto
    {
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public string Type { get; set; }
    }

    public class HangerDto : MaterialDto
    {
        public string Manufacturer { get; set; }
    }

    public class WallMaterialDto : MaterialDto
    {
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public decimal Thickness { get; set; }
        public string Type { get; set; }
    }

    public class CladdingDto : MaterialDto
    {
        public string Type { get; set; }
        public decimal Length { get; set; }
    }

    public class MigrationClientDto
    {
    }

    public class MigrationCompanyDto
    {
    }

    public class MigrationContactDto
    {
    }

    public class MigrationSalesItemDto
    {
    }

    public class MigrationSalesItemMilestoneDto
    {
    }

    public class MigrationUserDto
    {
    }

    public class MigrationWorkItemMilestoneDto
    {
    }

    public class ModelBookmarkCameraDto
    {
        public ModelBookmarkCameraMode Mode { get; set; }
        public PositionDto Position { get; set; }
        public PositionDto Target { get; set; }
    }

    public class ModelBookmarkDto
    {
        public ModelBookmarkCameraDto Camera { get; set; }
        public string Name { get; set; }
        public bool ShowLabels { get; set; }
        public ICollection<ModelBookmarkFilterDto> Filters { get; set; }
    }

    public class ModelBookmarkFilterDto
    {
        public string Name { get; set; }
        public string Data { get; set; }
        public ModelBookmarkFilterType Type { get; set; }
    }

    public class ModelFileDto
    {
        public long ModelFileId { get; set; }
        public long ProjectId { get; set; }
        public string Filename { get; set; }
        public string Extension { get; set; }
        public string ExternalPath { get; set; }
        public bool AutoReference { get; set; }
        public byte[] Contents { get; set; }
        public ICollection<long> WorkItemIds { get; set; }
    }

    public class ModelFileExistsRequestDto
    {
        public long ProjectId { get; set; }
        public string FileName { get; set; }
    }

    public class ModelFileLeaseRequestDto
    {
        public long ProjectId { get; set; }
        public string FileName { get; set; }
    }

    public class ModelFileLeaseResponseDto
    {
        public string LeaseId { get; set; }
        public string LeaseOwnerDisplayName { get; set; }
    }

    public class ModelFileRequestDto
    {
        public long ProjectId { get; set; }
        public string FileName { get; set; }
        public bool DownloadContent { get; set; }
    }

    public class ModelFilesLeaseDetailsRequestDto
    {
        public long ProjectId { get; set; }
        public string FileName { get; set; }
    }

    public class ModelLabelDto
    {
        public TextDto Header { get; set; }
        public TextDto Body { get; set; }
        public bool Is2dLabel { get; set; }
        public double RotationAngle { get; set; }
        public bool IsQrCode { get; set; }
        public bool ShowArrow { get; set; }
        public double ArrowAngle { get; set; }
        public PositionDto Position { get; set; }
        public ColorAlphaDto Border { get; set; }
        public ColorAlphaDto Fill { get; set; }
        public bool IsHotspot { get; set; }
    }

    public class ModelLineItemDto
    {
        public LineItemDto LineItem { get; set; }
        public ICollection<MaterialDto> Materials { get; set; }
        public ProductType ProductType { get; set; }
        public string Grouping { get; set; }
    }

    public class ModelSummaryDto
    {
        public decimal TcDeadLoad { get; set; }
        public decimal BcDeadLoad { get; set; }
        public decimal WindLoad { get; set; }
        public decimal Pitch { get; set; }
        public decimal OverhangLength { get; set; }
        public decimal TrussSpacing { get; set; }
        public decimal RoofDeadLoad { get; set; }
        public decimal CeilingDeadLoad { get; set; }
        public decimal WallDeadLoad { get; set; }
        public decimal FloorDeadLoad { get; set; }
        public decimal AtticRoomVerticalDeadLoad { get; set; }
        public decimal AtticCeilingDeadLoad { get; set; }
        public decimal AtticSlopingCeilingDeadLoad { get; set; }
        public decimal BcLiveLoad { get; set; }
        public decimal OutsideRoomLiveLoad { get; set; }
        public decimal InsideRoomLiveLoad { get; set; }
        public decimal PartitionLiveLoad { get; set; }
        public decimal StaircaseLiveLoad { get; set; }
        public decimal CollarBeamLiveLoad { get; set; }
        public string SnowZone { get; set; }
        public decimal SnowLoad { get; set; }
        public decimal ThermalCoefficient { get; set; }
        public decimal AltitudeAboveSeaLevel { get; set; }
        public decimal BasicWindSpeed { get; set; }
        public string DesignCode { get; set; }
        public string DesignCodeNationalAnnex { get; set; }
        public string DesignCodeShort { get; set; }
        public string SoftwareVersion { get; set; }
    }

    public class ModelSyncRequestDto
    {
        public long Id { get; set; }
        public long ProjectId { get; set; }
        public ICollection<ModelSyncSalesItemRequestDto> SalesItems { get; set; }
        public ICollection<LayoutDto> Layouts { get; set; }
        public ICollection<ModelLineItemDto> LineItems { get; set; }
        public ModelSummaryDto ModelSummary { get; set; }
        public IDictionary<string, decimal> ModelDesignProperties { get; set; }
    }

    public class ModelSyncSalesItemRequestDto
    {
        public long Id { get; set; }
        public long ClientId { get; set; }
        public decimal TotalPrice { get; set; }
        public string PreviewTrussMark { get; set; }
    }

    public class PositionDto
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public class ProductionSetDto
    {
    }

    public class ProductionSetRequestDto
    {
    }

    public class ProjectDto
    {
        public SalesItemDto SalesItem { get; set; }
        public ModelFileDto ModelFile { get; set; }
    }

    public class ProjectShare3dDto
    {
    }

    public class RefreshTokenDto
    {
    }

    public class SalesItemDto
    {
        public long Id { get; set; }
        public long ProjectId { get; set; }
        public long ClientId { get; set; }
        public string Reference { get; set; }
        public bool AutoReference { get; set; }
        public bool DeleteLocalModelOnSync { get; set; }
    }

    public class SalesItemTrackingPointDto
    {
    }

    public class SearchProject3dRequestDto
    {
    }

    public class SeedClientDto
    {
    }

    public class SeedCompanyDto
    {
    }

    public class SeedUserDto
    {
    }

    public class TextDto
    {
        public string Text { get; set; }
        public string TextColor { get; set; }
        public string FontName { get; set; }
        public double FontSize { get; set; }
        public ICollection<FontStyle> FontStyling { get; set; }
        public VerticalTextAlignment VerticalAlignment { get; set; }
        public HorizontalTextAlignment HorizontalAlignment { get; set; }
    }

    public class UpdateModel3dModelBookmarksDto
    {
        public long ProjectId { get; set; }
        public ICollection<ModelBookmarkDto> Bookmarks { get; set; }
    }

    public class UpdateModel3dModelLabelsDto
    {
        public long ProjectId { get; set; }
        public ICollection<ModelLabelDto> Labels { get; set; }
    }

    public class UpdateModel3dModelSummaryDto
    {
    }

    public class UpdateModel3dShareModelBookmarksDto
    {
    }

    public class UpdateModel3dShareModelLabelsDto
    {
    }

    public class UpdateModel3dShareModelSummaryDto
    {
    }

    public class UpdateModelFileRevisionRequestDto
    {
        public long ProjectId { get; set; }
        public string FileName { get; set; }
        public long Revision { get; set; }
    }

    public class UpdateSalesItemRequestDto
    {
    }

    public class WorkItemTrackingPointDto
    {
    }
}
