using System;
using System.Data.Common;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Security;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Infrastructure.ManagerBC
{
   internal class LormeNixTransactionScope : DisposableObject, ITransactionScopedDataContext, ITransactionScope
   {
      /// <summary>
      /// The context is passed by ref because the outermost scope replaces the caller's context
      /// with itself. Later calls made through that context then share the same connection and
      /// transaction.
      /// </summary>
      public static ITransactionScope CreateTransactionScope(ref IDataContext dataContext)
      {
         // create a new one for the outer-most scope
         var tsDataContext = dataContext as LormeNixTransactionScope;
         // A context that is already a scope means nesting. In that case an inner scope is
         // returned, and it only records its outcome on the outer scope.
         if (tsDataContext == null)
         {
            return new LormeNixTransactionScope(ref dataContext);
         }
         else
         {
            return new InnerTransactionScope(tsDataContext);
         }
      }

      #region Inner class InnerTransactionScope

      // This nested class is used for inner scopes; the inner class behaves exactly like the outer class, 
      // but all commits are in fact converted to no-ops unless rollback has been called; in the latter case,
      // any rollback in the inner class will cause the top-level commit to throw an exception (so that only
      // that one top-level commit throws an exception)
      private class InnerTransactionScope : DisposableObject, ITransactionScope
      {
         private bool _alreadyCommittedOrRolledBack;

         /// <summary>
         /// Keeps reference to the outer scope
         /// </summary>
         private LormeNixTransactionScope _outerScope;

         public InnerTransactionScope(LormeNixTransactionScope outerScope)
         {
            _outerScope = outerScope;
         }

         void ITransactionScope.Commit()
         {
            if (_alreadyCommittedOrRolledBack)
            {
               throw new InvalidOperationException("Transaction has already been committed or rolled back");
            }

            // A commit is refused once any sibling inner scope has rolled back, so partial work
            // never looks successful.
            if (_outerScope._rollbackCalledInInnerTransactionScope)
            {
               throw new InvalidOperationException("Other transactions have been rolled back - should never commit anymore!");
            }

            // An inner commit does not touch the database. Only the outermost scope commits the
            // real transaction.
            _alreadyCommittedOrRolledBack = true;
         }

         void ITransactionScope.Rollback()
         {
            if (_alreadyCommittedOrRolledBack)
            {
               throw new InvalidOperationException("Transaction has already been committed or rolled back");
            }

            // The rollback is recorded on the outer scope, which makes the outermost Commit throw.
            // The caller then has to call Rollback there.
            _outerScope._rollbackCalledInInnerTransactionScope = true;
            _alreadyCommittedOrRolledBack = true;
         }

         protected override void DisposeManagedResources()
         {
            // An inner scope disposed without a decision counts as a rollback, so a skipped
            // Commit, for example after an exception, poisons the outer commit.
            if (!_alreadyCommittedOrRolledBack)
            {
               ((ITransactionScope) this).Rollback();
            }
         }

         protected override void DisposeUnmanagedResources()
         {
         }
      }
      
      #endregion

      #region Variables and Properties

      private bool _rollbackCalledInInnerTransactionScope;
      DataContextMode _mode;
      byte[] _connectionString;

      DbTransaction _transaction;

      public DbTransaction Transaction
      {
         get { return _transaction; }
         private set
         {
            _transaction = value;
         }
      }

      bool _alreadyCommittedOrRolledBack;

      Database _database;
      DbConnection _dbConnection;

      #endregion


      #region Construction
      private LormeNixTransactionScope(ref IDataContext dataContext)
      {
         // The mode is copied because the caller's context reference is overwritten at the end of
         // the constructor.
         _mode = dataContext.Mode;

         // store connection string for ourselves using very light encryption
         _connectionString = StringEncryptor.Instance.Encrypt(dataContext.ConnectionString);

         _database = DatabaseFactoryWrapper.CreateDatabase(dataContext);

         _dbConnection = _database.CreateConnection();
         // The connection is opened and the transaction started immediately. If either step
         // throws, the caller's context is left unchanged, because the reassignment below is never
         // reached.
         try
         {
            _dbConnection.Open();
            Transaction = _dbConnection.BeginTransaction();
         }
         catch
         {
            _dbConnection.Dispose();
            throw;
         }

         //Override the data context given to the caller with this
         dataContext = this;
      }
      #endregion

      #region IDisposableEvent

      protected override void DisposeManagedResources()
      {
         // Disposing without Commit or Rollback rolls back the database transaction, so
         // uncommitted work is discarded.
         if (!_alreadyCommittedOrRolledBack && Transaction != null)
         {
            Rollback();
         }

         // The transaction is disposed before its connection and set to null, so VerifyState
         // rejects any later Commit or Rollback.
         if (Transaction != null)
         {
            Transaction.Dispose();
            Transaction = null;
         }

         if (_dbConnection != null)
         {
            _dbConnection.Dispose();
            _dbConnection = null;
         }

         _database = null;
      }

      protected override void DisposeUnmanagedResources()
      {
      }

      #endregion

      #region ITransactionScopedDataContext

      public DataContextMode Mode
      {
         get { return _mode; }
      }

      public string ConnectionString
      {
         get { return StringEncryptor.Instance.Decrypt(_connectionString); }
      }

      public void Commit()
      {
         VerifyState();

         // When an inner scope has rolled back, the real commit is blocked. The flag is not
         // cleared, so afterwards only Rollback or Dispose can end this scope.
         if (_rollbackCalledInInnerTransactionScope)
         {
            throw new InvalidOperationException("Inner transaction scopes have called Rollback - cannot call Commit at this point, have to call Rollback!");
         }

         // The flag is set before the database call. If Transaction.Commit throws, Dispose will
         // not attempt a second rollback.
         _alreadyCommittedOrRolledBack = true;
         Transaction.Commit();
      }

      public void Rollback()
      {
         VerifyState();

         // Note: We don't check for _rollbackCalledInInnerTransactionScope here, since Rollback and Commit
         // have an unbalanced relationship for inner scopes (only Commit will fail)

         _alreadyCommittedOrRolledBack = true;
         Transaction.Rollback();
      }

      /// <summary>
      /// Commit and Rollback may each be called only once, and only while the transaction still
      /// exists.
      /// </summary>
      private void VerifyState()
      {
         if (_alreadyCommittedOrRolledBack)
         {
            throw new InvalidOperationException("Transaction has already been committed or rolled back");
         }

         if (Transaction == null)
         {
            throw new InvalidOperationException("Transaction is not initialized!");
         }
      }

      #endregion

   }
}
