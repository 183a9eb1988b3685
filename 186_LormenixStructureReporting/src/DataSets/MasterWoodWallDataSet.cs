/*
 * Defines the report data set "WoodWallMaster": its 58 columns, each with a type and a default,
 * its two query parameters, and the string keys for its display name, description and category.
 * The class has no fields and no constructor logic, so its members can be called in any order and
 * any number of times with the same result. Each member that returns a list builds a new one on
 * every call, so a caller that changes a returned list does not change what later calls return.
 * Labels and descriptions are given as ReportStrings.ID keys, not literal text, so the visible
 * wording comes from wherever those keys are resolved.
 */
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets {
    /// <summary>
    /// Implements IDataSetCreator with nothing but constant data. Every property returns a literal
    /// or a freshly built object, and none depends on input or other members, so adding a column or
    /// parameter only means editing the matching list.
    /// </summary>
    public class MasterWoodWallDataSet : IDataSetCreator {
        /// <summary>
        /// Each entry passes five values in the same order: the column name as a string literal, a
        /// ReportStrings.ID key for its label, a second key for its description, the column's CLR
        /// type, and a default value. The default's runtime type matches the declared type for
        /// float (0.0f), int (0), bool (false), string (string.Empty) and Guid (Guid.Empty). The
        /// three columns typed as object (ImageData, MeasureCrippleFrom and PanelDiagonal) take
        /// string.Empty as their default. Renaming a column string changes the name under which
        /// that value is exposed, while changing a key only changes the text shown for it.
        /// </summary>
        public List<DataSetField> GetDataSetItems() {
            // A new list is built on every call and nothing is cached, so repeated calls give
            // equal but separate lists. Entries appear in the order written here, which is not
            // strictly alphabetical; for example, BotPlateTrenchDepth comes before
            // BlockingStaggerDistance. The trailing comma after the last entry is legal in a C#
            // collection initializer. Four columns are Guid-typed (ID, LevelID, MFRefUnitID and
            // ParentID) and default to Guid.Empty, and two are int-typed (BotPlatePackerCount and
            // StudCount).
            return new List<DataSetField>()
            {
                new DataSetField( "BotPlateTrenchDepth", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallTrenchDepth, OfsDataProvider.ReportingStrings.ReportStrings.ID.BotPlateTrenchDepthDescription, typeof(float), 0.0f ) ,
                new DataSetField( "BotPlatePackerCount", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallNumberOfPackers, OfsDataProvider.ReportingStrings.ReportStrings.ID.BotPlatePackerCount, typeof(int), 0 ) ,
                new DataSetField( "BlockingStaggerDistance", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallBlockingDistance, OfsDataProvider.ReportingStrings.ReportStrings.ID.DescBlockingStaggerDistance, typeof(float), 0.0f ) ,
                new DataSetField( "Height", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallHeight, OfsDataProvider.ReportingStrings.ReportStrings.ID.DescWallHeight, typeof(float), 0.0f ) ,
                new DataSetField( "ID", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallId, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallGUID, typeof(Guid), Guid.Empty ) ,
                new DataSetField( "ImageData", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallImageData, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallImageDataDescription, typeof(object), string.Empty ) ,
                new DataSetField( "IsFieldFramed", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallFieldFramed, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallFieldFramedDescription, typeof(bool), false ) ,
                new DataSetField( "IsWallRaked", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallRaked, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallRakedDescription, typeof(bool), false ) ,
                new DataSetField( "Labor", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLabor, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLaborDescription, typeof(float), 0.0f ) ,
                new DataSetField( "Length", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLength, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLengthDescription, typeof(float), 0.0f ) ,
                new DataSetField( "LevelID", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLevelId, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLevelGUID, typeof(Guid), Guid.Empty ) ,
                new DataSetField( "LooseActualBoardfootage", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseActualBoardFootage, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseActualBoardFootageDescription, typeof(float), 0.0f ) ,
                new DataSetField( "LooseActualLinearFootage", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseActualLinearFootage, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseActualLinearFootageDescription, typeof(float), 0.0f ) ,
                new DataSetField( "LooseBoardFootage", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseBoardFootage, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseBoardFootageDescription, typeof(float), 0.0f ) ,
                new DataSetField( "LooseLinearFootage", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseLinearFootage, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseLinearFootageDescription, typeof(float), 0.0f ) ,
                new DataSetField( "LooseSheathingBoardFootage", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseSheathingBoardfootage, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseSheathingBoardfootageDescription, typeof(float), 0.0f ) ,
                new DataSetField( "LooseSheathingSqFootage", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseSheathingSquarefootage, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLooseSheathingSquarefootageDescription, typeof(float), 0.0f ) ,
                new DataSetField( "MeasureCrippleFrom", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallMeasureCrippleFrom, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallMeasureCrippleFromDescription, typeof(object), string.Empty ) ,
                new DataSetField( "MFRefUnitID", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallUnitId, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallUnitGUID, typeof(Guid), Guid.Empty ) ,
                new DataSetField( "PanelDiagonal", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallDiagonal, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallDiagonalDescription, typeof(object), string.Empty ) ,
                new DataSetField( "PanelType", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallPanelType, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallPanelTypeDescription, typeof(string), string.Empty ) ,
                new DataSetField( "ParentID", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallParentId, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallParentGUID, typeof(Guid), Guid.Empty ) ,
                new DataSetField( "SheathingEndDistance", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallSheathStartDistance, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallSheathStartDistanceDescription, typeof(float), 0.0f ) ,
                new DataSetField( "SheathingEndModifier", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallSheathStartModifier, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallSheathStartModifierDescription, typeof(string), string.Empty ) ,
                new DataSetField( "FirstStudLocation", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallFirstStudLocation, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallFirstStudLocationDescription, typeof(float), 0.0f ) ,
                new DataSetField( "StudCount", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallNumStuds, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallNumStudsDescription, typeof(int), 0 ) ,
                new DataSetField( "StudSpacing", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallStudSpacing, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallStudSpacingDescription, typeof(float), 0.0f ) ,
                new DataSetField( "Thickness", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallThickness, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallThicknessDescription, typeof(float), 0.0f ) ,
                new DataSetField( "TopPlateTrenchDepth", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallTopPlateTrenchDepth, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallTopPlateTrenchDepthDescription, typeof(float), 0.0f ) ,
                new DataSetField( "WallBoardFoot", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallBoardFoot, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallBoardFootDescription, typeof(float), 0.0f ) ,
                new DataSetField( "WallBoardFootActualLength", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallBoardFootActualLength, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallBoardFootActualLengthDescription, typeof(float), 0.0f ) ,
                new DataSetField( "WallBoardFootSheathing", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallBoardFootSheathing, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallBoardFootSheathingDescription, typeof(float), 0.0f ) ,
                new DataSetField( "WallBotEdgeHoldback", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallBottomEdgeHoldback, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallBottomEdgeHoldbackDescription, typeof(float), 0.0f ) ,
                new DataSetField( "WallBottomPlateMaterial", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallBottomPlateMaterial, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallBottomPlateMaterialDescription, typeof(string), string.Empty ) ,
                new DataSetField( "WallContainsBlocking", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallContainsBlocking, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallContainsBlockingDescription, typeof(bool), false ) ,
                new DataSetField( "WallContainsComponents", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallContainsComponents, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallContainsComponentsDescription, typeof(bool), false ) ,
                new DataSetField( "WallContainsSheathing", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallContainsSheathing, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallContainsSheathingDescription, typeof(bool), false ) ,
                new DataSetField( "WallContainsStackedOpenings", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallContainsStackedOpenings, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallContainsStackedOpeningsDescription, typeof(bool), false ) ,
                new DataSetField( "WallContainsStripBracing", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallContainsStripBracing, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallContainsStripBracingDescription, typeof(bool), false ) ,
                new DataSetField( "WallHasSheathing", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallHasSheathing, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallHasSheathingDescription, typeof(bool), false ) ,
                new DataSetField( "WallIsLoadBearing", OfsDataProvider.ReportingStrings.ReportStrings.ID.IsLoadBearing, OfsDataProvider.ReportingStrings.ReportStrings.ID.IsLoadBearingDescription, typeof(bool), false ) ,
                new DataSetField( "WallIsStepped", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallIsStepped, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallIsSteppedDescription, typeof(bool), false ) ,
                new DataSetField( "WallLeftEdgeHoldback", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLeftEdgeHoldBack, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallLeftEdgeHoldBackDescription, typeof(float), 0.0f ) ,
                new DataSetField( "WallName", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallName, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallNameDescription, typeof(string), string.Empty ) ,
                new DataSetField( "WallPricingMethod", OfsDataProvider.ReportingStrings.ReportStrings.ID.PricingMethod, OfsDataProvider.ReportingStrings.ReportStrings.ID.PricingMethodDescription, typeof(string), string.Empty ) ,
                new DataSetField( "WallPrimarySheathingMaterial", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallPrimarySheathingMaterial, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallPrimarySheathingMaterialDescription, typeof(string), string.Empty ) ,
                new DataSetField( "WallProductionNotes", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallProductionNotes, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallProductionNotesDescription, typeof(string), string.Empty ) ,
                new DataSetField( "WallRightEdgeHoldback", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallRightEdgeHoldback, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallRightEdgeHoldbackDescription, typeof(float), 0.0f ) ,
                new DataSetField( "WallSecondarySheathingMaterial", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallSecondarySheathingMaterial, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallSecondarySheathingMaterialDescription, typeof(string), string.Empty ) ,
                new DataSetField( "WallSqLength", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallSqLength, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallSqLengthDescription, typeof(float), 0.0f ) ,
                new DataSetField( "WallStudHeight", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallStudHeight, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallStudHeightDescription, typeof(float), 0.0f ) ,
                new DataSetField( "WallTopEdgeHoldback", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallTopEdgeHoldBack, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallTopEdgeHoldBackDescription, typeof(float), 0.0f ) ,
                new DataSetField( "WallTotalCost", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallTotalCost, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallTotalCostDescription, typeof(float), 0.0f ) ,
                new DataSetField( "Weight", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallWeight, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallWeightDescription, typeof(float), 0.0f ) ,
                new DataSetField( "PrimaryLeftJunction", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallPrimaryLeftJunction, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallPrimaryLeftJunctionDescription, typeof(string), string.Empty ) ,
                new DataSetField( "PrimaryRightJunction", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallPrimaryRightJunction, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallPrimaryRightJunctionDescription, typeof(string), string.Empty ) ,
                new DataSetField( "WallDesigner", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallDesigner, OfsDataProvider.ReportingStrings.ReportStrings.ID.WallDesignerDescription, typeof(string), string.Empty ) ,
                new DataSetField( "WallInputBy", OfsDataProvider.ReportingStrings.ReportStrings.ID.WallInputBy,OfsDataProvider.ReportingStrings.ReportStrings.ID.WallInputByDescription ,typeof(string), string.Empty ) ,
            };
        }

        /// <summary>
        /// The data set's fixed identifier, given as a plain string rather than a ReportStrings.ID
        /// key. It differs from the class name, so code that looks this data set up by name must
        /// use "WoodWallMaster".
        /// </summary>
        public string DataSetName {
            get {
                // Kept as a literal so that it does not change when the text behind DisplayName
                // changes.
                return "WoodWallMaster";
            }
        }

        /// <summary>
        /// The data set declares no table interfaces. An empty list is returned rather than null,
        /// so a caller can enumerate it without a null check.
        /// </summary>
        public List<Type> TableInterfaces {
            get {
                // A new empty list is created on each read, so adding to it does not affect the
                // next read.
                return new List<Type>();
            }
        }

        /// <summary>
        /// The data set declares no row interfaces either. As with TableInterfaces, the result is a
        /// new, non-null, empty list on every read.
        /// </summary>
        public List<Type> RowInterfaces {
            get {
                // Returning a new instance keeps each caller's copy separate from the next one.
                return new List<Type>();
            }
        }

        /// <summary>
        /// Two parameters are declared, OutputCostingAs and IncludeWasteFactor. Unlike
        /// DataSetField, each QueryParameterField here gets only a name, a label key and a
        /// description key, with no type or default value given.
        /// </summary>
        public List<QueryParameterField> QueryParameters {
            get {
                // The list is rebuilt on every read, in the order shown, with OutputCostingAs
                // first.
                return new List<QueryParameterField>()
                {
                    new QueryParameterField( "OutputCostingAs", OfsDataProvider.ReportingStrings.ReportStrings.ID.CostOnWallsAs, OfsDataProvider.ReportingStrings.ReportStrings.ID.CostOnWallsAsDescription ) ,
                    new QueryParameterField( "IncludeWasteFactor", OfsDataProvider.ReportingStrings.ReportStrings.ID.EnableWasteFactor, OfsDataProvider.ReportingStrings.ReportStrings.ID.EnableWasteFactorDescription ) ,
                };
            }
        }

        /// <summary>
        /// Returns a ReportStrings.ID key for the data set's shown name, not the text itself. The
        /// return type is written with its full namespace, while the column list names the same
        /// path starting from OfsDataProvider.
        /// </summary>
        public LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID DisplayName {
            get {
                // Fixed key, independent of DataSetName, so changing one does not change the
                // other.
                return LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.MasterWoodWallDataSetName;
            }
        }

        /// <summary>
        /// Key for the data set's longer description, returned the same way as DisplayName.
        /// </summary>
        public LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID Description {
            get {
                // Fixed key; the text behind it is resolved outside this class.
                return LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.MasterWoodWallDataSetDescription;
            }
        }

        /// <summary>
        /// Key for the category this data set is grouped under. Like DisplayName and Description,
        /// it is a key and not literal text.
        /// </summary>
        public LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID Category {
            get {
                // Fixed key for the wood-wall master category.
                return LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings.ID.MasterWoodWallDataSetCategory;
            }
        }

        /// <summary>
        /// Always reports valid licensing. No license state is read here, so the data set is never
        /// marked unlicensed by this class.
        /// </summary>
        public bool ValidLicensing {
            get {
                // Constant true with no condition.
                return true;
            }
        }

        /// <summary>
        /// Always reports the data set as visible. No setting or state is consulted.
        /// </summary>
        public bool IsVisible {
            get {
                // Constant true, the same as ValidLicensing.
                return true;
            }
        }
    }
}
