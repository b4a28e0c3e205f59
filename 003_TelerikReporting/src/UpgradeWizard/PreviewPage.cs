/*
 * Builds the upgrade wizard's final review page, which on each entry shows the target version and
 * a tree of the solution's selected items before the upgrade runs. OnEnterPage reads the version
 * and solution from the shared context, builds a fresh image list with CreateImageList, and builds
 * the tree with CreateTreeNode, which recurses through containers. Node icons come from that list
 * by position or by key. The page lets the user go back or forward but never finish from here.
 */
namespace Telerik.Reporting.UpgradeWizard
{
    using Telerik.Reporting.UpgradeWizard.Engine;
    using Telerik.Reporting.WizardFramework;

    internal partial class PreviewPage : UpgradeWizardPage
    {
        public PreviewPage(UpgradeContext upgradeContext)
            : base(upgradeContext)
        {
            // Runs after the base constructor, so the designer's controls are created once the
            // base page has been set up with the context.
            InitializeComponent();
        }

        /// <summary>
        /// Gets a value indicating whether this instance can move backward.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can move backward; otherwise, <c>false</c>.
        /// </value>
        public override bool AllowMoveBackward
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can move forward.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can move forward; otherwise, <c>false</c>.
        /// </value>
        public override bool AllowMoveForward
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether allow finish.
        /// </summary>
        public override bool AllowFinish
        {
            get
            {
                // Finishing is never offered here; the user has to move forward to continue.
                return false;
            }
        }

        protected override void OnEnterPage(EnterPageEventArgs eventArgs)
        {
            base.OnEnterPage(eventArgs);

            var version = this.Context.Version;
            if (null != version)
            {
                // When there is no version, the label keeps the text it already has, which is the
                // designer's "Summary" on the first entry.
                previewLabel.Text = string.Format("The following projects and files will be upgraded to version '{0}':", version);
            }

            // Clearing on every entry rebuilds the tree from the current selection after the user
            // goes back and forward again. With no solution, the tree stays empty.
            previewTreeView.Nodes.Clear();
            var solution = this.Context.Solution;

            if (solution != null)
            {
                var imageList = CreateImageList();
                var solutionTreeNode = CreateTreeNode(solution);

                // The list of an earlier entry is released before the new one replaces it.
                previewTreeView.ImageList?.Dispose();
                previewTreeView.ImageList = imageList;
                previewTreeView.Nodes.Add(solutionTreeNode);

                // Errors take precedence, so only one notice is shown even when the solution has
                // both errors and warnings.
                if (solution.HasErrors)
                {
                    this.ShowError("Some items that are selected for upgrade have errors!");
                }
                else if (solution.HasWarnings)
                {
                    this.ShowMessage("Some items that are selected for upgrade have warnings!");
                }
            }
        }

        /// <summary>
        /// Images are added in a fixed order, and their positions are the indexes that
        /// CreateTreeNode takes from FileType. Adding, removing or reordering entries shifts every
        /// icon after the change. ViewerTemplate reuses the WebPage image.
        /// </summary>
        private static System.Windows.Forms.ImageList CreateImageList()
        {
            var imageList = new System.Windows.Forms.ImageList()
            {
                ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit
            };

            var images = imageList.Images;

            images.AddImage("Unknown", Properties.Resources.Unknown)
                            .AddImage("Solution", Properties.Resources.Solution)
                            .AddImage("CSProject", Properties.Resources.CSProject)
                            .AddImage("VBProject", Properties.Resources.VBProject)
                            .AddImage("JSProject", Properties.Resources.JSProject)
                            .AddImage("VCProject", Properties.Resources.VCProject)
                            .AddImage("WebSite", Properties.Resources.WebSite)
                            .AddImage("WebPage", Properties.Resources.WebPage)
                            .AddImage("Service", Properties.Resources.Service)
                            .AddImage("Config", Properties.Resources.Config)
                            .AddImage("Resource", Properties.Resources.Resource)
                            .AddImage("BinFolder", Properties.Resources.BinFolder)
                            .AddImage("Content", Properties.Resources.Content)
                            .AddImage("JavaScript", Properties.Resources.JavaScript)
                            .AddImage("StyleSheet", Properties.Resources.StyleSheet)
                            .AddImage("ViewerTemplate", Properties.Resources.WebPage)
                            .AddImage("Success", Properties.Resources.Success)
                            .AddImage("Warning", Properties.Resources.Warning)
                            .AddImage("Error", Properties.Resources.Error);

            return imageList;
        }

        /// <summary>
        /// Maps one upgrade item to a tree node, including its whole selected subtree.
        /// </summary>
        private static System.Windows.Forms.TreeNode CreateTreeNode(Engine.Interfaces.IUpgradeItem upgradeItem)
        {
            var newTreeNode = new System.Windows.Forms.TreeNode();

            newTreeNode.Text = upgradeItem.ItemName;
            newTreeNode.ToolTipText = upgradeItem.Description;
            // The numeric FileType is used as a position in the image list. For example, an item
            // whose FileType equals 2 gets the third image, CSProject.
            newTreeNode.ImageIndex = (int)upgradeItem.FileType;
            newTreeNode.SelectedImageIndex = (int)upgradeItem.FileType;

            if (null != upgradeItem.Version)
            {
                newTreeNode.Text = string.Format("{0} ({1})", upgradeItem.ItemName, upgradeItem.Version);
            }

            // Setting ImageKey overrides the index set above, so the Error or Warning icon
            // replaces the file-type icon. Error wins when both are present.
            if (!string.IsNullOrEmpty(upgradeItem.Error))
            {
                newTreeNode.ImageKey = "Error";
                newTreeNode.SelectedImageKey = "Error";
            }
            else if (!string.IsNullOrEmpty(upgradeItem.Warning))
            {
                newTreeNode.ImageKey = "Warning";
                newTreeNode.SelectedImageKey = "Warning";
            }

            var itemContainer = upgradeItem as UpgradeItemContainer;

            if (itemContainer != null)
            {
                foreach (var item in itemContainer.Items)
                {
                    // Unselected items are left out together with all their descendants.
                    if (item.Selected)
                    {
                        var childTreeNode = CreateTreeNode(item);
                        newTreeNode.Nodes.Add(childTreeNode);
                    }
                }
                // Containers are expanded so that the selected children show without extra clicks.
                newTreeNode.Expand();
            }

            return newTreeNode;
        }
    }
}
