/*
 * Reflection helpers for the screen tests. Invoke calls a screen method by name, Field reads a
 * private field, and Answer auto-answers message boxes while a piece of test code runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.ControlState
{
    /// <summary>Calls a screen's private handlers and answers its message boxes.</summary>
    static class Ui
    {
        public static object Invoke(object target, string method, params object[] args)
        {
            // With no arguments the call is shaped as an event handler, (null, EventArgs.Empty);
            // other signatures must pass their arguments explicitly.
            if (args.Length == 0) args = new object[] { null, EventArgs.Empty };
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(target, args);
        }

        public static T Field<T>(object target, string name)
        {
            // Only fields declared on the runtime type are found this way, not private fields of
            // its base classes.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>Runs act; every message box it shows is answered with answer. Returns their texts.</summary>
        public static List<string> Answer(DialogResult answer, Action act)
        {
            var texts = new List<string>();
            var answered = new HashSet<Form>();
            // A Windows Forms timer ticks on the UI thread, and a modal box runs its own message
            // loop, so ticks keep firing while act is blocked inside a box.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in new ArrayList(Application.OpenForms))
                {
                    // Boxes are recognised by type name; HashSet.Add returns false for a box
                    // already answered, so each one is recorded once.
                    if (f.GetType().Name != "MessageBoxForm" || !answered.Add(f)) continue;
                    texts.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
                    // Setting DialogResult on a modal form closes it with that result.
                    f.DialogResult = answer;
                }
            };
            timer.Start();
            // The timer is stopped and disposed even if act throws, so it cannot answer boxes
            // shown by later code.
            try { act(); }
            finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }
    }
}
