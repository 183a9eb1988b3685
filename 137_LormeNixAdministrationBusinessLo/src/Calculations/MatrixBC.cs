using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.DataAccess.Calculations;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Administration.BusinessLogic.Calculations
{
    /// <summary>
    /// Provides business logic behavior for <see cref="Matrix"/> entities.
    /// </summary>
    public class MatrixBC : RootEntityBC<Matrix>
    {
        /// <summary>
        /// Custom functions specific to <see cref="MatrixBC"/>.
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Indicates whether the a <see cref="Matrix"/> is being used.
            /// </summary>
            IsMatrixInUse
        }

        /// <summary>
        /// An error occurred because the <see cref="Matrix.Name"/> is not unique.
        /// </summary>
        private const string MatrixNameNotUniqueDescriptionId = "Matrix_NameNotUniqueError";

        /// <summary>
        /// An error occurred because the <see cref="Matrix"/> is in use.
        /// </summary>
        private const string MatrixInUseMessageID = "Matrix_InUseWarning";

        /// <summary>
        /// The name of the <see cref="Matrix.Name"/> property.
        /// </summary>
        private const string NamePropertyName = "Name";

        #region BusinessLogic Function Implementation

        /// <summary>
        /// This method executes the custom business logic identified by
        /// the given identifier.
        /// </summary>
        /// <param name="customFunction">
        /// A reference to an enumeration whose value uniquely identifies
        /// the business logic to execute.
        /// </param>
        /// <param name="parameters">
        /// An array containing parameters to be used by the custom business
        /// logic. If the logic does not require any parameters this cannot
        /// be null. Instead it should reference a zero-size array.
        /// </param>
        /// <returns>
        /// A reference to an object containing information returned
        /// by the custom business logic or null if no value is returned.
        /// </returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // The cast below relies on this check; an enum from another BC must not reach the
            // typed overload.
            VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// This method executes the custom business logic identified by the given identifier.
        /// </summary>
        /// <param name="customFunction">A reference to an enumeration whose value uniquely identifies the business logic to execute.</param>
        /// <param name="parameters">An array containing parameters to be used by the custom business logic. If the logic does not
        /// require any parameters this cannot be null. Instead it should reference a zero-size array.</param>
        /// <returns>A reference to an object containing information returned by the custom business logic or null if no value
        /// is returned.</returns>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object returnValue = null;

            if (customFunction == CustomFunction.IsMatrixInUse)
            {
                // Expects exactly one Matrix in the array; the cast below depends on that check
                // passing first.
                VerifyParameters<Matrix>(customFunction, parameters);

                returnValue = IsMatrixInUse((Matrix)parameters[0]);
            }
            else
            {
                // IsMatrixInUse is the only function handled, so any other value ends here and
                // null is returned.
                VerifyNotImplementedFunction(customFunction);
            }

            return returnValue;
        }

        #endregion BusinessLogic Function Implementation

        #region Validation

        /// <summary>
        /// Checks the entity for broken validation rules
        /// </summary>
        /// <param name="entity">Entity to perform validation logic on</param>
        /// <returns>List of <seealso cref="BrokenRule"/></returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            // A non-Matrix entity yields an empty list, so other types pass this validation
            // untouched.
            Matrix matrix = entity as Matrix;

            if (matrix != null)
            {
                // The matrix's own Id is passed so that a saved matrix is not counted as a
                // duplicate of itself.
                if (!MyDAC.IsMatrixNameUnique(matrix.Name, matrix.Id))
                {
                    brokenRules.Add(new BrokenRule(matrix, NamePropertyName, MatrixNameNotUniqueDescriptionId));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Checks the entity for broken validation rules
        /// </summary>
        /// <param name="entity">Entity to perform validation logic on</param>
        /// <returns>List of <seealso cref="BrokenRule"/></returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // Insert and update share one rule set, so a change to the name check applies to both.
            return ValidateForDatabaseInsert(entity);
        }

        /// <summary>
        /// Checks the entity for broken validation rules
        /// </summary>
        /// <param name="entity">Entity to perform validation logic on</param>
        /// <returns>List of <seealso cref="BrokenRule"/></returns>
        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            // Rules from the base class are kept and the in-use rule is appended, never replacing
            // them.
            List<BrokenRule> brokenRules = base.ValidateForDatabaseDelete(entity);

            Matrix matrix = entity as Matrix;

            if (matrix != null)
            {
                // Deleting a matrix that is still referenced is reported as a broken rule rather
                // than thrown.
                if (IsMatrixInUse(matrix))
                {
                    brokenRules.Add(new BrokenRule(matrix, MatrixInUseMessageID));
                }
            }

            return brokenRules;
        }

        #endregion Validation

        #region Instantiation

        /// <summary>
        /// Performs logic necessary to instantiate an entity with the parent instance being the container of this
        /// instance of <see cref="Matrix"/>.
        /// </summary>
        /// <returns>New instance of <see cref="Matrix"/>.</returns>
        public static Matrix CreateEntityByParent()
        {
            // A new matrix starts as a 1x1 grid: one row value, one column value and one cell
            // joining them.
            Matrix matrix = new Matrix();

            AxisDefinition columnDefinition = new AxisDefinition(AxisType.Column, matrix);
            AxisValue columnValue = new AxisValue() { Value = "0" };
            // The axis value must be added before its Id is read below to key the cell.
            columnDefinition.GetAxisValues().Add(columnValue);

            AxisDefinition rowDefinition = new AxisDefinition(AxisType.Row, matrix);
            AxisValue rowValue = new AxisValue() { Value = "0" };
            rowDefinition.GetAxisValues().Add(rowValue);

            matrix.ColumnDefinition = columnDefinition;
            matrix.RowDefinition = rowDefinition;

            // ElementAt(0) relies on the single value added above, so each axis must hold at least
            // one entry here.
            CellValue cellValue = new CellValue(rowDefinition.AxisValues.ElementAt(0).Id, columnDefinition.AxisValues.ElementAt(0).Id) { Value = string.Empty };
            matrix.GetCellValues().Add(cellValue);

            // TwoDCellValues is keyed row Id first, then column Id, and must match the cell's row
            // and column Ids.
            matrix.TwoDCellValues = new Dictionary<Guid, Dictionary<Guid, CellValue>> { { rowValue.Id, new Dictionary<Guid, CellValue> { { columnValue.Id, cellValue } } } };

            return matrix;
        }
        #endregion Instantiation

        #region Convenience properties

        /// <summary>
        /// Gets the data access object associated with this business
        /// centric layer object
        /// </summary>
        private MatrixDAC MyDAC
        {
            get
            {
                // The cast assumes the base DAC for this BC is always a MatrixDAC.
                return (MatrixDAC)base.DAC;
            }
        }

        #endregion Convenience properties
        #region DAC-Related Logic

        /// <summary>
        /// Checks whether <seealso cref="Matrix"/> is in use
        /// </summary>
        /// <param name="matrix">Entity to check</param>
        /// <returns>True if matrix is in use otherwise false.</returns>
        private bool IsMatrixInUse(Matrix matrix)
        {
            // Only the Id is passed on, so an unsaved matrix is checked by its current Id alone.
            return MyDAC.IsMatrixInUse(matrix.Id);
        }

        #endregion

    }

    /// <summary>
    /// No custom rules; all behaviour comes from ChildEntityBC.
    /// </summary>
    public class MatrixParameterBC : ChildEntityBC<MatrixParameter>
    {
    }
}
