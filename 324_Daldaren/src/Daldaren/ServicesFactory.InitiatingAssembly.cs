using System.Reflection;

namespace Daldaren
{
    public partial class ServicesFactory
    {
        private static Assembly initiatingAssembly;

        /// <summary>
        /// The assembly that started the services (the program, or a tester that drives it): the
        /// process's entry assembly unless the starter names itself (part 020's main frame keeps a
        /// tester's own view when it clears the job views).
        /// </summary>
        public static Assembly InitiatingAssembly
        {
            get { return initiatingAssembly ?? Assembly.GetEntryAssembly() ?? typeof(ServicesFactory).Assembly; }
            set { initiatingAssembly = value; }
        }
    }
}
