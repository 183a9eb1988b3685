/*
 * Pairs an identifying key with a URI string; the Uri setter turns null into an empty string, so
 * readers of Uri never receive null.
 */
using System;

using LormeNix.TransferCenter.SharedTypes;


namespace LormeNix.TransferCenter.Logic;



#pragma warning disable CA1508	// Bug: Avoid calls that are always false -> Configuration.IsValid looks for null.
internal sealed class Endpoint
{
	private readonly IdStringValuePair _key = new IdStringValuePair();
	private string _uri = string.Empty;


	public IdStringValuePair Key => _key;


	public string Uri
	{
		get => _uri;
		set => _uri = value ?? string.Empty;
	}
}
#pragma warning restore CA1508
