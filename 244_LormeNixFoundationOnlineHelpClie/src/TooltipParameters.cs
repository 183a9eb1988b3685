/*
 * Holds the values of one tooltip request. The id is required and fixed at construction. The other
 * values default to the current UI culture LCID, the runtime neutral locale, region 0 and empty
 * strings.
 */
using LormeNix.Foundation.Core;
using System;
using System.Globalization;

namespace LormeNix.Foundation.OnlineHelpClient
{
    public sealed class TooltipParameters
    {
        private readonly string _id;
        private byte _region = 0;
        private string _productName = string.Empty;
        private int _languageType = CultureInfo.CurrentUICulture.LCID;
        private int _neutralLanguageType = RuntimeEnvironment.Instance.NeutralLocaleId;
        private string _version = string.Empty;
                
        public TooltipParameters(string id)
        {
            // A whitespace-only id is rejected as well, with ArgumentNullException.
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentNullException(nameof(id));
            }

            this._id = id;
        }

        public string ToolTipId { get { return _id; } }

        public string ProductName 
        { 
            get { return _productName;} 
            // Trims and turns null into an empty string, so this value is never null.
            set { _productName = value?.Trim() ?? ""; }
        }

        public byte RegionType 
        { 
            get { return _region; }
            set { _region = value; }
        }

        public int LanguageType 
        { 
            get { return _languageType; }
            set { _languageType = value; }
        }

        public int NeutralLanguageType
        {
            get { return _neutralLanguageType; }
            set { _neutralLanguageType = value; }
        }

        public string Version 
        { 
            get { return _version; }
            set { _version = value?.Trim() ?? ""; }
        }
    }
}
