/*
 * Accepts a client X.509 certificate only when its subject equals a name from the app settings
 * and, unless a setting turns this off, the certificate also verifies. The settings are read once
 * into a lazily built private singleton. Every rejection is reported by throwing.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;

using LormeNix.Foundation.Utilities;

namespace LormeNix.MessengerService.Client
{
  [ExcludeFromCodeCoverage]
  public sealed class CustomCertValidator : X509CertificateValidator
  {
    public override void Validate(X509Certificate2 certificate)
    {
      var config = ValidatorConfig.Instance;

      // A missing setting throws here on every call, before the certificate is looked at.
      var allowedSubjectName = config.AllowedSubjectName ?? throw new ConfigurationErrorsException(config.CertKey + " must be set in the app config");

      var isValidCert = false;

      // This is an exact, case-sensitive match on the whole subject string; a null certificate
      // gives a null subject and is rejected.
      if (certificate?.Subject == allowedSubjectName)
      {
        // Verify is skipped only when the AllowNonVerifiedCerts setting parsed as true.
        isValidCert = config.AllowNonVerifiedCerts || certificate.Verify();
      }

      if (!isValidCert)
      {
        throw new SecurityTokenValidationException("Client request denied!");
      }
    }

    [ExcludeFromCodeCoverage]
    private sealed class ValidatorConfig
    {
      private readonly string _certKey;
      private readonly string _allowedSubjectName;
      private readonly bool _allowNonVerifiedCerts;

      #region Singleton Instance
      private static readonly ValidatorConfig _instance = new();
      public static ValidatorConfig Instance => _instance;
      #endregion

      public string CertKey => _certKey;
      public string AllowedSubjectName => _allowedSubjectName;
      public bool AllowNonVerifiedCerts => _allowNonVerifiedCerts;

      private ValidatorConfig()
      {
        CommandLineParser cmdLine = new(Environment.GetCommandLineArgs(),
          new CommandLineParserArguments(new char[] { '/' },
                                         new char[] { '=' },
                                         true));

        // The setting key defaults to AllowedSubjectName; a certKey option on the process command
        // line names a different key instead.
        _certKey = cmdLine.GetOptionValue("certKey") ?? "AllowedSubjectName";
        _allowedSubjectName = ConfigurationManager.AppSettings[_certKey];

        // A missing or unparsable value leaves the flag false.
        _ = bool.TryParse(ConfigurationManager.AppSettings["AllowNonVerifiedCerts"], out _allowNonVerifiedCerts);
      }
    }
  }
}
