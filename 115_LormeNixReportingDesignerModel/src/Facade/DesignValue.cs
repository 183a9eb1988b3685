using System;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   /// <summary>
   /// A single <see cref="ReportEngine.Core.Expression"/>
   /// </summary>
   public class DesignValue : DesignExpression
   {
      #region Public Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="DesignValue"/> class.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="value">The value.</param>
      internal DesignValue(BaseDesignItem parent, Expression value) : base(parent, value)
      { }

      /// <summary>
      /// Renders this element to XML.
      /// </summary>
      /// <param name="writer">The XML writer.</param>
      /// <exception cref="ArgumentNullException">thrown when <paramref name="writer"/> is <c>null</c></exception>
      /// <exception cref="InvalidOperationException">thrown when the XML writer is not in the correct state</exception>
      internal override void ToXml(XmlWriter writer)
      {
         string valueString = Expression;
         // Everything is happy on load/save from InitialValue if we're in a constant expression 
         // and we already know what type we are, however we also want to make sure that numbers
         // in validvalues are always stored in invariant format.
         if (IsConstantExpression() && (ExpectedType == ReportEngine.Core.ExpressionType.Integer || ExpectedType == ReportEngine.Core.ExpressionType.Double))
         {
            double value;
            // The text is parsed with the current culture and rewritten in invariant form, so
            // "1e3" is written as "1000". Text that fails to parse, or any non-constant or
            // non-numeric value, is written unchanged.
            if (double.TryParse(valueString, System.Globalization.NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
               valueString = value.ToString(CultureInfo.InvariantCulture);
            }
         }

         writer.WriteElementString("Value", valueString);
      }
      #endregion
   }
}
