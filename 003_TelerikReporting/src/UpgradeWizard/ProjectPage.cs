/*
 * Lets the user pick which solution items to upgrade and which installed product version to
 * upgrade to, as one page of the upgrade wizard. Each time the page is entered, OnEnterPage
 * rebuilds a checkbox tree from Context.Solution and one radio button per installed product from
 * Context.Products. It then either picks the highest installed version or restores the earlier
 * choice. Choosing a product sets Context.Version and rechecks the tree so incompatible projects
 * drop out, while a check the user makes spreads to parents and children and is copied into each
 * item's Selected flag. Leaving the page stores the chosen product in Context.SelectedProduct and
 * is cancelled when none is chosen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
using Telerik.Reporting.UpgradeWizard.Properties;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard
{
    class ProjectPage : UpgradeWizardPage
    {
        /// <summary>
        /// Owns the tool tip created in InitializeComponent, so disposing this container releases
        /// the tool tip too.
        /// </summary>
        IContainer components;
        SplitContainer splitContainer;
        GroupBox projectGroupBox;
        GroupBox versionGroupBox;
        TreeView projectTreeView;
        Label descriptionLabel;
        Panel descriptionPanel;
        PictureBox pictureBox;
        ToolTip toolTip;
        /// <summary>
        /// Holds only the product radio buttons, which are rebuilt on every entry to the page.
        /// </summary>
        Panel versionPanel;

        public ProjectPage(UpgradeWizard.Engine.UpgradeContext upgradeContext)
            : base(upgradeContext)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Filters by Tag so only buttons made by CreateRadioButton count; each read queries the
        /// panel again, so it reflects its current controls.
        /// </summary>
        IEnumerable<RadioButton> ProductRadioButtons
        {
            get 
            { 
                return versionPanel.Controls
                    .OfType<RadioButton>()
                    .Where(radioButton => radioButton.Tag is Product);
            }
        }

        Product SelectedProduct
        {
            get
            {
                // SingleOrDefault expects at most one checked button, which radio buttons sharing
                // versionPanel keep; with none checked the result is null.
                RadioButton radioButton = ProductRadioButtons.SingleOrDefault(button => button.Checked);
                if (radioButton == null)
                {
                    return null;
                }
                
                return radioButton.Tag as Product;
            }
            set
            {
                // Tag is compared by reference, so value must be the same Product instance held in
                // Context.Products; if no button matches, the current check is left as it is.
                RadioButton radioButton = ProductRadioButtons.FirstOrDefault(button => button.Tag == value);
                if (radioButton != null)
                {
                    radioButton.Checked = true;
                }
            }
        }

        /// <summary>
        /// Moving on needs a version set by a radio button, a solution, and the solution's Selected
        /// flag; the handlers call UpdateWizardUI after each change so this is read again.
        /// </summary>
        public override bool AllowMoveForward
        {
            get 
            {
                if (null == Context.Version)
                {
                    return false;
                }

                if (Context.Solution == null)
                {
                    return false;
                }

                return Context.Solution.Selected;
            }
        }

        public override bool AllowFinish
        {
            get { return false; }
        }

        protected override void OnEnterPage(WizardFramework.EnterPageEventArgs e)
        {
            base.OnEnterPage(e);

            projectTreeView.Nodes.Clear();
            // Radio buttons are recreated on each entry, and only installed products get one. The
            // old ones and the image list are released, with their tooltips.
            foreach (RadioButton oldButton in ProductRadioButtons.ToList())
            {
                toolTip.SetToolTip(oldButton, null);
                oldButton.Dispose();
            }
            versionPanel.Controls.Clear();

            // Products that are not installed get no button, so they cannot be chosen on this
            // page.
            Engine.ProductListEx engineProducts = Context.Products;
            if (engineProducts != null)
            {
                foreach (Product product in engineProducts)
                {
                    if (product.IsInstalled)
                    {
                        RadioButton radioButton = CreateRadioButton(product);
                        versionPanel.Controls.Add(radioButton);
                    }
                }
            }    

            UpgradeWizard.Engine.SolutionItem solutionItem = Context.Solution;
            if (solutionItem != null)
            {
                ImageList imageList = CreateImageList();
                TreeNode rootNode = CreateRootNode(solutionItem);

                projectTreeView.ImageList?.Dispose();
                projectTreeView.ImageList = imageList;
                projectTreeView.Nodes.Add(rootNode);
            }

            pictureBox.Image = SystemIcons.Information.ToBitmap();

            // Detaching first keeps the tree handlers from being added twice, since the tree view
            // lives across entries; removing a handler that is not attached does nothing.
            DetachProductSelectEvents();
            DetachTreeViewCheckEvents();
            // On the first visit the handlers are attached before SelectLastProduct, so checking
            // the highest version runs radioButton_CheckedChanged, which sets Context.Version and
            // checks every compatible project. On later visits the stored product and each item's
            // Selected flag are restored with the handlers detached, so CheckUpgradeItems does not
            // overwrite the user's earlier tree choices.
            if (Context.SelectedProduct == null)
            {
                AttachProductSelectEvents();
                AttachTreeViewCheckEvents();

                SelectLastProduct();
            }
            else
            {
                SelectedProduct = Context.SelectedProduct;
                CheckTreeNodesBySelectedProjects();

                AttachProductSelectEvents();
                AttachTreeViewCheckEvents();
            }

            UpdateWizardUI();
        }

        protected override void OnLeavePage(WizardFramework.LeavePageEventArgs e)
        {
            // Saving it here sends a later entry down the restore path in OnEnterPage; with no
            // checked button it is null and leaving is cancelled.
            Context.SelectedProduct = SelectedProduct;

            e.Cancel = Context.SelectedProduct == null;

            base.OnLeavePage(e);
        }

        void AttachProductSelectEvents()
        {
            ProductRadioButtons.ToList().ForEach(radioButton => { radioButton.CheckedChanged += new EventHandler(radioButton_CheckedChanged); });
        }

        void AttachTreeViewCheckEvents()
        {
            projectTreeView.BeforeCheck += new TreeViewCancelEventHandler(projectTreeView_BeforeCheck);
            projectTreeView.AfterCheck += new TreeViewEventHandler(projectTreeView_AfterCheck);
        }

        void DetachProductSelectEvents()
        {
            ProductRadioButtons.ToList().ForEach(radioButton => { radioButton.CheckedChanged -= new EventHandler(radioButton_CheckedChanged); });
        }

        void DetachTreeViewCheckEvents()
        {
            projectTreeView.BeforeCheck -= new TreeViewCancelEventHandler(projectTreeView_BeforeCheck);
            projectTreeView.AfterCheck -= new TreeViewEventHandler(projectTreeView_AfterCheck);
        }

        /// <summary>
        /// Each node's check state is copied from its own item's Selected flag; with an empty
        /// SelectedItems no node is touched and the freshly built nodes stay unchecked.
        /// </summary>
        void CheckTreeNodesBySelectedProjects()
        {
            foreach (IUpgradeItem upgradeItem in Context.Solution.SelectedItems)
            {
                foreach (TreeNode parentNode in projectTreeView.Nodes.Cast<TreeNode>().Where(n => n.Tag is IUpgradeItem))
                {
                    CheckNodeBySelectedItem(parentNode, upgradeItem);
                }
            }
        }

        /// <summary>
        /// Recurses only into nodes that have children; every tag is expected to be an
        /// IUpgradeItem, as CreateTreeNode sets it.
        /// </summary>
        static void CheckNodeBySelectedItem(TreeNode parentNode, IUpgradeItem upgradeItem)
        {
            parentNode.Checked = (parentNode.Tag as IUpgradeItem).Selected;

            foreach (TreeNode node in parentNode.Nodes)
            {
                node.Checked = (node.Tag as IUpgradeItem).Selected;

                if (node.Nodes.Count > 0)
                {
                    CheckNodeBySelectedItem(node, upgradeItem);
                }
            }
        }

        void SelectLastProduct()
        {
            // This takes the highest version among the installed products, which have the radio
            // buttons.
            Product last = Context.Products
                .Where(p => p.IsInstalled)
                .OrderBy(p => p.Version)
                .LastOrDefault();

            // With no installed product, every button stays unchecked and no version is set.
            if (last == null)
            {
                return;
            }

            SelectRadioButtonByProduct(last);
        }

        /// <summary>
        /// Lets the product list choose the last version applicable to the solution's items; when
        /// it returns null the current selection stays.
        /// </summary>
        void SelectApplicableProduct()
        {
            Product product = Context.Products.GetLastApplicableVersion(Context.Solution.Items);
            
            if (product == null)
            {
                return;
            }

            SelectRadioButtonByProduct(product);
        }

        void SelectRadioButtonByProduct(Product product)
        {
            foreach (var radioButton in ProductRadioButtons)
            {
                if (product == radioButton.Tag as Product)
                {
                    // Setting Checked to the value it already has raises no CheckedChanged, so for
                    // a button already checked the handler is called directly to set
                    // Context.Version and recheck the tree.
                    if (!radioButton.Checked)
                    {
                        radioButton.Checked = true;
                    }
                    else
                    {
                        radioButton_CheckedChanged(radioButton, null);
                    }

                    break;
                }
            }
        }

        void projectTreeView_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // TreeViewAction.Unknown marks a check set from code, such as by CheckChildNodes or
            // CheckUpgradeItems; only mouse or keyboard changes may show a dialog, while checks
            // made from code are refused silently.
            bool showWarning = e.Action != TreeViewAction.Unknown;

            // Validation runs only while the node is still unchecked, which covers checking it;
            // unchecking a checked node is never refused.
            if (!e.Node.Checked)
            {
                bool isValid = TreeNodeCanBeChecked(e.Node, SelectedProduct, showWarning);
                e.Cancel = !isValid;
                // A node that stays unchecked raises no AfterCheck, so its item is left out here.
                if (!isValid)
                {
                    (e.Node.Tag as IUpgradeItem).Selected = false;
                }
            }
        }

        void projectTreeView_AfterCheck(object sender, TreeViewEventArgs eventArgs)
        {
            // Only user changes spread to parents and children; nodes changed while spreading
            // raise AfterCheck with the Unknown action, so they update their own item and go no
            // further.
            if (eventArgs.Action != TreeViewAction.Unknown)
            {
                CheckParentNodes(eventArgs.Node, eventArgs.Action);
                CheckChildNodes(eventArgs.Node);
            }

            (eventArgs.Node.Tag as IUpgradeItem).Selected = eventArgs.Node.Checked;

            UpdateWizardUI();
        }

        void radioButton_CheckedChanged(object sender, EventArgs eventArgs)
        {
            // Context.Version follows the product of the button that raised the event, and the
            // tree is then rechecked for that product.
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null)
            {
                Context.Version = (radioButton.Tag as Product).Version;
                CheckUpgradeItems(radioButton.Tag as Product);
            }

            UpdateWizardUI();
        }

        /// <summary>
        /// Nodes pick images by index from (int)FileType, so an entry's position here, not its key,
        /// decides which icon each FileType value shows; reordering or inserting entries shifts
        /// them.
        /// </summary>
        static ImageList CreateImageList()
        {
            return new ImageList
                {
                    ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit,
                    Images =
                            {
                                { "Unknown", Resources.Unknown },
                                { "Solution", Resources.Solution },
                                { "CSProject", Resources.CSProject },
                                { "VBProject", Resources.VBProject },
                                { "JSProject", Resources.JSProject },
                                { "VCProject", Resources.VCProject },
                                { "WebSite", Resources.WebSite },
                                { "WebPage", Resources.WebPage },
                                { "Service", Resources.Service },
                                { "Config", Resources.Config },
                                { "Resource", Resources.Resource },
                                { "BinFolder", Resources.BinFolder },
                                { "Content", Resources.Content }
                            }
                };
        }

        /// <summary>
        /// Adds only the solution's direct items as children, so the tree has two levels; the root
        /// is expanded so they show at once.
        /// </summary>
        TreeNode CreateRootNode(UpgradeWizard.Engine.SolutionItem solutionItem)
        {
            TreeNode root = CreateTreeNode(solutionItem);

            foreach (IUpgradeItem subItem in solutionItem.Items)
            {
                TreeNode child = CreateTreeNode(subItem);
                root.Nodes.Add(child);
            }

            root.Expand();

            return root;
        }

        TreeNode CreateTreeNode(IUpgradeItem upgradeItem)
        {
            TreeNode treeNode = new TreeNode();
            treeNode.Tag = upgradeItem;

            treeNode.Text = upgradeItem.ItemName;

            treeNode.ToolTipText = upgradeItem.Description;

            treeNode.ImageIndex = (int)upgradeItem.FileType;

            treeNode.SelectedImageIndex = (int)upgradeItem.FileType;

            // A non-null version is appended in parentheses, giving text of the form "Name
            // (Version)".
            if (null != upgradeItem.Version)
            {
                treeNode.Text = String.Format("{0} ({1})", upgradeItem.ItemName, upgradeItem.Version);
            }

            return treeNode;
        }

        /// <summary>
        /// The text follows the same "Name (Version)" form as tree nodes, and the product's
        /// description goes into the shared tool tip.
        /// </summary>
        RadioButton CreateRadioButton(Product product)
        {
            RadioButton radioButton = new RadioButton();
            radioButton.Text = product.Name;
            radioButton.Tag = product;
            radioButton.Dock = DockStyle.Top;
            radioButton.AutoEllipsis = true;

            toolTip.SetToolTip(radioButton, product.GetDescription());

            if (null != product.Version)
            {
                radioButton.Text = String.Format("{0} ({1})", product.Name, product.Version);
            }
            
            return radioButton;
        }

        /// <summary>
        /// Returns false for a node without an IUpgradeItem tag; non-project items, and any item
        /// while no product is selected, are allowed. An incompatible project is refused unless a
        /// warning is shown and its framework version is unknown, where answering Yes lets it
        /// through; a known but too old framework is refused after an OK message.
        /// </summary>
        bool TreeNodeCanBeChecked(TreeNode treeNode, Product product, bool showWarning)
        {
            bool isValid = true;

            IUpgradeItem upgradeItem = treeNode.Tag as IUpgradeItem;
            if (upgradeItem == null)
            {
                return false;
            }

            if (upgradeItem is IProject && product != null)
            {
                isValid = ProjectCanBeCheckedForUpgrade(upgradeItem as IProject, product);
                if (!isValid)
                {
                    if (showWarning)
                    {
                        string message = String.Empty;
                        if (null == (upgradeItem as IProject).TargetFrameworkVersion)
                        {
                            message = String.Format(
@"This project should not be upgraded, because the Upgrade Wizard failed to detect its target .NET Framework version.{0}{0}The selected version of Telerik Reporting requires .NET Framework {1} or higher.{0}{0}Upgrading may result in a non-working project. We advise to backup your solution in the next step.{0}{0}Are you sure you want to upgrade this project?", 
Environment.NewLine, product.MinimumFrameworkVersion);

                            DialogResult dlgResult = (Context.GetService(typeof(IUIService)) as IUIService).ShowMessage(message, "Warning!", MessageBoxButtons.YesNo);
                            isValid = dlgResult == DialogResult.Yes;
                        }
                        else
                        {
                            message = String.Format("This project cannot be upgraded, because it targets .NET Framework {0} and the selected version of Telerik Reporting requires .NET Framework {1} or higher." + Environment.NewLine + Environment.NewLine + "Please upgrade your project's target framework or choose a version of Telerik Reporting that supports .NET Framework {0} and then run the wizard again.", 
(upgradeItem as IProject).TargetFrameworkVersion, product.MinimumFrameworkVersion);
                            (Context.GetService(typeof(IUIService)) as IUIService).ShowMessage(message, "Warning!", MessageBoxButtons.OK);
                        
                            isValid = false;
                        }
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Checking a node checks every ancestor; unchecking one sets only its direct parent from
        /// whether any sibling is still checked. Example: unchecking the last checked project
        /// unchecks the solution node, while unchecking one of two leaves it checked.
        /// </summary>
        static void CheckParentNodes(TreeNode treeNode, TreeViewAction action)
        {   
            TreeNode parent = treeNode.Parent;
            if (parent == null)
            {
                return;
            }

            if (treeNode.Checked)
            {
                for (; parent != null; parent = parent.Parent)
                {
                    if (parent.Checked != treeNode.Checked)
                    {
                        parent.Checked = treeNode.Checked;
                    }
                }
            }
            else
            {
                if (action != TreeViewAction.Unknown)
                {
                    SetCheckStateOnNodeByItsChildrenNodes(parent);
                }
            }
        }

        static void SetCheckStateOnNodeByItsChildrenNodes(TreeNode node)
        {
            // True when at least one child is checked; a node with no children becomes unchecked.
            node.Checked = node.Nodes.Cast<TreeNode>().Any(n => n.Checked);
        }

        /// <summary>
        /// Pushes the state down, recursing only below nodes that changed. Example: when the user
        /// checks the solution node, each project is set checked from code, and BeforeCheck refuses
        /// any project the selected product cannot take, leaving it unchecked with Selected false.
        /// </summary>
        static void CheckChildNodes(TreeNode treeNode)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                if (node.Checked != treeNode.Checked)
                {
                    node.Checked = treeNode.Checked;

                    CheckChildNodes(node);
                }
            }
        }

        /// <summary>
        /// Each top-level node is reset for the product and then kept checked only if some child
        /// ended up checked, so a solution with no upgradeable project ends unchecked.
        /// </summary>
        void CheckUpgradeItems(Product product)
        {
            if (product == null)
            {
                return;
            }

            foreach (TreeNode treeNode in projectTreeView.Nodes)
            {
                CheckUpgradeItems(treeNode, product);
                SetCheckStateOnNodeByItsChildrenNodes(treeNode);
            }
        }

        static void CheckUpgradeItems(TreeNode treeNode, Product product)
        {
            // The recursive call sets each child checked again after its compatibility result is
            // assigned; for an incompatible project BeforeCheck refuses that check, so the project
            // stays unchecked.
            treeNode.Checked = true;
            foreach (TreeNode node in treeNode.Nodes)
            {
                if (node.Tag is IProject)
                {
                    node.Checked = ProjectCanBeCheckedForUpgrade(node.Tag as IProject, product);
                }

                CheckUpgradeItems(node, product);
            }
        }

        /// <summary>
        /// The engine decides from the project and the product's minimum framework version.
        /// </summary>
        static bool ProjectCanBeCheckedForUpgrade(IProject project, Product product)
        {
            return UpgradeWizard.Engine.ProjectItem.CanBeCheckedForUpgrade(
                project,
                product.MinimumFrameworkVersion);
        }

        /// <summary>
        /// False for any tag that is not an engine UpgradeItem; otherwise the item compares build
        /// versions with the product's version.
        /// </summary>
        static bool HaveSameBuildVersions(TreeNode treeNode, Product product)
        {
            if (!(treeNode.Tag is UpgradeWizard.Engine.UpgradeItem))
            {
                return false;
            }

            return (treeNode.Tag as UpgradeWizard.Engine.UpgradeItem).HaveSameBuildVersions(product.Version);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a split container with the project tree on the left and the installed versions
        /// panel on the right, each side at least 100 pixels wide, and a description panel with an
        /// icon docked along the bottom.
        /// </summary>
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectPage));
            splitContainer = new System.Windows.Forms.SplitContainer();
            projectGroupBox = new System.Windows.Forms.GroupBox();
            projectTreeView = new System.Windows.Forms.TreeView();
            versionGroupBox = new System.Windows.Forms.GroupBox();
            descriptionLabel = new System.Windows.Forms.Label();
            descriptionPanel = new System.Windows.Forms.Panel();
            pictureBox = new System.Windows.Forms.PictureBox();
            toolTip = new System.Windows.Forms.ToolTip(components);
            versionPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(splitContainer)).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            projectGroupBox.SuspendLayout();
            versionGroupBox.SuspendLayout();
            descriptionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer.Location = new System.Drawing.Point(10, 10);
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(projectGroupBox);
            splitContainer.Panel1.Padding = new System.Windows.Forms.Padding(4, 0, 0, 4);
            splitContainer.Panel1MinSize = 100;
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(versionGroupBox);
            splitContainer.Panel2.Padding = new System.Windows.Forms.Padding(0, 0, 4, 4);
            splitContainer.Panel2MinSize = 100;
            splitContainer.Size = new System.Drawing.Size(452, 211);
            splitContainer.SplitterDistance = 264;
            splitContainer.TabIndex = 0;
            // 
            // projectGroupBox
            // 
            projectGroupBox.Controls.Add(projectTreeView);
            projectGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            projectGroupBox.Location = new System.Drawing.Point(4, 0);
            projectGroupBox.Name = "projectGroupBox";
            projectGroupBox.Padding = new System.Windows.Forms.Padding(4);
            projectGroupBox.Size = new System.Drawing.Size(260, 207);
            projectGroupBox.TabIndex = 0;
            projectGroupBox.TabStop = false;
            projectGroupBox.Text = "Projects to upgrade";
            // 
            // projectTreeView
            // 
            projectTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            projectTreeView.CheckBoxes = true;
            projectTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            projectTreeView.Location = new System.Drawing.Point(4, 19);
            projectTreeView.Name = "projectTreeView";
            projectTreeView.ShowNodeToolTips = true;
            projectTreeView.Size = new System.Drawing.Size(252, 184);
            projectTreeView.TabIndex = 0;
            // 
            // versionGroupBox
            // 
            versionGroupBox.Controls.Add(versionPanel);
            versionGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            versionGroupBox.Location = new System.Drawing.Point(0, 0);
            versionGroupBox.Name = "versionGroupBox";
            versionGroupBox.Padding = new System.Windows.Forms.Padding(8, 4, 8, 4);
            versionGroupBox.Size = new System.Drawing.Size(180, 207);
            versionGroupBox.TabIndex = 0;
            versionGroupBox.TabStop = false;
            versionGroupBox.Text = "Installed versions";
            // 
            // descriptionLabel
            // 
            descriptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            descriptionLabel.Location = new System.Drawing.Point(60, 0);
            descriptionLabel.Name = "descriptionLabel";
            descriptionLabel.Size = new System.Drawing.Size(392, 60);
            descriptionLabel.TabIndex = 1;
            descriptionLabel.Text = resources.GetString("descriptionLabel.Text");
            // 
            // descriptionPanel
            // 
            descriptionPanel.Controls.Add(descriptionLabel);
            descriptionPanel.Controls.Add(pictureBox);
            descriptionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            descriptionPanel.Location = new System.Drawing.Point(10, 221);
            descriptionPanel.Name = "descriptionPanel";
            descriptionPanel.Size = new System.Drawing.Size(452, 60);
            descriptionPanel.TabIndex = 2;
            // 
            // pictureBox
            // 
            pictureBox.Dock = System.Windows.Forms.DockStyle.Left;
            pictureBox.Location = new System.Drawing.Point(0, 0);
            pictureBox.Name = "pictureBox";
            pictureBox.Size = new System.Drawing.Size(60, 60);
            pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            pictureBox.TabIndex = 2;
            pictureBox.TabStop = false;
            // 
            // versionPanel
            // 
            versionPanel.AutoScroll = true;
            versionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            versionPanel.Location = new System.Drawing.Point(8, 19);
            versionPanel.Margin = new System.Windows.Forms.Padding(0);
            versionPanel.Name = "versionPanel";
            versionPanel.Size = new System.Drawing.Size(164, 184);
            versionPanel.TabIndex = 0;
            // 
            // ProjectPage
            // 
            Description = "Specify which projects from the current solution do you want to upgrade and select the desired version of Telerik Reporting for the upgrade.";
            this.Name = "ProjectPage";
            PageControls.Add(splitContainer);
            PageControls.Add(descriptionPanel);
            Title = "Upgrade Settings";
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitContainer)).EndInit();
            splitContainer.ResumeLayout(false);
            projectGroupBox.ResumeLayout(false);
            versionGroupBox.ResumeLayout(false);
            descriptionPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictureBox)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
