/*
 * Reads an ASP.NET page or control file and exposes its Register and Assembly directives as
 * editable collections, then writes them back. The constructor parses every directive with
 * SimpleDirectiveRegex and callers change the two collections. SaveAs re-reads the file, keeps the
 * text up to the end of the last directive, deletes directives that are no longer listed, appends
 * newly listed ones after that block, and copies the rest of the file unchanged in its original
 * encoding. In each match the first attribute-name capture is the directive name, and later name
 * captures pair with value captures by position.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.RegularExpressions;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    internal class WebPageFile
    {
        private string fileName;
        private readonly RegisterDirectives registerDirectives;
        private readonly AssemblyDirectives assemblyDirectives;

        public string FileName
        {
            get { return this.fileName; }
        }

        public RegisterDirectives RegisterDirectives
        {
            get { return this.registerDirectives; }
        }

        public AssemblyDirectives AssemblyDirectives
        {
            get { return this.assemblyDirectives; }
        }

        public WebPageFile(string fileName)
        {
            this.fileName = fileName;
            // Parsing only needs the text; SaveAs reads the file again with encoding detection
            // before writing.
            string fileContent = File.ReadAllText(this.fileName);
            SimpleDirectiveRegex directiveRegex = new SimpleDirectiveRegex();
            MatchCollection simpleMatchCollection = directiveRegex.Matches(fileContent);
            this.registerDirectives = WebPageFile.ReadRegisterDirectives(simpleMatchCollection);
            this.assemblyDirectives = WebPageFile.ReadAssemblyDirectives(simpleMatchCollection);
        }
        /// <summary>
        /// Overwrites the file this instance currently points at.
        /// </summary>
        public void Save()
        {
            SaveAs(fileName);
        }
        /// <summary>
        /// Reads from the current file first and only then switches to the new name, so saving
        /// under a new name copies the body of the old file and later saves go to the new one.
        /// </summary>
        public void SaveAs(string fileName)
        {
            string fileContent;
            Encoding fileEncoding;
            // Starts from Encoding.Default with byte-order-mark detection, and CurrentEncoding
            // after ReadToEnd holds the detected encoding so the output keeps it.
            using (StreamReader reader = new StreamReader(this.fileName, Encoding.Default, true))
            {
                fileContent = reader.ReadToEnd();
                fileEncoding = reader.CurrentEncoding;
            }

            SimpleDirectiveRegex directiveRegex = new SimpleDirectiveRegex();
            MatchCollection matchCollection = directiveRegex.Matches(fileContent);
            // endIndex ends up at the end of the last directive. For example, matches at index 0
            // with length 40 and at index 42 with length 38 give 80. With no directives it stays 0
            // and the whole file is treated as body.
            int endIndex = 0;
            foreach (Match match in matchCollection)
            {
                endIndex = Math.Max(endIndex, match.Index + match.Length);
            }

            // Only the directive block goes into the builder: the first endIndex characters, with
            // initial capacity 0.
            StringBuilder stringBuilder = new StringBuilder(fileContent, 0, endIndex, 0);
            // Register directives are written first. The assembly pass then matches against the
            // edited builder, so it sees the new text and offsets.
            this.WriteRegisterDirectives(stringBuilder, directiveRegex);
            this.WriteAssemblyDirectives(stringBuilder, directiveRegex);

            // Append the remaining content of the source file
            if (endIndex < fileContent.Length)
            {
                // Anything appended by the two passes lands between the directive block and this
                // body.
                stringBuilder.Append(fileContent.Substring(endIndex));
            }

            this.fileName = fileName;
            using (StreamWriter writer = new StreamWriter(this.fileName, false, fileEncoding))
            {
                writer.Write(stringBuilder);
            }
        }

        private static RegisterDirectives ReadRegisterDirectives(MatchCollection matchCollection)
        {
            RegisterDirectives registerDirectives = new RegisterDirectives();
            foreach (Match match in matchCollection)
            {
                Group attrNameGroup = match.Groups["attrname"];
                Group attrValGroup = match.Groups["attrval"];
                // A match without attribute-name captures has no directive name and is skipped.
                if (attrNameGroup.Captures.Count > 0)
                {
                    Capture attrNameCapture = attrNameGroup.Captures[0];
                    string directive = attrNameCapture.Value.ToLower();
                    if (directive.Equals("register"))
                    {
                        RegisterDirective registerDirective = new RegisterDirective();
                        // Starts at 1 because capture 0 is the directive name. Values are read at
                        // the same index, so each attribute name pairs with its value.
                        for (int i = 1; i < attrNameGroup.Captures.Count; i++)
                        {
                            Capture attributeNameCapture = attrNameGroup.Captures[i];
                            Capture attributeValueCapture = attrValGroup.Captures[i];
                            string name = attributeNameCapture.Value.ToLower();
                            // Attribute names compare case-insensitively, and unknown attributes
                            // are ignored.
                            switch (name)
                            {
                                case "assembly":
                                    registerDirective.Assembly = attributeValueCapture.Value;
                                    break;

                                case "namespace":
                                    registerDirective.Namespace = attributeValueCapture.Value;
                                    break;

                                case "src":
                                    registerDirective.Source = attributeValueCapture.Value;
                                    break;

                                case "tagname":
                                    registerDirective.TagName = attributeValueCapture.Value;
                                    break;

                                case "tagprefix":
                                    registerDirective.TagPrefix = attributeValueCapture.Value;
                                    break;
                            }
                        }
                        registerDirectives.Add(registerDirective);
                    }
                }
            }
            return registerDirectives;
        }

        private static AssemblyDirectives ReadAssemblyDirectives(MatchCollection matchCollection)
        {
            AssemblyDirectives assemblyDirectives = new AssemblyDirectives();
            foreach (Match match in matchCollection)
            {
                Group attrNameGroup = match.Groups["attrname"];
                Group attrValGroup = match.Groups["attrval"];
                if (attrNameGroup.Captures.Count > 0)
                {
                    Capture attrNameCapture = attrNameGroup.Captures[0];
                    string directive = attrNameCapture.Value.ToLower();
                    if (directive.Equals("assembly"))
                    {
                        AssemblyDirective assemblyDirective = new AssemblyDirective();
                        for (int i = 1; i < attrNameGroup.Captures.Count; i++)
                        {
                            Capture attributeNameCapture = attrNameGroup.Captures[i];
                            Capture attributeValueCapture = attrValGroup.Captures[i];
                            string name = attributeNameCapture.Value.ToLower();
                            switch (name)
                            {
                                case "name":
                                    assemblyDirective.Name = attributeValueCapture.Value;
                                    break;

                                case "src":
                                    assemblyDirective.Source = attributeValueCapture.Value;
                                    break;
                            }
                        }
                        assemblyDirectives.Add(assemblyDirective);
                    }
                }
            }
            return assemblyDirectives;
        }

        private void WriteRegisterDirectives(StringBuilder stringBuilder, Regex directiveRegex)
        {
            MatchCollection matchCollection = directiveRegex.Matches(stringBuilder.ToString());
            this.WriteRegisterDirectives(stringBuilder, matchCollection);
        }

        private void WriteRegisterDirectives(StringBuilder stringBuilder, MatchCollection matchCollection)
        {
            // Starts with every wanted directive. Each one found in the text is taken off the
            // list, and whatever remains is appended afterwards.
            RegisterDirectives missingDirectives = new RegisterDirectives(this.registerDirectives);
            // Walks matches from last to first so that removing one does not shift the offsets of
            // those still to be visited.
            for (int i = matchCollection.Count - 1; i >= 0; i--)
            {
                Match match = matchCollection[i];
                Group attrNameGroup = match.Groups["attrname"];
                Group attrValGroup = match.Groups["attrval"];
                if (attrNameGroup.Captures.Count > 0)
                {
                    Capture attrNameCapture = attrNameGroup.Captures[0];
                    string directive = attrNameCapture.Value.ToLower();
                    if (directive.Equals("register"))
                    {
                        // The parsed directive has only Assembly and Src set, and Remove compares
                        // it with the wanted list using RegisterDirective's equality.
                        RegisterDirective registerDirective = new RegisterDirective();
                        for (int j = 1; j < attrNameGroup.Captures.Count; j++)
                        {
                            Capture attributeNameCapture = attrNameGroup.Captures[j];
                            Capture attributeValueCapture = attrValGroup.Captures[j];
                            string name = attributeNameCapture.Value.ToLower();
                            switch (name)
                            {
                                case "assembly":
                                    registerDirective.Assembly = attributeValueCapture.Value;
                                    break;

                                case "src":
                                    registerDirective.Source = attributeValueCapture.Value;
                                    break;
                            }
                        }

                        // A directive in the text that is not in the wanted list is deleted,
                        // together with a directly following "\r" and then "\n" when present.
                        if (!missingDirectives.Remove(registerDirective))
                        {
                            stringBuilder.Remove(match.Index, match.Length);
                            // Bounds checks keep Replace inside the builder when the deleted match
                            // ended the text.
                            if (match.Index < stringBuilder.Length)
                            {
                                stringBuilder.Replace("\r", string.Empty, match.Index, 1);
                            }

                            if (match.Index < stringBuilder.Length)
                            {
                                stringBuilder.Replace("\n", string.Empty, match.Index, 1);
                            }
                        }
                    }
                }
            }

            // Each remaining wanted directive goes on its own line after the block, written
            // through its ToString.
            foreach (RegisterDirective missingDirective in missingDirectives)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.AppendLine();
                }

                stringBuilder.Append(missingDirective);
            }
        }

        private void WriteAssemblyDirectives(StringBuilder stringBuilder, Regex directiveRegex)
        {
            // Matches are taken from the builder after the register pass, because that pass may
            // have moved the assembly directives.
            MatchCollection matchCollection = directiveRegex.Matches(stringBuilder.ToString());
            WriteAssemblyDirectives(stringBuilder, matchCollection);
        }

        private void WriteAssemblyDirectives(StringBuilder stringBuilder, MatchCollection matchCollection)
        {
            // Same approach as for Register directives, with directives compared on Name and Src.
            AssemblyDirectives missingDirectives = new AssemblyDirectives(this.assemblyDirectives);
            for (int i = matchCollection.Count - 1; i >= 0; i--)
            {
                Match match = matchCollection[i];
                Group attrNameGroup = match.Groups["attrname"];
                Group attrValGroup = match.Groups["attrval"];
                if (attrNameGroup.Captures.Count > 0)
                {
                    Capture attrNameCapture = attrNameGroup.Captures[0];
                    string directive = attrNameCapture.Value.ToLower();
                    if (directive.Equals("assembly"))
                    {
                        AssemblyDirective assemblyDirective = new AssemblyDirective();
                        for (int j = 1; j < attrNameGroup.Captures.Count; j++)
                        {
                            Capture attributeNameCapture = attrNameGroup.Captures[j];
                            Capture attributeValueCapture = attrValGroup.Captures[j];
                            string name = attributeNameCapture.Value.ToLower();
                            switch (name)
                            {
                                case "name":
                                    assemblyDirective.Name = attributeValueCapture.Value;
                                    break;

                                case "src":
                                    assemblyDirective.Source = attributeValueCapture.Value;
                                    break;
                            }
                        }

                        if (!missingDirectives.Remove(assemblyDirective))
                        {
                            stringBuilder.Remove(match.Index, match.Length);
                            if (match.Index < stringBuilder.Length)
                            {
                                stringBuilder.Replace("\r", string.Empty, match.Index, 1);
                            }

                            if (match.Index < stringBuilder.Length)
                            {
                                stringBuilder.Replace("\n", string.Empty, match.Index, 1);
                            }
                        }
                    }
                }
            }

            foreach (AssemblyDirective missingDirective in missingDirectives)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.AppendLine();
                }

                stringBuilder.Append(missingDirective);
            }
        }
    }
}
