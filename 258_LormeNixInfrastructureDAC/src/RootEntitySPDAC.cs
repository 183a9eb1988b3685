using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// An abstract generic class for all Stored Procedure oriented data access components at the root level of an object hierarchy.
    /// </summary>
    /// <typeparam name="TEntity">
    /// A generic parameter constrained to a <see cref="Entity.BaseEntity" />
    /// that indicates the class of the object associated with this data access component.
    /// </typeparam>
    /// <remarks>
    /// <para>
    /// <see cref="RootEntitySPDAC{TEntity}" /> adds the minimal amount of functionality to it's generic parameter
    /// type: <typeparamref name="TEntity" />. This data access component is specific to stored procedures and should be used if you are building a data structure or API
    /// that exclusive relies of the stored procedures for data modification. Typically this data access component is effectefctively skipping
    /// a few CRUD abtractions in favor of utilizing the inherent efficiencies and functionality of stored procedures.
    /// </para>
    /// <para>
    /// This class directly overrides the values for <see cref="BaseDAC{TEntity}.SetSqlText" /> and
    /// <see cref="BaseDAC{TEntity}.StatementsAreStoredProcs" />, and loads the <see cref="BaseDAC{TEntity}.SqlCollection" />
    /// with the appropiate SQL text. As a result, <see cref="RootEntitySPDAC{TEntity}" /> does not expose any of the unnecessary functionality defined in the
    /// base Data Access Component classes. This eases use of the component and removes the confusion around which members to use and which ones have to be overriden.
    /// </para>
    /// <para>
    /// <see cref="RootEntitySPDAC{TEntity}" /> can be used directly in your data structures' DAL project by declaring a class of type <see cref="RootEntitySPDAC{TEntity}" />.
    /// </para>
    /// <para>For learning purposes, an implementation is provided in the example code below.</para>
    /// </remarks>
    /// <example>
    /// <para>
    /// The following C# code example demonstrates the creation of a data access component at the root level of the hierarchy implementing a <see cref="RootEntitySPDAC{TEntity}" /> class.
    /// Then a CreateEntity("DataReader") method was implemented, which returns a specific instance of <see cref="BaseEntity" />.
    /// In your application, you might implement methods like: <see cref="M:BaseDAC{TEntity}.Insert(TEntity)" />, <see cref="M:RootEntityDAC{TEntity}.GetById(System.Guid,System.Nullable{System.Int64})" />,
    /// <see cref="M:RootEntityDAC{TEntity}.GetAllItems(System.Type,System.Guid,System.Nullable{System.Int64})" />, <see cref="M:RootEntityDAC{TEntity}.GetIdsByParent(System.Type,System.Guid,System.Nullable{System.Int64})" />,
    /// <see cref="M:BaseDAC{TEntity}.Update(System.Type,System.Guid,TEntity)" />, and <see cref="M:BaseDAC{TEntity}.Delete(System.Type,System.Guid,System.Guid)" />.
    /// </para>
    /// <para>
    /// In the example, initially the class is defined as a child (which derives from <see cref="RootEntityDAC{TEntity}"/>).
    /// One overriden method, <see cref="RootEntityDAC{TEntity}.GetEntityQueryStatement"/>, has an example implementation below it in the code.
    /// The other methods, <see cref="RootEntityDAC{TEntity}.GetIdsQueryStatement(System.Type)"/>, <see cref="RootEntityDAC{TEntity}.GetIdColumnName"/>, <see cref="RootEntityDAC{TEntity}.FillEntityQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database,ref System.Data.Common.DbCommand,System.Guid)"/>, <see cref="RootEntityDAC{TEntity}.FillIdsQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database,ref System.Data.Common.DbCommand,System.Type,System.Guid)"/>,
    /// <see cref="RootEntityDAC{TEntity}.FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database,ref System.Data.Common.DbCommand,TEntity)"/>, <see cref="BaseDAC{TEntity}.FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database,ref System.Data.Common.DbCommand,TEntity,System.Type,System.Guid)"/>, and <see cref="BaseDAC{TEntity}.CreateEntity(TypedDataReader)"/>, were allowed to default to the base classes in this example.
    /// In most cases your project's requirements will require implementing other methods as needed.
    /// </para>
    /// <code source="../Code Examples/DataAccessComponents/DataAccessComponentOverview/DataAccessComponentRootSp.cs" region="DataAccessComponentRootSp" lang="cs" />
    /// </example>
    public abstract class RootEntitySPDAC<TEntity> : RootEntityDAC<TEntity> where TEntity : BaseEntity
    {
        protected RootEntitySPDAC()
        {
            // Every derived DAC treats its statement strings as stored procedure names when
            // commands are built with this flag.
            StatementsAreStoredProcs = true;
        }
    }
}
