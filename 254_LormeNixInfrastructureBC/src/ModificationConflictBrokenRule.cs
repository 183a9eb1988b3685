using System; using LormeNix.Foundation.Core;
using System.Data.SqlTypes;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// Broken rule that is used for the case where the entity is already deleted or modified.
    /// </summary>
    [Serializable]
    public class ModificationConflictBrokenRule : BrokenRule
    {
        /// <summary>
        /// The timestamp the caller expected. It differs from the current row when the row changed
        /// first.
        /// </summary>
        SqlBinary _timeStamp;

        /// <summary>
        /// Construct instance of ModificationConflictBrokenRule with given entity which is being edited.
        /// </summary>
        /// <param name="entity">Entity object</param>
        /// <param name="timeStamp">Expected time stamp of modified entity.</param>
        public ModificationConflictBrokenRule(BaseEntity entity, SqlBinary timeStamp)
            : base(entity, Resources.Entity_Already_Modified)
        {
            _timeStamp = timeStamp;
        }

        /// <summary>Id of the entity that was modified.</summary>
        public Guid EntityId => ((BaseEntity)ValidatedObject).Id;

        /// <summary>
        /// Expected time stamp when entity was updated.
        /// </summary>
        public SqlBinary TimeStamp
        {
            get { return _timeStamp; }
        }

        /// <summary>
        /// Get UI prompt message.
        /// </summary>
        public string UserPrompt
        {
            // The prompt is separate from the rule message so the UI can ask the user how to
            // resolve the conflict.
            get { return Resources.TimeStamp_Conflict_Message; }
        }
    }
}
