using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessEntities.Output
{
	[Serializable]
	public class SchemeCategoryRelation : BaseEntity
	{
		#region Private Fields

		[NonSerialized]
		private Guid? _schemeCategoryId;
		private Guid _outputSchemeId;
		[Associate("_outputSchemeId", true)]
		private OutputScheme _outputScheme;
		private int _sequence;
		private Guid? _blockId;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the category id.
		/// </summary>
		public Guid? SchemeCategoryId
		{
			get { return _schemeCategoryId; }
			set { _schemeCategoryId = value; }
		}

		/// <summary>
		/// Gets or sets the Output Scheme Id.
		/// </summary>
		public Guid OutputSchemeId
		{
			get { return _outputSchemeId; }
			set
			{
				if (_outputSchemeId != value)
				{
					_outputSchemeId = value;
					OnPropertyChanged(nameof(OutputSchemeId));
				}
			}
		}

		/// <summary>
		/// Navigation - Gets or sets the output scheme.
		/// </summary>
		public OutputScheme OutputScheme
		{
			get { return _outputScheme; }
			set
			{
				if (_outputScheme != value)
				{
					_outputScheme = value;
					_outputSchemeId = (value != null ? value.Id : Guid.Empty);
					OnPropertyChanged(nameof(OutputScheme));
				}
			}
		}

		/// <summary>
		/// Gets or sets the sequence.
		/// </summary>
		public int Sequence
		{
			get { return _sequence; }
			set
			{
				if (_sequence != value)
				{
					_sequence = value;
					OnPropertyChanged(nameof(Sequence));
				}
			}
		}

		/// <summary>
		/// Gets or sets the block ID.
		/// </summary>
		public Guid? BlockId
		{
			get { return _blockId; }
			set
			{
				if (_blockId != value)
				{
					_blockId = value;
					OnPropertyChanged(nameof(BlockId));
				}
			}
		}

		public static readonly IComparer<SchemeCategoryRelation> CompareBySequence = new SchemeCategoryRelationBySequenceComparer();

		/// <summary>
		/// Provides comparison logic used for sorting output scheme category relation collection by sequence.
		/// </summary>
		/// <seealso cref="System.Collections.Generic.IComparer{SchemeCategoryRelation}" />
		private class SchemeCategoryRelationBySequenceComparer : IComparer<SchemeCategoryRelation>
		{
			/// <summary>
			/// Compares the specified left and right hand side values.
			/// </summary>
			/// <param name="lhs">The left hand side value.</param>
			/// <param name="rhs">The right hand side value.</param>
			public int Compare(SchemeCategoryRelation lhs, SchemeCategoryRelation rhs)
			{
				if (lhs.Sequence == rhs.Sequence)
				{
					return 0;
				}
				else { return (lhs.Sequence >= rhs.Sequence) ? 1 : -1; }
			}
		}
		#endregion

		#region Constructors

		public SchemeCategoryRelation()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemeCategoryRelation" /> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="outputSchemeId">The scheme Id.</param>
		/// <param name="sequence">The sequence.</param>
		/// <param name="blockId">The block ID.</param>
		/// <param name="timestamp">The timestamp.</param>
		public SchemeCategoryRelation(Guid id, Guid outputSchemeId, int sequence, Guid? blockId, SqlBinary timestamp)
			: base(id)
		{
			_outputSchemeId = outputSchemeId;
			_sequence = sequence;
			_blockId = blockId;
			TimeStamp = timestamp;
		}

		#endregion
	}
}
