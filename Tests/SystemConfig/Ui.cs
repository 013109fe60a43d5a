using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace Tests.SystemConfig
{
    /// <summary>
    /// Drives the SystemConfig forms as a user would: sets their private controls, runs their
    /// private handlers and answers the message boxes and modal dialogs they open.
    /// </summary>
    static class Ui
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly FieldInfo BoxText = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", Any);

        public static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, Any).GetValue(form);
        }

        public static void Set(object form, string name, string text)
        {
            Get<Control>(form, name).Text = text;
        }

        /// <summary>
        /// Runs handler; each message box is answered by answer (OK when null) and its text
        /// returned; the first other modal dialog is handed to dialog.
        /// </summary>
        public static List<string> Click(object form, string handler, Action<Form> dialog = null, Func<string, DialogResult> answer = null)
        {
            var texts = new List<string>();
            var seen = new HashSet<Form>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Visible || !f.Modal || !seen.Add(f))
                        continue;
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        string text = (string)BoxText.GetValue(f);
                        texts.Add(text);
                        f.DialogResult = answer == null ? DialogResult.OK : answer(text);
                    }
                    else if (dialog != null)
                    {
                        dialog(f);
                    }
                }
            };
            timer.Start();
            try
            {
                form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { form, EventArgs.Empty });
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
            finally
            {
                timer.Dispose();
            }
            return texts;
        }

        /// <summary>Makes the grid row whose first cell shows key the current row.</summary>
        public static void Select(object form, object key)
        {
            DataGridView grid = Get<DataGridView>(form, "dataGridView1");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == key.ToString()).Cells[0];
        }
    }
}
