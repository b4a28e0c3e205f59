/*
 * Wraps an EnvDTE.ProjectItem and implements the ProjectItem interface by forwarding its members
 * to the wrapped item. GetTypes runs a CodeElementVisitor over the wrapper, resolves each code
 * type's full name through the designer host and collects the results, optionally filtered by a
 * callback. The static OpenOrActivate brings an item's document to the front in a given view,
 * opening it first if needed. Among the forwarding members, only FileCodeModel turns a failure
 * into null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using EnvDTE;

namespace Telerik.Reporting.Vs.Common
{
    internal class DTEProjectItem : ProjectItem
    {
        #region Public Types

        /// <summary>
        /// Filter used by GetTypes: returning true keeps the type.
        /// </summary>
        public delegate bool TypeSearchCallback(Type type);
        #endregion

        #region Static members

        public static void OpenOrActivate(ProjectItem projectItem, String viewKind)
        {
            // A null item is ignored.
            if (projectItem != null)
            {
                // An item already open in the requested view is only activated. Otherwise it is
                // opened in that view and its window is focused.
                if (projectItem.Document != null && projectItem.IsOpen[viewKind])
                {
                    projectItem.Document.Activate();
                }
                else
                {
                    // Failures to open are swallowed, so the call silently does nothing when the
                    // view cannot be opened.
                    try
                    {
                        Window window = projectItem.Open(viewKind);
                        if (window != null)
                        {
                            window.SetFocus();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The wrapped item that every forwarding member delegates to; it is set once in the
        /// constructor.
        /// </summary>
        private readonly ProjectItem projectItem;
        #endregion

        #region Constructors

        public DTEProjectItem(ProjectItem projectItem)
        {
            this.projectItem = projectItem;
        }

        public Type[] GetTypes(IDesignerHost host, bool recursive, TypeSearchCallback searchCallback)
        {
            var types = new List<Type>();
            var visitor = new CodeElementVisitor(delegate(CodeElement codeElement)
            {
                if (codeElement is CodeType)
                {
                    // The name is resolved through the designer host, so the result depends on
                    // what that host can load.
                    Type type = host.GetType(((CodeType)codeElement).FullName);
                    // A null callback keeps every resolved type; otherwise only the types the
                    // callback accepts are kept.
                    if (searchCallback == null || searchCallback(type))
                    {
                        // The List.Contains check keeps each type once, even when several code
                        // elements resolve to the same type. The cost of each check grows with the
                        // list.
                        if (!types.Contains(type))
                        {
                            types.Add(type);
                        }
                    }
                }
            });
            visitor.Visit(this);

            return types.ToArray();
        }

        /// <summary>
        /// This member and those below forward straight to the wrapped item.
        /// </summary>
        public System.Boolean SaveAs(System.String NewFileName)
        {
            return projectItem.SaveAs(NewFileName);
        }

        public Window Open(String ViewKind)
        {
            return projectItem.Open(ViewKind);
        }

        public void Remove()
        {
            projectItem.Remove();
        }

        public void ExpandView()
        {
            projectItem.ExpandView();
        }

        public void Save(System.String FileName)
        {
            projectItem.Save(FileName);
        }

        public void Delete()
        {
            projectItem.Delete();
        }

        public bool IsDirty
        {
            get
            {
                return this.projectItem.IsDirty;
            }
            set
            {
                this.projectItem.IsDirty = value;
            }
        }

        public short FileCount
        {
            get
            {
                return this.projectItem.FileCount;
            }
        }

        public string Name
        {
            get
            {
                return this.projectItem.Name;
            }
            set
            {
                this.projectItem.Name = value;
            }
        }

        public ProjectItems Collection
        {
            get
            {
                return this.projectItem.Collection;
            }
        }

        public Properties Properties
        {
            get
            {
                return this.projectItem.Properties;
            }
        }

        public DTE DTE
        {
            get
            {
                return this.projectItem.DTE;
            }
        }

        public string Kind
        {
            get
            {
                return this.projectItem.Kind;
            }
        }

        public ProjectItems ProjectItems
        {
            get
            {
                return this.projectItem.ProjectItems;
            }
        }

        public object Object
        {
            get
            {
                return this.projectItem.Object;
            }
        }

        public object ExtenderNames
        {
            get
            {
                return this.projectItem.ExtenderNames;
            }
        }

        public string ExtenderCATID
        {
            get
            {
                return this.projectItem.ExtenderCATID;
            }
        }

        public bool Saved
        {
            get
            {
                return this.projectItem.Saved;
            }
            set
            {
                this.projectItem.Saved = value;
            }
        }

        public ConfigurationManager ConfigurationManager
        {
            get
            {
                return this.projectItem.ConfigurationManager;
            }
        }

        public FileCodeModel FileCodeModel
        {
            get
            {
                try
                {
                    // Any exception while reading the code model is swallowed and returned as
                    // null, so callers see no code model instead of an error.
                    return this.projectItem.FileCodeModel;
                }
                catch (System.Exception)
                {
                    return null;
                }
            }
        }

        public Project SubProject
        {
            get
            {
                return this.projectItem.SubProject;
            }
        }

        public Project ContainingProject
        {
            get
            {
                return this.projectItem.ContainingProject;
            }
        }

        public Document Document
        {
            get
            {
                return this.projectItem.Document;
            }
        }

        public string get_FileNames(short index)
        {
            return this.projectItem.get_FileNames(index);
        }

        public bool get_IsOpen(string ViewKind)
        {
            return this.projectItem.get_IsOpen(ViewKind);
        }

        public object get_Extender(string ExtenderName)
        {
            return this.projectItem.get_Extender(ExtenderName);
        }
        #endregion
    }
}
