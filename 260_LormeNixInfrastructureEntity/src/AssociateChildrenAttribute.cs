using System;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>  
  /// Use this attribute to mark an entity field as 
  /// "Associate Children" of the entity.
  /// </summary>  
  [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
  public sealed class AssociateChildrenAttribute : Attribute
  {
    /// <summary>
    /// The schema, table and two id column names describe the link table that joins a parent to its
    /// children.
    /// </summary>
    private readonly string _tableSchemaName;
    private readonly string _tableName;
    private readonly string _parentIdFieldName;
    private readonly string _childIdFieldName;
    /// <summary>
    /// The order field is the only value left open after construction and stays null unless set as
    /// a named argument.
    /// </summary>
    private string _orderFieldName;

    /// <summary>
    /// Initializes a new instance of the <see cref="AssociateChildrenAttribute"/> class.
    /// </summary>
    /// <param name="tableSchemaName">Name of the table schema.</param>
    /// <param name="tableName">Name of the table.</param>
    /// <param name="parentIdFieldName">Name of the parent id field.</param>
    /// <param name="childIdFieldName">Name of the child id field.</param>
    public AssociateChildrenAttribute(string tableSchemaName, string tableName, string parentIdFieldName, string childIdFieldName)
    {
      // No argument is checked; any name may be null and is returned as given.
      _tableSchemaName = tableSchemaName;
      _tableName = tableName;
      _parentIdFieldName = parentIdFieldName;
      _childIdFieldName = childIdFieldName;
    }

    /// <summary>
    /// Gets the name of the table schema.
    /// </summary>
    public string TableSchemaName
    {
      get { return _tableSchemaName; }
    }

    /// <summary>
    /// Gets the name of the table.
    /// </summary>
    public string TableName
    {
      get { return _tableName; }
    }

    /// <summary>
    /// Gets the name of the parent id field.
    /// </summary>
    public string ParentIdFieldName
    {
      get { return _parentIdFieldName; }
    }

    /// <summary>
    /// Gets the name of the child id field.
    /// </summary>
    public string ChildIdFieldName
    {
      get { return _childIdFieldName; }
    }

    /// <summary>
    /// Gets or sets the name of the order field.
    /// </summary>
    public string OrderFieldName
    {
      get { return _orderFieldName; }
      set { _orderFieldName = value; }
    }
  }
}
