namespace Tests.UpgradeWizard
{
    using System;
    using System.IO;
    using System.Linq;
    using Telerik.Reporting.Vs.Common;
    using Xunit;

    [Collection(TestProducts.Collection)]
    public class FilesTests
    {
        static string Copy(string relativePath)
        {
            string solution = TestProducts.CopySampleSolution();
            return Path.Combine(Path.GetDirectoryName(solution), relativePath);
        }

        [Fact]
        public void ProjectFileReadsAndWritesItsReferences()
        {
            string path = Copy("WebApp/WebApp.csproj");
            File.WriteAllText(path, File.ReadAllText(path).Replace("<ItemGroup>\n    <Content",
                "<ItemGroup>\n    <ProjectReference Include=\"..\\Lib\\Lib.csproj\"><Name>Lib</Name></ProjectReference>\n  </ItemGroup>\n  <ItemGroup>\n    <Content"));
            var projectFile = new ProjectFile(path);
            Assert.Equal(new[] { "System", "Telerik.Reporting, Version=10.0.0.0, Culture=neutral, PublicKeyToken=a9d7983dfcc261be" },
                projectFile.AssemblyReferences.Select(r => r.Include));
            Assert.Equal("Lib", projectFile.ProjectReferences.Single().Name);

            projectFile.AssemblyReferences.RemoveAt(1);
            projectFile.AssemblyReferences.Add(new AssemblyReference { Include = "Telerik.Reporting, Version=12.0.18.416", HintPath = "lib\\Telerik.Reporting.dll" });
            projectFile.ProjectReferences.Single().Include = "..\\Other\\Other.csproj";
            projectFile.Save();

            var reread = new ProjectFile(path);
            Assert.Equal(new[] { "System", "Telerik.Reporting, Version=12.0.18.416" }, reread.AssemblyReferences.Select(r => r.Include));
            Assert.Equal("lib\\Telerik.Reporting.dll", reread.AssemblyReferences[1].HintPath);
            Assert.Equal("..\\Other\\Other.csproj", reread.ProjectReferences.Single().Include);
            Assert.DoesNotContain("Lib.csproj", File.ReadAllText(path));
        }

        [Fact]
        public void ConfigFileEditorAddsNoSecondBindingRedirect()
        {
            string path = Copy("WebApp/Web.config");
            File.WriteAllText(path, File.ReadAllText(path).Replace("</configuration>", "<runtime><assemblyBinding xmlns=\"urn:schemas-microsoft-com:asm.v1\">"
                + "<dependentAssembly><assemblyIdentity name=\"Telerik.Reporting\" /></dependentAssembly></assemblyBinding></runtime></configuration>"));

            var editor = new ConfigFileEditor(new System.ComponentModel.Design.ServiceContainer(), path);
            editor.Load();
            Assert.False(editor.AddBindingRedirect("Telerik.Reporting", "neutral", "a9d7983dfcc261be", "12.0.18.416"));
        }
    }
}
