/*
 * Abstract base for a collection of plated connections that keeps one default plate with its id
 * and leaves counting, indexing, enumeration and removal to subclasses. The DefaultPlate setter
 * keeps the plate and DefaultPlateID in step, and Initialize, Clear and Copy reset or carry both
 * values together.
 */
using System;
using System.Collections.Generic;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;


namespace LormeNix.TrussBase
{
    [Serializable]
    public abstract class AlmedexPlatedConnections: IPlatedConnections, ICloneable
    {
		#region Fields

		private Guid defaultPlateID = Guid.Empty;

		private IPlate defaultPlate;
		#endregion

		#region Constructors

		public AlmedexPlatedConnections()
		{
			Initialize();
		}
		public virtual void Initialize()
		{
			defaultPlate = null;
			defaultPlateID = Guid.Empty;
		}

		#endregion

		#region Properties

		public IPlate DefaultPlate
		{
			get
			{
				return defaultPlate;
			}
			set
			{
				// A null plate also resets the id to Guid.Empty, so DefaultPlateID never names a
				// plate that is no longer held.
				if (value != null)
				{
					defaultPlate = value;
					defaultPlateID = defaultPlate.Id;
				}
				else
				{
					defaultPlate = null;
					defaultPlateID = Guid.Empty;
				}
			}
		}

		public Guid DefaultPlateID
		{
			get
			{
				return defaultPlateID;
			}
		}

		public abstract int Count
		{
			get;
		}

		public abstract IPlatedConnection this[int iIndex]
		{
			get;
		}
		#endregion

		#region Public Methods		

		public abstract IEnumerable<IPlatedConnection> AllPlates();

		public abstract IEnumerable<IPlatedConnection> AllPieces();


		/// <summary>
		/// Clears the plate reference and resets DefaultPlateID to Guid.Empty.
		/// </summary>
		public virtual void Clear()
		{
			defaultPlate = null;
			defaultPlateID = Guid.Empty;
		}

		public virtual void Copy(AlmedexPlatedConnections from)
		{
			// Copying from null or from the same object does nothing.
			if (from == null || this == from)
				return;

			// The plate is shared with the source, not cloned, and the id is taken from the
			// source.
			defaultPlate = from.defaultPlate;
			defaultPlateID = from.defaultPlateID;
		}
		/// <summary>
		/// MemberwiseClone is shallow, so the clone holds the same default plate object and shares
		/// every reference held in subclass fields unless an override copies them.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}
		public abstract void RemoveAt(int index);

        #endregion

    }
}
