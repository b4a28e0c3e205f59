/*
 * Shows the upgrade result as a tree of the solution and its selected items, each marked with a
 * success, warning or error icon, and lets the user choose whether the log opens when the wizard
 * closes. On load the page builds the image list and the tree, reports errors in preference to
 * warnings, and copies the check box state into the shared context.
 */
using System;
using System.Windows.Forms;

using Telerik.Reporting.UpgradeWizard.Engine;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;

namespace Telerik.Reporting.UpgradeWizard
{
    internal partial class SummaryPage : UpgradeWizardPage
    {
        public SummaryPage(UpgradeContext upgradeContext) :
            base(upgradeContext)
        {
            InitializeComponent();
        }

        public override bool AllowMoveBackward
        {
            get { return false; }
        }

        /// <summary>
        /// Next is allowed because the form may link a restore page as this page's next page when
        /// the user asks to revert after errors.
        /// </summary>
        public override bool AllowMoveForward
        {
            get { return true; }
        }

        public override bool AllowFinish
        {
            get { return true; }
        }

        private void SummaryPage_Load(object sender, EventArgs eventArgs)
        {
            Version version = Context.Version;
            if (null != version)
            {
                this.summaryLabel.Text =
                    String.Format("The following projects and files were upgraded to version '{0}':", version);
            }

            SolutionItem solution = Context.Solution;
            if (null != solution)
            {
                ImageList imageList = CreateImageList();

                TreeNode solutionNode = CreateTreeNode(solution);

                this.summaryTreeView.ImageList = imageList;
                this.summaryTreeView.Nodes.Add(solutionNode);

                // Errors take precedence, so a solution with both errors and warnings shows only
                // the error message.
                if (solution.HasErrors)
                {
                    ShowError("The upgrade process has completed with some errors!");
                }
                else if (solution.HasWarnings)
                {
                    ShowMessage("The upgrade process has completed with some warnings!");
                }
            }

            // Copied here as well as on change, because the check box starts checked and
            // CheckedChanged fires only when it is toggled.
            Context.ShowLogFile = this.showLogCheckBox.Checked;
        }

        private void showLogCheckBox_CheckedChanged(object sender, EventArgs eventArgs)
        {
            Context.ShowLogFile = this.showLogCheckBox.Checked;
        }

        /// <summary>
        /// The keys Success, Warning and Error must match the ImageKey strings that CreateTreeNode
        /// assigns.
        /// </summary>
        private static ImageList CreateImageList()
        {
            return new ImageList()
            {
                ColorDepth = ColorDepth.Depth32Bit,
                Images =
                    {
                        { "Success", Properties.Resources.Success },
                        { "Warning", Properties.Resources.Warning },
                        { "Error", Properties.Resources.Error }
                    }
            };
        }

        /// <summary>
        /// Builds the node recursively. When a version exists the text becomes name plus version,
        /// so an item named Reports with version 4.0 shows as Reports (4.0).
        /// </summary>
        private static TreeNode CreateTreeNode(IUpgradeItem upgradeItem)
        {
            TreeNode node = new TreeNode();

            node.Text = upgradeItem.ItemName;
            node.ToolTipText = upgradeItem.Description;

            if (null != upgradeItem.Version)
                node.Text = String.Format("{0} ({1})", upgradeItem.ItemName, upgradeItem.Version);

            // For each item an error beats a warning, and a warning beats success.
            if (!String.IsNullOrEmpty(upgradeItem.Error))
            {
                node.ImageKey = "Error";
                node.SelectedImageKey = "Error";
            }
            else if (!String.IsNullOrEmpty(upgradeItem.Warning))
            {
                node.ImageKey = "Warning";
                node.SelectedImageKey = "Warning";
            }
            else
            {
                node.ImageKey = "Success";
                node.SelectedImageKey = "Success";
            }

            UpgradeItemContainer upgradeItemContainer = upgradeItem as UpgradeItemContainer;
            if (null != upgradeItemContainer)
            {
                foreach (IUpgradeItem childUpgradeItem in upgradeItemContainer.Items)
                {
                    // Only selected children are added, and an unselected child's whole subtree is
                    // left out; the root node is added whatever its own selection.
                    if (childUpgradeItem.Selected)
                    {
                        TreeNode childNode = CreateTreeNode(childUpgradeItem);

                        node.Nodes.Add(childNode);
                    }
                }

                node.Expand();
            }

            return node;
        }
    }
}
