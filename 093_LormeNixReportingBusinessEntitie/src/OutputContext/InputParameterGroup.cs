namespace LormeNix.Reporting.BusinessEntities.OutputContext
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Reporting.SystemHelper;

    /// <summary>
    /// A collection of one or more input parameters that requires cascaded filtering based on some criteria.
    /// </summary>
    [System.SerializableAttribute]
    public class InputParameterGroup : CacheableEntity
    {
        /// <summary>
        /// The name of this input parameter group.
        /// </summary>
        private string _name;

        /// <summary>
        /// Input parameters belonging to this group.
        /// </summary>
        private EntityCollection<InputParameter> _inputParameters;

        /// <summary>
        /// Backing field for read-only input parameters.
        /// </summary>
        [System.NonSerializedAttribute]
        [ClientOnlyAttribute]
        private ReadOnlyObservableCollection<InputParameter> _readOnlyInputParameters;

        /// <summary>
        /// Gets the name of the input parameter group.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the input parameters belonging to this group.
        /// </summary>
        public IReadOnlyList<InputParameter> InputParameters
        {
            get
            {
                // The list handed out is a read-only view over the same collection that
                // GetEditableInputParameters returns, created on first access and kept in the
                // backing field, so edits made through the editable collection show up here.
                return CollectionHelper.LazyCreateReadOnlyObservableCollection<InputParameter>(
                    _inputParameters,
                    ref _readOnlyInputParameters);
            }
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="InputParameterGroup"/> class.
        /// </summary>
        public InputParameterGroup()
        {
            // The parameterless constructor leaves the name null, so Name may be null for groups
            // created this way.
            _inputParameters = new EntityCollection<InputParameter>();
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="InputParameterGroup"/> class.
        /// </summary>
        /// <param name="name">The display name of the group.</param>
        public InputParameterGroup(string name)
        {
            _name = name;
            _inputParameters = new EntityCollection<InputParameter>();
        }

        /// <summary>
        /// Returns the live backing collection rather than a copy; callers that add or remove
        /// parameters change the group directly and the read-only view follows.
        /// </summary>
        public EntityCollection<InputParameter> GetEditableInputParameters()
        {
            return _inputParameters;
        }
    }
}
