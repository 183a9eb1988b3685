using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Represents a terminal value within a Report Kit Domain-Specific-Language (RDL) expression.
	/// </summary>
	internal class RSizeValue : RSizeExpression
	{
		/// <summary>
		/// Stays 0 when the number token fails to parse; an error is recorded so the fallback is
		/// reported.
		/// </summary>
		readonly double _magnitude;						// floating point value
		readonly RSizeUnit _unitType;					// unit type of the value
		readonly string _unitString;					// the unit of measurement ("px", "em", etc).
		/// <summary>
		/// Run-time errors carry an extra "assumed" suffix that the design-time list omits; the two
		/// lists otherwise receive the same messages.
		/// </summary>
		readonly List<string> _errorList;				// the string list that contains any errors found
		readonly List<string> _designErrorList;

		/// <summary>
		/// Create a new instance of the RSizeValue class.
		/// </summary>
		/// <param name="numberToken">Number token value.</param>
		/// <param name="unitsToken">Unit token type.</param>
		internal RSizeValue(RSizeToken numberToken, RSizeToken unitsToken)
		{
            // Both lists exist before parsing so every failure path below can append to them.
            _errorList = new List<string>();
            _designErrorList = new List<string>();

			// Invariant culture keeps "1.5" meaning one and a half whatever the host locale, since
			// report text is stored culture-neutral.
			if (Double.TryParse(
                numberToken.Text,
                NumberStyles.Number,
                CultureInfo.InvariantCulture,
                out _magnitude) == false)
			{
				// The engine resource "RSize_IllegalSize" tells what the actual value was,
				// so the caller will know what exactly was wrong. The assumed length won't
				// be right necessarily anyway!
				_magnitude = 0;
                  string msg =  String.Format(
                                    CultureInfo.InvariantCulture,
                                    EngineResourceHelper.GetResourceString( "RDLEngine_RSize_IllegalSize"),
                                    numberToken.Text);

                  _designErrorList.Add(msg);
                  // The design-time list gets the bare message, the run-time list gets it with the
                  // assumed-length note appended.
                  _errorList.Add(msg + EngineResourceHelper.GetResourceString("RDLEngine_RSize_LenghtAssumed"));
			}

			_unitString = unitsToken.Text;

			// An unrecognised unit falls back to points so Evaluate can still produce a number;
			// the original text stays in _unitString for display.
			if (RSize.IsUnitsToken(unitsToken.TokenType, out _unitType)==false)
			{
				// It must define a unit of measurement or we have no way to figure out what exact
				// size is required. Defaulting to POINT seems to work ok for designers.
				_unitType = RSizeUnit.Points;
                  string msg = String.Format(
                                    CultureInfo.InvariantCulture,
                                    EngineResourceHelper.GetResourceString("RDLEngine_RSize_SizeUnitError"),
                                    _unitString );

                  _designErrorList.Add(msg);
                  _errorList.Add(msg + EngineResourceHelper.GetResourceString("RDLEngine_RSize_UnitAssumed"));
			}

            // The lists are rarely written after construction, so spare capacity is released.
            _errorList.TrimExcess();
            _designErrorList.TrimExcess();
		}

		/// <summary>
		/// Create a new instance of the RSizeValue class.
		/// </summary>
		RSizeValue(double magnitude, RSizeUnit unitType, string unitString, List<string> errorList, List<string> designErrorList)
		{
			_magnitude = magnitude;
			_unitType = unitType;
			_unitString = unitString;
            // Copies are taken so the new instance never shares list storage with its source.
            _errorList = new List<string>(errorList);
            _designErrorList = new List<string>(designErrorList);
		}

		/// <summary>
		/// Gets the magnitude of the value.
		/// </summary>
		internal double Magnitude
		{
			get { return _magnitude; }
		}

		/// <summary>
		/// Gets the unit type of the value.
		/// </summary>
		internal RSizeUnit UnitType
		{
			get { return _unitType; }
		}

		/// <summary>
		/// Gets the unit of measurement ("px", "dd", etc.)
		/// </summary>
		internal string UnitString
		{
			get { return _unitString; }
		}

		/// <summary>
		/// Negate the value.
		/// </summary>
		/// <returns>New instance of the value.</returns>
		internal RSizeValue Negate()
		{
			// Only the magnitude's sign changes; unit and unit text carry over unchanged.
			double magnitude = -_magnitude;

            // The text is built in the current culture, so the message shows the number as the
            // user would type it, for example "-5pt".
            string valueString = string.Format(CultureInfo.CurrentCulture,"{0}{1}",magnitude, _unitString);
            string msg = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), valueString);
            msg += EngineResourceHelper.GetResourceString("RDLEngine_RSize_NegativeSizeError");
            // The negative-size message is added to this instance's design list before copying, so
            // both this value and the returned one report it.
            _designErrorList.Add(msg);

			return new RSizeValue(magnitude, _unitType, _unitString, _errorList, _designErrorList);
		}

		/// <summary>
		/// Whether the size is relative.  
		/// </summary>
		/// <returns>True if dependent on scope or page dimensions.</returns>
		internal override bool IsRelative()
		{
			// Star sizes count as relative because they scale with the scope width in
			// EvaluateRelative.
			switch(_unitType)
			{
				case RSizeUnit.PercentPage:
				case RSizeUnit.PercentPageHeight:
				case RSizeUnit.PercentPageWidth:
				case RSizeUnit.Percent:
				case RSizeUnit.PercentHeight:
				case RSizeUnit.PercentWidth:
				case RSizeUnit.Star:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Whether this is a star size (instead of absolute or relative).
		/// </summary>
		/// <returns>True if it is a star size; false otherwise.</returns>
		internal override bool IsStarSize()
		{
			return _unitType == RSizeUnit.Star;
		}

		/// <summary>
		/// Get the magnitude of the star size.
		/// </summary>
		/// <returns>Magnitude of the star size.</returns>
		internal override double StarSizeMagnitude()
		{
			if (IsStarSize())
				return _magnitude;

			// Non-star values defer to the base class for their star magnitude.
			return base.StarSizeMagnitude();
		}

		/// <summary>
		/// Evaluate the size expression value in absolute units.
		/// </summary>
		/// <returns>The size in points.</returns>
		internal override double Evaluate()
		{
			// Percent and star units need a scope to resolve, so calling this on them is an error;
			// use EvaluateRelative instead.
			if (IsRelative())
				throw new InvalidOperationException();

			return RSize.ConvertDouble(_magnitude, _unitType, RSizeUnit.Points);
		}

		/// <summary>
		/// Evaluate the size expression value in absolute units given the relative
		/// source and target.
		/// </summary>
		/// <param name="reportLink">The object that acts as a path to various services required.</param>
		/// <param name="relativeTo">The dimension into which this size is eventually being evaluated.</param>
		/// <param name="sizeScope">The report item that establishes the dimensions against which the size is being evaluated.</param>
		/// <returns></returns>
		internal override double EvaluateRelative(ReportLink reportLink, RelativeTo relativeTo, ISizeScope sizeScope)
		{
			// Absolute units skip the scope entirely and are converted straight to points below.
			if (IsRelative())
			{
				double referenceValue;
				switch (_unitType)
				{
					case RSizeUnit.PercentWidth:
					// Star resolves against scope width only, whatever dimension is being
					// evaluated.
					case RSizeUnit.Star:
						referenceValue = sizeScope.GetScopeWidth(reportLink);
						break;
					case RSizeUnit.Percent:
						// Plain percent follows the dimension being evaluated: height uses scope
						// height, anything else uses width.
						if (relativeTo == RelativeTo.Height)
							referenceValue = sizeScope.GetScopeHeight(reportLink);
						else
							referenceValue = sizeScope.GetScopeWidth(reportLink);
						break;
					case RSizeUnit.PercentHeight:
						referenceValue = sizeScope.GetScopeHeight(reportLink);
						break;
					case RSizeUnit.PercentPage:
						if (relativeTo == RelativeTo.Height)
							referenceValue = sizeScope.GetPageHeight(reportLink);
						else
							referenceValue = sizeScope.GetPageWidth(reportLink);
						break;
					case RSizeUnit.PercentPageHeight:
						referenceValue = sizeScope.GetPageHeight(reportLink);
						break;
					case RSizeUnit.PercentPageWidth:
						referenceValue = sizeScope.GetPageWidth(reportLink);
						break;
					default:
						// Unreachable for the relative units listed in IsRelative.
						referenceValue = 0;
						break;
				}

				if (_unitType == RSizeUnit.Star)
					return _magnitude * referenceValue;

				// Percent units divide by 100: 25% of a 400pt reference gives 100pt.
				return (_magnitude * referenceValue) / 100;
			}

			return RSize.ConvertDouble(_magnitude, _unitType, RSizeUnit.Points);
		}

		/// <summary>
		/// Populate a list of errors encountered while processing.
		/// </summary>
		/// <param name="errors">The list into which to push errors.</param>
		internal override void GetErrors(List<string> errors)
		{
			errors.AddRange(_errorList);
		}

        internal override void GetDesignTimeErrors(List<string> errors)
        {
            errors.AddRange(_designErrorList);
        }

		/// <summary>
		/// Create a new instance of the RSizeValue class.
		/// </summary>
		/// <returns>
		/// A new RSizeExpression object that is either a copy of the current expression, or
		/// the current expression itself if it is stateless.
		/// </returns>
		internal override RSizeExpression Clone()
		{
			return new RSizeValue(_magnitude, _unitType, _unitString, _errorList, _designErrorList);
		}

		/// <summary>
		/// Scope-relative percentages are rewritten as page-relative ones; all other units pass
		/// through unchanged.
		/// </summary>
		internal override RSizeExpression MakeComposedReportExpression()
		{
			RSizeUnit unitType = _unitType;
			string unitString = _unitString;
			switch (unitType)
			{
				case RSizeUnit.Percent:
					unitType = RSizeUnit.PercentPage;
					unitString = "%p";
					break;
				case RSizeUnit.PercentWidth:
					unitType = RSizeUnit.PercentPageWidth;
					unitString = "%pw";
					break;
				case RSizeUnit.PercentHeight:
					unitType = RSizeUnit.PercentPageHeight;
					unitString = "%ph";
					break;
			}

			return new RSizeValue(_magnitude, unitType, unitString, _errorList, _designErrorList);
		}

		/// <summary>
		/// Creates a text representation of the value as it was original parsed.
		/// </summary>
		/// <param name="builder">To which to push the text representation.</param>
		internal override void BuildOriginal(StringBuilder builder)
		{
			BuildDisplayText(builder, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Creates a textual representation of the value in a localized format.
		/// </summary>
		/// <param name="builder">To which to push the text representation.</param>
		internal override void BuildDisplayText(StringBuilder builder, CultureInfo cultureInfo)
		{
			// A star size of exactly 1 is written as the bare unit, for example "*" rather than
			// "1*".
			if (IsStarSize() && _magnitude == 1)
			{
				// No need to show the magnitude if value is implied
				builder.Append(_unitString);
			}
			else
			{
				// Up to nine decimals, with trailing zeros dropped, so 2.50 prints as "2.5".
				builder.AppendFormat(cultureInfo, "{0:0.#########}{1}", _magnitude, _unitString);
			}
		}
	} //end RSizeValue
} //end namespace LormeNix.Reporting.ReportEngine.Core
