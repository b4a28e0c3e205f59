using System;
using System.Windows.Forms;

namespace Telerik.Reporting.WizardFramework
{
    /// <summary>
    /// Shows the wait cursor until disposed, then restores the cursor that was active before.
    /// </summary>
    class WaitCursor : IDisposable
    {
        private readonly Cursor cursor = Cursor.Current;

        public WaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        void IDisposable.Dispose()
        {
            Cursor.Current = this.cursor;
        }
    }
}
