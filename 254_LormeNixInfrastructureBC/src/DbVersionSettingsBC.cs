using System; using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities.Runtime;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// This class handles the functionality around the DbVersionSettings entity.
	/// </summary>
	public class DbVersionSettingsBC : GlobalSettingsBC<DbVersionSettings>
	{
        /// <summary>
        /// Operations reached through ExecuteCustomFunction. No case has a default branch, so a
        /// value that is not listed returns null.
        /// </summary>
        public enum CustomFunction
        {
            TestDbConnection,
            GetDatabaseManagementSystemVersion
        }

		private DbVersionSettingsDAC _dac;

		/// <summary>
		/// Constructor.
		/// </summary>
		public DbVersionSettingsBC()
		{
			ResetDAC();
		}

        /// <summary>
        /// Hides the base DAC with the typed instance that ResetDAC fetches through DACMapper.
        /// </summary>
        protected new DbVersionSettingsDAC DAC
		{
			get { return _dac; }
		}

        public object ExecuteCustomFunction(CustomFunction customFunction, params object[] parameters)
        {
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            object result = null;
            // A value with no case falls through and returns null without any error.
            switch (customFunction)
            {
                case CustomFunction.TestDbConnection:
                    ParameterVerifier.VerifyNoParameters(customFunction, parameters);
                    TestDbConnection();
                    break;
                case CustomFunction.GetDatabaseManagementSystemVersion:
                    ParameterVerifier.VerifyNoParameters(customFunction, parameters);
                    result = GetDatabaseManagementSystemVersion();
                    break;
            }

            return result;
        }

		/// <summary>
		/// Used to verify the connection to the database.
		/// </summary>
		public void TestDbConnection()
		{
			this.DAC.TestDbConnection();
		}

		/// <summary>
		/// Gets the version of the database management system.
		/// </summary>
		private string GetDatabaseManagementSystemVersion()
		{
			return this.DAC.GetDatabaseManagementSystemVersion();
		}

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // A direct cast. An enum of another type is only rejected by VerifyEnumType in the
            // typed overload.
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }
        
        /// <summary>
		///  Handle the data context events.  We need to reset our DAC when the data context chnages.
		/// </summary>
		public override IDataContext DataContext
		{
			set
			{
				base.DataContext = value;
				// The base setter runs before ResetDAC, so the mapper is asked with the new
				// context.
				ResetDAC();
			}
		}

		private void ResetDAC()
		{
			// The DAC is looked up by the entity type name "DbVersionSettings", not by this
			// class's name.
			_dac = (DbVersionSettingsDAC)DACMapper.Instance.GetDAC(base.DataContext, typeof(DbVersionSettings).Name);
		}
	}
}
