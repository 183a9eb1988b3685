/*
 * Declares the services behind descriptive truss editing. It lists shapes and templates for an
 * application type, turns a chosen shape, its variables and the basics into chord point lists, and
 * supplies default basics and their display properties. It also inspects or adjusts bearings and a
 * modeled truss frame. Data passes from GetAvailableShapes to GetShapeVariables for one shape, and
 * from there to GetShapedTrussGeometry. GetExistingShapeTrussParameters works the other way,
 * taking the same available shapes to rebuild a shape and its variables from a frame.
 */
using LormeNix.Engineering.BuildingCode;
using LormeNix.Bearings;
using LormeNix.DisplayProperties;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Settings;
using System;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss.DescriptiveTruss
{
  public interface IDescriptiveTrussHelper
  {
    IEnumerable<ITrussShapeIdentifier> GetAvailableShapes(ApplicationType applicationType, System.Guid facilityID);

    IEnumerable<ITrussShapeIdentifier> GetAvailableTemplates(ApplicationType applicationType);

    IEnumerable<ILineParameterVariable> GetShapeVariables(ITrussShapeIdentifier shape, IBasics basics, Guid facilityID);

    IBasics GetBasicsDefaults(DescriptiveBuildType descriptiveBuildType, bool isDetailTruss, ISettingsContainer<ICommonJobSettings> jobSettings);

    IDisplayProperties GetBasicsDisplayProperties(DescriptiveBuildType descriptiveBuildType, bool isDetailTruss, IBasics basics, bool geometryReadOnly, bool isModeledTruss = false, bool isLockedTruss = false);

    /// <summary>
    /// Results come only through out parameters: top and bottom chord points as separate lists,
    /// plus two extreme points. Unlike GetDetailedTrussGeometry, this method also needs job
    /// settings, a shape and its variables.
    /// </summary>
    void GetShapedTrussGeometry(ISettingsContainer<ICommonJobSettings> jobSettings, ApplicationType applicationType, IBasics basics, ITrussShapeIdentifier shape, IEnumerable<ILineParameterVariable> shapeVariables, out List<LormeNix.Geometry.Point2D> tcPoints, out List<LormeNix.Geometry.Point2D> bcPoints, out LormeNix.Geometry.Point2D highLeftExtreme, out LormeNix.Geometry.Point2D highRightExtreme);

    void GetDetailedTrussGeometry(ApplicationType applicationType, IBasics basics, out List<LormeNix.Geometry.Point2D> tcPoints, out List<LormeNix.Geometry.Point2D> bcPoints);

    ITrussMember GetMemberToWhichBearingIsSnapped(IBearing bearing);

    SnapDirection GetBearingSnapDirection(IBearing bearing);

    void UpdateID(IBearing bearing, System.Guid id);

    void ClearShapeInformation(IModeledTrussFrame modeledTrussFrame);

    void ClearProfileOffset(IModeledTrussFrame modeledTrussFrame);

    /// <summary>
    /// isGirder defaults to null, so callers may leave it unset, and isCreatingTruss defaults to
    /// false.
    /// </summary>
    void UpdateEntityType(IModeledTrussFrame modeledTrussFrame, List<TrussLumberDefaults> trussLumberDefaultsCollection, float[] dynamicJackSpans, bool? isGirder = null, bool isCreatingTruss = false);

    /// <summary>
    /// Takes a bearing width as well as the frame, so the answer can differ between bearings of one
    /// truss.
    /// </summary>
    bool ShouldUseConcreteBearingSymbol(IModeledTrussFrame modeledTrussFrame, float bearingWidth);

    IEnumerable<TrussShapeType> GetTrussShapeTypesToExclude(IDesignTruss truss, IBuildingCode jobBuildingCode);

    IShapeTrussParameters GetExistingShapeTrussParameters(IModeledTrussFrame modeledTrussFrame, IEnumerable<ITrussShapeIdentifier> availableShapes, Guid facilityID);
  }
}
