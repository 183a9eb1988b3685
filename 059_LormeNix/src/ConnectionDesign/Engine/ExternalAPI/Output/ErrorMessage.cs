/*
 * Wraps a single design or check failure as readable text, kept together with the status that
 * caused it and an optional value range. Each constructor fills the message string: a status-based
 * one converts its status to text, and the string-based one stores the text as given. Only the
 * status-based constructors set their own status field; the other status properties keep their
 * enum default. ToString adds a value, minimum and maximum suffix only when a failure range was
 * supplied.
 */
using LormeNix.ConnectionDesign.Engine;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectorSelectionEngine.Interfaces;
using LormeNix.ConnectorSelectionEngine.Resources;
using System;
using System.Text;

namespace LormeNix.ConnectionDesign.Engine.ExternalAPI.Output
{
	public class ErrorMessage : IErrorMessage
	{
		private String _errorMessage;
		private HangerDesignStatus _hangerDesignStatus;
		private ProductUsageCheckStatus _productUsageCheckStatus;
		private StandardConnectionCheckStatus _standardConnectionCheckStatus;
		/// <summary>
		/// Only the string constructor sets this field; it stays null for status-based messages, so
		/// their ToString adds no range suffix.
		/// </summary>
		private DesignFailureLog.FailureRange _failureRange;

		/// <summary>
		/// The message is stored as given, and the range may be null, as ConnectorSolution passes
		/// when a failed condition has no ranges.
		/// </summary>
		public ErrorMessage(String message, DesignFailureLog.FailureRange range)
		{
			_errorMessage = message;
			_failureRange = range;
		}
		public ErrorMessage(HangerDesignStatus failureStatus)
		{
			_hangerDesignStatus = failureStatus;
			_errorMessage = GetDesignErrorString(failureStatus);
		}
		public ErrorMessage(ProductUsageCheckStatus failureStatus)
		{
			_productUsageCheckStatus = failureStatus;
			_errorMessage = GetProductErrorString(failureStatus);
		}
		public ErrorMessage(StandardConnectionCheckStatus failureStatus)
		{
			_standardConnectionCheckStatus = failureStatus;
			_errorMessage = GetStandardConnectionErrorString(failureStatus);
		}

		/// <summary>
		/// Returns the enum default unless the message was built from a HangerDesignStatus; the two
		/// status properties below behave the same way.
		/// </summary>
		public HangerDesignStatus HangerDesignStatus
		{
			get
			{
				return _hangerDesignStatus;
			}
		}
		public ProductUsageCheckStatus ProductUsageCheckStatus
		{
			get
			{
				return _productUsageCheckStatus;
			}
		}
		public StandardConnectionCheckStatus StandardConnectionCheckStatus
		{
			get
			{
				return _standardConnectionCheckStatus;
			}
		}

		public String GetErrorMessage
		{
			get
			{
				return _errorMessage;
			}
		}

		/// <summary>
		/// Product usage and standard connection failures have no resource strings, so their text
		/// is just the enum member name.
		/// </summary>
		private String GetProductErrorString(ProductUsageCheckStatus productError)
		{
			return productError.ToString();
		}
		private String GetStandardConnectionErrorString(StandardConnectionCheckStatus connectionError)
		{
			return connectionError.ToString();
		}
		/// <summary>
		/// Maps each listed design status to its localized resource string; the two geometry
		/// statuses map to resource entries named for the connection geometry rather than the
		/// status.
		/// </summary>
		private String GetDesignErrorString(HangerDesignStatus designError)
		{
			String aa = String.Empty;

			switch (designError)
			{
				case HangerDesignStatus.FailSupportingThickness:
				{
					aa = ExternalAPIErrorStrings.DesignError_FailSupportingThickness;
					break;
				}
				case HangerDesignStatus.FailSupportingDepth:
				{
					aa = ExternalAPIErrorStrings.DesignError_FailSupportingDepth;
					break;
				}
				case HangerDesignStatus.FailSupportingPitch:
				{
					aa = ExternalAPIErrorStrings.DesignError_FailSupportingPitch;
					break;
				}
				case HangerDesignStatus.FailSupportedSkew:
				{
					aa = ExternalAPIErrorStrings.DesignError_FailSupportedSkew;
					break;
				}
				case HangerDesignStatus.FailSupportedPitch:
				{
					aa = ExternalAPIErrorStrings.DesignError_FailSupportedPitch;
					break;
				}
				case HangerDesignStatus.FailSupportedThickness:
				{
					aa = ExternalAPIErrorStrings.DesignError_FailSupportedThickness;
					break;
				}
				case HangerDesignStatus.FailSupportedDepth:
				{
					aa = ExternalAPIErrorStrings.DesignError_FailSupportedDepth;
					break;
				}
				case HangerDesignStatus.FailDownLoad:
				{
					aa = ExternalAPIErrorStrings.DesignError_FailDownLoad;
					break;
				}
				case HangerDesignStatus.FailUpLoad:
				{
					aa = ExternalAPIErrorStrings.DesignError_FailUpLoad;
					break;
				}
				case HangerDesignStatus.FailAddingIJoistFillerOrStiffner:
				{
					aa = ExternalAPIErrorStrings.DesignError_FailAddingIJoistFillerOrStiffner;
					break;
				}
				case HangerDesignStatus.FailSixtyPercentRule:
				{
					aa = ExternalAPIErrorStrings.DesignError_FailSixtyPercentRule;
					break;
				}
				case HangerDesignStatus.FailFaceMountGeometry:
				{
					aa = ExternalAPIErrorStrings.DesignError_ConnectionGeometryPrecludesFaceMount;
					break;
				}
				case HangerDesignStatus.FailTopMountGeometry:
				{
					aa = ExternalAPIErrorStrings.DesignError_ConnectionGeometryPrecludesTopMount;
					break;
				}
				// Any status not listed above falls back to its enum member name, so adding a
				// status never produces an empty message.
				default:
				{
					aa = designError.ToString();
					break;
				}
			}

			return aa;
		}

		public override string ToString()
		{
			StringBuilder aa = new StringBuilder();
			aa.Append(_errorMessage);
			if (_failureRange != null)
			{
				// A missing bound prints "n/a": for example, Value 3.5 with no minimum and a
				// maximum of 5 appends " (value:3.5, min:n/a, max:5)".
				var min = _failureRange.MinValue == null ? "n/a" : _failureRange.MinValue.Value.ToString();
				var max = _failureRange.MaxValue == null ? "n/a" : _failureRange.MaxValue.Value.ToString();
				aa.AppendFormat(" (value:{0}, min:{1}, max:{2})", _failureRange.Value, min, max);
			}

			return aa.ToString();
		}

	}
}
