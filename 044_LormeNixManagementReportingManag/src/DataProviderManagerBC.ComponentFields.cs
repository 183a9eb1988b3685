/*
 * Builds the report columns and the matching per-component values for the component datasets of
 * the management reporting provider. The Get*FieldsData methods append one component's values to a
 * positional List<object>. Each one casts the component to its subtype and appends an empty
 * string, 0 or false whenever the cast fails, so each of them appends the same number of entries
 * whatever the component kind. The Add*Fields methods append parallel name, type, description and
 * display-name entries, and AddComponentFields picks the groups by dataset. Chord loads are
 * converted into display pressure units, and truss end-detail codes are turned into descriptions
 * through ApplicationModel.EndDetailAttributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataAccess.DataProcessor;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.ProjectManagement.BusinessEntities.Outputs;
using LormeNix.Management.BusinessManagers;
using LormeNix.Trace;
using LormeNix.Reporting.ReportEngine.DataAccess.ParameterCollection;
using LormeNix.Reporting.ReportEngine.DataProvider.DataTable;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.ServiceInput;
using LormeNix.Common.BusinessLogic;
using LormeNix.ProjectManagement.BusinessLogic;
using System.Linq.Expressions;
using LormeNix.Reporting.Reference;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.TrussHelper;
using LormeNix.Truss.Helper.Conversion;
using Prism.Events;
using LormeNix.VB.Utilities;
using LormeNix.Management.Events;
using LormeNix.Defaults;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.Interfaces;
using LormeNix.Fusion.Model;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Units;

// Used for building the DataTables for the Management Reporting Provider.

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    public partial class DataProviderManagerBC : IExposeManagementDataProvider, IDataProviderManagerBC
    {
        #region Component Fields Data

        /// <summary>
        /// Gets Component fields data specific to floor components
        /// </summary>
        /// <param name="fieldData"></param>
        /// <param name="component"></param>
        private void GetFloorFieldsData(List<object> fieldData, Component component)
        {
            // The as-cast gives null for any component that is not a ComponentFloor, including a
            // null component. Each value below then falls back to an empty string or 0, so a
            // non-floor row still gets exactly four entries, in the order AddFloorFields declares
            // its columns.
            ComponentFloor floor = component as ComponentFloor;

            fieldData.Add(floor == null ? string.Empty : floor.PosiStrutType);   // PosiStrutType
            fieldData.Add(floor == null ? 0 : floor.LeftEndConditionFg);         //LeftEndConditionFg
            fieldData.Add(floor == null ? 0 : floor.RightEndConditionFg);        //RightEndConditionFg
            // Translation runs only for a real floor; the fallback branch adds string.Empty
            // directly and never calls TranslateTrussEndDetails.
            fieldData.Add(floor == null ? string.Empty : TranslateTrussEndDetails(floor.TrussEndDetails));     //TrussEndDetails
        }

        /// <summary>
        /// Turns a comma-separated list of end-detail codes into readable text. It splits on
        /// commas, looks up each token against ApplicationModel.EndDetailAttributes, keeps the
        /// Description of each match in token order, and joins the results with ", ". Example: for
        /// "4,9,4", where code 4 has description A and 9 has no entry, the result is "A, A".
        /// Unknown codes are dropped and repeated codes repeat.
        /// </summary>
        private string TranslateTrussEndDetails(string enumeratedValues)
        {
            var result = new List<string>();

            // Only ',' separates tokens, and tokens are not trimmed, so a token such as " 9" is
            // compared with its leading space.
            var ends = enumeratedValues.Split(new char[] { ',' });

            if (ends != null)
            {
                foreach (string lookupValue in ends)
                {
                    // The match is an exact string comparison against LookupValue.ToString(). If
                    // several attributes render to the same text, FirstOrDefault takes the first
                    // one in collection order.
                    var endDetail = ApplicationModel.EndDetailAttributes.FirstOrDefault(d => d.LookupValue.ToString() == lookupValue);

                    if (endDetail != null)
                    {
                        result.Add(endDetail.Description);
                    }
                }
            }

            // When no token matches, the list is empty and the joined result is an empty string.
            return string.Join(", ", result);
        }

        /// <summary>
        /// Gets Component fields data that is common to both Roof & Floor components
        /// </summary>
        /// <param name="fieldData"></param>
        /// <param name="component"></param>
        private void GetCommonRoofFloorFieldsData(List<object> fieldData, Component component)
        {
            // The cast succeeds for any ComponentRoofFloor. For any other component, or a null
            // one, all 51 entries below take their defaults, so the column count stays fixed.
            ComponentRoofFloor roof = component as ComponentRoofFloor;

            // Entries carry no names, only position, so this sequence has to stay in step with the
            // 51 columns added by AddCommonRoofFloorFields. Inserting, removing or moving one
            // value here shifts every later value into the wrong column.
            fieldData.Add(roof == null ? 0 : roof.TopChordPieceDepth);           // TopChordPieceDepthDim										
            fieldData.Add(roof == null ? 0 : roof.TopChordPieceWidth);           // TopChordPieceWidthDim										
            fieldData.Add(roof == null ? string.Empty : roof.TopChordSize);      // TopChordSize												
            fieldData.Add(roof == null ? 0 : roof.BottomChordPieceDepth);        // BottomChordPieceDepthDim									
            fieldData.Add(roof == null ? 0 : roof.BottomChordPieceWidth);        // BottomChordPieceWidthDim									
            fieldData.Add(roof == null ? string.Empty : roof.BottomChordSize);   // BottomChordSize												
            fieldData.Add(roof == null ? 0 : roof.MaxSpan);						 // MaxSpanDim													
            fieldData.Add(roof == null ? 0 : roof.Centers);						 // TrussCenterDim												
            fieldData.Add(roof == null ? 0 : roof.LeftTopPitch);				 // LeftTopPitchDim											    
            fieldData.Add(roof == null ? 0 : roof.RightTopPitch);				 // RightTopPitchDim										    
            fieldData.Add(roof == null ? 0 : roof.LeftBottomPitch);				 // LeftBottomPitchDim											
            fieldData.Add(roof == null ? 0 : roof.RightBottomPitch);             // RightBottomPitchDim											
            fieldData.Add(roof == null ? 0 : roof.LeftOverhang);				 // LeftTopChordOverhangDim										
            fieldData.Add(roof == null ? 0 : roof.RightOverhang);				 // RightTopChordOverhangDim										
            fieldData.Add(roof == null ? 0 : roof.LeftHeelHeight);				 // LeftHandHeelHeightDim										
            fieldData.Add(roof == null ? 0 : roof.RightHeelHeight);				 // RightHandHeelHeightDim										
            fieldData.Add(roof == null ? 0 : roof.LeftHeelBearingSize);			 // LeftHeelBearingSizeDim										
            fieldData.Add(roof == null ? 0 : roof.RightHeelBearingSize);		 // RightHeelBearingSizeDim										
            fieldData.Add(roof == null ? 0 : roof.LeftCantilever);				 // LeftCantileverDim											
            fieldData.Add(roof == null ? 0 : roof.RightCantilever);				 // RightCantileverDim											
            fieldData.Add(roof == null ? 0 : roof.LeftStub);					 // LeftStubDim													
            fieldData.Add(roof == null ? 0 : roof.RightStub);					 // RightStubDim													
            // The four chord loads are the only values in this group passed through
            // GetDisplayUnitValue. They appear in display pressure units, rounded to three
            // decimals, while the dimensions around them are added as stored.
            fieldData.Add(roof == null ? 0 : GetDisplayUnitValue(roof.DeadLoadBotChord));  // DeadLoadBotChordDim											
            fieldData.Add(roof == null ? 0 : GetDisplayUnitValue(roof.LiveLoadBotChord));  // LiveLoadBotChordDim											
            fieldData.Add(roof == null ? 0 : GetDisplayUnitValue(roof.DeadLoadTopChord));  // DeadLoadTopChordDim											
            fieldData.Add(roof == null ? 0 : GetDisplayUnitValue(roof.LiveLoadTopChord));  // LiveLoadTopChordDim											
            fieldData.Add(roof == null ? 0 : roof.Braces); 						 // BraceQty											
            fieldData.Add(roof == null ? 0 : roof.UniquePiecesQty);				 // UniquePiecesQty												
            // The explicit cast makes the fallback literal a byte instead of an int literal.
            fieldData.Add(roof == null ? (byte)0 : roof.NumberOfJoints);		 // JointQty													
            fieldData.Add(roof == null ? 0 : roof.Cuts);					     // CutQty														
            fieldData.Add(roof == null ? 0 : roof.SplicesAll);					 // SpliceJointQty												
            fieldData.Add(roof == null ? 0 : roof.SplicesTop);					     // SplicesTop													
            fieldData.Add(roof == null ? 0 : roof.SplicesBottom);					 // SplicesBottom												
            fieldData.Add(roof == null ? 0 : roof.NumberOfSetupJoints); 		     // SetupJointQty												
            fieldData.Add(roof == null ? 0 : roof.AngleSetupQty);				 // AngleSetupQty												
            fieldData.Add(roof == null ? 0 : roof.SingleBevelQty);					 // SingleBevelQty												
            fieldData.Add(roof == null ? 0 : roof.DoubleBevelQty);				 // DoubleBevelQty												
            fieldData.Add(roof == null ? 0 : roof.MinPlyQty);					 // MinPlyQty													
            fieldData.Add(roof == null ? 0 : roof.MaxPlyQty);					 // MaxPlyQty													
            // Top and bottom chord counts fill the positions that AddCommonRoofFloorFields
            // declares as TopChordQty and BottomChordQty.
            fieldData.Add(roof == null ? 0 : roof.NumberOfTopChords);			 // ChordSegmentsTop											
            fieldData.Add(roof == null ? 0 : roof.NumberOfBottomChords);		 // ChordSegmentsBottom										
            fieldData.Add(roof == null ? 0 : roof.IsGableType); 				 // GableTypeFg												
            fieldData.Add(roof == null ? 0 : roof.SpanCarried);					 // SpanCarriedDim												
            fieldData.Add(roof == null ? 0 : roof.SheathOnFrontPliesQty);		 // SheathOnTopPliesQty
            fieldData.Add(roof == null ? 0 : roof.SheathOnBackPliesQty);		 // SheathOnBottomPliesQty
            fieldData.Add(roof == null ? 0 : roof.TotalPlateSetupPerTruss);		 // TotalPlateSetupPerTruss										
            fieldData.Add(roof == null ? string.Empty : roof.LoadingDescription);// LoadingDescription											
            fieldData.Add(roof == null ? 0 : roof.MemberQty); 					 // MemberQty
            // default(DesignStatus) is the enum's zero value, so a non-roof/floor row holds that
            // value, not null.
            fieldData.Add(roof == null ? default(DesignStatus) : roof.FullDesignStatus);   // FullDesignStatus
            fieldData.Add(roof == null ? 0 : roof.Span);						 // SpanDim														
            // BaseSpan is the last entry of this group, matching the last column of
            // AddCommonRoofFloorFields.
            fieldData.Add(roof == null ? 0 : roof.BaseSpan);					 // BaseSpan
        }

        /// <summary>
        /// Converts an internally stored pressure into the external unit, chosen from the current
        /// internal unit system: pounds per square foot when InternalUnits is Imperial, kilograms
        /// per square metre otherwise. The result is rounded to three decimals with Math.Round's
        /// default midpoint rule, so a converted 41.87654 comes back as 41.877. The same input can
        /// give different numbers under different unit settings, because UnitsAPI.Instance is read
        /// at each call.
        /// </summary>
        private double GetDisplayUnitValue(double value)
        {
            var pressure = value;

            return Math.Round(UnitsAPI.ConvertToExternal(pressure, UnitsAPI.Instance.InternalUnits == InternalUnits.Imperial ? PressureMeasurementUnit.PoundsPerSquareFeet : PressureMeasurementUnit.KilogramPerMeterSquare), 3);
        }

        /// <summary>
        /// Gets Component fields data specific to wall components
        /// </summary>
        /// <param name="fieldData"></param>
        /// <param name="component"></param>
        private void GetWallFieldsData(List<object> fieldData, Component component)
        {
            // Same pattern as the floor and roof/floor methods: a failed cast yields null and
            // every wall value falls back to a neutral default, so the entry count is the same for
            // every component.
            ComponentWall wall = component as ComponentWall;

            // Casting the fallback to double? gives the conditional the type double?. A missing
            // wall still boxes as a double 0, and a null Area would go in as null.
            fieldData.Add(wall == null ? (double?)0 : wall.Area); // AreaDim
            fieldData.Add(wall == null ? 0 : wall.Thickness);     // ThicknessDim
            fieldData.Add(wall == null ? 0 : wall.Length);        // LengthDim
            fieldData.Add(wall == null ? 0 : wall.RakeDim);       // RakeDim
            // The && short-circuits, so a non-wall yields false without touching any wall member;
            // the same holds for each flag below.
            fieldData.Add(wall != null && wall.InteriorFg);              // InteriorFg
            fieldData.Add(wall != null && wall.LoadBearingFg);           // LoadBearingFg
            fieldData.Add(wall != null && wall.ContainsStaggeredStudsFg);// ContainsStaggeredStudsFg   
            fieldData.Add(wall != null && wall.PanelizedFabricationFg);   // PanelizedFabricationFg
            fieldData.Add(wall != null && wall.GroundedFg);              // GroundedFg
            // String values fall back to string.Empty, while numeric ones fall back to 0, so the
            // two kinds are never mixed within one column.
            fieldData.Add(wall == null ? string.Empty : wall.StudMaterial);      // StudMaterial
            fieldData.Add(wall != null && wall.SheathingFg);    // SheathingFg
            fieldData.Add(wall != null && wall.Raked);          // RakedFg
            fieldData.Add(wall == null ? 0 : wall.MiterCutQty);   // MiterCutQty
            fieldData.Add(wall == null ? 0 : wall.ManualMemberQty);// ManualMemberQty
            fieldData.Add(wall == null ? string.Empty : wall.BundleName); // BundleName
            fieldData.Add(wall == null ? 0 : wall.BundleRow);     // BundleRow
            fieldData.Add(wall == null ? 0 : wall.BundlePosition);// BundlePosition
        }

        /// <summary>
        /// Gets Component fields data that is common to both Roof, Floor & Wall Components
        /// </summary>
        /// <param name="fieldData"></param>
        /// <param name="component"></param>
        private void GetCommonRoofFloorWallFieldsData(List<object> fieldData, Component component)
        {
            // These nine values read members of the base Component, so any component kind supplies
            // real data here. A null component yields defaults. The order mirrors
            // AddCommonRoofFloorWallFields.
            fieldData.Add(component == null ? string.Empty : component.EntityTypeName);						// Type
            fieldData.Add(component == null ? 0 : component.OverallHeight.Value);							// HeightDim
            fieldData.Add(component == null ? 0 : component.StudSpacing);									// StudSpacingDim															
            // GetEnumForDesignStatus is called only for a non-null component, and it needs
            // DesignStatus to hold a value.
            fieldData.Add(component == null ? 0 : GetEnumForDesignStatus(component.DesignStatus));			// DesignStatusFg															

            // The front-sheathing column is filled from different members depending on
            // ProductType. Walls report ExternalSheathingAreaDim and all other kinds report
            // SheathOnFrontTruss, so the same column holds wall area or truss sheathing depending
            // on the row. A component marked Wall that is not a ComponentWall gets 0.0.
            if (component == null)
                fieldData.Add(0);
            else if (component.ProductType == ProductCategoryEnum.Wall)
            {
                var wall = component as ComponentWall;
                fieldData.Add(wall == null ? 0.0d : wall.ExternalSheathingAreaDim); // SheathOnFrontTrussDim															
            }
            else
            {
                var roof = component as ComponentRoofFloor;

                fieldData.Add(roof == null ? 0.0d : roof.SheathOnFrontTruss);		// SheathOnFrontTrussDim  
            }

            // The same type-based choice is repeated for the back side, so the front and back
            // values land as two adjacent entries, front first, matching SheathOnFrontTrussDim
            // then SheathOnBackTrussDim.
            if (component == null)
                fieldData.Add(0);
            else if (component.ProductType == ProductCategoryEnum.Wall)
            {
                var wall = component as ComponentWall;

                fieldData.Add(wall == null ? 0.0d : wall.InternalSheathingAreaDim);		// SheathOnBackTrussDim															
            }
            else
            {
                var roof = component as ComponentRoofFloor;

                fieldData.Add(roof == null ? 0.0d : roof.SheathOnBackTruss);		// SheathOnBackTrussDim															
            }

            // A missing component adds null for SyncVersion, not an empty string as the Type
            // column does.
            fieldData.Add(component == null ? null : component.SyncVersion);									// SyncVersion													
            fieldData.Add(component == null ? 0.0d : component.NumberOfSheathingSheets);					// SheathingSheets												
            // RippedBevel is the ninth and last entry, lining up with the RippedBevelQty column.
            fieldData.Add(component == null ? 0 : component.RippedBevel);									// RippedBevelQty
        }

        /// <summary>
        /// Returns the numeric value of the status enum as a byte. The argument must hold a value,
        /// because reading .Value on an empty nullable throws InvalidOperationException.
        /// </summary>
        private byte GetEnumForDesignStatus(SimpleDesignStatus? designStatus)
        {
            return (byte)designStatus.Value;
        }

        #endregion

        #region Columns

        /// <summary>
        /// Adds field names for all roof, floor and wall queries. 
        /// </summary>
        /// <param name="fieldNames">collection of field names</param>
        /// <param name="fieldTypes">collection of fields types</param>
        /// <param name="fieldDescriptions">collection of field descriptions (english only for now)</param>
        /// <param name="dataset"></param>
        internal void AddComponentFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames, ReportingDataSetsEnum dataset)
        {
            // Each dataset always starts with the shared nine columns and then adds narrower
            // groups in a fixed order: roof/floor common, roof, floor, wall. The combined dataset
            // takes every group, so its column list is the longest. Any row data built for it must
            // follow this same group order.
            if (dataset == ReportingDataSetsEnum.ComponentCompleteByEntityType)   // 9
            {
                AddCommonRoofFloorWallFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
                AddCommonRoofFloorFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
                AddRoofFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
                AddFloorFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
                AddWallFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
            }
            else
            if (dataset == ReportingDataSetsEnum.ComponentRoofCompleteByEntityType)  // 5
            {
                // Roof dataset: the shared columns, the roof/floor common columns, then the
                // roof-only columns.
                AddCommonRoofFloorWallFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
                AddCommonRoofFloorFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
                AddRoofFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
            }
            else
            if (dataset == ReportingDataSetsEnum.ComponentFloorCompleteByEntityType) // 6
            {
                // Floor dataset: the same first two groups as roofs, then the four floor-only
                // columns in place of the roof group.
                AddCommonRoofFloorWallFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
                AddCommonRoofFloorFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
                AddFloorFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
            }
            else
            if (dataset == ReportingDataSetsEnum.ComponentWallCompleteByEntityType)  // 7
            {
                // Walls skip the roof/floor common group entirely and go straight from the shared
                // columns to the wall columns.
                AddCommonRoofFloorWallFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
                AddWallFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
            }
            else
            {
                // Any dataset not matched above gets the shared columns plus four stand-alone
                // ones. In the roof and floor datasets BaseSpan comes as the last column of
                // AddCommonRoofFloorFields, but here it is added directly.
                AddCommonRoofFloorWallFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);

                AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "BaseSpan", "BaseSpan");
                AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BundleName", "BundleName");
                AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(short), "BundleRow", "BundleRow");
                AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(short), "BundlePosition", "BundlePosition");
            }
        }

        /// <summary>
        /// Nine shared columns, in the same order GetCommonRoofFloorWallFieldsData appends its
        /// values. Type is the only column whose last AddField argument differs from its name.
        /// </summary>
        private void AddCommonRoofFloorWallFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Type", "Component_Type");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "HeightDim", "HeightDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "StudSpacingDim", "StudSpacingDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(int), "DesignStatusFg", "DesignStatusFg");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "SheathOnFrontTrussDim", "SheathOnFrontTrussDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "SheathOnBackTrussDim", "SheathOnBackTrussDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "SyncVersion", "SyncVersion");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "SheathingSheets", "SheathingSheets");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(int), "RippedBevelQty", "RippedBevelQty");
        }

        /// <summary>
        /// Twelve roof-only columns, appended after the roof/floor common group in the roof and
        /// combined datasets.
        /// </summary>
        private void AddRoofFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LeftHeelButtCutDim", "LeftHeelButtCutDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "RightHeelButtCutDim", "RightHeelButtCutDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "AtticRoomWidthDim", "AtticRoomWidthDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "AtticRoomHeightDim", "AtticRoomHeightDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "OutsideGableStudPly", "OutsideGableStudPly");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "TotalPitchBreakSetupPerTrussQty", "TotalPitchBreakSetupPerTrussQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "TopPitchBreakSetupPerTrussQty", "TopPitchBreakSetupPerTrussQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "BottomPitchBreakSetupPerTrussQty", "BottomPitchBreakSetupPerTrussQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "PitchBreakQty", "PitchBreakQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "ChordSegments", "ChordSegments");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "ChordSegmentsTop", "ChordSegmentsTop");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "ChordSegmentsBottom", "ChordSegmentsBottom");
        }

        /// <summary>
        /// Four floor-only columns, in the order GetFloorFieldsData appends PosiStrutType, the two
        /// end-condition values and the translated end details.
        /// </summary>
        private void AddFloorFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "PosiStrutType", "PosiStrutType");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LeftEndConditionFg", "LeftEndConditionFg");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "RightEndConditionFg", "RightEndConditionFg");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "TrussEndDetails", "TrussEndDetails");
        }

        /// <summary>
        /// Fifty-one columns, position for position with the values appended by
        /// GetCommonRoofFloorFieldsData. A change to one list needs the same change in the other.
        /// </summary>
        private void AddCommonRoofFloorFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
        {
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "TopChordPieceDepthDim", "TopChordPieceDepthDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "TopChordPieceWidthDim", "TopChordPieceWidthDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "TopChordSize", "TopChordSize");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "BottomChordPieceDepthDim", "BottomChordPieceDepthDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "BottomChordPieceWidthDim", "BottomChordPieceWidthDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BottomChordSize", "BottomChordSize");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "MaxSpanDim", "MaxSpanDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "TrussCenterDim", "TrussCenterDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LeftTopPitchDim", "LeftTopPitchDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "RightTopPitchDim", "RightTopPitchDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LeftBottomPitchDim", "LeftBottomPitchDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "RightBottomPitchDim", "RightBottomPitchDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LeftTopChordOverhangDim", "LeftTopChordOverhangDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "RightTopChordOverhangDim", "RightTopChordOverhangDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LeftHandHeelHeightDim", "LeftHandHeelHeightDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "RightHandHeelHeightDim", "RightHandHeelHeightDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LeftHeelBearingSizeDim", "LeftHeelBearingSizeDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "RightHeelBearingSizeDim", "RightHeelBearingSizeDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LeftCantileverDim", "LeftCantileverDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "RightCantileverDim", "RightCantileverDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LeftStubDim", "LeftStubDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "RightStubDim", "RightStubDim");
            // These four load columns receive values already converted and rounded by
            // GetDisplayUnitValue.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "DeadLoadBotChordDim", "DeadLoadBotChordDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LiveLoadBotChordDim", "LiveLoadBotChordDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "DeadLoadTopChordDim", "DeadLoadTopChordDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "LiveLoadTopChordDim", "LiveLoadTopChordDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "BraceQty", "BraceQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "UniquePiecesQty", "UniquePiecesQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "JointQty", "JointQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(short), "CutQty", "CutQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "SpliceJointQty", "SpliceJointQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "SplicesTop", "SplicesTop");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "SplicesBottom", "SplicesBottom");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "SetupJointQty", "SetupJointQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "AngleSetupQty", "AngleSetupQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "SingleBevelQty", "SingleBevelQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "DoubleBevelQty", "DoubleBevelQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "MinPlyQty", "MinPlyQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "MaxPlyQty", "MaxPlyQty");
            // These two columns sit where GetCommonRoofFloorFieldsData appends NumberOfTopChords
            // and NumberOfBottomChords.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "TopChordQty", "TopChordQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "BottomChordQty", "BottomChordQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "GableTypeFg", "GableTypeFg");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "SpanCarriedDim", "SpanCarriedDim");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "SheathOnFrontPliesQty", "SheathOnFrontPliesQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "SheathOnBackPliesQty", "SheathOnBackPliesQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(byte), "TotalPlateSetupPerTruss", "TotalPlateSetupPerTruss");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "LoadingDescription", "LoadingDescription");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(short), "MemberQty", "MemberQty");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(short), "FullDesignStatus", "FullDesignStatus");
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(short), "SpanDim", "SpanDim");
            // BaseSpan closes the group, so in the roof, floor and combined datasets it follows
            // directly after SpanDim.
            AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(double), "BaseSpan", "BaseSpan");
        }
        #endregion
    }
}
