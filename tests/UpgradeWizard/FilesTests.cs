namespace Tests.UpgradeWizard
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Telerik.Reporting.Vs.Common;
    using Xunit;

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
        public void ConfigFileReadsAndWritesItsEntries()
        {
            string path = Copy("WebApp/Web.config");
            var configFile = new ConfigFile(path);
            Assert.Equal("Telerik.Reporting, Version=10.0.0.0, Culture=neutral, PublicKeyToken=a9d7983dfcc261be", configFile.ConfigReferences.Single().Assembly);
            Assert.Equal("Report.axd", configFile.HttpHandlers.Single().Path);
            Assert.Equal("Report", configFile.ServerHandlers.Single().Name);
            Assert.Equal("Telerik.Reporting", configFile.ConfigSections.Single().Name);

            configFile.ConfigReferences.Single().Assembly = "Telerik.Reporting, Version=12.0.18.416";
            configFile.HttpHandlers.Single().Type = "Telerik.Reporting.Handler, Telerik.Reporting, Version=12.0.18.416";
            configFile.Save();

            string text = File.ReadAllText(path);
            Assert.Contains("<add assembly=\"Telerik.Reporting, Version=12.0.18.416\" />", text);
            Assert.Contains("type=\"Telerik.Reporting.Handler, Telerik.Reporting, Version=12.0.18.416\"", text);
            Assert.Equal(1, text.Split(new[] { "Version=10.0.0.0" }, StringSplitOptions.None).Length - 2);
        }

        [Fact]
        public void BinaryFolderReadsItsAssembliesAndCopiesNewOnes()
        {
            string bin = Copy("Sites/WebSite/bin");
            var folder = new BinaryFolder(bin);
            Assert.Equal(new[] { "Telerik.OpenAccess", "Telerik.Reporting" }, folder.AssemblyNames.Select(a => a.Name).OrderBy(n => n));

            AssemblyName old = folder.AssemblyNames.Single(a => a.Name == "Telerik.OpenAccess");
            folder.AssemblyNames.Remove(old);
            folder.AssemblyNames.Add(AssemblyName.GetAssemblyName(Path.Combine(TestProducts.InstallFolder, "bin", "Telerik.Reporting.Cache.Database.dll")));
            folder.Save();

            Assert.Equal(new[] { "Telerik.Reporting.Cache.Database.dll", "Telerik.Reporting.dll" }, Directory.GetFiles(bin).Select(Path.GetFileName).OrderBy(n => n));
        }
    }
}
