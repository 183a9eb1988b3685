using LormeNix.Infrastructure.BC;
using System;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;
using System.Collections.Generic;
namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
	/// <summary>This class represents a collection of the ProductProperty for the Logic Layer.</summary>
	public class ProductPropertiesBC : ChildEntityBC<ProductProperty>
	{
		
		/// <summary>This method creates the Entity.</summary>
		public static ProductProperty CreateEntity(ProductPropertyCalculationType calculationType, ProductPropertyType propertyType, Guid parentStructuresId, float propertyValue, Guid? formulaId, SqlBinary timeStamp)
		{
			// The second constructor argument is always 0 and a fresh Guid is drawn on every call,
			// so two calls never share an id.
			return new ProductProperty(parentStructuresId, 0, Guid.NewGuid(), propertyType, formulaId, calculationType, propertyValue, timeStamp);
		}

		/// <summary>
		/// The master container type is ignored; Structure is always the only valid parent type.
		/// </summary>
		public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
		{
			// Note that in order for it to be build correctly by the SmartGenerator, 
			// more than one parent master container types are needed. 
			// If there is only 1 Master container type, then please add the following to the configuration file.
			return new Type[] { typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure)};
		}
        /// <summary>
        /// This method retrieves the container data (flat, normalized) from the reader (using a DAC), applies the entity context to it, and creates all the entities,
        /// their parents, and stores it in the given container (the container data is a little like a LormeNix.Infrastructure.Entity.EntitiesInMasterContainer 
        /// but it can not or may not be an a LormeNix.Infrastructure.Entity.EntitiesInMasterContainer because the entities do not have to have ids)
        /// Done is this way because generated code (from the SmartGenerator) is the same for all masterContainers
        /// That container data is given to the ApplyDataToContainer object from there it gets processed into the container.
        /// </summary>
        /// <param name="dataReader"></param>
        /// <param name="masterContainerType"></param>
        /// <returns></returns>
		public override IEnumerable<EntitiesInMasterContainer> GetEntities(TypedDataReader dataReader, Type masterContainerType)
		{
			// ApplyConstraints is found in this class, because the constraints depend on the masterContainer.
			// To apply it in the framework, even more contexts would be needed.
			// Also the framework would/could become complex, because to do a reader.GetItem<T> in the framework, the framework would have to call different ApplyConstraint methods for each case... (easy if you call functions like that, but that is what we want to avoid..)

			IEntityCreator creator = DACMapper.Instance.GetDAC(DataContext, "ProductProperty") as IEntityCreator;

			// The number of dataSets that are present in the datareader. This can be computed by calculating the length of all types.
			// So its hardcoded here.
			List<Type> types = new List<Type>();
			// One type means one result set in the reader. Adding a type here adds a result set
			// that the loop will read and then advance past.
			types.Add(typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure));
			List<BaseEntity> entities = new List<BaseEntity>(); // total bll's of entities
			for (int i = 0; i < types.Count; i++)
			{
				// Every result set is read through the same ProductProperty creator, whatever type
				// the list holds at that index.
				entities.AddRange(creator.CreateEntities(dataReader));
				// read the next dataSet only when it does exists, to avoid an IndexOutOfRangeException
				if (i < (types.Count - 1))
				{
					// NextResult is skipped after the last set, so with one type the reader is
					// never advanced.
					dataReader.NextResult();
				}
			}

			// the 2d parameter is the valid parent types for childrenOfMasterContainer.
			// The 3th parameter is a total of all values, that could later also be a value of another EntityType,
			// then this EntityType can't be used anymore for the ApplyContainerData.
			EntitiesInMasterContainer container = new EntitiesInMasterContainer(typeof(ProductProperty), GetParentTypesForChildrenOfMasterContainer(masterContainerType), entities);
			// The sequence always holds exactly one container, even when the reader yields no
			// entities.
			return new EntitiesInMasterContainer[] { container };
		}
	}
}
