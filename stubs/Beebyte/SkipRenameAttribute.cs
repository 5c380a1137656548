// Stand-in for Beebyte Obfuscator's SkipRename attribute: a marker for the obfuscator; it does nothing here.
using System;

namespace Beebyte.Obfuscator
{
	public class SkipRenameAttribute : Attribute
	{
	}
}
