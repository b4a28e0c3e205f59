/*
 * Holds per-language code generation settings chosen once from a project Kind GUID: the import
 * keyword, statement terminator, source file extension, application XAML file name and method body
 * indent steps. The constructor's switch fills every readonly field for either C# or Visual Basic,
 * and the properties only expose those values, so an instance never changes after construction.
 */
using System;

namespace Telerik.Reporting.Vs.Common
{
    class LanguageHelper
    {
        #region Enumerations
        public enum ProgramLanguage
        {
            CSharp,
            VisualBasic
        }
        #endregion

        #region Fields
        private readonly ProgramLanguage language;

        private readonly string importKeyWord;
        private readonly string endOfLine;
        /// <summary>
        /// Indents are counted in steps, not characters: 3 for C# and 2 for Visual Basic. Each
        /// language uses the same value for the normal and the empty method body indent.
        /// </summary>
        private readonly int indentSteps;
        private readonly int emptyMethodIndentSteps;
        private readonly string fileExtension;
        private readonly string appXamlName;
        #endregion

        #region Properties

        public ProgramLanguage Language
        {
            get
            {
                return this.language;
            }
        }

        public string ImportKeyWord
        {
            get
            {
                return this.importKeyWord;
            }
        }

        public string EndOfLine
        {
            get
            {
                return this.endOfLine;
            }
        }

        public int MethodBodyIndent
        {
            get
            {
                return this.indentSteps;
            }
        }

        public int EmptyMethodBodyIndent
        {
            get
            {
                return this.emptyMethodIndentSteps;
            }
        }

        public string FileExtension
        {
            get
            {
                return this.fileExtension;
            }
        }

        public string AppXamlName
        {
            get
            {
                return this.appXamlName;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Accepts only the C# and Visual Basic project kind GUIDs; any other kind throws
        /// NotSupportedException.
        /// </summary>
        public LanguageHelper(string projectKind)
        {
            switch (projectKind)
            {
                // These are the same GUID strings DTEProject.GetProjectKind uses for CSharp and
                // VB. They are compared exactly, so a GUID that differs only in letter case falls
                // to the default branch and throws.
                case "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}":
                    {
                        this.language = ProgramLanguage.CSharp;
                        this.importKeyWord = "using";
                        this.endOfLine = ";";
                        this.fileExtension = ".cs";
                        this.appXamlName = "App.xaml";
                        this.emptyMethodIndentSteps = 3;
                        this.indentSteps = 3;
                        break;
                    }
                case "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}":
                    {
                        this.language = ProgramLanguage.VisualBasic;
                        this.importKeyWord = "Imports";
                        this.fileExtension = ".vb";
                        this.appXamlName = "Application.xaml";
                        this.endOfLine = string.Empty;
                        this.emptyMethodIndentSteps = 2;
                        this.indentSteps = 2;
                        break;
                    }
                default: throw new NotSupportedException("Project kind is not supported.");
            }
        }
        #endregion
    }
}
