/*
 * Treats a web page as a container whose children handle its Register and Assembly directives.
 * Both children work on the directive collections owned by webPageFile, so their edits reach the
 * file only through this item's save.
 */
using System.Linq;
using Telerik.Reporting.UpgradeWizard.Engine.Utilities;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// A web page: its Register and Assembly directives are its children, and the page is saved
    /// once they are upgraded.
    /// </summary>
    internal class WebPageItem : UpgradeItemContainer
    {
        private WebPageFile webPageFile;

        public WebPageItem(UpgradeContext context, IEnvDTEProjectItem projectItem)
            : base(context, Engine.FileType.WebPage, projectItem)
        {
        }

        protected override bool AnalyzeInternal()
        {
            this.webPageFile = new WebPageFile(this.FileName);
            this.Items.Add(new RegisterDirectivesItem(this.Context, this.FileName, this.webPageFile.RegisterDirectives));
            this.Items.Add(new AssemblyDirectivesItem(this.Context, this.FileName, this.webPageFile.AssemblyDirectives));
            // Only directive children that need an upgrade are kept; if there are none, the page
            // is not taken for upgrade.
            this.Items.RemoveAll(item => !item.IsForUpgrade);
            // The first remaining child's version becomes the page's version; this is null when no
            // child remains.
            this.Version = this.Items.Select(item => item.Version).FirstOrDefault();
            return this.Items.Count > 0;
        }

        protected override void UpgradeInternal()
        {
            // Only saving happens here, because the directive edits are already in the collections
            // that the children changed.
            this.webPageFile.Save();
        }
    }
}
