/*
 * Selects connectors for a design problem by handing the problem to the connection design API and
 * filtering the hanger records it returns. The problem-based Select validates the input and runs
 * cheap pre-checks first. It then builds the engineered connection and the design options and
 * designs against either the given material list or all products. Finally it flattens each
 * hanger's fixings into output solutions. The catalog overload lists hangers with no design at
 * all. TraceModeActive and IncludeMultipleFixings are read while filtering, so they must be set
 * before Select is called.
 */
using LormeNix.ConnectionDesign.API;
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectorSelectionEngine.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LormeNix.ConnectorSelectionEngine.Design
{
	internal sealed class ConnectorSelectionEngine : IConnectorSelectionEngine
	{
		internal ConnectorSelectionEngine()
		{
			_connectionDesignApi = ConnectionDesignAPI.Instance;
			// The default trace folder sits under the user's Personal folder and can be replaced
			// through TraceFilePath before selecting.
			_traceFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal)
											, $@"LormeNix\ConnectionDesignEngine\", "Trace");
			// This is a static setting on SuiteApiHelper, so it applies beyond this engine
			// instance.
			SuiteApiHelper.AlwaysUseDefaultDataHelper = true;
		}

		public IConnectionDesignAPI DesignEngine
		{
			get
			{
				return _connectionDesignApi;
			}
		}
		public Boolean TraceModeActive
		{
			get
			{
				return _traceModeActive;
			}
			set
			{
				_traceModeActive = value;
			}
		}
		public String TraceFilePath
		{
			get
			{
				return _traceFilePath;
			}
			set
			{
				_traceFilePath = value;
			}
		}
		public Boolean IncludeMultipleFixings
		{
			get
			{
				return _includeMultipleFixings;
			}
			set
			{
				_includeMultipleFixings = value;
			}
		}

		/// <summary>
		/// Returns the design call's result; invalid input throws rather than returning false, and
		/// failed quick tests return false with no solutions.
		/// </summary>
		public Boolean Select(IInputDesignProblem inputProblem
							  , out IList<IOutputSolution> solutions)
		{
			Boolean result = false;
			List<IOutputSolution> outputSolutions = new List<IOutputSolution>();
			// The out list is assigned before any check, so callers always get a list, which is
			// empty when validation or the quick tests fail.
			solutions = outputSolutions;

			var validatedInputProblem = inputProblem;
			// The order matters: ValidateInput runs first because PassesQuickDesignTests
			// dereferences the input without checking it.
			if (DesignEngine != null
				 && ValidateInput(validatedInputProblem, true)
				 && PassesQuickDesignTests(validatedInputProblem))
			{
				EngineeredConnection correctEngineeredConnection = ConnectionDesignEngineerdConnectionHelper
										.GetEngineeredConnection(validatedInputProblem);

				IHangerDesignOptions designOptions = ConnectionDesignOptionsHelper
										.GetHangerDesignOptions(validatedInputProblem, TraceModeActive, TraceFilePath);

				IHangerRecordCollection hangerRecords = null;
				// A null or empty material list means the design runs against every product for
				// the region's country code.
				if (validatedInputProblem.MaterialList != null
					&& validatedInputProblem.MaterialList.Any())
				{
					result = DesignEngine.DesignConnection(validatedInputProblem.MaterialList
															, ConnectionDesignOptionsHelper.CountryCode(validatedInputProblem.Region)
															, correctEngineeredConnection
															, designOptions
															, out hangerRecords);
				}
				else
				{
					result = DesignEngine.DesignConnectionAllProducts(ConnectionDesignOptionsHelper
																		.CountryCode(validatedInputProblem.Region)
																	  , correctEngineeredConnection
																	  , designOptions
																	  , out hangerRecords);
				}

				// Records are turned into solutions whether or not the design call returned true,
				// so failed designs can still report solutions when requested.
				if (hangerRecords != null)
				{
					outputSolutions.AddRange(CreateOutputSolutions(validatedInputProblem
																   , correctEngineeredConnection
																   , hangerRecords));
				}
			}

			return result;
		}
		/// <summary>
		/// Only the Hanger flag yields results; any other connector type returns an empty list.
		/// </summary>
		public IList<IConnector> Select(Region region, ConnectorType connectorType, ConnectorGroup connectorGroup, ConnectorOption connectorOption)
		{
			List<IConnector> result = new List<IConnector>();

			if (connectorType.HasFlag(ConnectorType.Hanger))
			{
				IHangerRecordCollection hangerRecords = DesignEngine.GetAllConnectors(ConnectionDesignOptionsHelper.CountryCode(region), "ALMEDEX", ConnectionDesignEngineerdConnectionHelper.ToConnectorProductFilterType(connectorType));
				result.AddRange(CreateConnectorSolutions(hangerRecords, connectorGroup, connectorOption));
			}

			return result;
		}

		/// <summary>
		/// For each hanger it yields the first fixing that passes IncludeConnector, or every
		/// passing fixing when IncludeMultipleFixings is set. For example, with fixings A (failed),
		/// B and C, no failure reporting and no trace mode, only B is yielded.
		/// </summary>
		private IEnumerable<IOutputSolution> CreateOutputSolutions(IInputDesignProblem input, EngineeredConnection connection, IHangerRecordCollection hangerRecords)
		{
			foreach (IHangerDesignRecord hangerRecord in hangerRecords)
			{
				foreach (IFixingDesignRecord fixingDesignRecord in hangerRecord.FixingList)
				{
					if (IncludeConnector(hangerRecord
										 , fixingDesignRecord
										 , input.ConnectorGroup
										 , input.ConnectorOption
										 , input.ReportFailedSolutions))
					{
						yield return new OutputSolution(hangerRecord, fixingDesignRecord, connection);
						if (!IncludeMultipleFixings)
							break;
					}
				}
			}

			yield break;
		}
		/// <summary>
		/// No per-hanger limit applies here, and because reportFailedSolutions takes its default of
		/// false, failed fixings are dropped unless trace mode is on.
		/// </summary>
		private IEnumerable<IConnector> CreateConnectorSolutions(IHangerRecordCollection hangerRecords, ConnectorGroup connectorGroupFilter, ConnectorOption connectorOptionFilter)
		{
			foreach (IHangerDesignRecord hangerRecord in hangerRecords)
			{
				foreach (IFixingDesignRecord fixingDesignRecord in hangerRecord.FixingList)
				{
					if (IncludeConnector(hangerRecord
										 , fixingDesignRecord
										 , connectorGroupFilter
										 , connectorOptionFilter))
					{
						yield return new ConnectorSolution(hangerRecord, fixingDesignRecord);
					}
				}
			}

			yield break;
		}

		/// <summary>
		/// Hangers must pass the design check, share a mount group with the filter, and carry every
		/// requested option. Straps, caps and bases, and hold-downs only need to pass the design
		/// check, and any other product type is excluded.
		/// </summary>
		private Boolean IncludeConnector(IHangerDesignRecord hangerDesignRecord
			, IFixingDesignRecord fixing
			, ConnectorGroup connectorGroupFilter
			, ConnectorOption connectorOptionFilter
			, Boolean reportFailedSolutions = false)
		{
			if (hangerDesignRecord.ProductType == ConnectorProductFilterType.Hangers)
			{
				// A failed fixing is kept only if failures are reported or trace mode is active.
				if (fixing.PassedDesign == false && reportFailedSolutions == false && TraceModeActive == false)
				return false;

				// A zero bitwise AND means the fixing's mount group shares no flag with the
				// requested groups.
				if ((connectorGroupFilter & fixing.Mount.ToConnectorGroup()) == 0)
					return false;

				// HasFlag needs every bit of the option filter to be set on the fixing;
				// ConnectorOption.None switches this filter off.
				if (connectorOptionFilter != ConnectorOption.None && !fixing.ToConnectorOption().HasFlag(connectorOptionFilter))
					return false;

				return true;
			}

			if (hangerDesignRecord.ProductType == ConnectorProductFilterType.Straps
				|| hangerDesignRecord.ProductType == ConnectorProductFilterType.CapsAndBases
				|| hangerDesignRecord.ProductType == ConnectorProductFilterType.HoldDowns
				)
			{
				if (fixing.PassedDesign == false && reportFailedSolutions == false && TraceModeActive == false)
					return false;

				return true;
			}

			return false;
		}
		/// <summary>
		/// Select calls this with throwExceptions true, so a null input or an undefined type
		/// surfaces as an exception.
		/// </summary>
		private static Boolean ValidateInput(IInputDesignProblem input, Boolean throwExceptions)
		{
			Boolean result = true;

			if (input == null)
			{
				result = false;
				if (throwExceptions)
					throw new ArgumentNullException("input");
			}

			if (input.Type == ConnectorType.Undefined)
			{
				result = false;
				if (throwExceptions)
					throw new ArgumentException("input.Type cannot be ConnectorType.Undefined", "input.Type");
			}

			return result;
		}

		/// <summary>
		/// When the supporting member is a beam, only Wall and Truss types pass; for example, a
		/// beam of any other type fails. A problem with no supported members also fails.
		/// </summary>
		private static Boolean PassesQuickDesignTests(IInputDesignProblem input)
		{
			Boolean result = true;
			if (input.SupportingMember.Category == SupportingMemberShape.Beam)
			{
				switch (input.SupportingMember.Type)
				{
					case SupportingMemberType.Wall:
					case SupportingMemberType.Truss:
						break;
					default:
					{
						result = false;
						break;
					}
				}
			}

			if (input.SupportedMembers.Count == 0)
			{
				result = false;
			}

			return result;
		}

		private IConnectionDesignAPI _connectionDesignApi;
		private Boolean _traceModeActive;
		private String _traceFilePath;
		private Boolean _includeMultipleFixings;
	}
}
