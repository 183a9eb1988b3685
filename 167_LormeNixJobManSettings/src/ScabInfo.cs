/*
 * Keeps a scab count with two extension and two minimum extension values, and copies them without
 * sharing arrays.
 */
using System;

namespace LormeNix.JobManSettings
{
	[Serializable]
	public class ScabInfo : ICloneable
	{
		private int 	_scabs;

		#region Properties

		public int Scabs
		{
			get { return _scabs; }
			set { _scabs = value; }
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
		
		#endregion

		/// <summary>
		/// These initializers run before the constructor, which then replaces both arrays through
		/// Initialize.
		/// </summary>
		private float[]			_extension		= new float[2];
		private float[]			_minExtension		= new float[2];

		public ScabInfo()
		{
			Initialize();
		}

		public void Initialize()
		{
			Scabs		= 0;
			Extension		= new float[2];
			MinExtension	= new float[2];
			for (int i = 0; i < 2; i++)
			{
				Extension[i]		= 0.0f;
				MinExtension[i]	= 0.0f;
			}
		}

		/// <summary>
		/// MemberwiseClone would share the arrays, so the duplicate gets new two-element arrays
		/// holding the same values.
		/// </summary>
		public virtual Object Clone()
		{
			ScabInfo dup = (ScabInfo)this.MemberwiseClone();
			dup.Extension = new float[2];
			dup.MinExtension = new float[2];
			for (int i = 0; i < 2; i++)
			{
				dup.Extension[i] = Extension[i];
				dup.MinExtension[i] = MinExtension[i];
			}

			return dup;
		}

		/// <summary>
		/// Writes into the existing arrays, so the arrays here and in the source must each hold at
		/// least two elements.
		/// </summary>
		public virtual void Copy( ScabInfo from )
		{
			if (from == null || this == from) return;

			Scabs	= from.Scabs;
			for (int i = 0; i < 2; i++)
			{
				Extension[i] = from.Extension[i];
				MinExtension[i] = from.MinExtension[i];
			}
		}
	}
}
