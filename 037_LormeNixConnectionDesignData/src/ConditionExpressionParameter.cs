using LormeNix.ConnectionDesign.Objects;
using System;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// Used to populate <see cref="HangerConditionExpression"/> and specifically its <see cref="Queue{HangerConditionExpressionParameter}"/>.
    /// If <see cref="Token"/> is an identifier ie <see cref="ConditionToken.Condition"/> then <see cref="System.Guid"/> is also populated.
    /// If its an <see cref="ConditionToken.Operator"/> then <see cref="System.Guid"/> is <see cref="Guid.Empty"/>.
    /// </summary>
    public struct ConditionExpressionParameter
    {
        #region Fields

        private ConditionToken _token;
        private Guid _id;

        #endregion

        #region Properties

        /// <summary>
        /// The <see cref="ConditionToken"/> to support the expression.
        /// </summary>
        public ConditionToken Token
        {
            get { return _token; }
            set { _token = value; }
        }

        /// <summary>
        /// The <see cref="HangerCondition"/> identifier where present.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a <see cref="ConditionExpressionParameter"/> instance.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="id"></param>
        internal ConditionExpressionParameter(ConditionToken token, Guid id)
        {
            _token = token;
            _id = id;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a boolean indicating whether this instance is supporting a <see cref="ConditionToken.Condition"/>.
        /// </summary>
        /// <returns></returns>
        internal bool Identifier()
        {
            // Only the Condition token carries an ID; every other token counts as an operator.
            if (_token == ConditionToken.Condition)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a boolean indicating whether this instance is supporting a <see cref="ConditionToken.Operator"/>.
        /// </summary>
        /// <returns></returns>
        internal bool Operator()
        {
            // This is the exact complement of Identifier, so every parameter is either an
            // identifier or an operator, never both.
            if (_token != ConditionToken.Condition)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
