/*
 * Declares eleven internal classes, each with no fields or methods and only a public parameterless
 * constructor, so every instance carries no data and differs from the others only by its type.
 */
namespace LormeNix.Production.Output.Drivers.BVX.Operations
{

	class Bitmap
	{
		public Bitmap() { }
	}

	class BlockingGroove
	{
		public BlockingGroove() { }
	}

	class DimOffsetReference
	{
		public DimOffsetReference() { }
	}

	class DimOffsetValues
	{
		public DimOffsetValues() { }
	}

	class DovetailMortise
	{
		public DovetailMortise() { }
	}

	class DovetailTenon
	{
		public DovetailTenon() { }
	}

	class House
	{
		public House() { }
	}

	class LayoutLine
	{
		public LayoutLine() { }
	}

	class SawDado
	{
		public SawDado() { }
	}

	class Stringer
	{
		public Stringer() { }
	}

	class VCut
	{
		public VCut() { }
	}
}
