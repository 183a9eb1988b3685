/*
 * Model carries a truss model's file location, model type and in-memory stream as a cacheable
 * entity. Changes to the path and type go through Set and raise change notification, while the
 * stream is swapped without it. CheckIfHasChanges compares these same fields with another Model to
 * decide whether the entity differs.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities
{
	[Serializable]
	public class Model : CacheableEntity, IStreamContentContainer
	{
		private DirectoryPath _modelPath;
		private MemoryBlob _streamContent;
		private ModelType _modelType;

		public Model()
		{
		}

		public Model(Guid id, DirectoryPath modelPath)
			: base(id)
		{
			_modelPath = modelPath;
		}

		/// <summary>
		/// Builds a new DirectoryPath from the root and relative path before storing the stream and
		/// timestamp, so ModelPath is set once this constructor returns.
		/// </summary>
		public Model(Guid id, string rootPath, string relativeFilePath, MemoryBlob stream, SqlBinary timestamp)
			: this(id, new DirectoryPath(rootPath, relativeFilePath, null, true))
		{
			_streamContent = stream;
			TimeStamp = timestamp;
		}

		public DirectoryPath ModelPath
		{
			get { return _modelPath; }
			set { Set(ref _modelPath, value, () => ModelPath); }
		}

		public ModelType ModelType
		{
			get { return _modelType; }
			set { Set(ref _modelType, value, () => ModelType); }
		}

		public ContentType ContentType
		{
			// Every Model reports ContentType.Truss, unlike TrussData, which stores its own
			// content type.
			get { return ContentType.Truss; }
		}

		public MemoryBlob StreamContent
		{
			get { return _streamContent; }
			set { _streamContent = value; }
		}


		/// <summary>
		/// A true result from the base check is returned at once, while a false or null result
		/// falls through to the Model fields. Paths are compared by RelativeFilePath only, so two
		/// models at the same relative path under different roots count as equal. Streams are
		/// compared by reference, so an identical copy in a new blob still counts as a change. A
		/// target that is not a Model always counts as changed.
		/// </summary>
		protected override Boolean? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
		{
			var hasChanges = base.CheckIfHasChanges(context, target);
			if (hasChanges == true)
			{
				return true;
			}

			var model = target as Model;
			if (model != null)
			{
				return _id != model._id
				       || (_modelPath == null ? null : _modelPath.RelativeFilePath)
				       != (model._modelPath == null ? null : model._modelPath.RelativeFilePath)
				       || _modelType != model._modelType ||
				       !ReferenceEquals(_streamContent, model._streamContent);
			}

			return true;
		}



	}
}
