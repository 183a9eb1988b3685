/*
 * Holds a SuiteVersion as plain text that XmlSerializer writes as element content, with implicit
 * conversions both ways.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Infrastructure.Core {
	public sealed class XmlSuiteVersion {
		private string _version;

		public XmlSuiteVersion() : this(new SuiteVersion("0.0.0.0")) { }

		public XmlSuiteVersion(SuiteVersion suiteVersion) {
			if (null == suiteVersion) {
				throw new ArgumentNullException("suiteVersion");
			}
			_version = suiteVersion.ToString();
		}

		public static implicit operator SuiteVersion(XmlSuiteVersion value) {
			if (null == value) {
				return (null);
			}
			// Converting back parses the text with the throwing constructor. An empty Version,
			// which the setter produces from null, raises ArgumentNullException, and bad
			// formatting raises ArgumentException.
			return (new SuiteVersion(value.Version));
		}

		public static implicit operator XmlSuiteVersion(SuiteVersion value) {
			if (null == value) {
				return (null);
			}
			return (new XmlSuiteVersion(value));
		}

		[XmlText]
		public string Version {
			get {
				return (_version);
			}
			set {
				_version = value?.Trim() ?? string.Empty;
			}
		}
	}
}
