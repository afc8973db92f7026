/*
 * Narrows a list of file paths to those a glob matches under a root folder.
 */
namespace BelreNor
{
    public interface IFileGlobber
    {
        string[] ResolveFiles(string[] files, string glob, string root);
    }
}
