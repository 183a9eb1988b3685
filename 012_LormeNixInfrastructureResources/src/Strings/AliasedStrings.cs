/*
 * A non-generic base that lets providers for different enum types sit in one list: Strings
 * configures them through InitializeAliasedStrings, and lookups go through EnumType and Text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Infrastructure.Resources.Strings
{
	public abstract partial class AliasedStrings
	{
		internal abstract Type EnumType { get; }

		internal abstract void InitializeAliasedStrings(Hashtable aliasTable, List<string> sortedAliasList, ApplicationNameSettings applicationSettings, CultureInfo culture);

		internal abstract string Text(Enum id);
	}
}
