/*
 * Subclass that only forwards coordinates to FPoint's constructors; its Obsolete attribute is set
 * as an error, so any code naming this type fails to compile.
 */
using System;
using System.Diagnostics;
using LormeNix.Persistence.Utilities;
using Daldaren.Serialization;

namespace Daldaren.Geometry
{
	[Serializable]
	[GuaranteedImmutable]
	[DebuggerDisplay("({x}, {y})")]
	[Obsolete("The FPointImmutable class has been made obsolete.  FPoint is now immutable and should be used instead.", true)]
	public class FPointImmutable : FPoint
	{
		public FPointImmutable(FPoint src)
			: base(src.X, src.Y)
		{ }

		public FPointImmutable(float fXdata, float fYdata) 
			: base(fXdata, fYdata)
		{
		}
	}
}
