/*
 * Plugin request adding nothing to the plugin identifier and base members it inherits.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class SchemeFactorsRequest : PluginDataRequest
	{
	}
}
