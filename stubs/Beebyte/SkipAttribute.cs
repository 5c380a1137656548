// Stand-in for Beebyte Obfuscator's Skip attribute: a marker for the obfuscator; it does nothing here.
using System;

namespace Beebyte.Obfuscator
{
	public class SkipAttribute : Attribute
	{
	}
}
