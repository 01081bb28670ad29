// Stand-in for the Windows shell automation library (Shell32): shell folders over the file system.
namespace Shell32
{
    public class ShellClass { }
}
