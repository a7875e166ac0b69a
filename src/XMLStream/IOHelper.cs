/*
 * Saves and loads MergeData settings as a binary file with BinaryFormatter. LoadData restricts
 * deserialization to the MergeData type through MergeDataBinder. It returns null when the file is
 * absent or its contents fail to deserialize. SaveData overwrites the file and reports failures in
 * a message box instead of throwing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using EVLEVAN.DataBoss;

namespace XMLStream
{
    public class IOHelper
    {
        public static MergeData LoadData(string dataFilename)
        {
            MergeData merge = null;

            if (File.Exists(dataFilename) == true)
            {
                // The file is opened outside the try, so a locked or unreadable file throws to the
                // caller.
                FileStream fs = new FileStream(dataFilename, FileMode.Open);
                try
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new MergeDataBinder();

                    // Deserialize the merge settings from the file.
                    merge = (MergeData)formatter.Deserialize(fs);
                }
                catch (SerializationException saveExc)
                {
                    // A SerializationException, including the binder's rejection of any other
                    // type, is shown to the user and yields null; other exceptions propagate after
                    // the finally block closes the stream.
                    fs.Close();
                    MessageBox.Show("Failed to save your changes!\r\nThe problem is due to:\r\n\r\n" + saveExc.Message, AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    merge = null;
                }
                finally
                {
                    fs.Close();
                }
                return merge;
            }
            return null;

        }
        public static void SaveData(MergeData _data, string dataFile)
        {
            // FileMode.Create creates the file or truncates an existing one before writing.
            FileStream fs = new FileStream(dataFile, FileMode.Create);
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(fs, _data);
            }
            catch (Exception saveExc)
            {
                MessageBox.Show("Failed to save your changes!\r\nThe problem is due to:\r\n\r\n" + saveExc.Message, AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                fs?.Dispose();
            }
        }
    }

    internal sealed class MergeDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Only the full type name is compared and the assembly name is ignored; any other type
            // ends deserialization with a SerializationException, which LoadData catches.
            if (typeName == typeof(MergeData).FullName)
                return typeof(MergeData);

            throw new SerializationException("Unexpected type in data file: " + typeName);
        }
    }


}
