using LormeNixLicensing;

namespace Daldaren.Security
{
    public static partial class SecurityChecker
    {
        /// <summary>
        /// The installed licence's activation as the about box lists it, a line for each of its
        /// details ("Customer: name"), read from the licensing library; one line saying none is
        /// activated when the library finds no licence.
        /// </summary>
        public static string ActivationDescription
        {
            get
            {
                ILicenseInfo info = AlmedexLicensing.GetLicenseInfo();
                if (info == null)
                {
                    return "Activation: none";
                }
                return string.Join("\n", new[]
                {
                    "Customer: " + info.CustomerName,
                    "Customer Number: " + info.CustomerNumber,
                    "User: " + info.UserName,
                    "Email: " + info.UserEmail
                });
            }
        }
    }
}
