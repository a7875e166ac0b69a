/*
 * Static helpers that each forward one form-setup step (Load subscription, EndInit, ResumeLayout,
 * PerformLayout) straight to the given form, component or control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace EVLEVAN.DataBoss.Forms
{
    public partial class MergeCriteria : XtraForm
    {
        internal static void AttachLoadHandler(Form form, EventHandler handler)
        {
            // Adds rather than replaces, so attaching the same handler twice runs it twice on
            // Load.
            form.Load += handler;
        }

        internal static void EndInitialization(ISupportInitialize target)
        {
            target.EndInit();
        }

        internal static void ResumeFormLayout(XtraForm form, bool performLayout)
        {
            // Passing true applies pending layout requests immediately.
            form.ResumeLayout(performLayout);
        }

        internal static void PerformControlLayout(Control control)
        {
            control.PerformLayout();
        }
    }
}
