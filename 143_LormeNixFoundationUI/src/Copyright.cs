namespace LormeNix.Foundation.UI
{
    using LormeNix.Foundation.UI.Properties;
    using System;
    using System.Globalization;

    public static class Copyright
    {
        public static string GetCopyrightStatement(int publicationYear)
        {
            // The revision year comes from the local clock, so a publication year later than the
            // current year throws.
            return GetCopyrightStatement(publicationYear, DateTime.Now.Year);
        }

        public static string GetCopyrightStatement(int publicationYear, int revisionYear)
        {
            if (publicationYear > revisionYear) throw new ArgumentException("'publicationYear' cannot be more recent than 'revisionYear'");
            return (publicationYear < revisionYear)
                       ? string.Format(CultureInfo.InvariantCulture, Resources.Copyright, publicationYear, revisionYear)
                       : string.Format(CultureInfo.InvariantCulture, Resources.CopyrightFirstYear, publicationYear);
        }
    }
}
