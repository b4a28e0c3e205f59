/*
 * Models an upgrade item that holds child items. It flattens its selected subtree for the summary
 * properties and forwards backup, restore and upgrade to its selected direct children.
 * SelectedItems walks the tree depth first, and the error, warning and count properties
 * re-enumerate that walk on every read. Each operation returns false at once when cancellation is
 * pending; otherwise results are combined with &=, which evaluates both sides, so every selected
 * child still runs after an earlier failure.
 */
using System.Collections.Generic;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    internal abstract class UpgradeItemContainer : UpgradeItem
    {
        private UpgradeItems items;

        public UpgradeItems Items
        {
            get { return this.items; }
        }

        public IEnumerable<IUpgradeItem> SelectedItems
        {
            get
            {
                // The container yields itself only when selected, but child containers are always
                // recursed into, so a selected grandchild under an unselected container is still
                // listed.
                if (this.Selected)
                    yield return this;

                foreach (IUpgradeItem item in this.items)
                {
                    UpgradeItemContainer itemContainer = item as UpgradeItemContainer;

                    if (itemContainer != null)
                    {
                        foreach (IUpgradeItem childItem in itemContainer.SelectedItems)
                        {
                            yield return childItem;
                        }
                    }
                    else if(item.Selected)
                        yield return item;
                }
            }
        }

        #region IUpgradeItem Members

        public bool HasErrors
        {
            get
            {
                // Returns on the first selected item whose Error is neither null nor empty; the
                // walk includes this container itself when it is selected.
                foreach (IUpgradeItem item in this.SelectedItems)
                {
                    if (!string.IsNullOrEmpty(item.Error))
                        return true;
                }

                return false;
            }
        }

        public bool HasWarnings
        {
            get
            {
                foreach (IUpgradeItem item in this.SelectedItems)
                {
                    if(!string.IsNullOrEmpty(item.Warning))
                        return true;
                }

                return false;
            }
        }

        public int BackupCount
        {
            get 
            {
                // For example, a selected container with selected leaves A (for backup) and B (not
                // for backup) returns 1, or 2 if the container itself is marked for backup.
                int count = 0;

                foreach (IUpgradeItem item in this.SelectedItems)
                {
                    if (item.IsForBackup)
                        count++;
                }

                return count;
            }
        }

        public int RestoreCount
        {
            get 
            {
                int count = 0;

                foreach (IUpgradeItem item in this.SelectedItems)
                {
                    if (item.IsForRestore)
                        count++;
                }

                return count;
            }
        }

        public int UpgradeCount
        {
            get 
            {
                int count = 0;

                foreach (IUpgradeItem item in this.SelectedItems)
                {
                    if (item.IsForUpgrade)
                        count++;
                }

                return count;
            }
        }
        #endregion

        protected UpgradeItemContainer(UpgradeContext context)
            : base(context)
        {
            this.items = new UpgradeItems();
        }

        protected UpgradeItemContainer(UpgradeContext context, FileType fileType, IEnvDTEProjectItem projectItem)
            : base(context, fileType, projectItem)
        {
            this.items = new UpgradeItems();
        }

        #region IUpgradeItem members
        public override bool Backup()
        {
            if (this.CancellationPending)
                return false;

            // The container's own backup runs before its children's.
            bool result = base.Backup();

            foreach (IUpgradeItem item in this.Items)
            {
                // Only direct children are checked here; a child container's Backup handles its
                // own subtree in turn.
                if(item.Selected)
                    result &= item.Backup();
            }

            return result;
        }

        public override bool Restore()
        {
            if (this.CancellationPending)
                return false;

            bool result = base.Restore();

            foreach (IUpgradeItem item in this.Items)
            {
                if (item.Selected)                
                    result &= item.Restore();
            }

            return result;
        }

        public override bool Upgrade()
        {
            if (this.CancellationPending)
                return false;

            // Starts at true because the container's own upgrade is applied after its children.
            bool result = true;

            foreach (IUpgradeItem item in this.Items)
            {
                if (item.Selected)                
                    result &= item.Upgrade();
            }
            
            // Unlike Backup and Restore, the container's own upgrade runs last, after all selected
            // children.
            result &= base.Upgrade();

            return result;
        }
        #endregion
    }
}
