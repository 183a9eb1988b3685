/*
 * Stores settings for the NBCC bottom chord load check: two separate flags, IsNBCCBotChdLoadCheck
 * and DoNBCCBotChdLoadCheck, live and dead values, a DOL and a load case number Lc.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class NBCCBotChdLoadCheck
	{
		public System.Nullable<bool> IsNBCCBotChdLoadCheck
		{
			get;
			set;
		}

		public System.Nullable<bool> DoNBCCBotChdLoadCheck
		{
			get;
			set;
		}

		public System.Nullable<double> NbccBotChdLive
		{
			get;
			set;
		}

		public System.Nullable<double> NbccBotChdDead
		{
			get;
			set;
		}

		public System.Nullable<double> NbccDOL
		{
			get;
			set;
		}

		public System.Nullable<int> Lc
		{
			get;
			set;
		}

		public NBCCBotChdLoadCheck()
		{
		}

		/// <summary>
		/// Maps the arguments one-to-one to the properties; the two flags stay independent, and
		/// nothing here makes DoNBCCBotChdLoadCheck follow IsNBCCBotChdLoadCheck.
		/// </summary>
		public NBCCBotChdLoadCheck(System.Nullable<bool> isNBCCBotChdLoadCheck, System.Nullable<bool> doNBCCBotChdLoadCheck, System.Nullable<double> nbccBotChdLive, System.Nullable<double> nbccBotChdDead, System.Nullable<double> nbccDOL, System.Nullable<int> lc)
		{
			this.IsNBCCBotChdLoadCheck = isNBCCBotChdLoadCheck;
			this.DoNBCCBotChdLoadCheck = doNBCCBotChdLoadCheck;
			this.NbccBotChdLive = nbccBotChdLive;
			this.NbccBotChdDead = nbccBotChdDead;
			this.NbccDOL = nbccDOL;
			this.Lc = lc;
		}
	}
}
