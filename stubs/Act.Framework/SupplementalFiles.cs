// Stand-in for the CRM's SDK (Act.Framework.SupplementalFiles): the database's supplemental file
// folders (attachments are copied there) and the backup, which writes a real file holding the
// database's records.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Act.Framework.SupplementalFiles
{
    /// <summary>
    /// Gives a database a supplemental-files folder named after its .pad file and placed beside it,
    /// with Workgroup and Attachments folders under it. CreateAttachment copies the file into
    /// Attachments unless it is a shortcut, and numbers the name on a clash (report.pdf, then
    /// report(1).pdf, then report(2).pdf). WriteBackup copies the list of tables under the store's
    /// Sync lock. For each table it writes a line of field names and then one tab-separated line
    /// per row, gzipped unless the compression is None, and reports progress after each table.
    /// </summary>
    public enum CompressionType
    {
        None,
        Normal,
        Maximum
    }

    /// <summary>What kind of record an attachment belongs to.</summary>
    public enum AttachmentMate
    {
        Activity,
        History,
        Note
    }

    public partial class ProgressInfoEventArgs : EventArgs
    {
        internal ProgressInfoEventArgs(float percent)
        {
            FilePercentComplete = percent;
        }

        public float FilePercentComplete { get; }
    }

    /// <summary>A file attached to a record, copied into the database's attachment folder.</summary>
    public partial class Attachment
    {
        internal Attachment(string path, string displayName)
        {
            Path = path;
            DisplayName = displayName;
        }

        public string Path { get; }
        public string DisplayName { get; }
    }

    /// <summary>A folder of supplemental files.</summary>
    public partial class SupplementalFolder
    {
        internal SupplementalFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public partial class SupplementalFileManager
    {
        public delegate void ProgressEventHandler(ProgressInfoEventArgs e);

        private readonly ActFramework framework;

        internal SupplementalFileManager(ActFramework framework)
        {
            this.framework = framework;
        }

        /// <summary>The database's folder of supplemental files, beside the .pad file.</summary>
        internal string Root
        {
            get
            {
                ActStore s = framework.Store;
                return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(s.PadPath), System.IO.Path.GetFileNameWithoutExtension(s.PadPath) + "-database files");
            }
        }

        public SupplementalFolder Workgroup => new SupplementalFolder(System.IO.Path.Combine(Root, "Workgroup"));

        /// <summary>Copies a file into the attachment folder and returns the attachment.</summary>
        public Attachment CreateAttachment(AttachmentMate mate, string fileName, string displayName, bool isShortcut)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException("The file to attach does not exist.", fileName);
            if (isShortcut) return new Attachment(fileName, displayName);
            string folder = System.IO.Path.Combine(Root, "Attachments");
            Directory.CreateDirectory(folder);
            string target = System.IO.Path.Combine(folder, System.IO.Path.GetFileName(fileName));
            for (int n = 1; File.Exists(target); n++)
                target = System.IO.Path.Combine(folder, System.IO.Path.GetFileNameWithoutExtension(fileName) + "(" + n + ")" + System.IO.Path.GetExtension(fileName));
            File.Copy(fileName, target);
            return new Attachment(target, displayName);
        }

        /// <summary>Writes every table of the database (a gzip file unless compression is None), reporting progress.</summary>
        internal void WriteBackup(string fileName, string password, CompressionType compression, ProgressEventHandler progress)
        {
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentException("No backup file named.");
            ActStore store = framework.Store;
            ActTable[] tables;
            lock (store.Sync) tables = store.Tables.Values.ToArray();
            using (FileStream file = File.Create(fileName))
            using (Stream body = compression == CompressionType.None ? (Stream)file : new GZipStream(file, compression == CompressionType.Maximum ? CompressionLevel.Optimal : CompressionLevel.Fastest))
            using (StreamWriter w = new StreamWriter(body, new UTF8Encoding(false)))
            {
                w.WriteLine("Backup of " + store.Name + " (" + store.PadPath + ") " + DateTime.Now.ToString("s") + (string.IsNullOrEmpty(password) ? "" : " password-protected"));
                for (int i = 0; i < tables.Length; i++)
                {
                    ActTable t = tables[i];
                    lock (store.Sync)
                    {
                        w.WriteLine("[" + t.Name + "] " + string.Join("\t", t.Fields.Select(f => f.Name)));
                        foreach (Guid id in t.Order)
                            w.WriteLine(id.ToString("B") + "\t" + string.Join("\t", t.Fields.Select(f => t.Rows[id].TryGetValue(f.Name, out object v) ? Escape(v) : "")));
                    }
                    progress?.Invoke(new ProgressInfoEventArgs(100f * (i + 1) / tables.Length));
                }
                if (tables.Length == 0) progress?.Invoke(new ProgressInfoEventArgs(100f));
            }
        }

        private static string Escape(object v) => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
    }
}
