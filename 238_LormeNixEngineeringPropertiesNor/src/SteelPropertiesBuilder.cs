/*
 * Converts a North American steel-section workbook into engineering-properties records for the
 * base steel material class. CreateItems walks a fixed table of sheet descriptors, each pairing a
 * sheet name, a row factory and the list of columns that factory reads. For each sheet it reads,
 * GetSheetData loads those columns plus MaterialsId, the factory turns each row into a typed
 * ISteelProperties object, and CreateEngineeringPropertiesData wraps that object with the row's
 * material GUID and its XML form. The column arrays at the end of the class and the dr[...] reads
 * in the factories must name the same columns, because only filtered columns reach the rows.
 * GetDataSet is a separate path that hands the whole workbook to ExcelReaderStandard.
 */
namespace LormeNix.EngineeringProperties.NorthAmerica
{
	using LormeNix.EngineeringInterfaces;
	using LormeNix.EngineeringProperties.Builder.Interfaces;
	using LormeNix.EngineeringProperties.NorthAmerica.SteelProperties;
	using LormeNix.MaterialManagement.BusinessInterfaces;
	using LormeNix.OfficeHelpers.ExcelHelper;
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;

	/// <summary>
	/// Declares BaseSteel as the supported material class, the same value PropertyType returns.
	/// </summary>
	[SupportsMaterialClassTypes( MaterialClassType.BaseSteel )]
	public sealed class SteelPropertiesBuilder : IEngineeringPropertiesBuilder, IBlobBuilderFromSpreadsheetPlugin<IEngineeringPropertiesData>
	{
		/// <summary>
		/// Signature shared by every row factory below, so the descriptor table in CreateItems can
		/// hold them as method groups; each factory reads only from the row it is given.
		/// </summary>
		private delegate ISteelProperties CreatePropertiesDelegate( DataRow dr );

		#region Properties

		/// <summary>
		/// The nullable type comes from the interface, but this builder returns BaseSteel and never
		/// null.
		/// </summary>
		public MaterialClassType? PropertyType
		{
			get { return MaterialClassType.BaseSteel; }
		}

		/// <summary>
		/// Name of the workbook file this builder reads, returned as a fixed string.
		/// </summary>
		public string SourceString
		{
			get { return "SteelPropertiesNA.xlsx"; }
		}


		public string Description
		{
			get { return "North America Steel Properties"; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Reads the whole workbook through ExcelReaderStandard, without the per-sheet column
		/// filtering that CreateItems applies.
		/// </summary>
		public DataSet GetDataSet( ExcelWorkbookImporter importer )
		{
			// A null importer fails here with ArgumentNullException before any reader is built.
			return new ExcelReaderStandard( importer ?? throw new ArgumentNullException( nameof( importer ) ) ).ReadExcel();
		}

		/// <summary>
		/// Builds one engineering-properties record per kept row across the descriptor sheets, in
		/// descriptor order and then in row order within each sheet. Unlike GetDataSet, it does not
		/// check importer for null itself.
		/// </summary>
		public IEnumerable<IEngineeringPropertiesData> CreateItems( ExcelWorkbookImporter importer )
		{
			List<IEngineeringPropertiesData> rval = new List<IEngineeringPropertiesData>();
			// Set of sheet names consulted by the Contains check below; a descriptor's sheet is
			// read only when its name is in this set.
			HashSet<string> propertyNames = new HashSet<string>();
			// Each descriptor is (sheet name, row factory, columns read). Channels and MC Shapes
			// share one factory with identical column lists, as do MT and WT Shapes. A new sheet
			// needs a factory and a column list whose names cover every dr[...] that factory
			// reads.
			foreach (var propertyDescriptor in new[] {
				new Tuple<string, CreatePropertiesDelegate, string[]>( "W Shapes", CreateWShapeProperties, _wShapeColumns ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "Channels", CreateCShapeTaperedFlangeProperties, _channelsProperties ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "L Shapes", CreateSingleLShapeProperties, _lShapesProperties ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "Rectangular Columns", CreateRectangularColumnSteelProperties, _rectangularColumnProperties ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "Round Columns", CreateRoundColumnSteelProperties, _roundColumnProperties ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "2L Shapes", CreateDoubleLShapeProperties, _2LShapesProperties ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "HP Shapes", CreateHPShapeSteelProperties, _hpShapesProperties ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "M Shapes", CreateMShapeSteelProperties, _mShapesProperties ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "MC Shapes", CreateCShapeTaperedFlangeProperties, _mcShapeProperties ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "MT Shapes", CreateTShapeParallelFlangeProperties, _mtShapeProperties ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "S Shapes", CreateIShapeTaperedFlangeProperties, _sShapeProperties ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "ST Shapes", CreateTShapeTaperedFlangeProperties, _stProperties ),
				new Tuple<string, CreatePropertiesDelegate, string[]>( "WT Shapes", CreateTShapeParallelFlangeProperties, _wtShapesProperties )} )
			{
				// Sheets whose names are not in propertyNames are passed over without being
				// opened.
				if ( propertyNames.Contains( propertyDescriptor.Item1 ) )
				{
					// Only the descriptor's columns and MaterialsId come back, so a factory that
					// reads any other column fails with ArgumentException from the DataRow
					// indexer.
					IEnumerable<DataRow> sheetData = GetSheetData( importer, propertyDescriptor.Item1, propertyDescriptor.Item3 );
					foreach (DataRow dr in sheetData)
					{
						// A DBNull MaterialsId skips the row, so spacer rows produce no record. In
						// a kept row, a property cell holding DBNull reaches Convert.ToSingle and
						// throws InvalidCastException, which stops the whole call.
						if ( dr[ "MaterialsId" ] != DBNull.Value )
						{
							// The factory runs first, then its result is wrapped with the row's
							// GUID; a failure in either stops CreateItems with nothing returned.
							rval.Add( CreateEngineeringPropertiesData( dr, propertyDescriptor.Item2( dr ) ) );
						}
					}
				}
			}

			// Returned as a fully built list, which is empty when no sheet qualified.
			return rval;
		}

		/// <summary>
		/// Loads one worksheet restricted to the given columns plus MaterialsId and returns its
		/// rows.
		/// </summary>
		private IEnumerable<DataRow> GetSheetData( ExcelWorkbookImporter importer, string sheetName, string[] columns )
		{
			// The filter list copies columns and then appends MaterialsId, so the descriptor
			// arrays stay unchanged. Headers are required because the filter and every dr[...]
			// lookup match columns by header name.
			using ( DataTable sheet = importer.GetDataTable( sheetName,
				new WorksheetImportOptions()
				{
					HasColumnHeaders = true,
					ColumnFilter = new NameFilter
					{
						Names = new List<string>( columns ) { "MaterialsId" },
						Action = FilterAction.Accept,
					}
				} ) )
			{
				// Select() with no filter expression returns all rows as a new array, built before
				// the using block disposes the table.
				return sheet.Select();
			}
		}

		/// <summary>
		/// Wraps one row's steel properties in an EngineeringPropertiesData together with the
		/// material GUID and the serialized property values.
		/// </summary>
		private IEngineeringPropertiesData CreateEngineeringPropertiesData( DataRow dr, ISteelProperties properties )
		{
			// The int round trip leaves DesignCode as DesignStandard.Undefined. The GUID
			// constructor throws FormatException for text that is not a GUID. Initializer
			// assignments run in order, so ToXml sets typeName before DesignValuesTypeName reads
			// it, and the XML and its type name always come from the same call.
			return new EngineeringPropertiesData()
			{
				DesignCode = (DesignStandard)Convert.ToInt32( DesignStandard.Undefined, CultureInfo.InvariantCulture ),
				MaterialId = new Guid( Convert.ToString( dr[ "MaterialsID" ], CultureInfo.InvariantCulture ) ),
				DesignValuesXml = properties.ToXml( out string typeName ),
				DesignValuesTypeName = typeName,
				DesignableTypes = properties.DesignableTypes,
			};

		}

		#region "W shape methods"
		/// <summary>
		/// Maps a W Shapes row to WShapeFlangeProperties, reading each column by name as an
		/// invariant-culture float, so text such as "1.5" parses the same under any thread culture.
		/// FY3P and X1 are multiplied by 1000 and X2 by 1e12: an FY3P cell of 50 is stored as
		/// 50000, and an X2 cell of 0.002 is stored as 2e9.
		/// </summary>
		private ISteelProperties CreateWShapeProperties( DataRow dr )
		{
			return new WShapeFlangeProperties()
			{
				CrossSectionalArea = Convert.ToSingle( dr[ "A" ], CultureInfo.InvariantCulture ),
				SlendernessRatioOfFlanges = Convert.ToSingle( dr[ "BF_2TF" ], CultureInfo.InvariantCulture ),
				WarpingConstant = Convert.ToSingle( dr[ "CW" ], CultureInfo.InvariantCulture ),
				MaximumYieldStress = Convert.ToSingle( dr[ "FY3P" ], CultureInfo.InvariantCulture ) * 1000,
				SlendernessRatioOfWeb = Convert.ToSingle( dr[ "H_TW" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaX = Convert.ToSingle( dr[ "IX" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaY = Convert.ToSingle( dr[ "IY" ], CultureInfo.InvariantCulture ),
				TorsionalMomentOfInertia = Convert.ToSingle( dr[ "J" ], CultureInfo.InvariantCulture ),
				DesignDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDES" ], CultureInfo.InvariantCulture ),
				DetailDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDET" ], CultureInfo.InvariantCulture ),
				StaticalMoment = Convert.ToSingle( dr[ "QF" ], CultureInfo.InvariantCulture ),
				StaticalMomentAtMidDepth = Convert.ToSingle( dr[ "QW" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationX = Convert.ToSingle( dr[ "RX" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationY = Convert.ToSingle( dr[ "RY" ], CultureInfo.InvariantCulture ),
				WarpingStaticalMoment = Convert.ToSingle( dr[ "SW" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusX = Convert.ToSingle( dr[ "SX" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusY = Convert.ToSingle( dr[ "SY" ], CultureInfo.InvariantCulture ),
				NormalizedWarpingFunction = Convert.ToSingle( dr[ "WNO" ], CultureInfo.InvariantCulture ),
				BeamBucklingFactorX1 = Convert.ToSingle( dr[ "X1" ], CultureInfo.InvariantCulture ) * 1000,
				BeamBucklingFactorX2 = Convert.ToSingle( dr[ "X2" ], CultureInfo.InvariantCulture ) * 1e12f,
				PlasticSectionModulusX = Convert.ToSingle( dr[ "ZX" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusY = Convert.ToSingle( dr[ "ZY" ], CultureInfo.InvariantCulture ),
			};
		}
		#endregion "W shape methods"
		#region "LShape and Double LShape"
		/// <summary>
		/// Maps an L Shapes row. It reads RZ, TAN_ALPHA and QS, which the flanged-beam factories do
		/// not, and applies no scaling, so every value is stored as read.
		/// </summary>
		private ISteelProperties CreateSingleLShapeProperties( DataRow dr )
		{
			return new SingleLShapeFlangeProperties()
			{
				CrossSectionalArea = Convert.ToSingle( dr[ "A" ], CultureInfo.InvariantCulture ),
				WarpingConstant = Convert.ToSingle( dr[ "CW" ], CultureInfo.InvariantCulture ),
				FlexuralConstant = Convert.ToSingle( dr[ "H" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaX = Convert.ToSingle( dr[ "IX" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaY = Convert.ToSingle( dr[ "IY" ], CultureInfo.InvariantCulture ),
				TorsionalMomentOfInertia = Convert.ToSingle( dr[ "J" ], CultureInfo.InvariantCulture ),
				DesignDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDES" ], CultureInfo.InvariantCulture ),
				DetailDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDET" ], CultureInfo.InvariantCulture ),
				PolarRadiusOfGyrationAboutShearCenter = Convert.ToSingle( dr[ "RO" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationX = Convert.ToSingle( dr[ "RX" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationY = Convert.ToSingle( dr[ "RY" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationZ = Convert.ToSingle( dr[ "RZ" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusX = Convert.ToSingle( dr[ "SX" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusY = Convert.ToSingle( dr[ "SY" ], CultureInfo.InvariantCulture ),
				TangentOfAngleYZ = Convert.ToSingle( dr[ "TAN_ALPHA" ], CultureInfo.InvariantCulture ),
				HorizontalDistanceFromEdgeToCentroidalAxis = Convert.ToSingle( dr[ "X" ], CultureInfo.InvariantCulture ),
				HorizontalDistanceFromEdgeToPlasticNeutralAxis = Convert.ToSingle( dr[ "XP" ], CultureInfo.InvariantCulture ),
				VerticalDistanceFromEdgeToCentroidalAxis = Convert.ToSingle( dr[ "Y" ], CultureInfo.InvariantCulture ),
				VerticalDistanceFromEdgeToPlasticNeutralAxis = Convert.ToSingle( dr[ "YP" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusX = Convert.ToSingle( dr[ "ZX" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusY = Convert.ToSingle( dr[ "ZY" ], CultureInfo.InvariantCulture ),
				ReductionFactor = Convert.ToSingle( dr[ "QS" ], CultureInfo.InvariantCulture ),
			};
		}

		#endregion
		#region "Rectangular Column Steel"
		/// <summary>
		/// Maps a Rectangular Columns row. B_T and H_T feed two separate slenderness properties,
		/// TDES feeds the wall thickness, and no value is scaled.
		/// </summary>
		private ISteelProperties CreateRectangularColumnSteelProperties( DataRow dr )
		{
			return new RectangularColumnProperties()
			{
				CrossSectionalArea = Convert.ToSingle( dr[ "A" ], CultureInfo.InvariantCulture ),
				SlendernessRatioBT = Convert.ToSingle( dr[ "B_T" ], CultureInfo.InvariantCulture ),
				TorsionalConstant = Convert.ToSingle( dr[ "C" ], CultureInfo.InvariantCulture ),
				SlendernessRatioHT = Convert.ToSingle( dr[ "H_T" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaX = Convert.ToSingle( dr[ "IX" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaY = Convert.ToSingle( dr[ "IY" ], CultureInfo.InvariantCulture ),
				TorsionalMomentOfInertia = Convert.ToSingle( dr[ "J" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationX = Convert.ToSingle( dr[ "RX" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationY = Convert.ToSingle( dr[ "RY" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusX = Convert.ToSingle( dr[ "SX" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusY = Convert.ToSingle( dr[ "SY" ], CultureInfo.InvariantCulture ),
				DesignThicknessOfWall = Convert.ToSingle( dr[ "TDES" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusX = Convert.ToSingle( dr[ "ZX" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusY = Convert.ToSingle( dr[ "ZY" ], CultureInfo.InvariantCulture ),
			};
		}
		#endregion "Rectangular Column Steel"
		#region "Round Column Steel"
		/// <summary>
		/// Maps a Round Columns row; a single D_T column feeds SlendernessRatio, and no value is
		/// scaled.
		/// </summary>
		private ISteelProperties CreateRoundColumnSteelProperties( DataRow dr )
		{
			return new RoundColumnProperties()
			{
				CrossSectionalArea = Convert.ToSingle( dr[ "A" ], CultureInfo.InvariantCulture ),
				TorsionalConstant = Convert.ToSingle( dr[ "C" ], CultureInfo.InvariantCulture ),
				SlendernessRatio = Convert.ToSingle( dr[ "D_T" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaX = Convert.ToSingle( dr[ "IX" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaY = Convert.ToSingle( dr[ "IY" ], CultureInfo.InvariantCulture ),
				TorsionalMomentOfInertia = Convert.ToSingle( dr[ "J" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationX = Convert.ToSingle( dr[ "RX" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationY = Convert.ToSingle( dr[ "RY" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusX = Convert.ToSingle( dr[ "SX" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusY = Convert.ToSingle( dr[ "SY" ], CultureInfo.InvariantCulture ),
				DesignThicknessOfWall = Convert.ToSingle( dr[ "TDES" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusX = Convert.ToSingle( dr[ "ZX" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusY = Convert.ToSingle( dr[ "ZY" ], CultureInfo.InvariantCulture ),
			};
		}
		/// <summary>
		/// Maps a 2L Shapes row from ten columns only; it reads no IY, SY or ZY, so
		/// _2LShapesProperties lists exactly these ten.
		/// </summary>
		private ISteelProperties CreateDoubleLShapeProperties( DataRow dr )
		{
			return new DoubleLShapeFlangeProperties()
			{
				CrossSectionalArea = Convert.ToSingle( dr[ "A" ], CultureInfo.InvariantCulture ),
				FlexuralConstant = Convert.ToSingle( dr[ "H" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaX = Convert.ToSingle( dr[ "IX" ], CultureInfo.InvariantCulture ),
				ReductionFactor = Convert.ToSingle( dr[ "QS" ], CultureInfo.InvariantCulture ),
				PolarRadiusOfGyrationAboutShearCenter = Convert.ToSingle( dr[ "RO" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationX = Convert.ToSingle( dr[ "RX" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationY = Convert.ToSingle( dr[ "RY" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusX = Convert.ToSingle( dr[ "SX" ], CultureInfo.InvariantCulture ),
				VerticalDistanceFromEdgeToCentroidalAxis = Convert.ToSingle( dr[ "Y" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusX = Convert.ToSingle( dr[ "ZX" ], CultureInfo.InvariantCulture ),
			};
		}

		/// <summary>
		/// Maps an HP Shapes row like the W factory but without FY3P, so MaximumYieldStress is not
		/// set here. X1 and X2 get the same 1000 and 1e12 scaling.
		/// </summary>
		private ISteelProperties CreateHPShapeSteelProperties( DataRow dr )
		{
			return new HPShapeFlangeProperties()
			{
				CrossSectionalArea = Convert.ToSingle( dr[ "A" ], CultureInfo.InvariantCulture ),
				SlendernessRatioOfFlanges = Convert.ToSingle( dr[ "BF_2TF" ], CultureInfo.InvariantCulture ),
				WarpingConstant = Convert.ToSingle( dr[ "CW" ], CultureInfo.InvariantCulture ),
				SlendernessRatioOfWeb = Convert.ToSingle( dr[ "H_TW" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaX = Convert.ToSingle( dr[ "IX" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaY = Convert.ToSingle( dr[ "IY" ], CultureInfo.InvariantCulture ),
				TorsionalMomentOfInertia = Convert.ToSingle( dr[ "J" ], CultureInfo.InvariantCulture ),
				DesignDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDES" ], CultureInfo.InvariantCulture ),
				DetailDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDET" ], CultureInfo.InvariantCulture ),
				StaticalMoment = Convert.ToSingle( dr[ "QF" ], CultureInfo.InvariantCulture ),
				StaticalMomentAtMidDepth = Convert.ToSingle( dr[ "QW" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationX = Convert.ToSingle( dr[ "RX" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationY = Convert.ToSingle( dr[ "RY" ], CultureInfo.InvariantCulture ),
				WarpingStaticalMoment = Convert.ToSingle( dr[ "SW" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusX = Convert.ToSingle( dr[ "SX" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusY = Convert.ToSingle( dr[ "SY" ], CultureInfo.InvariantCulture ),
				NormalizedWarpingFunction = Convert.ToSingle( dr[ "WNO" ], CultureInfo.InvariantCulture ),
				BeamBucklingFactorX1 = Convert.ToSingle( dr[ "X1" ], CultureInfo.InvariantCulture ) * 1000,
				BeamBucklingFactorX2 = Convert.ToSingle( dr[ "X2" ], CultureInfo.InvariantCulture ) * 1e12f,
				PlasticSectionModulusX = Convert.ToSingle( dr[ "ZX" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusY = Convert.ToSingle( dr[ "ZY" ], CultureInfo.InvariantCulture ),
			};
		}
		#endregion "Round Column Steel"
		#region "Scheme methods for M shape section"
		/// <summary>
		/// Maps an M Shapes row into MShapeFlangeProperties with the same columns as the W factory
		/// and the same FY3P, X1 and X2 scaling.
		/// </summary>
		private ISteelProperties CreateMShapeSteelProperties( DataRow dr )
		{
			return new MShapeFlangeProperties()
			{
				CrossSectionalArea = Convert.ToSingle( dr[ "A" ], CultureInfo.InvariantCulture ),
				SlendernessRatioOfFlanges = Convert.ToSingle( dr[ "BF_2TF" ], CultureInfo.InvariantCulture ),
				WarpingConstant = Convert.ToSingle( dr[ "CW" ], CultureInfo.InvariantCulture ),
				MaximumYieldStress = Convert.ToSingle( dr[ "FY3P" ], CultureInfo.InvariantCulture ) * 1000,
				SlendernessRatioOfWeb = Convert.ToSingle( dr[ "H_TW" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaX = Convert.ToSingle( dr[ "IX" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaY = Convert.ToSingle( dr[ "IY" ], CultureInfo.InvariantCulture ),
				TorsionalMomentOfInertia = Convert.ToSingle( dr[ "J" ], CultureInfo.InvariantCulture ),
				DesignDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDES" ], CultureInfo.InvariantCulture ),
				DetailDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDET" ], CultureInfo.InvariantCulture ),
				StaticalMoment = Convert.ToSingle( dr[ "QF" ], CultureInfo.InvariantCulture ),
				StaticalMomentAtMidDepth = Convert.ToSingle( dr[ "QW" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationX = Convert.ToSingle( dr[ "RX" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationY = Convert.ToSingle( dr[ "RY" ], CultureInfo.InvariantCulture ),
				WarpingStaticalMoment = Convert.ToSingle( dr[ "SW" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusX = Convert.ToSingle( dr[ "SX" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusY = Convert.ToSingle( dr[ "SY" ], CultureInfo.InvariantCulture ),
				NormalizedWarpingFunction = Convert.ToSingle( dr[ "WNO" ], CultureInfo.InvariantCulture ),
				BeamBucklingFactorX1 = Convert.ToSingle( dr[ "X1" ], CultureInfo.InvariantCulture ) * 1000,
				BeamBucklingFactorX2 = Convert.ToSingle( dr[ "X2" ], CultureInfo.InvariantCulture ) * 1e12f,
				PlasticSectionModulusX = Convert.ToSingle( dr[ "ZX" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusY = Convert.ToSingle( dr[ "ZY" ], CultureInfo.InvariantCulture ),
			};
		}
		#endregion "M shape section scheme methods"
		#region "Scheme methods for channels and mc shapes"

		/// <summary>
		/// Shared by the Channels and MC Shapes sheets. It adds E0, X and XP for the horizontal
		/// offsets and scales X1 and X2 by 1000 and 1e12 as the flanged factories do, but it reads
		/// no FY3P.
		/// </summary>
		private ISteelProperties CreateCShapeTaperedFlangeProperties( DataRow dr )
		{
			return new CShapeTaperedFlangeProperties()
			{
				CrossSectionalArea = Convert.ToSingle( dr[ "A" ], CultureInfo.InvariantCulture ),
				WarpingConstant = Convert.ToSingle( dr[ "CW" ], CultureInfo.InvariantCulture ),
				HorizontalDistanceFromEdgeToShearCenter = Convert.ToSingle( dr[ "E0" ], CultureInfo.InvariantCulture ),
				FlexuralConstant = Convert.ToSingle( dr[ "H" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaX = Convert.ToSingle( dr[ "IX" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaY = Convert.ToSingle( dr[ "IY" ], CultureInfo.InvariantCulture ),
				TorsionalMomentOfInertia = Convert.ToSingle( dr[ "J" ], CultureInfo.InvariantCulture ),
				DesignDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDES" ], CultureInfo.InvariantCulture ),
				DetailDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDET" ], CultureInfo.InvariantCulture ),
				PolarRadiusOfGyrationAboutShearCenter = Convert.ToSingle( dr[ "RO" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationX = Convert.ToSingle( dr[ "RX" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationY = Convert.ToSingle( dr[ "RY" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusX = Convert.ToSingle( dr[ "SX" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusY = Convert.ToSingle( dr[ "SY" ], CultureInfo.InvariantCulture ),
				HorizontalDistanceFromEdgeToCentroidalAxis = Convert.ToSingle( dr[ "X" ], CultureInfo.InvariantCulture ),
				BeamBucklingFactorX1 = Convert.ToSingle( dr[ "X1" ], CultureInfo.InvariantCulture ) * 1000,
				BeamBucklingFactorX2 = Convert.ToSingle( dr[ "X2" ], CultureInfo.InvariantCulture ) * 1e12f,
				HorizontalDistanceFromEdgeToPlasticNeutralAxis = Convert.ToSingle( dr[ "XP" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusX = Convert.ToSingle( dr[ "ZX" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusY = Convert.ToSingle( dr[ "ZY" ], CultureInfo.InvariantCulture ),
			};
		}

		#endregion
		#region "Scheme method for structural tees - MT and WT Shapes"

		/// <summary>
		/// Shared by the MT Shapes and WT Shapes sheets. H_TW feeds the single SlendernessRatio
		/// here rather than a web ratio, and no value is scaled.
		/// </summary>
		private ISteelProperties CreateTShapeParallelFlangeProperties( DataRow dr )
		{
			return new TShapeParallelFlangeProperties()
			{
				CrossSectionalArea = Convert.ToSingle( dr[ "A" ], CultureInfo.InvariantCulture ),
				WarpingConstant = Convert.ToSingle( dr[ "CW" ], CultureInfo.InvariantCulture ),
				FlexuralConstant = Convert.ToSingle( dr[ "H" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaX = Convert.ToSingle( dr[ "IX" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaY = Convert.ToSingle( dr[ "IY" ], CultureInfo.InvariantCulture ),
				TorsionalMomentOfInertia = Convert.ToSingle( dr[ "J" ], CultureInfo.InvariantCulture ),
				DesignDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDES" ], CultureInfo.InvariantCulture ),
				DetailDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDET" ], CultureInfo.InvariantCulture ),
				PolarRadiusOfGyrationAboutShearCenter = Convert.ToSingle( dr[ "RO" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationX = Convert.ToSingle( dr[ "RX" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationY = Convert.ToSingle( dr[ "RY" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusX = Convert.ToSingle( dr[ "SX" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusY = Convert.ToSingle( dr[ "SY" ], CultureInfo.InvariantCulture ),
				VerticalDistanceFromEdgeToCentroidalAxis = Convert.ToSingle( dr[ "Y" ], CultureInfo.InvariantCulture ),
				VerticalDistanceFromEdgeToPlasticNeutralAxis = Convert.ToSingle( dr[ "YP" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusX = Convert.ToSingle( dr[ "ZX" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusY = Convert.ToSingle( dr[ "ZY" ], CultureInfo.InvariantCulture ),
				ReductionFactor = Convert.ToSingle( dr[ "QS" ], CultureInfo.InvariantCulture ),
				SlendernessRatio = Convert.ToSingle( dr[ "H_TW" ], CultureInfo.InvariantCulture ),

			};
		}
		#endregion
		#region "Scheme methods for S shape section"
		/// <summary>
		/// Used for the S Shapes sheet. Its column set and scaling match the W factory, including
		/// FY3P times 1000, but the result is IShapeTaperedFlangeProperties.
		/// </summary>
		private ISteelProperties CreateIShapeTaperedFlangeProperties( DataRow dr )
		{
			return new IShapeTaperedFlangeProperties()
			{
				CrossSectionalArea = Convert.ToSingle( dr[ "A" ], CultureInfo.InvariantCulture ),
				SlendernessRatioOfFlanges = Convert.ToSingle( dr[ "BF_2TF" ], CultureInfo.InvariantCulture ),
				WarpingConstant = Convert.ToSingle( dr[ "CW" ], CultureInfo.InvariantCulture ),
				MaximumYieldStress = Convert.ToSingle( dr[ "FY3P" ], CultureInfo.InvariantCulture ) * 1000,
				SlendernessRatioOfWeb = Convert.ToSingle( dr[ "H_TW" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaX = Convert.ToSingle( dr[ "IX" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaY = Convert.ToSingle( dr[ "IY" ], CultureInfo.InvariantCulture ),
				TorsionalMomentOfInertia = Convert.ToSingle( dr[ "J" ], CultureInfo.InvariantCulture ),
				DesignDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDES" ], CultureInfo.InvariantCulture ),
				DetailDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDET" ], CultureInfo.InvariantCulture ),
				StaticalMoment = Convert.ToSingle( dr[ "QF" ], CultureInfo.InvariantCulture ),
				StaticalMomentAtMidDepth = Convert.ToSingle( dr[ "QW" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationX = Convert.ToSingle( dr[ "RX" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationY = Convert.ToSingle( dr[ "RY" ], CultureInfo.InvariantCulture ),
				WarpingStaticalMoment = Convert.ToSingle( dr[ "SW" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusX = Convert.ToSingle( dr[ "SX" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusY = Convert.ToSingle( dr[ "SY" ], CultureInfo.InvariantCulture ),
				NormalizedWarpingFunction = Convert.ToSingle( dr[ "WNO" ], CultureInfo.InvariantCulture ),
				BeamBucklingFactorX1 = Convert.ToSingle( dr[ "X1" ], CultureInfo.InvariantCulture ) * 1000,
				BeamBucklingFactorX2 = Convert.ToSingle( dr[ "X2" ], CultureInfo.InvariantCulture ) * 1e12f,
				PlasticSectionModulusX = Convert.ToSingle( dr[ "ZX" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusY = Convert.ToSingle( dr[ "ZY" ], CultureInfo.InvariantCulture ),
			};
		}
		#endregion
		#region "Scheme methods for Structural tees - ST shapes"
		/// <summary>
		/// Used for the ST Shapes sheet. It reads the same columns as the parallel-flange tee
		/// factory, in another order, and likewise scales nothing.
		/// </summary>
		private ISteelProperties CreateTShapeTaperedFlangeProperties( DataRow dr )
		{
			return new TShapeTaperedFlangeProperties()
			{
				CrossSectionalArea = Convert.ToSingle( dr[ "A" ], CultureInfo.InvariantCulture ),
				WarpingConstant = Convert.ToSingle( dr[ "CW" ], CultureInfo.InvariantCulture ),
				FlexuralConstant = Convert.ToSingle( dr[ "H" ], CultureInfo.InvariantCulture ),
				SlendernessRatio = Convert.ToSingle( dr[ "H_TW" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaX = Convert.ToSingle( dr[ "IX" ], CultureInfo.InvariantCulture ),
				MomentOfInertiaY = Convert.ToSingle( dr[ "IY" ], CultureInfo.InvariantCulture ),
				TorsionalMomentOfInertia = Convert.ToSingle( dr[ "J" ], CultureInfo.InvariantCulture ),
				DesignDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDES" ], CultureInfo.InvariantCulture ),
				DetailDistanceFromOuterFlangeToWebToe = Convert.ToSingle( dr[ "KDET" ], CultureInfo.InvariantCulture ),
				ReductionFactor = Convert.ToSingle( dr[ "QS" ], CultureInfo.InvariantCulture ),
				PolarRadiusOfGyrationAboutShearCenter = Convert.ToSingle( dr[ "RO" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationX = Convert.ToSingle( dr[ "RX" ], CultureInfo.InvariantCulture ),
				RadiusOfGyrationY = Convert.ToSingle( dr[ "RY" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusX = Convert.ToSingle( dr[ "SX" ], CultureInfo.InvariantCulture ),
				ElasticSectionModulusY = Convert.ToSingle( dr[ "SY" ], CultureInfo.InvariantCulture ),
				VerticalDistanceFromEdgeToCentroidalAxis = Convert.ToSingle( dr[ "Y" ], CultureInfo.InvariantCulture ),
				VerticalDistanceFromEdgeToPlasticNeutralAxis = Convert.ToSingle( dr[ "YP" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusX = Convert.ToSingle( dr[ "ZX" ], CultureInfo.InvariantCulture ),
				PlasticSectionModulusY = Convert.ToSingle( dr[ "ZY" ], CultureInfo.InvariantCulture ),
			};
		}
		#endregion


		#endregion "Methods"

		#region ColumnsForFilter
		/// <summary>
		/// Column filters, one per descriptor. Each must contain every column its factory reads: a
		/// missing name means the column is not loaded and the factory throws, while an extra name
		/// is loaded but ignored. The factories look columns up by name, not by position.
		/// </summary>
		private readonly string[] _wShapeColumns = new[] { "A", "BF_2TF", "CW", "FY3P", "H_TW", "IX", "IY", "J",
			"KDES", "KDET", "QF", "QW", "RX", "RY", "SW", "SX", "SY", "WNO", "X1", "X2", "ZX", "ZY" };

		/// <summary>
		/// Identical to _mcShapeProperties, since both sheets use
		/// CreateCShapeTaperedFlangeProperties.
		/// </summary>
		private readonly string[] _channelsProperties = new[] { "A", "CW", "E0", "H", "IX", "IY", "J", "KDES", "KDET", "RO", "RX", "RY", "SX", "SY", "X", "X1", "X2", "XP", "ZX", "ZY" };
		/// <summary>
		/// Twenty-two columns, including QS, RZ and TAN_ALPHA, matching the L factory.
		/// </summary>
		private readonly string[] _lShapesProperties = new[] { "A", "CW", "H", "IX", "IY", "J", "KDES", "KDET", "RO", "RX", "RY", "RZ", "SX", "SY", "TAN_ALPHA", "X", "XP", "Y", "YP", "ZX", "ZY", "QS" };
		private readonly string[] _rectangularColumnProperties = new[] { "A", "B_T", "C", "H_T", "IX", "IY", "J", "RX", "RY", "SX", "SY", "TDES", "ZX", "ZY" };
		private readonly string[] _roundColumnProperties = new[] { "A", "C", "D_T", "IX", "IY", "J", "RX", "RY", "SX", "SY", "TDES", "ZX", "ZY" };
		private readonly string[] _2LShapesProperties = new[] { "A", "H", "IX", "QS", "RO", "RX", "RY", "SX", "Y", "ZX" };
		/// <summary>
		/// Same as _wShapeColumns minus FY3P, which the HP factory does not read.
		/// </summary>
		private readonly string[] _hpShapesProperties = new[] { "A", "BF_2TF", "CW", "H_TW", "IX", "IY", "J", "KDES", "KDET", "QF", "QW", "RX", "RY", "SW", "SX", "SY", "WNO", "X1", "X2", "ZX", "ZY" };
		/// <summary>
		/// Same list as _wShapeColumns, matching the M factory's reads.
		/// </summary>
		private readonly string[] _mShapesProperties = new[] { "A", "BF_2TF", "CW", "FY3P", "H_TW", "IX", "IY", "J", "KDES", "KDET", "QF", "QW", "RX", "RY", "SW", "SX", "SY", "WNO", "X1", "X2", "ZX", "ZY" };
		private readonly string[] _mcShapeProperties = new[] { "A", "CW", "E0", "H", "IX", "IY", "J", "KDES", "KDET", "RO", "RX", "RY", "SX", "SY", "X", "X1", "X2", "XP", "ZX", "ZY" };
		/// <summary>
		/// Identical to _wtShapesProperties; both feed CreateTShapeParallelFlangeProperties.
		/// </summary>
		private readonly string[] _mtShapeProperties = new[] { "A", "CW", "H", "IX", "IY", "J", "KDES", "KDET", "RO", "RX", "RY", "SX", "SY", "Y", "YP", "ZX", "ZY", "QS", "H_TW" };
		/// <summary>
		/// Same list as _wShapeColumns, matching the S factory's reads, including FY3P.
		/// </summary>
		private readonly string[] _sShapeProperties = new[] { "A", "BF_2TF", "CW", "FY3P", "H_TW", "IX", "IY", "J", "KDES", "KDET", "QF", "QW", "RX", "RY", "SW", "SX", "SY", "WNO", "X1", "X2", "ZX", "ZY" };
		/// <summary>
		/// Same names as the MT and WT lists in a different order, matching the ST factory.
		/// </summary>
		private readonly string[] _stProperties = new[] { "A", "CW", "H", "H_TW", "IX", "IY", "J", "KDES", "KDET", "QS", "RO", "RX", "RY", "SX", "SY", "Y", "YP", "ZX", "ZY" };
		private readonly string[] _wtShapesProperties = new[] { "A", "CW", "H", "IX", "IY", "J", "KDES", "KDET", "RO", "RX", "RY", "SX", "SY", "Y", "YP", "ZX", "ZY", "QS", "H_TW" };
		#endregion ColumnsForFilter
	}
}
