/*
 * Immutable description of one trimmable end: block dimensions, trimmable and trimmed lengths, a
 * vertical count and three names. Every instance field is readonly, so Clone returns the same
 * instance and the undo/redo memento is empty with a SetData that does nothing. A lazily created
 * shared DefaultInstance with zeros and empty strings stands for an unset end.
 */
using LormeNix.Persistence.Utilities;
using System;

namespace LormeNix.Defaults
{
	[Serializable]
	public sealed class TrimEndInfo : ICloneable, ISpecializedUndoRedoMemento
	{
		private readonly float _blockLength;

		private readonly float _blockWidth;

		private readonly float _blockThickness;

		private readonly float _trimmableLength;

		private readonly float _trimmedLength;

		private readonly int _numberOfVerticals;

		private readonly string _material;

		private readonly string _trimmableEndBrand;

		private readonly string _sectionName;

		private static TrimEndInfo defaultInstance;

		/// <summary>
		/// Created on first read and reused afterwards; the private constructor gives it zero sizes
		/// and empty strings.
		/// </summary>
		public static TrimEndInfo DefaultInstance
		{
			get
			{
				if (defaultInstance == null)
				{
					defaultInstance = new TrimEndInfo();
				}
				return defaultInstance;
			}
		}

		public float BlockLength => _blockLength;

		public float BlockWidth => _blockWidth;

		public float BlockThickness => _blockThickness;

		public float TrimmableLength => _trimmableLength;

		public float TrimmedLength => _trimmedLength;

		public int NumberOfVerticals => _numberOfVerticals;

		public string Material => _material;

		public string TrimmableEndBrand => _trimmableEndBrand;

		public string SectionName => _sectionName;

		private TrimEndInfo()
		{
			_blockLength = 0f;
			_blockWidth = 0f;
			_blockThickness = 0f;
			_trimmableLength = 0f;
			_trimmedLength = 0f;
			_numberOfVerticals = 0;
			_material = string.Empty;
			_trimmableEndBrand = string.Empty;
			_sectionName = string.Empty;
		}

		/// <summary>
		/// trimmedLength comes last in the parameter list, after sectionName, unlike the field
		/// order, so positional calls must match this order.
		/// </summary>
		public TrimEndInfo(float blockLength, float blockWidth, float blockThickness, float trimmableLength, int numberOfVerticals, string material, string trimmableEndBrand, string sectionName, float trimmedLength)
		{
			_blockLength = blockLength;
			_blockWidth = blockWidth;
			_blockThickness = blockThickness;
			_trimmableLength = trimmableLength;
			_trimmedLength = trimmedLength;
			_numberOfVerticals = numberOfVerticals;
			_material = material;
			_trimmableEndBrand = trimmableEndBrand;
			_sectionName = sectionName;
		}

		/// <summary>
		/// Copies width, thickness, vertical count and the three names from originalTrimEnd and
		/// takes new block, trimmable and trimmed lengths; originalTrimEnd must not be null.
		/// </summary>
		public TrimEndInfo(TrimEndInfo originalTrimEnd, float blockLength, float trimmableLength, float trimmedLength)
		{
			_blockLength = blockLength;
			_blockWidth = originalTrimEnd.BlockWidth;
			_blockThickness = originalTrimEnd.BlockThickness;
			_trimmableLength = trimmableLength;
			_trimmedLength = trimmedLength;
			_numberOfVerticals = originalTrimEnd.NumberOfVerticals;
			_material = originalTrimEnd.Material;
			_trimmableEndBrand = originalTrimEnd.TrimmableEndBrand;
			_sectionName = originalTrimEnd.SectionName;
		}

		/// <summary>
		/// Sharing the instance is enough because nothing can change it after construction.
		/// </summary>
		public object Clone()
		{
			return this;
		}

		/// <summary>
		/// No state is recorded for undo/redo because an instance never changes.
		/// </summary>
		UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
		{
			return UndoRedoMemento.Empty;
		}

		void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
		{
		}
	}
}
