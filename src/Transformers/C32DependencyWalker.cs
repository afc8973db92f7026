/*
 * Dependency walker for this toolchain, which uses DependencyWalkerBase's behaviour unchanged.
 */
using SystemWrapper.IO;
using SystemWrapper;


namespace BelreNor.Transformers
{
    public class C32DependencyWalker : DependencyWalkerBase
    {
        public C32DependencyWalker(SystemInterface.IO.IFile file)
            : base(file)
        {
        }
    }
}
