/*
 * Describes a stack: a count, two extension and two minimum extension values, the stacked member
 * and its material. The material object is not serialized; only its Guid is. The getter returns
 * only what was last set and does no lookup by StackMaterialID. Clone and Copy keep the arrays
 * separate but share the member and material references.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;

namespace LormeNix.JobManSettings
{
	[Serializable]
	public class StackInfo : ICloneable, ISerializable
	{
		#region Properties

		public int Stack
		{
			get { return _stack; }
			set { _stack = value; }
		}

		public float[] Extension
		{
			get { return _extension; }
			set { _extension = value; }
		}

		public float[] MinExtension
		{
			get { return _minExtension; }
			set { _minExtension = value; }
		}

		public Member StackedMember
		{
			get { return _stackedMember; }
			set { _stackedMember = value; }
		}

		public IMaterial StackMaterial 
		{
			get 
			{
				return _stackMaterial; 
			}
			// Keeps the Guid in step with the material; null sets it to Guid.Empty.
			set 
			{
				_stackMaterial = value;
				if (_stackMaterial != null)
					_stackMaterialID = _stackMaterial.Id; 
				else
					_stackMaterialID = Guid.Empty;
			}
		}
		public Guid StackMaterialID 
		{
			get { return _stackMaterialID; }
		}
		private Guid _stackMaterialID = Guid.Empty;
		
		#endregion

		private int				_stack;
		private float[]			_extension;
		private float[]			_minExtension;
		private Member			_stackedMember;
		[NonSerialized]
		private IMaterial		_stackMaterial;

		public StackInfo()
		{
			Initialize();
		}

		public void Initialize()
		{
			Stack		= 0;
			StackedMember	= null;
			StackMaterial	= null;
			Extension		= new float[2];
			MinExtension	= new float[2];
			for (int i = 0; i < 2; i++)
			{
				Extension[i]		= 0.0f;
				MinExtension[i]	= 0.0f;
			}
		}

		#region ISerializable Members

		public StackInfo( SerializationInfo info, StreamingContext context )
		{
			// Initialize runs first so the arrays exist, and any field SetFields does not assign
			// keeps its default.
			Initialize();
			SerializationHelper.SetFields( this, info, context );
		}

		#endregion

		/// <summary>
		/// The arrays are copied into new ones, while StackedMember and StackMaterial remain shared
		/// references.
		/// </summary>
		public virtual Object Clone()
		{
			StackInfo dup = (StackInfo)this.MemberwiseClone();
			dup.Extension = new float[2];
			dup.MinExtension = new float[2];
			for (int i = 0; i < 2; i++)
			{
				dup.Extension[i] = Extension[i];
				dup.MinExtension[i] = MinExtension[i];
			}

			return dup;
		}

		public virtual void Copy( StackInfo from )
		{
			if (from == null || this == from) return;

			Stack	= from.Stack;
			StackedMember	= from.StackedMember;
			StackMaterial	= from.StackMaterial;
			// Assigning the Guid after StackMaterial carries it over even when the source holds
			// only a Guid and no material object.
			_stackMaterialID	= from.StackMaterialID;
			for (int i = 0; i < 2; i++)
			{
				Extension[i] = from.Extension[i];
				MinExtension[i] = from.MinExtension[i];
			}
		}

		#region ISerializable Members
		
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.GetFieldData( this, info, context );
		}
		
		#endregion		
	}
}
