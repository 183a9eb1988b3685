namespace LormeNix.Infrastructure.ManagerBC
{
  using System;
  using System.Collections;
  using System.Reflection;
  using LormeNix.Foundation.Utilities;
  using LormeNix.Infrastructure.BC;
  using LormeNix.Infrastructure.Entity;

  /// <summary>
  /// Represents the many to many relation manager BC.
  /// </summary>
  public class ManyToManyRelationManagerBC :
      RootEntityManagerBC<ManyToManyRelation, ManyToManyRelationManagerBC>
  {
    #region Static Methods

    /// <summary>
    /// Realizes the associate children in entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="childCollectionInEntity">The child collection in entity.</param>
    /// <returns></returns>
    public static bool RealizeAssociateChildrenInEntity(
        BaseEntity entity,
        IList childCollectionInEntity)
    {
      // Only fields marked with AssociateChildrenAttribute are considered; an entity with none
      // returns false.
      FieldInfo[] fieldInfos = ReflectionHelper.GetFields(
          entity,
          HasAssociateChildrenAttribute);

      foreach (FieldInfo field in fieldInfos)
      {
        object value = field.GetValue(entity);

        // Reference equality: the caller must pass the very list instance held in the field, not a
        // copy with the same items. Only the first matching field is realized.
        if (value is IList && value == childCollectionInEntity)
        {
          return RealizeAssociateChild(
              field,
              entity,
              childCollectionInEntity);
        }
      }

      // Reached when no attributed field holds this exact list instance.
      return false;
    }

    /// <summary>
    /// Realizes the associate children in entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <returns></returns>
    public static bool RealizeAssociateChildrenInEntity(BaseEntity entity)
    {
      // Every attributed field is attempted even after one fails; the result is false if any
      // single field could not be realized.
      bool allRealized = true;

      FieldInfo[] fieldInfos = ReflectionHelper.GetFields(
          entity,
          HasAssociateChildrenAttribute);

      foreach (FieldInfo field in fieldInfos)
      {
        // A field that is not an IList yields null here and is passed on as the list to fill.
        var list = field.GetValue(entity) as IList;

        if (!RealizeAssociateChild(
            field, entity, list))
        {
          allRealized = false;
        }
      }

      return allRealized;
    }

    /// <summary>
    /// Determines whether [has associate children attribute].
    /// </summary>
    /// <param name="field">The field.</param>
    /// <returns>
    /// 	<c>true</c> if [has associate children attribute] [the specified field].; otherwise, <c>false</c>.
    /// </returns>
    public static bool HasAssociateChildrenAttribute(FieldInfo field)
    {
      return ReflectionHelper.GetCustomAttribute
                 <AssociateChildrenAttribute>(field) != null;
    }

    /// <summary>
    /// Creates the removed change.
    /// </summary>
    /// <param name="containerEntity">The container entity.</param>
    /// <param name="childInRelation">The child in relation.</param>
    /// <returns></returns>
    public static ChangedEntity CreateRemovedChange(
        BaseEntity containerEntity,
        BaseEntity childInRelation)
    {
      // Throws ArgumentOutOfRangeException unless exactly one attributed field on the container
      // has the child's type as its generic argument.
      FieldInfo childField = GetChildField(
          containerEntity,
          childInRelation.GetType());

      AssociateChildrenAttribute attr =
          ReflectionHelper.GetCustomAttribute
              <AssociateChildrenAttribute>(childField);

      // The relation row is keyed by container id, container type, child id and the field's
      // attribute, so the same pair under two different attributed fields are distinct relations.
      ManyToManyRelation entity = new ManyToManyRelation(
          containerEntity.Id,
          containerEntity.GetType(),
          childInRelation.Id,
          attr);

      // The field name records which association list the removal belongs to.
      return ChangedEntityHelper.CreateChangedEntity(
          entity,
          containerEntity,
          childField.Name,
          ChangedStatus.Removed);
    }
    #endregion

    #region PartialSpecification methods

    /// <summary>
    /// Realizes the specified relation.
    /// </summary>
    /// <param name="entity">The relation.</param>
    /// <returns></returns>
    protected override bool Realize(ManyToManyRelation entity)
    {
      // There is nothing to do because all we need to fetch the related children
      // are the key for the ManyToManyRelation.
      return true;
    }
    #endregion Partial methods

    #region Private implementation

    /// <summary>
    /// Gets the child field.
    /// </summary>
    /// <param name="containerEntity">The container entity.</param>
    /// <param name="childType">The type of the child.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    private static FieldInfo GetChildField(
        BaseEntity containerEntity,
        Type childType)
    {
      // Passes childType through as the extra argument to CheckCustomAttribute for each field.
      var fieldInfos =
          ReflectionHelper.GetFields
              <Type>(
                  containerEntity,
                  CheckCustomAttribute,
                  childType);

      // Zero matches and ambiguous multiple matches are both rejected, because the removal needs
      // one unique field.
      if (fieldInfos.Length != 1)
      {
        throw new ArgumentOutOfRangeException();
      }

      return fieldInfos[0];
    }

    /// <summary>
    /// Checks the custom attribute.
    /// </summary>
    /// <param name="fieldInfo">The field info.</param>
    /// <param name="childType">Type of the child.</param>
    /// <returns></returns>
    private static bool CheckCustomAttribute(FieldInfo fieldInfo, Type childType)
    {
      if (!HasAssociateChildrenAttribute(fieldInfo))
      {
        return false;    // Handle no custom attribute.
      }

      // Compares the list's element type, so a field such as List<X> matches only child type X
      // exactly, not a subclass of X.
      Type genericType = ReflectionHelper.GetGenericArgumentType(fieldInfo.FieldType);

      return genericType == childType;
    }

    /// <summary>
    /// Realizes the associate child.
    /// </summary>
    /// <param name="field">The field.</param>
    /// <param name="entity">The entity.</param>
    /// <param name="listToFill">The list to fill.</param>
    /// <returns></returns>
    private static bool RealizeAssociateChild(
        FieldInfo field,
        BaseEntity entity,
        IList listToFill)
    {
      AssociateChildrenAttribute attr =
          ReflectionHelper.GetCustomAttribute
              <AssociateChildrenAttribute>(field);

      Type childType = ReflectionHelper.GetGenericArgumentType(field.FieldType);

      Guid parentId = entity.Id;

      // Asks the relation store for child ids tied to this parent and attribute; the result is
      // cast straight to Guid[].
      Guid[] childrenIds =
          (Guid[])TransactionManager.DefaultInstance.ExecuteCustomFunction(
              ManyToManyRelationBC.CustomFunction.GetManyToManyEntityByContainerId,
              typeof(ManyToManyRelation),
              parentId,
              attr);

      // An association with no children counts as realized; the list is left untouched.
      if (childrenIds == null || childrenIds.Length == 0)
      {
        return true;
      }

      // The child manager is looked up by the child's simple type name, so two types with the same
      // name in different namespaces resolve to the same manager.
      IRootEntityManagerBC childManagerBC =
          ManagerBCMapper.Instance.GetManagerBC(childType.Name)
              as IRootEntityManagerBC;

      // Without a root manager for the child type, nothing is filled and the field is reported as
      // not realized.
      if (childManagerBC == null)
      {
        return false;
      }

      if (listToFill == null)
      {
        Type listType = field.FieldType.IsInterface || field.FieldType.IsAbstract
            ? typeof(System.Collections.Generic.List<>).MakeGenericType(childType)
            : field.FieldType;
        listToFill = (IList)Activator.CreateInstance(listType);
        field.SetValue(entity, listToFill);
      }

      foreach (Guid childId in childrenIds)
      {
        // Passing a null database id means the lookup goes by the Guid alone.
        BaseEntity child = childManagerBC.Get(childId, null);

        // Avoids duplicates when the list is realized more than once. A null child from Get would
        // still be added once.
        if (!listToFill.Contains(child))
        {
          listToFill.Add(child);
        }
      }

      return true;
    }
    #endregion
  }
}
