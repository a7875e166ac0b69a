/*
 * Shows a read-only grid of cleared activities. The constructor only keeps the connection string
 * and builds the grid; the query runs when the form loads, on a new SQL connection that is
 * disposed right after the fill.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using EVLEVAN.DataBoss.SQL;

namespace EVLEVAN.DataBoss.Forms
{
    /// <summary>
    /// Lists the cleared activities of the database the connection string names, in a grid.
    /// </summary>
    public class ActivityViewer : DevExpress.XtraEditors.XtraForm
    {
        private readonly string connectionString;
        private readonly DataGridView gridActivities = new DataGridView();

        public ActivityViewer(string connectionString)
        {
            this.connectionString = connectionString;
            Text = "Cleared Activities";
            ClientSize = new System.Drawing.Size(760, 420);
            StartPosition = FormStartPosition.CenterScreen;

            gridActivities.Name = "gridActivities";
            gridActivities.Dock = DockStyle.Fill;
            gridActivities.ReadOnly = true;
            gridActivities.AllowUserToAddRows = false;
            Controls.Add(gridActivities);

            Load += ActivityViewer_Load;
        }

        private void ActivityViewer_Load(object sender, EventArgs e)
        {
            DataTable clearedActivities = new DataTable();
            try
            {
                // SQLStrings holds the cleared-activities query as a parenthesised select.
                using (SqlConnection connection = new SqlConnection(connectionString))
                using (SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM " + SQLStrings.HistoryActivityCleared + " AS ClearedActivities", connection))
                {
                    // Fill opens the closed connection itself and closes it again, so no explicit
                    // Open is needed.
                    adapter.Fill(clearedActivities);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to read the cleared activities: " + ex.Message, AppInfo.FullAppName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // This binding runs after the catch as well, so a failed read shows an empty grid
            // instead of closing the form.
            gridActivities.DataSource = clearedActivities;
        }
    }
}
