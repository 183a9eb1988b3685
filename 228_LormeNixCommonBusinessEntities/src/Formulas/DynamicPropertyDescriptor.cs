using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Utilities.Exceptions;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// Describes a dynamic property that can be added to formulas.  The dynamic property adds
    /// new instructions that can then be included in a formula.
    /// </summary>
    [Serializable]
    public sealed class DynamicPropertyDescriptor : IEquatable<DynamicPropertyDescriptor>
    {
        private Guid _id;
        private string _name;
        private DataType _resultType;
        private string _description;
        private DynamicPropertyParameterDescriptor[] _parameterDescriptors;

        /// <summary>
        /// Determines whether a data type is supported by the system.
        /// </summary>
        /// <param name="dataType">The data type.</param>
        /// <returns>True if the data type is supported, false otherwise.</returns>
        public static bool IsDataTypeSupported(DataType dataType)
        {
            return DataTypeUtilities.IsDataTypeSupported(dataType);
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyDescriptor"/> class.
        /// </summary>
        /// <param name="id">The unique identifier of the dynamic property.</param>
        /// <param name="name">The name of the dynamic property.</param>
        /// <param name="resultType">The type of result of the dynamic property.</param>
        /// <param name="description">The description of the dynamic property.</param>
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyDescriptor"/> class with no
        /// description (the materials API's property descriptors, part 159).
        /// </summary>
        public DynamicPropertyDescriptor(Guid id, string name, DataType resultType)
            : this(id, name, resultType, null)
        {
        }

        public DynamicPropertyDescriptor(Guid id, string name, DataType resultType, string description)
            : this(id, name, resultType, description, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyDescriptor"/> class.
        /// </summary>
        /// <param name="id">The unique identifier of the dynamic property.</param>
        /// <param name="name">The name of the dynamic property.</param>
        /// <param name="resultType">The type of result of the dynamic property.</param>
        /// <param name="description">The description of the dynamic property.</param>
        /// <param name="parameterDescriptors">A sequence of parameter descriptors, or null.</param>
        public DynamicPropertyDescriptor(Guid id, string name, DataType resultType, string description, IEnumerable<DynamicPropertyParameterDescriptor> parameterDescriptors)
        {
            // An empty id is rejected because equality, hashing and the manager's lookups all key
            // on the id.
            if (Guid.Empty.Equals(id))
                throw new ArgumentOutOfRangeException("id", "id may not be empty.");
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullOrWhiteSpaceException("name");
            if (!IsDataTypeSupported(resultType))
                throw new ArgumentOutOfRangeException("resultType", string.Format("The result type '{0}' is not supported.", resultType));

            // Validation runs on the caller's sequence before it is copied, so a sequence that
            // yields different items each time could differ between the check and the stored
            // array.
            ValidateParameterDescriptors(parameterDescriptors);

            _id = id;
            // Brackets and parentheses are formula syntax, so they become braces; "Len(m)" is
            // stored as "Len{m}" and lookups by name must use the replaced form.
            _name = ReplaceUnsupportedCharacters(name);
            _resultType = resultType;
            _description = description ?? string.Empty;
            // Null becomes an empty array, so ParameterDescriptors is never null.
            _parameterDescriptors = parameterDescriptors == null ? new DynamicPropertyParameterDescriptor[] { } : parameterDescriptors.ToArray();

        }

        #endregion Constructors

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as DynamicPropertyDescriptor);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Hashes on id alone, which is consistent with Equals since equal descriptors share an
            // id; descriptors with the same id but other differing fields collide but compare
            // unequal.
            return _id.GetHashCode();
        }

        /// <inheritdoc/>
        public bool Equals(DynamicPropertyDescriptor other)
        {
            if (other == null)
                return false;

            if ((object)other == (object)this)
                return true;

            if (!_id.Equals(other._id))
                return false;
            if (!_name.Equals(other._name))
                return false;
            if (!_resultType.Equals(other._resultType))
                return false;
            if (!_description.Equals(other._description))
                return false;
            // Order matters: the same parameters in a different order are not equal.
            if (!Enumerable.SequenceEqual(_parameterDescriptors, other._parameterDescriptors))
                return false;

            return true;
        }

        #region Public Properties

        /// <summary>
        /// Gets the unique identifier of the dynamic property.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the name of the dynamic property.  This is guranteed to be unique to within the scope of the API
        /// that contains instructions that match the instructions produced by the dynamic property.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the default text to show in the text boxes of the formula editor.
        /// </summary>
        public string EditorText
        {
            get
            {
                // Counts the leading required parameters; validation guarantees none follow an
                // optional one, so this is the number of required parameters.
                int firstOptionalIndex = ParameterDescriptors.TakeWhile(parameter => parameter.IsRequired).Count();

                StringBuilder parametersBuilder = new StringBuilder();
                if (firstOptionalIndex > 0)
                {
                    // A parameter allowing several types gets no quotes, by treating it as
                    // Numeric. With required (Text, Numeric) the result is [Name("", )].
                    if (DataTypeUtilities.DoesDataTypeNeedQuotes(ParameterDescriptors.First().DataTypes.Count() == 1 ? ParameterDescriptors.First().DataTypes.First() : DataType.Numeric))
                    {
                        parametersBuilder.Append("(\"\"");
                    }
                    else
                    {
                        parametersBuilder.Append("(");
                    }

                    // Starts at 1 because the first parameter was written above without a leading
                    // comma.
                    for (int index = 1; index < firstOptionalIndex; index++)
                    {
                        if (DataTypeUtilities.DoesDataTypeNeedQuotes(ParameterDescriptors.ElementAt(index).DataTypes.Count() == 1 ? ParameterDescriptors.ElementAt(index).DataTypes.First() : DataType.Numeric))
                        {
                            parametersBuilder.Append(", \"\"");
                        }
                        else
                        {
                            parametersBuilder.Append(", ");
                        }
                    }

                    parametersBuilder.Append(")");
                }

                // With no required parameters no parentheses are emitted, giving just "[Name]".
                return string.Format("[{0}{1}]", Name, parametersBuilder.ToString());
            }
        }

        /// <summary>
        /// Gets the type of the result of a forumla that uses the dynamic property.
        /// </summary>
        public DataType ResultType
        {
            get { return _resultType; }
        }

        /// <summary>
        /// Gets the description of the dynamic property (for display to the user).
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets a sequence of parameters required when using the dynamic property in a formula.
        /// </summary>
        public IEnumerable<DynamicPropertyParameterDescriptor> ParameterDescriptors
        {
            get { return _parameterDescriptors; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Enforces the ordering rules: no null entries, required parameters before optional ones,
        /// and a repeating parameter only in last place.
        /// </summary>
        private static void ValidateParameterDescriptors(IEnumerable<DynamicPropertyParameterDescriptor> parameterDescriptors)
        {
            if (parameterDescriptors == null)
                return;

            bool encounteredOptionalParameter = false;
            bool encounteredRepeatingParameter = false;
            foreach (DynamicPropertyParameterDescriptor parameterDescriptor in parameterDescriptors)
            {
                if (parameterDescriptor == null)
                    throw new ArgumentException("A parameter descriptor is null.");
                if (encounteredRepeatingParameter)
                    throw new ArgumentException("Only the last parameter may be a repeating parameter.");
                if (encounteredOptionalParameter && parameterDescriptor.IsRequired)
                    throw new ArgumentException("A required parameter may not follow an optional parameter.");

                // Tracks only the previous parameter; since a required parameter after an optional
                // one throws, this is equivalent to "seen any optional".
                encounteredOptionalParameter = !parameterDescriptor.IsRequired;
                encounteredRepeatingParameter = parameterDescriptor.IsRepeating;
            }
        }

        private static string ReplaceUnsupportedCharacters(string name)
        {
            return name.Replace('(', '{')
                        .Replace(')', '}')
                        .Replace('[', '{')
                        .Replace(']', '}');
        }

        #endregion
    }
}
