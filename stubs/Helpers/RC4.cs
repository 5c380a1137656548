// Stand-in for the RC4 helper that would decode the project's hidden native config: deliberately not a cipher, Encrypt always throws NotSupportedException.
using System;

public static class RC4
{
	public static string Encrypt(string data, string key)
	{
		throw new NotSupportedException("RC4 is not available: the hidden native config is not decoded.");
	}
}
