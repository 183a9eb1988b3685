/*
 * Declares a disposable type constructed from a connection string, with entry points named for
 * commit, rollback, and committing consider lists or substitution rules.
 */
using System;
using System.Data.SqlClient;

namespace Daldaren.Materials
{
	public class SqlCommit : IDisposable
	{
        public SqlCommit(string connectionString)
        { }

        public void DoCommit()
		{}

		public void DoRollback()
		{}

		public void Dispose()
		{}

        public void CommitOnlyConsiderLists(ConsiderLists considerListsToCommit)
        { }

        internal void CommitSubstitutionRules(SubstitutionRules substitutionRulesToCommit)
        {
        }
    }
}
