/*
 * Derives from the library's SkipRenameAttribute and carries the project's own skip marker.
 */
namespace PELTARO 
{
    [PELTAROObfuscationSkip]
    public class PELTAROObfuscationSkipRename : Beebyte.Obfuscator.SkipRenameAttribute
    {

    }
}
