using System;

namespace LormeNix.Defaults
{


    /// <summary>
    ///  Default Options for external design connections.
    /// </summary>
     public interface IExternalConnectionOptions: ICloneable
     {
        /// <summary>
        /// Defines the external connection type
        /// </summary>
        ExternalConnectionType ExternalConnectionType {get; set;}
        /// <summary>
        /// Gets or Sets if we auto design connections.
        /// </summary>
        bool AutoDesign{ get; set;}
        /// <summary>
        /// Gets or Sets if we should design for geometrical fit only.
        /// </summary>
        bool DesignForGeometricalFitOnly {get; set;}
        /// <summary>
        /// Gets or Sets if we should design over stressied nails.
        /// </summary>
        bool DesignOverStressed{get; set;}
        /// <summary>
        /// Gets or Sets if we should use non stock hangers.
        /// </summary>
        bool UseNonStockHangers {get; set;}
        /// <summary>
        /// Gets or Sets if we calculate zero uplift connecting connectors.
        /// </summary>
        bool CalculateConnectorZeroUplift {get; set;}
        /// <summary>
        /// Gets or Sets if we Allow nail connectors for lormenix supplied ties and hangers.
        /// </summary>
        bool AllowNail{get; set;}
        /// <summary>
        /// Gets or Sets if we allow anti-split plate usage.  
        /// </summary>
        bool AllowAntiSplitPlateUsage {get; set;}
        /// <summary>
        /// Gets or Sets max nail force.
        /// </summary>
        float MaxNailForce{get; set;}
        /// <summary>
        /// Gets or Sets the max nail force limit.
        /// </summary>
        float MaxNailForceLimit {get; set;}
        /// <summary>
        /// Branded products excluded/included by Vendor.  Post design?  Used to determine where the algorithm gets the type of connectors to use.
        /// Vendors that ARE ACCESSED and are not on the list will be skipped.
        /// </summary>
        LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList {get; set;}
        /// <summary>
        /// Gets or Sets if we block reduced heels.
        /// </summary>
        bool BlockReducedHeel {get; set;}
        /// <summary>
        /// Gets or Sets if we create multi connector.
        /// </summary>
        bool CreateMultiConnection {get; set;}
        /// <summary>
        /// Gets or Sets multi connectors min load.
        /// </summary>
        float MinMultiConnectionLoad {get; set;}
        /// <summary>
        /// Gets or Sets if we should use a held down trusses actual joint group.
        /// </summary>
        bool UseHeldDownTrussActualJointGroup {get; set;}
        /// <summary>
        /// Gets or Sets held down trusses assumed joint group.
        /// </summary>
        int HeldDownTrussAssumedJointGroup {get; set;}
        /// <summary>
        /// Gets or Sets wall assumed top plate depth.
        /// </summary>
        float WallAssumedTopPlateDepth {get; set;}
        /// <summary>
        /// Gets or Sets wall assumed joint group.
        /// </summary>
        int WallAssumedJointGroup {get; set;}
        /// <summary>
        /// Gets or Sets if we minimize strap length.
        /// </summary>
        bool MinimiseStrapLength {get; set;}
     }
}
