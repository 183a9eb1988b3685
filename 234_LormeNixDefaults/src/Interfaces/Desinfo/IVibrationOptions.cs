/*
 * Vibration options: a strongback setting plus a Unique flag, both read-write.
 */
namespace LormeNix.Defaults.Interfaces.Desinfo
{
	#region IVibrationOptions

	public interface IVibrationOptions
	{

		IStrongBack IStrongBack
		{
			get; 
			set; 
		}

		bool Unique
		{
			get;
			set;
		}

	}
		
	#endregion
}
