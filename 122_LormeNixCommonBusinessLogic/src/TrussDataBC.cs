namespace LormeNix.Common.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlTypes;

    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.DataAccess;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// The Business Component for Truss Data
    /// </summary>
    public class TrussDataBC : FileStorageBC<TrussData>, ISaveBulkChangesBC
    {
        #region Methods

        /// <summary>
        /// Executes the custom function.
        /// </summary>
        /// <param name="customFunction">The custom function.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>An object.</returns>
        public object ExecuteCustomFunction(CustomFunction customFunction, params object[] parameters)
        {
            // Set a default return value
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.GetFileLocation:
                    {
                        this.VerifyParameters<Guid>(customFunction, parameters);

                        // Every custom function takes exactly one argument, checked by
                        // VerifyParameters before the cast.
                        result = this.GetFileLocation((Guid)parameters[0]);
                        break;
                    }

                case CustomFunction.GetComponentName:
                    {
                        this.VerifyParameters<Guid>(customFunction, parameters);

                        result = this.GetComponentName((Guid)parameters[0]);
                        break;
                    }

                case CustomFunction.GetTimestamp:
                    {
                        this.VerifyParameters<Guid>(customFunction, parameters);

                        result = this.GetTimestamp((Guid)parameters[0]);
                        break;
                    }

                case CustomFunction.InsertComponentFile:
                    {
                        this.VerifyParameters<IEnumerable<TrussData>>(customFunction, parameters);

                        result = this.InsertComponentFile((IEnumerable<TrussData>)parameters[0]);
                        break;
                    }

                case CustomFunction.UpdateComponentFile:
                    {
                        this.VerifyParameters<TrussData>(customFunction, parameters);

                        result = this.UpdateComponentFile((TrussData)parameters[0]);
                        break;
                    }

                case CustomFunction.InsertOrUpdateComponentFile:
                    {
                        this.VerifyParameters<TrussData>(customFunction, parameters);

                        result = this.InsertOrUpdateComponentFile((TrussData)parameters[0]);
                        break;
                    }

                case CustomFunction.DeleteComponentFile:
                    {
                        this.VerifyParameters<IEnumerable<Guid>>(customFunction, parameters);

                        result = this.DeleteComponentFile((IEnumerable<Guid>)parameters[0]);
                        break;
                    }

                // Unknown function values are reported through VerifyNotImplementedFunction
                // instead of returning null silently.
                default:
                    {
                        this.VerifyNotImplementedFunction(customFunction);
                        break;
                    }
            }

            return result;
        }

        private SqlBinary GetTimestamp(Guid guid)
        {
            return ((TrussDataDAC)this.DAC).GetTimestamp(guid);
        }

        private IList<BrokenRule> InsertOrUpdateComponentFile(TrussData truss)
        {
            bool exists;

            // Existence is checked first; if it cannot be determined, neither insert nor update
            // runs and the single broken rule is returned.
            var brokenRules = this.CheckIfEntityExists(truss.Id, out exists);
            if (brokenRules.Count == 0)
            {
                // Chooses update for an existing id and insert otherwise, so callers need not know
                // whether the file is already stored.
                if (exists)
                {
                    brokenRules.AddRange(this.Update(truss));
                }
                else
                {
                    brokenRules.AddRange(this.Insert(truss));
                }
            }

            return brokenRules;
        }

        private IList<BrokenRule> DeleteComponentFile(IEnumerable<Guid> guids)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            foreach (Guid guid in guids)
            {
                // A delete needs the current stored timestamp, so it is read per id just before
                // deleting, which makes the delete match the latest row version.
                var trussData = new TrussData(guid);
                trussData.TimeStamp = this.GetTimestamp(guid);
                // Each iteration replaces the list, so only the broken rules of the last attempted
                // delete are returned.
                brokenRules = this.Delete(trussData);
                if (brokenRules.Count > 0)
                {
                    // Stops at the first failure; earlier ids remain deleted and later ids are not
                    // attempted.
                    break;
                }
            }

            // An empty id sequence returns an empty list.
            return brokenRules;
        }

        private IList<BrokenRule> UpdateComponentFile(TrussData entity)
        {
            var brokenRules = base.Update(entity);
            return brokenRules;
        }

        private IList<BrokenRule> InsertComponentFile(IEnumerable<TrussData> trusses)
        {
            // Starts as null, so an empty sequence of trusses returns null rather than an empty
            // list.
            List<BrokenRule> brokenRules = null;
            foreach (TrussData truss in trusses)
            {
                // Inserts run one at a time; the loop stops at the first failure, leaving earlier
                // inserts in place.
                brokenRules = this.Insert(truss);
                if (brokenRules.Count > 0)
                {
                    break;
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Gets a file's location given its id.
        /// </summary>
        /// <param name="id">The Guid of the file.</param>
        /// <returns>The path to the file.</returns>
        private string GetFileLocation(Guid id)
        {
            return ((TrussDataDAC)this.DAC).GetFileLocation(id);
        }

        /// <summary>
        /// Gets a file's name given its id.
        /// </summary>
        /// <param name="id">The Guid of the file.</param>
        /// <returns>The name of the file within the database.</returns>
        private string GetComponentName(Guid id)
        {
            return ((TrussDataDAC)this.DAC).GetComponentName(id);
        }

        #region ICustomBC Members

        /// <summary>
        /// Execute the requested custom function
        /// </summary>
        /// <param name="customFunction">The custom function enumeration that should be executed.</param>
        /// <param name="parameters">The parameters that are associated with that function.</param>
        /// <returns>The requested data.</returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Rejects enums of another type before the cast to this component's CustomFunction.
            this.VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Checks if an entity exists.
        /// </summary>
        /// <param name="guid">The id of the entity.</param>
        /// <param name="exists">if set to <c>true</c> [exists].</param>
        /// <returns>
        /// A list of broken rules if an error occurs otherwise an empty list.
        /// </returns>
        public List<BrokenRule> CheckIfEntityExists(Guid guid, out bool exists)
        {
            var brokenRules = new List<BrokenRule>();
            // The data access call returns a nullable result; null means the check itself failed
            // rather than that the entity is absent.
            var result = ((TrussDataDAC)this.DAC).CheckIfEntityExists(guid);
            if (result.HasValue)
            {
                exists = result.Value;
            }
            else
            {
                // The out value must be assigned on every path; false here is only a placeholder,
                // and callers must look at the broken rules first.
                exists = false;
                brokenRules.Add(new BrokenRule("Could not determine if an entity is referenced in [Common].[ComponentFiles].", null, null));
            }

            return brokenRules;
        }
        #endregion
        #endregion

        #region ISaveBulkChangesBC Members

        /// <summary>
        /// Implements the AfterDatabaseDelete  method for the <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s that have already been deleted.
        /// </param>
        /// <returns>
        /// A collection of <see cref="BrokenRule"/> objects.
        /// </returns>
        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            // The bulk-change hooks and validations below add no rules of their own and always
            // report success.
            return new BrokenRule[0];
        }

        /// <summary>
        /// Implements the AfterDatabaseInsert  method for the <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s that have already been inserted.
        /// </param>
        /// <returns>
        /// A collection of <see cref="BrokenRule"/> objects.
        /// </returns>
        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            return new BrokenRule[0];
        }

        /// <summary>
        /// Implements the AfterDatabaseUpdate  method for the <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s that have already been updated.
        /// </param>
        /// <returns>
        /// A collection of <see cref="BrokenRule"/> objects.
        /// </returns>
        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            return new BrokenRule[0];
        }

        /// <summary>
        /// Implements the BeforeDatabaseDelete  method for the <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s to be deleted.
        /// </param>
        /// <returns>
        /// A collection of <see cref="BrokenRule"/> objects.
        /// </returns>
        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new BrokenRule[0];
        }

        /// <summary>
        /// Implements the BeforeDatabaseInsert  method for the <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s to be inserted.
        /// </param>
        /// <returns>
        /// A collection of <see cref="BrokenRule"/> objects.
        /// </returns>
        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            return new BrokenRule[0];
        }

        /// <summary>
        /// Implements the BeforeDatabaseUpdate  method for the <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s to be updated.
        /// </param>
        /// <returns>
        /// A collection of <see cref="BrokenRule"/> objects.
        /// </returns>
        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new BrokenRule[0];
        }

        /// <summary>
        /// Implements the Delete method for the <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s that are to be deleted.
        /// </param>
        /// <returns>
        /// <para>A collection of <see cref="BrokenRule"/> objects.</para>
        /// <para>An empty collection is returned if no errors occur.</para>
        /// </returns>
        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            // Bulk delete, insert and update go straight to the base bulk implementations.
            return this.DeleteBulkChanges(entities);
        }

        /// <summary>
        /// Implements the Insert method for the <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s that are to be inserted.
        /// </param>
        /// <param name="entityParentInfoCollection">
        /// The parent <see cref="EntityParentInfo"/>s for each <see cref="BaseEntity"/> in the entities
        /// collection.
        /// </param>
        /// <returns>
        /// <para>A collection of <see cref="BrokenRule"/> objects.</para>
        /// <para>An empty collection is returned if no errors occur.</para>
        /// </returns>
        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return this.InsertBulkChanges(entities, entityParentInfoCollection);
        }

        /// <summary>
        /// Implements the Update method for the <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s that are to be updated.
        /// </param>
        /// <returns>
        /// <para>A collection of <see cref="BrokenRule"/> objects.</para>
        /// <para>An empty collection is returned if no errors occur.</para>
        /// </returns>
        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            return this.UpdateBulkChanges(entities);
        }

        /// <summary>
        /// Implements the ValidateForDatabaseDelete method for the 
        ///  <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s to be checked.
        /// </param>
        /// <returns>
        /// A collection of <see cref="BrokenRule"/> objects.
        /// </returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            return new BrokenRule[0];
        }

        /// <summary>
        /// Implements the ValidateForDatabaseInsert method for the
        /// <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s to be checked.
        /// </param>
        /// <param name="entityParentInfoCollection">
        /// The parent <see cref="EntityParentInfo"/>s for each <see cref="BaseEntity"/> in the entities
        /// collection.
        /// </param>
        /// <returns>
        /// A collection of <see cref="BrokenRule"/> objects.
        /// </returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return new BrokenRule[0];
        }

        /// <summary>
        /// Implements the ValidateForDatabaseInsert method for the
        /// <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s to be checked.
        /// </param>
        /// <returns>
        /// A collection of <see cref="BrokenRule"/> objects.
        /// </returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
            return new BrokenRule[0];
        }

        /// <summary>
        /// Implements the ValidateForDatabaseUpdate method for the
        /// <see cref="ISaveBulkChangesBC"/> interface.
        /// </summary>
        /// <param name="entities">
        /// The <see cref="BaseEntity"/>s to be checked.
        /// </param>
        /// <returns>
        /// A collection of <see cref="BrokenRule"/> objects.
        /// </returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
            return new BrokenRule[0];
        }
        #endregion
        #region Nested Types

        /// <summary>
        /// Enumerates all the custom functions of the business component.
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Gets the file location.
            /// </summary>
            GetFileLocation,

            /// <summary>
            /// Gets the name of the component.
            /// </summary>
            GetComponentName,

            /// <summary>
            /// Gets the time stamp.
            /// </summary>
            GetTimestamp,

            /// <summary>
            /// Inserts the component file.
            /// </summary>
            InsertComponentFile,

            /// <summary>
            /// Updates the component file.
            /// </summary>
            UpdateComponentFile,

            /// <summary>
            /// Inserts or updates the component file.
            /// </summary>
            InsertOrUpdateComponentFile,

            /// <summary>
            /// Deletes the component file.
            /// </summary>
            DeleteComponentFile
        }

        #endregion
    }
}
