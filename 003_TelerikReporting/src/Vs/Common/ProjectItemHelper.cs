/*
 * Adds import statements to a project item's source file and offers static lookups over code-model
 * elements. AddImport first checks the file's top-level imports for the namespace and then inserts
 * a new line after the last one, using the keyword and line terminator that LanguageHelper picks
 * for the project's language. The static helpers search only the level of CodeElements they are
 * given, so callers can pass the namespace members from GetFirstNamespaceElements into
 * GetFirstClass or GetMethod.
 */
using System;
using System.Linq;
using EnvDTE;
using EnvDTE80;
namespace Telerik.Reporting.Vs.Common
{
    internal class ProjectItemHelper
    {
        private readonly ProjectItem projectItem;
        private readonly LanguageHelper languageHelper;

        public ProjectItemHelper(ProjectItem projectItem)
        {
            this.projectItem = projectItem;
            // The language comes from the containing project's Kind, so every import written by
            // this instance uses that project's syntax.
            this.languageHelper = new LanguageHelper(projectItem.ContainingProject.Kind);
        }

        public void AddImport(string import)
        {
            if (this.IsImportAvailable(import))
            {
                Tracer.Trace("Import {0} statement is already available.", import);
                return;
            }

            // A null edit point means the file has no top-level import or no code model, so
            // nothing is inserted when there is no existing import to follow.
            EditPoint editPoint = this.GetImportsEditPoint();
            if (editPoint == null)
            {
                Tracer.LogError("Import endpoint is not available. Import {0} statement can't added to {1}.", import, this.projectItem.Name);
                return;
            }

            // The edit point sits at the start of the last import, so moving to its end of line
            // and then inserting a newline puts the new statement on the line directly after it.
            editPoint.EndOfLine();
            editPoint.Insert(Environment.NewLine);
            editPoint.Insert(string.Format("{0} {1}{2}", this.languageHelper.ImportKeyWord, import, this.languageHelper.EndOfLine));

            Tracer.Log("Import {0} statement successfully added to {1}", import, this.projectItem.Name);
        }

        public static CodeClass GetFirstClass(string baseFullName, CodeElements elements)
        {
            if (elements == null)
            {
                Tracer.LogError("GetFirstClass. Elements is null.");
                return null;
            }

            // first level
            foreach (var item in elements.OfType<CodeClass2>())
            {
                Tracer.Trace("Class Kind: {0}", item.Kind);
                Tracer.Trace("Class Name {0}", item.Name);

                // Only direct bases are compared, and the match on FullName is exact and
                // case-sensitive, so a class that derives from the target through an intermediate
                // base is not found.
                foreach (var baseMember in item.Bases)
                {
                    CodeElement element = baseMember as CodeElement;
                    Tracer.Trace("Class derives from {0}", element.FullName);
                    if (element.FullName.Equals(baseFullName))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        public static CodeElements GetFirstNamespaceElements(CodeElements elements)
        {
            if (elements == null)
            {
                Tracer.LogError("GetFirstNamespace. Elements is null.");
                return null;
            }

            CodeNamespace codeNamespace = elements.OfType<CodeNamespace>().FirstOrDefault();
            if (codeNamespace == null)
            {
                Tracer.Trace("No namespace.");
                // Without a namespace, the same collection is returned, so callers can search the
                // file's top level without a separate branch.
                return elements;
            }

            Tracer.Trace("Namespace Kind: {0}", codeNamespace.Kind);
            return codeNamespace.Members;
        }

        public static CodeFunction GetMethod(string functionName, CodeElements elements)
        {
            if (elements == null)
            {
                Tracer.LogError("GetMethod. Elements is null.");
                return null;
            }

            // first level
            foreach (var item in elements.OfType<CodeFunction2>())
            {
                Tracer.Trace("Function Kind: {0}", item.Kind);
                Tracer.Trace("Function name {0}", item.Name);
                Tracer.Trace("Function full name {0}", item.FullName);
                // Matching ignores case and the first match is returned, so when there are
                // overloads the caller gets whichever comes first in the collection.
                if (item.Name.Equals(functionName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return item;
                }
            }

            return null;
        }

        public static void SetPropertyValue(ProjectItem projectItem, string propertyName, object value)
        {
            Property property = projectItem.Properties.Item(propertyName);
            if (property == null)
            {
                Tracer.LogError("Property {0} is not supported for {1}", propertyName, projectItem.Name);
                return;
            }

            property.Value = value;
        }

        private bool IsImportAvailable(string name)
        {
            FileCodeModel fileCodeModel = this.projectItem.FileCodeModel;
            // A file with no code model counts as lacking the import; AddImport then fails to get
            // an edit point and logs an error.
            if (fileCodeModel == null)
                return false;

            CodeElements elements = fileCodeModel.CodeElements;
            // first level
            foreach (var codeImport in elements.OfType<CodeImport>())
            {
                // This is a case-sensitive ordinal comparison on the namespace only, so an aliased
                // or differently cased import is not treated as present.
                if (codeImport.Namespace.Equals(name))
                {
                    Tracer.Trace("Import {0} is available", codeImport.Namespace);
                    return true;
                }
            }

            Tracer.Trace("Import {0} is not available", name);
            return false;
        }

        private EditPoint GetImportsEditPoint()
        {
            EditPoint editPoint = null;
            FileCodeModel fileCodeModel = this.projectItem.FileCodeModel;
            if (fileCodeModel == null)
                return null;

            CodeElements elements = fileCodeModel.CodeElements;
            // first level
            foreach (var codeImport in elements.OfType<CodeImport>())
            {
                editPoint = codeImport.GetStartPoint(vsCMPart.vsCMPartWholeWithAttributes).CreateEditPoint();
            }

            return editPoint;
        }
    }
}
