/*
 * Matches a viewer script, style sheet or template to a known component item and, on upgrade,
 * copies the target version's file over it. AnalyzeInternal keeps the first item that matches the
 * file name and passes the checksum test, and UpgradeInternal finds that same item in the target
 * product through the context's item history.
 */
using System;
using System.IO;
using System.Linq;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// A viewer script, style sheet or template. A file that a product's component item names
    /// (by its file name pattern) and that is unchanged (by the checksum service) is replaced by
    /// the file of the version upgraded to.
    /// </summary>
    internal class FileItem : UpgradeItem
    {
        private Item item;

        public FileItem(UpgradeContext context, EnvDTE.Project project, IEnvDTEProjectItem projectItem)
            : base(context, Engine.FileType.ViewerTemplate, projectItem)
        {
            // The extension is lower-cased, so ".JS" also counts as JavaScript; any other
            // extension keeps the ViewerTemplate type set by the base call.
            switch (Path.GetExtension(this.FileName).ToLowerInvariant())
            {
                case ".js":
                    this.FileType = Engine.FileType.JavaScript;
                    break;
                case ".css":
                    this.FileType = Engine.FileType.StyleSheet;
                    break;
            }
        }

        protected override bool AnalyzeInternal()
        {
            var checksumService = (IChecksumValidaionService)this.Context.GetService(typeof(IChecksumValidaionService));
            string name = Path.GetFileName(this.FileName);
            // When no checksum service is registered, no candidate passes, so the file is not
            // taken for upgrade.
            this.item = this.Products
                .SelectMany(product => product.Components)
                .SelectMany(component => component.Items)
                .FirstOrDefault(candidate => candidate.MatchesFileName(name)
                    && checksumService != null
                    && checksumService.IsValid(this.FileName, candidate));
            return this.item != null;
        }

        protected override void UpgradeInternal()
        {
            Product target = this.Products.GetProduct(this.Context.Version.ToString());
            // If the target version has no item with the same component and item ids, the method
            // returns and the file is left as it is.
            Item newItem = this.Context.GetItemHistory(this.item).FirstOrDefault(i => i.Component.Product == target);
            if (newItem == null)
            {
                return;
            }
            // This check comes after the item lookup, so a target that lacks the item returns
            // quietly, while an uninstalled target that has it throws.
            if (!target.IsInstalled)
            {
                throw new InvalidOperationException(string.Format("{0} is not installed.", target));
            }
            // The copy overwrites the existing file; the source path is relative to the target
            // product's install folder.
            File.Copy(Path.Combine(target.InstallDir, newItem.Source), this.FileName, true);
        }
    }
}
