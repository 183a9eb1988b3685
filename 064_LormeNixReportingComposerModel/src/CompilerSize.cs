using LormeNix.Reporting.ReportEngine.Core;
using System;

namespace LormeNix.Reporting.ComposerModel
{
    /// <summary>
    /// Helper structure to assist in the compiling and composing stages of the report generation process.
    /// </summary>
    /// <remarks>
    /// Report Designer designers design using a specific type of units. If the user changes the report
    /// from Print to Web the designed size expressed in those units becomes relative to the designed size.
    /// This structure handles both sizes (relative and absolute) and knows how to add, subtract and compare
    /// them. It also knows how to display itself as a string using the report engine's extensions.
    /// </remarks>
    internal struct CompilerSize
    {
        private RSizeExpression _relativeSize;

        private double _absoluteSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompilerSize"/> struct.
        /// </summary>
        /// <param name="absoluteSize">Size of the absolute.</param>
        internal CompilerSize(double absoluteSize)
        {
            // A struct constructor must assign every field, so the relative part is set to null
            // explicitly. A size built this way is purely absolute.
            this._relativeSize = null;
            this._absoluteSize = absoluteSize;
        }

        /// <summary> Gets the relative size. </summary>
        /// <value> The relative size. </value>
        internal RSizeExpression RelativeSize
        {
            get { return this._relativeSize; }
            private set { this._relativeSize = value; }
        }

        /// <summary> Gets the size of the absolute. </summary>
        /// <value> The size of the absolute. </value>
        internal double AbsoluteSize
        {
            get { return this._absoluteSize; }
            private set { this._absoluteSize = value; }
        }

        /// <summary>
        /// Sums two <see cref="CompilerSize"/>s together.
        /// </summary>
        /// <param name="lhs">Left hand side of the operation.</param>
        /// <param name="rhs">Right hand side of the operation.</param>
        /// <returns>
        /// A new <see cref="CompilerSize"/> representing the sum of the left and right.
        /// </returns>
        public static CompilerSize Add(CompilerSize lhs, CompilerSize rhs)
        {
            // The object initializer can set the private setters because it runs inside the
            // struct. The parameterless constructor gives a null relative part and 0 until they
            // are assigned.
            return new CompilerSize()
            {
                RelativeSize = RSize.GetSumOf(lhs.RelativeSize, rhs.RelativeSize),
                AbsoluteSize = lhs.AbsoluteSize + rhs.AbsoluteSize
            };
        }

        /// <summary>
        /// Adds a <see cref="CompilerSize"/> to a <see cref="RSizeExpression"/>.
        /// </summary>
        /// <param name="size">Size.</param>
        /// <param name="expression">Expression.</param>
        /// <returns>
        /// A new CompilerSize reporesenting the sum of the <see cref="CompilerSize"/>'s relativeSize
        /// and the supplied <see cref="RSizeExpression"/> 
        /// </returns>
        public static CompilerSize Add(CompilerSize size, RSizeExpression expression)
        {
            // The expression only joins the relative part. The absolute part is carried over
            // unchanged.
            return new CompilerSize()
            {
                RelativeSize = RSize.GetSumOf(size.RelativeSize, expression),
                AbsoluteSize = size.AbsoluteSize
            };
        }

        /// <summary>
        /// Adds a <see cref="CompilerSize"/> to a wpf unit measurement.
        /// </summary>
        /// <param name="size">Size.</param>
        /// <param name="wpfUnits">Wpf units.</param>
        /// <returns>
        /// A new <see cref="CompilerSize"/>.
        /// </returns>
        public static CompilerSize Add(CompilerSize size, double wpfUnits)
        {
            return new CompilerSize()
            {
                RelativeSize = (null == size.RelativeSize) ? null : size.RelativeSize.Clone(),
                AbsoluteSize = size.AbsoluteSize + wpfUnits
            };
        }

        /// <summary>
        /// Subtracts two <see cref="CompilerSize"/>s.
        /// </summary>
        /// <param name="lhs">Left hand side of the operation.</param>
        /// <param name="rhs">Right hand side of the operation.</param>
        /// <returns>
        /// A new <see cref="CompilerSize"/> repreesenting the difference of the supplied operands.
        /// </returns>
        public static CompilerSize Subtract(CompilerSize lhs, CompilerSize rhs)
        {
            // Order matters: both parts are lhs minus rhs. For example, 30 - 12 gives an absolute
            // size of 18.
            return new CompilerSize()
            {
                RelativeSize = RSize.GetSubtractionOf(lhs.RelativeSize, rhs.RelativeSize),
                AbsoluteSize = lhs.AbsoluteSize - rhs.AbsoluteSize
            };
        }

        /// <summary>
        /// Subtracts a wpf unit measure from a <see cref="CompilerSize"/>.
        /// </summary>
        /// <param name="size">Size.</param>
        /// <param name="wpfUnits">Wpf units.</param>
        /// <returns>
        /// A new <see cref="CompilerSize"/>.
        /// </returns>
        public static CompilerSize Subtract(CompilerSize size, double wpfUnits)
        {
            return new CompilerSize()
            {
                RelativeSize = (null == size.RelativeSize) ? null : size.RelativeSize.Clone(),
                AbsoluteSize = size.AbsoluteSize - wpfUnits
            };
        }

        /// <summary>
        /// Finds the max of the two supplied <see cref="CompilerSize"/>'s.
        /// </summary>
        /// <param name="lhs">Left hand side of the operation.</param>
        /// <param name="rhs">Right hand side of the operation.</param>
        /// <returns>A new <see cref="CompilerSize"/> which is the greater of the two supplied operands.</returns>
        public static CompilerSize Max(CompilerSize lhs, CompilerSize rhs)
        {
            // A default struct starts with a null relative part and an absolute size of 0. So if
            // neither operand has a relative part, the result's relative part stays null.
            CompilerSize result = new CompilerSize();

            if (null != lhs.RelativeSize && null != rhs.RelativeSize)
            {
                // When both operands carry a relative part, the left one's is copied and the right
                // one's is not compared or merged.
                result.RelativeSize = lhs.RelativeSize.Clone();
            }
            else if (null != lhs.RelativeSize)
            {
                result.RelativeSize = lhs.RelativeSize.Clone();
            }
            else if (null != rhs.RelativeSize)
            {
                result.RelativeSize = rhs.RelativeSize.Clone();
            }

            // The absolute part is maximised separately from the relative part. So the result can
            // mix parts from different operands. For example, lhs (relative A, 10) and rhs (no
            // relative, 20) give (copy of A, 20).
            result.AbsoluteSize = Math.Max(lhs.AbsoluteSize, rhs.AbsoluteSize);

            return result;
        }

        /// <summary>
        /// Returns a <see cref="CompilerSize"/> that can be displayed as a string.
        /// </summary>
        /// <returns>
        /// A formatted string.
        /// </returns>
        public override string ToString()
        {
            // When a relative part is present, the text is one combined expression: the composed
            // relative expression plus the absolute amount. The absolute part is not printed on
            // its own.
            if (null != this._relativeSize)
            {
                // The absolute value is passed unconverted here. Only the purely absolute branch
                // below converts from WPF units to points.
                return RSize.GetSumOf(
                        this._relativeSize.MakeComposedReportExpression(),
                        this._absoluteSize
                    ).ToString();
            }
            else
            {
                // The absolute value is held in WPF units and printed in points. This branch is
                // reached only when there is no relative part.
                return RSize.Format(
                        this._absoluteSize,
                        RSizeUnit.WpfUnits,
                        RSizeUnit.Points
                    );
            }
        }
    }
}
