using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using LormeNix.EntityTypes.Comparer;

namespace LormeNix.EntityTypes.Utility
{
  /// <summary>
  /// Specialized Collection helper class used for updating the structural content of an EntityTypeCollection in response to state 
  /// changes in the collection due to insertion or removal.
  /// </summary>
  /// <remarks>
  /// We need to make sure that the collection has the correct structural form and order to be operationally correct.
  /// This helper class assists the <see cref="EntityTypeCollection"/> in handling the required processing
  /// when a state change occurs.
  /// </remarks>
  internal class CollectionHelper
  {
    #region EntityTypeCollection

    /// <summary>
    /// Gets a new EntityType name that is unique for the passed in collection.
    /// </summary>
    /// <param name="coll">EntityTypeCollection to use for the creation of a unique surface. Can be null.</param>
    [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "NA" )]
    [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "coll can be null and method checks for this.")]
    public static string NewEntityTypeName( EntityTypeCollection coll )
    {
      int ix = 1;
      string retVal;
      bool nameAlreadyExists;
      do
      {
        // Tries format index 1, 2, 3 and so on until no name in the collection matches, ignoring
        // case. For example, if names 1 and 2 exist, the third format is returned.
        retVal = string.Format( ResourceHelper.GetString( "NewEntityTypeNameFormat" ), ix++ );

        // might not have the collection, and in that case, it will be unique since
        // there is nothing to match against.
        if( coll == null )
          break;

        nameAlreadyExists = false;

        // make certain it is unique, try another pass at it.
        foreach( EntityType t in coll )
        {
          if( string.Compare( t.Name, retVal, true ) == 0 )
          {
            nameAlreadyExists = true;
            break;
          }
        }
      } while( nameAlreadyExists );

      return retVal;
    }
    #endregion

    #region EntityTypeGroupCollection

    /// <summary>
    /// Gets a new EntityTypeGroup name that is unique for the passed in collection.
    /// </summary>
    /// <param name="coll">EntityTypeGroupCollection to use for the creation of a unique surface. Can be null.</param>
    [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "NA" )]
    [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "coll can be null and method checks for this.")]
    public static string NewEntityTypeGroupName( EntityTypeGroupCollection coll )
    {
      int ix = 1;
      string retVal;
      bool nameAlreadyExists;
      do
      {
        // Same scheme as entity type names, but with the group name format.
        retVal = string.Format( ResourceHelper.GetString( "NewEntityTypeGroupNameFormat" ), ix++ );

        // might not have the collection, and in that case, it will be unique since
        // there is nothing to match against.
        if( coll == null )
          break;

        nameAlreadyExists = false;

        // make certain it is unique, try another pass at it.
        foreach( EntityTypeGroup t in coll )
        {
          if( string.Compare( t.Name, retVal, true ) == 0 )
          {
            nameAlreadyExists = true;
            break;
          }
        }
      } while( nameAlreadyExists );

      return retVal;
    }
    #endregion

    #region EntityTypeSubGroupCollection

    /// <summary>
    /// Gets a new EntityTypeSubGroup name that is unique for the passed in collection.
    /// </summary>
    /// <param name="coll">EntityTypeSubGroupCollection to use for the creation of a unique surface. Can be null.</param>
    [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "NA" )]
    [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "coll can be null and method checks for this.")]
    public static string NewEntityTypeSubGroupName( EntityTypeSubGroupCollection coll )
    {
      int ix = 1;
      string retVal;
      bool nameAlreadyExists;
      do
      {
        // Same scheme as entity type names, but with the subgroup name format.
        retVal = string.Format( ResourceHelper.GetString( "NewEntityTypeSubGroupNameFormat" ), ix++ );

        // might not have the collection, and in that case, it will be unique since
        // there is nothing to match against.
        if( coll == null )
          break;

        nameAlreadyExists = false;

        // make certain it is unique, try another pass at it.
        foreach( EntityTypeSubGroup t in coll )
        {
          if( string.Compare( t.Name, retVal, true ) == 0 )
          {
            nameAlreadyExists = true;
            break;
          }
        }
      } while( nameAlreadyExists );

      return retVal;
    }
    #endregion
  }
}
