/*
 * Helpers shared by all the tests. Get, Set and Call reach private fields and handlers of the
 * program's forms through reflection. TempDir makes a fresh folder. Answer runs an action while
 * answering the program's own message boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The program's state is static (Project) and its windows share one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GFXEditor.Tests
{
    static class Helpers
    {
        /// <summary>
        /// Runs the action and answers each message box it shows; returns their texts.
        /// </summary>
        public static List<string> Answer(DialogResult answer, Action action)
        {
            List<string> texts = new List<string>();
            // This is a Windows Forms timer, so Tick runs on the UI thread, and only while a modal
            // dialog the action shows is pumping messages; this lets it answer a box while
            // ShowDialog blocks the action.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    // A form counts as one of the program's message boxes only if its type has a
                    // private instance field named msgbox_text; plain system MessageBox dialogs
                    // are not in OpenForms and go unanswered.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Requiring DialogResult None skips a box already answered but not yet closed,
                    // so each box is counted once.
                    if (text != null && f.Visible && f.DialogResult == DialogResult.None)
                    {
                        texts.Add((string)text.GetValue(f));
                        // Setting DialogResult on a modal form closes it, and ShowDialog returns
                        // this answer.
                        f.DialogResult = answer;
                        // Only one box is answered on each 50 ms tick.
                        return;
                    }
                }
            };
            timer.Start();
            try
            {
                // If the action shows no box, the list stays empty; if it throws, finally still
                // stops and disposes the timer.
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }

        public static T Get<T>(object o, string name)
        {
            // A misspelled name makes GetField return null, so the test fails with a
            // NullReferenceException rather than a clear message.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            try
            {
                // Parameter types come from each argument's GetType, so no argument may be null.
                return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null,
                    Array.ConvertAll(args, a => a.GetType()), null).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets tests see the handler's own exception
                // instead of the reflection wrapper.
                throw e.InnerException;
            }
        }

        public static string TempDir()
        {
            // The GUID in N format is 32 hex digits, which keeps each call's folder distinct.
            string dir = Path.Combine(Path.GetTempPath(), "gfxeditor-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
