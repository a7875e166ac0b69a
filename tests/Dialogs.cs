using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DataBoss.Tests
{
    /// <summary>
    /// Answers the modal windows (dialogs and message boxes) that the code under test opens, as a
    /// user would: each new window gets the next answer in turn. Create it on the test's thread
    /// before the call that opens the windows; dispose it afterwards.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private readonly Queue<Action<Form>> answers;
        private readonly HashSet<Form> handled = new HashSet<Form>();
        private readonly Timer timer = new Timer { Interval = 50 };

        /// <summary>The title and text of each window answered, in order.</summary>
        public List<string> Seen { get; } = new List<string>();

        public Dialogs(params Action<Form>[] answers)
        {
            this.answers = new Queue<Action<Form>>(answers);
            timer.Tick += (s, e) => AnswerOpenWindow();
            timer.Start();
        }

        private void AnswerOpenWindow()
        {
            Form open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !handled.Contains(f));
            if (open == null || answers.Count == 0)
                return;
            handled.Add(open);
            // Mono's message box paints its text instead of holding it in a control.
            object message = open.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(open);
            Seen.Add(open.Text + ": " + message + " " + string.Join(" ", AllControls(open).Select(c => c.Text)));
            answers.Dequeue()(open);
        }

        /// <summary>Closes the window with this result (OK, Cancel, Yes, No …).</summary>
        public static Action<Form> Result(DialogResult result) => f => f.DialogResult = result;

        /// <summary>Clicks the button whose text or name is given.</summary>
        public static Action<Form> Click(string textOrName) => f =>
            AllControls(f).OfType<Button>().First(b => b.Name == textOrName || b.Text.Replace("&", "") == textOrName).PerformClick();

        /// <summary>Does something with the window first, then answers it.</summary>
        public static Action<Form> Then(Action<Form> first, Action<Form> answer) => f => { first(f); answer(f); };

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                    yield return child;
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
