/*
 * Derives a project-named marker from the library's SkipAttribute and applies it to itself.
 */
using Beebyte.Obfuscator;

namespace PELTARO
{
    [PELTAROObfuscationSkip]
    public class PELTAROObfuscationSkip : SkipAttribute
    {
    }
}
