/*
 * ModelData holds a model's serialized parts as byte arrays, along with its trusses, images and
 * description. The scalar properties go through Set. The Trusses and Images setters replace the
 * whole collection and keep the collection they replaced, which internal code reads through
 * OldTrusses and OldImages until ClearOldTrusses or ClearOldImages resets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities
{
	[Serializable]
	public sealed class ModelData : CacheableEntity
	{
		private byte[] _creationData;
		private byte[] _defaults;
		private byte[] _model;
		private byte[] _annotations;
		private EntityCollection<TrussData> _trusses = new EntityCollection<TrussData>();
		private EntityCollection<TrussData> _oldTrusses;

		private EntityCollection<ModelImageData> _images = new EntityCollection<ModelImageData>();
		private EntityCollection<ModelImageData> _oldImages;
		private string _description = String.Empty;

		public ModelData()
		{
		}

		public ModelData(Guid id)
			: base(id)
		{
		}

		public Byte[] CreationData
		{
			get { return _creationData; }
			set { Set(ref _creationData, value, "CreationData"); }
		}

		public Byte[] Defaults
		{
			get { return _defaults; }
			set { Set(ref _defaults, value, "Defaults"); }
		}

		public Byte[] Model
		{
			get { return _model; }
			set { Set(ref _model, value, "Model"); }
		}

		public Byte[] Annotations
		{
			get { return _annotations; }
			set { Set(ref _annotations, value, "Annotations"); }
		}

		public IEnumerable<TrussData> Trusses
		{
			get { return _trusses; }
			set
			{
				// Preserve copy of any old trusses.

				if (_oldTrusses == null)
				{
					// Only the first replacement since the last clear is saved. If Trusses is
					// assigned again before ClearOldTrusses runs, the intermediate collection is
					// dropped and OldTrusses still holds the earliest one.
					_oldTrusses = _trusses;
				}
				
				_trusses = new EntityCollection<TrussData>();

				// A null value leaves an empty collection rather than a null one.
				if (value != null)
				{
					_trusses.AddRange(value);
				}

				OnPropertyChanged("Trusses");
			}
		}

		internal IEnumerable<TrussData> OldTrusses
		{
			get { return _oldTrusses; }
		}

		internal void ClearOldTrusses()
		{
			_oldTrusses = null;
		}

		public IEnumerable<ModelImageData> Images
		{
			get { return _images; }
			set
			{
				if(_oldImages == null)
				{
					_oldImages = _images;
				}

				_images = new EntityCollection<ModelImageData>();

				if (value != null)
				{
					// Null images are skipped and each remaining image passes through
					// EnsureModelOwnsImage, so every stored image carries this model's id.
					_images.AddRange(value.Where(image => image != null).Select(image => EnsureModelOwnsImage(image)));
				}

				OnPropertyChanged("Images");
			}
		}

		internal IEnumerable<ModelImageData> OldImages
		{
			get { return _oldImages; }
		}

		internal void ClearOldImages()
		{
			_oldImages = null;
		}

		public String Description
		{
			get { return _description; }
			set { Set(ref _description, value, "Description"); }
		}

		/// <summary>
		/// An image already tied to this model is kept as it is. An image whose ModelId differs is
		/// copied into a new ModelImageData with a fresh id, this model's id, and the same ImageId,
		/// Label and Usage; the caller's object is left untouched.
		/// </summary>
		private ModelImageData EnsureModelOwnsImage(ModelImageData imageData)
		{
			ModelImageData modelImage = imageData;
		    if (imageData.ModelId != _id)
		    {
		        modelImage = new ModelImageData(Guid.NewGuid(), _id, imageData.ImageId)
		        {
		            Label = imageData.Label,
		            Usage = imageData.Usage
		        };
		    }

			return modelImage;
		}
	}
}
