using System;
using LormeNix.Defaults.Objects;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Adjustment factors for stiffness and stress values
	/// </summary>
	[Serializable]
	public class AllowStress : AlmedexAllowStress
	{
		private float _fNail;

		/// <summary>
		/// The nail adjustment factor.
		/// </summary>
		public float fNail
		{
			get { return _fNail; }
			set { _fNail = value; }
		}

		/// <summary>
		/// Initializes a fixturable instance of the <see cref="Defaults.AllowStress" /> class.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			// All factors start at 1.0, so a fresh instance leaves every stiffness and stress
			// value unchanged until a factor is set.
			this.fFb		= 1.0f;
			this.fFt		= 1.0f;
			this.fFtp	 	= 1.0f;
			this.fFv		= 1.0f; 
			this.fFcp		= 1.0f;
			this.fFc		= 1.0f;
			this.fE			= 1.0f;
			this.fEmin 		= 1.0f;
			this.fE05		= 1.0f;
			this.fFgt		= 1.0f;
			this.fNail		= 1.0f;

		}

		/// <summary>
		/// Copy the specified from.
		/// </summary>
		/// <param name="from">From.</param>
		public override void Copy(AlmedexAllowStress from)
		{
			if (from == null || this == from)
			{
				return;
			}

			// The base copies the shared factors; fNail is copied below only when the source is
			// also an AllowStress, otherwise it keeps its current value.
			base.Copy(from);

			AllowStress allowStress = from as AllowStress;
			if (allowStress != null)
			{
				this.fNail = allowStress.fNail;
			}
		}
	}
}
