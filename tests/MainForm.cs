using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVLEVAN.DataBoss.Forms;

namespace DataBoss.Tests
{
    /// <summary>
    /// The Main form built behind the licence check (its constructor, not its start), with its
    /// boxes filled and its handlers called as the buttons would.
    /// </summary>
    internal sealed class MainForm : IDisposable
    {
        private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        public readonly Main Form = new Main(new string[0]);

        /// <summary>The form as built, its boxes restored from the saved setup.</summary>
        public MainForm()
        {
        }

        /// <summary>
        /// A form whose CSV folder is folder (as the folder browser gives it, ending with a
        /// separator) and whose destination is pad, its user the one TestPad.LogOn logs on as,
        /// no records skipped and records matched by ID.
        /// </summary>
        public MainForm(string folder, string pad = null)
        {
            Text("buttonCSVTempLocation", folder.EndsWith("/") || folder.EndsWith("\\") ? folder : folder + "\\");
            Text("textDestDatabase", pad ?? "");
            Text("textDestUsername", "Chris");
            Text("textDestPassword", "");
            Check("checkSkipRecords", false);
            Check("checkDontIDMatch", false);
        }

        /// <summary>Runs one of the form's import builders (ImportDataUsers …) on a form made as above.</summary>
        public static void Build(string folder, string pad, string builder, params object[] args)
        {
            using (var main = new MainForm(folder, pad))
                main.Call(builder, args);
        }

        public T Field<T>(string name) => (T)typeof(Main).GetField(name, Members).GetValue(Form);

        public void Text(string control, string value) => Field<Control>(control).Text = value;

        public string Text(string control) => Field<Control>(control).Text;

        public void Check(string box, bool value) => Field<CheckBox>(box).Checked = value;

        /// <summary>Runs a handler or method; the exception it throws is rethrown as it is.</summary>
        public object Call(string method, params object[] args)
        {
            try
            {
                return typeof(Main).GetMethods(Members).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(Form, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public void Click(string handler) => Call(handler, Form, EventArgs.Empty);

        /// <summary>
        /// Runs a handler that ends by handing a file or folder to the shell (Process.Start). Mono
        /// here opens nothing and throws, with code 2 for a path it could not find; returns that
        /// code, or 0 when the shell took the path.
        /// </summary>
        public int ClickOpening(string handler)
        {
            try
            {
                Click(handler);
                return 0;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                return e.NativeErrorCode;
            }
        }

        /// <summary>Answers a file dialog by typing the path and pressing its button (Open or Save).</summary>
        public static Action<Form> File(string path, string button = "Open") => Dialogs.Then(
            f => Dialogs.AllControls(f).OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = path,
            Dialogs.Click(button));

        /// <summary>Picks an item in the FieldPicker and presses OK.</summary>
        public static Action<Form> Pick(string item) => Dialogs.Then(
            f => Dialogs.AllControls(f).OfType<ListBox>().First().SelectedItem = item,
            Dialogs.Click("OK"));

        /// <summary>
        /// The log-on form's names and texts are emptied: its second text box is the user name and
        /// its first button Log On.
        /// </summary>
        public static readonly Action<Form> LogOn = Dialogs.Then(
            f => Dialogs.AllControls(f).OfType<TextBox>().ElementAt(1).Text = "Chris",
            Dialogs.Click(""));

        public static readonly Action<Form> OK = Dialogs.Result(DialogResult.OK);

        public void Dispose() => Form.Dispose();
    }
}
