/*
 * TrussData is a cacheable entity that carries one truss's stream content, location, component
 * name and content type. Its setters assign fields directly without change notification.
 * ContentType can only be set through the full constructor.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities
{
	[Serializable]
	public class TrussData : CacheableEntity, IStreamContentContainer
	{
		public String Location
		{
			get { return _location; }
			set
			{
				_location = value;
			}
		}

		public String ComponentName
		{
			get { return _componentName; }
			set 
			{ 
				_componentName = value;
			}
		}

		private MemoryBlob _stream;
		private String _location;
		private String _componentName = String.Empty;
		private ContentType _contentType;

		public TrussData()
		{
		}

		/// <summary>
		/// Chains to the parameterless constructor and then writes the id into the inherited _id
		/// field. The content type stays at its enum default.
		/// </summary>
		public TrussData(Guid id)
			: this()
		{
			this._id = id;
		}

		public TrussData(Guid id, MemoryBlob stream, String location, String componentName, ContentType contentType, SqlBinary timeStamp)
			: base(id)
		{
			_stream = stream;
			_location = location;
			_componentName = componentName;
			TimeStamp = timeStamp;
			_contentType = contentType;
		}

		public MemoryBlob StreamContent
		{
			get { return _stream; }
			set
			{
				_stream = value;
			}
		}

		public ContentType ContentType
		{
			get { return _contentType; }
		}
	}

}
