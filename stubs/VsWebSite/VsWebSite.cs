// Stand-in for Visual Studio's web site project interop (VsWebSite), which no registry serves:
// the interfaces and members that the code calls, nothing more. The Visual Studio stand-in
// implements them for web sites read from folders.
namespace VsWebSite
{
    using System.Collections;

    public interface VSWebSite
    {
        AssemblyReferences References { get; }

        CodeFolders CodeFolders { get; }
    }

    public interface AssemblyReferences : IEnumerable
    {
        AssemblyReference AddFromFile(string bstrPath);

        AssemblyReference AddFromGAC(string bstrAssemblyName);
    }

    public interface AssemblyReference
    {
        string Name { get; }
    }

    public interface CodeFolders
    {
        int Count { get; }

        CodeFolder Item(object index);

        CodeFolder Add(string pathName);
    }

    public interface CodeFolder
    {
        EnvDTE.ProjectItem ProjectItem { get; }
    }
}
