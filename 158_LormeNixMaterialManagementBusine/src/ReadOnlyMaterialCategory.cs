/*
 * Immutable category views built from an id, a name and a user-defined flag; the material variant
 * adds only a shape and a stock-length flag. Members that would need the category's materials or
 * aggregates throw NotSupportedException instead of returning data.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;


namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	public abstract class ReadOnlyCategory : ICategory
	{
		private readonly Guid _id;
		private readonly string _name;
		private readonly bool _isUserDefined;

		protected ReadOnlyCategory(Guid id, string name, bool isUserDefined)
		{
			_id = id;
			_name = name;
			_isUserDefined = isUserDefined;
		}

		public Guid Id
		{
			get { return _id; }
		}

		public string Name
		{
			get { return _name; }
		}

		public virtual string FullName
		{
			// Defaults to the plain name; subclasses may override it.
			get { return _name; }
		}

		public bool IsUserDefined
		{
			get { return _isUserDefined; }
		}

		/// <summary>
		/// Description and Note are null for these views.
		/// </summary>
		string ICategory.Description
		{
			get { return null; }
		}

		string ICategory.Note
		{
			get { return null; }
		}

		public override string ToString()
		{
			// For example, a ReadOnlyMaterialCategory named Steel prints as
			// "ReadOnlyMaterialCategory-Steel".
			return string.Format("{0}-{1}", GetType().Name, Name);
		}
	}


	[Serializable]
	public class ReadOnlyMaterialCategory : ReadOnlyCategory, IMaterialCategory
	{
		private readonly ShapeEnum _shape;
		private readonly bool _isStockLength;

		public ReadOnlyMaterialCategory(Guid id, string name, bool isUserDefined, ShapeEnum shape, bool isStockLength)
			: base(id, name, isUserDefined)
		{
			_shape = shape;
			_isStockLength = isStockLength;
		}

		/// <summary>
		/// The indexer, Count, Materials and Aggregates all throw, so this type serves only code
		/// that reads identity, shape and stock length.
		/// </summary>
		IMaterial IMaterialCategory.this[int index]
		{
			get { throw new NotSupportedException(); }
		}

		int IMaterialCategory.Count
		{
			get { throw new NotSupportedException(); }
		}

		LormeNix.Infrastructure.Entity.EntityCollection<IMaterial> IMaterialCategory.Materials
		{
			get { throw new NotSupportedException(); }
		}

		IEnumerable<IAggregate> IMaterialCategory.Aggregates
		{
			get { throw new NotSupportedException(); }
		}

		public ShapeEnum Shape
		{
			get { return _shape; }
		}

		public bool IsStockLength
		{
			get { return _isStockLength; }
		}
	}
}
