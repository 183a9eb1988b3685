/*
 * Turns one hanger record and one of its fixings into a read-only IConnector snapshot. Every value
 * is copied or computed in the constructor, including the fastener list and the failure messages.
 * GetMessages walks the fixing's failure log. It expands the VariationMisc entry into one message
 * per failed condition or range and pairs every other failure with its range when one is logged.
 */
using LormeNix.ConnectionDesign.Engine.ExternalAPI.Output;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectorSelectionEngine.Interfaces;
using System;
using System.Collections.Generic;
using static LormeNix.ConnectionDesign.Engine.DesignFailureLogUtilities;

namespace LormeNix.ConnectorSelectionEngine.Design
{
	internal class ConnectorSolution : IConnector
	{
		public ConnectorSolution(IHangerDesignRecord hangerDesignRecord, IFixingDesignRecord fixingDesignRecord)
		{
			// The connector type comes from the hanger's product type, while group, option,
			// fasteners, pass state and messages come from the chosen fixing.
			_type = hangerDesignRecord.ProductType.ToConnectorType();
			_catalogPage = fixingDesignRecord.CatalogNote;
			// The finish is always an empty string for these solutions.
			_connectorFinish = String.Empty;
			_connectorGroup = fixingDesignRecord.Mount.ToConnectorGroup();
			_connectorOption = fixingDesignRecord.ToConnectorOption();
			_connectorSeries = hangerDesignRecord.Series;
			_name = hangerDesignRecord.HangerName;
			_connectorId = hangerDesignRecord.HangerId;
			_fasteners = GetFasteners(fixingDesignRecord);
			_passed = fixingDesignRecord.PassedDesign;
			_messages = GetMessages(fixingDesignRecord);
			// SeatLength is filled from the hanger's OverallDepth, and InstallationGap is taken
			// from the fixing rather than the hanger.
			_info = new HangerInfo()
			{
				SeatLength = hangerDesignRecord.OverallDepth,
				SeatWidth = hangerDesignRecord.SeatWidth,
				OverallWidth = hangerDesignRecord.OverallWidth,
				OverallHeight = hangerDesignRecord.OverallHeight,
				InstallationGap = fixingDesignRecord.InstallationGap
			};
		}

		public String CatalogPage
		{
			get
			{
				return _catalogPage;
			}
		}
		public String ConnectorFinish
		{
			get
			{
				return _connectorFinish;
			}
		}
		public ConnectorGroup ConnectorGroup
		{
			get
			{
				return _connectorGroup;
			}
		}
		public ConnectorOption ConnectorOption
		{
			get
			{
				return _connectorOption;
			}
		}
		public String ConnectorSeries
		{
			get
			{
				return _connectorSeries;
			}
		}
		public String Name
		{
			get
			{
				return _name;
			}
		}
		public ConnectorType Type
		{
			get
			{
				return _type;
			}
		}
		public IList<IFastenerSolution> Fasteners
		{
			get
			{
				return _fasteners;
			}
		}
		public IConnectorInfo ExtraInfo
		{
			get
			{
				return _info;
			}
		}
		public Boolean Passed
		{
			get
			{
				return _passed;
			}
		}
		public IList<IErrorMessage> Messages {
			get
			{
				return _messages;
			}
		}
		public Guid ConnectorId
		{
			get
			{
				return _connectorId;
			}
		}

		/// <summary>
		/// Creates one FastenerSolution per connector record, in the record order, with the
		/// quantity and description as recorded.
		/// </summary>
		private List<IFastenerSolution> GetFasteners(IFixingDesignRecord fixingDesignRecord)
		{
			List<IFastenerSolution> result = new List<IFastenerSolution>();
			
			foreach(ConnectorDesignRecord connectorRecord in fixingDesignRecord.ConnectorList)
			{
				String fastenerLocation = FastenerLocation(connectorRecord);
				FastenerSolution aa = new FastenerSolution(connectorRecord.QuantityRequired, connectorRecord.ConnectorDescription, fastenerLocation);

				result.Add(aa);

			}
			return result;
		}
		/// <summary>
		/// IntoSupportingMember with a known side gives "Supporting" plus a space and the side
		/// name, an Unknown side gives just "Supporting", and otherwise the text is "Supported"
		/// whatever the side.
		/// </summary>
		private String FastenerLocation(ConnectorDesignRecord connectorRecord)
		{
			
			String result = String.Empty;

			if (connectorRecord.IntoSupportingMember)
			{
				result += "Supporting";
				if (connectorRecord.HangerConnectionSide != HangerConnectionSide.Unknown)
				{
					result += String.Format(" {0}", connectorRecord.HangerConnectionSide.ToString());
				}
			}
			else
			{
				result += "Supported";
			}

			return result;
		}

		private IList<IErrorMessage> GetMessages(IFixingDesignRecord fixingDesignRecord)
		{
			List<IErrorMessage> result = new List<IErrorMessage>();

			// The cast needs the fixing's FailureLog to be a DesignFailureLog; any other
			// implementation throws InvalidCastException.
			DesignFailureLog log = (DesignFailureLog)fixingDesignRecord.FailureLog;
			
			foreach (HangerDesignStatus failure in log.DesignFailures)
			{
				if (failure == HangerDesignStatus.VariationMisc)
				{
					var conditionFailures = log.FailureConditions[HangerDesignStatus.VariationMisc];
					foreach(DesignFailureLog.ConditionFailure conditionFailure in conditionFailures)
					{
						// A condition with no ranges gives one message named after its condition
						// type; otherwise each range gives its own message with the value suffix.
						if (conditionFailure.FailureRanges.Count == 0)
						{
							result.Add(new ErrorMessage(ConditionTypeToString(conditionFailure.ConditionType), null));
						}
						else
						{
							foreach (var keyValuePair in conditionFailure.FailureRanges)
							{
								result.Add(new ErrorMessage(ConditionCheckStatusToString(keyValuePair.Key), keyValuePair.Value));
							}
						}
					}
				}
				else
				{
					DesignFailureLog.FailureRange failureRange = null;
					// If the failure has no logged range, failureRange stays null and the message
					// prints without a value suffix.
					log.FailureRanges.TryGetValue(failure, out failureRange);
					result.Add(new ErrorMessage(DesignFailureToString(failure), failureRange));
				}
			}

			return result;
		}

		private readonly ConnectorType _type;
		private readonly String _catalogPage;
		private readonly String _connectorFinish;
		private readonly ConnectorGroup _connectorGroup;
		private readonly String _connectorSeries;
		private readonly ConnectorOption _connectorOption;
		private readonly String _name;
		private readonly Guid _connectorId;
		private readonly IList<IFastenerSolution> _fasteners;
		private readonly IConnectorInfo _info;
		private readonly Boolean _passed;
		private readonly IList<IErrorMessage> _messages;

		/// <summary>
		/// Joins the name with each fastener's text, for example "H1, 4- nail (Supported)"; the
		/// cast holds because GetFasteners only adds FastenerSolution items.
		/// </summary>
		public override string ToString()
		{
			String result = Name;
			foreach(FastenerSolution aa in Fasteners)
			{
				result = result + ", " + aa.ToString();
			}
			return result;
		}
	}
}
