/*
 * Holds which end is trimmable, a metal-web material and the two end descriptions. The material is
 * kept both as an object that is not serialized and as its Guid, and PosiMaterial looks the object
 * up by Guid on first read after loading. Unset ends read as TrimEndInfo.DefaultInstance, while
 * Clone and Copy read the fields so null ends stay null.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	public class TrimmableEnds : ICloneable, ISerializable
	{
		private TrimmableEndEnum _trimmableEnd;

		[NonSerialized]
		private IMetalWeb _posiMaterial;

		private Guid _posiMaterialID;

		private TrimEndInfo _leftEnd;

		private TrimEndInfo _rightEnd;

		public TrimmableEndEnum TrimmableEnd
		{
			get
			{
				return _trimmableEnd;
			}
			set
			{
				_trimmableEnd = value;
			}
		}

		public IMetalWeb PosiMaterial
		{
			get
			{
				// The lookup runs only when no object is cached and the Guid is not empty; a
				// result that is not an IMetalWeb leaves null, and the lookup is tried again on
				// the next read.
				if (_posiMaterial == null && _posiMaterialID != Guid.Empty)
				{
					_posiMaterial = MaterialDeserializeUtils.GetSerializedMaterial(_posiMaterial, _posiMaterialID) as IMetalWeb;
				}
				return _posiMaterial;
			}
			set
			{
				// The Guid follows the object so serialization, which skips the object, can
				// restore it by id.
				_posiMaterial = value;
				if (_posiMaterial != null)
				{
					_posiMaterialID = _posiMaterial.Id;
				}
				else
				{
					_posiMaterialID = Guid.Empty;
				}
			}
		}

		public Guid PosiMaterialID => _posiMaterialID;

		public TrimEndInfo LeftEnd
		{
			get
			{
				if (_leftEnd != null)
				{
					return _leftEnd;
				}
				// Never returns null, so callers can read values without checks, while the field
				// itself stays null after a null is set.
				return TrimEndInfo.DefaultInstance;
			}
			set
			{
				_leftEnd = value;
			}
		}

		public TrimEndInfo RightEnd
		{
			get
			{
				if (_rightEnd != null)
				{
					return _rightEnd;
				}
				return TrimEndInfo.DefaultInstance;
			}
			set
			{
				_rightEnd = value;
			}
		}

		public TrimmableEnds()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			TrimmableEnd = TrimmableEndEnum.None;
			PosiMaterial = null;
			LeftEnd = null;
			RightEnd = null;
		}

		public TrimmableEnds(SerializationInfo info, StreamingContext context)
		{
			// Defaults are set first, then SerializationHelper fills the fields from the stream.
			Initialize();
			Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
		}

		public virtual object Clone()
		{
			TrimmableEnds trimmableEnds = (TrimmableEnds)MemberwiseClone();
			// Fields rather than properties are read so an unset end stays null in the copy
			// instead of becoming the shared default; TrimEndInfo.Clone returns the same immutable
			// instance.
			trimmableEnds.LeftEnd = ((_leftEnd == null) ? null : ((TrimEndInfo)_leftEnd.Clone()));
			trimmableEnds.RightEnd = ((_rightEnd == null) ? null : ((TrimEndInfo)_rightEnd.Clone()));
			return trimmableEnds;
		}

		public virtual void Copy(TrimmableEnds from)
		{
			if (from == null || this == from)
			{
				return;
			}
			TrimmableEnd = from.TrimmableEnd;
			// Reading PosiMaterial on the source can trigger its Guid lookup, and the setter then
			// records the same Guid here.
			PosiMaterial = from.PosiMaterial;
			LeftEnd = ((from._leftEnd != null) ? ((TrimEndInfo)from._leftEnd.Clone()) : null);
			RightEnd = ((from._rightEnd != null) ? ((TrimEndInfo)from._rightEnd.Clone()) : null);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
		}
	}
}
