/*
 * Reads a WCF .svc file, parses its page directives and keeps the ServiceHost ones as an editable
 * list. SaveAs re-reads the source and keeps all of its text. It deletes ServiceHost directives
 * whose Service is no longer in the list and inserts directives that are new to the list right
 * after the last directive. It writes the result in the encoding that was detected. The list from
 * the ServiceHostDirectives property is the state shared between reading and saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.RegularExpressions;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    internal class ServiceFile
    {
        private string fileName;
        private ServiceHostDirectives serviceHostDirectives;

        public string FileName
        {
            get
            {
                return this.fileName;
            }
        }

        public ServiceHostDirectives ServiceHostDirectives
        {
            get
            {
                return this.serviceHostDirectives;
            }
        }

        public ServiceFile(string fileName)
        {
            this.fileName = fileName;

            string serviceFileContent;
            // A byte order mark picks the encoding when one is present; otherwise the system
            // default code page is used.
            using (StreamReader streamReader = new StreamReader(this.fileName, Encoding.Default, true))
            {
                serviceFileContent = streamReader.ReadToEnd();
            }

            SimpleDirectiveRegex regex = new SimpleDirectiveRegex();
            MatchCollection matches = regex.Matches(serviceFileContent);

            serviceHostDirectives = new ServiceHostDirectives();
            this.ReadServiceDirectives(matches);
        }

        public void Save()
        {
            this.SaveAs(this.fileName);
        }

        public void SaveAs(string fileName)
        {
            string serviceFileContent;
            Encoding encoding;
            using (StreamReader streamReader = new StreamReader(this.fileName, Encoding.Default, true))
            {
                serviceFileContent = streamReader.ReadToEnd();
                // CurrentEncoding is read after ReadToEnd, once detection has happened, so the
                // rewritten file keeps the source's encoding.
                encoding = streamReader.CurrentEncoding;
            }

            SimpleDirectiveRegex regex = new SimpleDirectiveRegex();
            MatchCollection matches = regex.Matches(serviceFileContent);

            // Finds where the directive block ends. Example: matches at 0 with length 40 and at 42
            // with length 30 give 72; with no matches it stays 0.
            int serviceDirectivesEndIndex = 0;
            foreach (Match match in matches)
            {
                serviceDirectivesEndIndex = Math.Max(serviceDirectivesEndIndex, match.Index + match.Length);
            }

            // Copies only the text up to the end of the last directive, so directives added below
            // land directly after the existing ones; the rest of the file is appended afterwards.
            StringBuilder stringBuilder = new StringBuilder(serviceFileContent, 0, serviceDirectivesEndIndex, 0);
            this.WriteServiceDirectives(stringBuilder, matches);
            if (serviceDirectivesEndIndex < serviceFileContent.Length)
            {
                stringBuilder.Append(serviceFileContent.Substring(serviceDirectivesEndIndex));
            }

            this.fileName = fileName;
            using (StreamWriter streamWriter = new StreamWriter(this.fileName, false, encoding))
            {
                streamWriter.Write(stringBuilder);
            }
        }

        /// <summary>
        /// The code treats capture 0 of the attrname group as the directive's name and pairs each
        /// later name capture with the value capture at the same index. Names are compared in lower
        /// case. Unknown attributes are ignored, and a repeated attribute keeps its last value.
        /// </summary>
        private void ReadServiceDirectives(MatchCollection matchCollection)
        {
            foreach (Match match in matchCollection)
            {
                Group nameGroup = match.Groups["attrname"];
                Group valueGroup = match.Groups["attrval"];

                if (nameGroup.Captures.Count > 0)
                {
                    Capture name = nameGroup.Captures[0];
                    string directiveName = name.Value.ToLower();

                    if (directiveName == "servicehost")
                    {
                        ServiceHostDirective serviceHostDirective = new ServiceHostDirective();

                        for (int i = 1; i < nameGroup.Captures.Count; i++)
                        {
                            Capture attributeName = nameGroup.Captures[i];
                            Capture attributeValue = valueGroup.Captures[i];

                            string normalisedName = attributeName.Value.ToLower();
                            switch (normalisedName)
                            {
                                case "service":
                                    serviceHostDirective.Service = attributeValue.Value;
                                    break;
                                case "factory":
                                    serviceHostDirective.Factory = attributeValue.Value;
                                    break;
                                case "debug":
                                    serviceHostDirective.Debug = attributeValue.Value;
                                    break;
                                case "language":
                                    serviceHostDirective.Language = attributeValue.Value;
                                    break;
                                case "codebehind":
                                    serviceHostDirective.CodeBehind = attributeValue.Value;
                                    break;
                            }
                        }

                        serviceHostDirectives.Add(serviceHostDirective);
                    }
                }
            }
        }

        /// <summary>
        /// Works on a copy of the list, so each directive found in the file is removed from the
        /// copy at most once. Whatever remains is new and gets appended.
        /// </summary>
        private void WriteServiceDirectives(StringBuilder stringBuilder, MatchCollection matchCollection)
        {
            ServiceHostDirectives remainingDirectives = new ServiceHostDirectives(serviceHostDirectives);
            // Goes from the last match to the first, so deleting text at a later index never
            // shifts the indexes of matches still to be handled.
            for (int i = (matchCollection.Count - 1); i >= 0; i--)
            {
                Match match = matchCollection[i];
                Group nameGroup = match.Groups["attrname"];
                Group valueGroup = match.Groups["attrval"];

                if (nameGroup.Captures.Count > 0)
                {
                    Capture name = nameGroup.Captures[0];
                    if (name.Value.ToLower() == "servicehost")
                    {
                        // Only Service is filled in, because directive equality compares Service
                        // alone; that is enough for Remove to find the matching list entry.
                        ServiceHostDirective directive = new ServiceHostDirective();

                        for (int j = 1; j < nameGroup.Captures.Count; j++)
                        {
                            Capture attributeName = nameGroup.Captures[j];
                            Capture attributeValue = valueGroup.Captures[j];

                            string normalisedName = attributeName.Value.ToLower();
                            if (normalisedName == "service")
                            {
                                directive.Service = attributeValue.Value;
                                // Stops at the first Service attribute; any later one is ignored.
                                break;
                            }
                        }

                        // When the file's directive is still in the list, its original text is
                        // left as it is. Otherwise its text is deleted.
                        if (!remainingDirectives.Remove(directive))
                        {
                            stringBuilder.Remove(match.Index, match.Length);

                            if (match.Index < stringBuilder.Length)
                            {
                                // Replace with a count of 1 only acts when the character at the
                                // index is "\r", so for a following "\r\n" both characters go, and
                                // a lone "\n" is handled by the next step.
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

            foreach (ServiceHostDirective remainingDirective in remainingDirectives)
            {
                // Each new directive starts on its own line unless the builder is still empty.
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.AppendLine();
                }
                stringBuilder.Append(remainingDirective);
            }
        }
    }
}
