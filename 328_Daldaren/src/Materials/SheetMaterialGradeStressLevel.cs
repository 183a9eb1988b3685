/*
 * Three stress levels, S1, S2 and S3, valued 0 to 2 in order.
 */
namespace Daldaren.Materials
{
	public enum SheetMaterialGradeStressLevel
	{
		S1,
		S2,
		S3
	}
}
