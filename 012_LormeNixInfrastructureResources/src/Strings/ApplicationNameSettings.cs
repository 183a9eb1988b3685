/*
 * A derived class supplies three application names, and this class puts them in place of their
 * tokens in resource text; AliasedStrings applies it before aliasing.
 */
using System;

namespace LormeNix.Infrastructure.Resources.Strings
{
    public abstract class ApplicationNameSettings
    {
        public const string BrandToken = "||BRAND||";
        public const string SecondaryNameToken = "||SECONDARY_NAME||";
        public const string FullyQualifiedNameToken = "||FULLY_QUALIFIED_NAME||";

        public abstract string BrandName { get; }
        public abstract string SecondaryName { get; }
        public abstract string FullyQualifiedApplicationName { get; }

        /// <summary>
        /// Each token is replaced at every occurrence, in the order shown; text must not be null,
        /// since Contains is called on it.
        /// </summary>
        public virtual string InsertApplicationNames(string text)
        {
            if (text.Contains(BrandToken))
                text = text.Replace(BrandToken, BrandName);
            if (text.Contains(SecondaryNameToken))
                text = text.Replace(SecondaryNameToken, SecondaryName);
            if (text.Contains(FullyQualifiedNameToken))
                text = text.Replace(FullyQualifiedNameToken, FullyQualifiedApplicationName);
            return text;
        }
    }
}
