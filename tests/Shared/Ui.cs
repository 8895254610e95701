using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.Shared
{
    /// <summary>
    /// Drives a program's forms as a user would: clicks its handlers and answers the modal
    /// dialogs they open.
    /// </summary>
    public static class Ui
    {
        /// <summary>Calls a private event handler (or any private method) of a form.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = Member(target, t => t.GetMethod(method, Flags));
            if (args.Length == 0 && m.GetParameters().Length == 2)
                args = new object[] { target, EventArgs.Empty };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        public static T Field<T>(object target, string name)
        {
            return (T)Member(target, t => t.GetField(name, Flags)).GetValue(target);
        }

        public static void SetField(object target, string name, object value)
        {
            Member(target, t => t.GetField(name, Flags)).SetValue(target, value);
        }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly;

        /// <summary>A member declared by the target's class or one of its bases.</summary>
        static M Member<M>(object target, Func<Type, M> find) where M : MemberInfo
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                M m = find(t);
                if (m != null) return m;
            }
            throw new MissingMemberException(target.GetType().Name);
        }

        /// <summary>
        /// Runs action while the answers handle, in turn, the modal forms that it opens. An answer
        /// takes a form by returning true; what it does to the form runs after the timer's tick, on
        /// the form's own message loop, so that the form may open further dialogs. A failure inside
        /// an answer closes that dialog and is thrown here.
        /// </summary>
        public static void Answering(Action action, params Func<Form, bool>[] answers)
        {
            var pending = answers.ToList();
            var timer = new Timer { Interval = 50 };
            var taken = new System.Collections.Generic.HashSet<Form>();
            DateTime deadline = DateTime.Now.AddSeconds(20);
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !answered.Contains(f)).ToList())
                    if (pending.Count > 0 && pending[0](f))
                    {
                        pending.RemoveAt(0);
                        taken.Add(f);
                        answered.Add(f);
                    }
                    else if (DateTime.Now > deadline)
                        f.DialogResult = DialogResult.Abort;   // an unanswered dialog, such as a failure's message: let the test fail
            };
            failure = null;
            timer.Start();
            try { action(); }
            finally
            {
                timer.Stop();
                answered.ExceptWith(taken);
                // the program drops its dialogs without disposing them; dispose them now rather
                // than leave them to finalizers that may run after their fonts are gone
                foreach (Form f in taken)
                    if (!f.IsDisposed) f.Dispose();
            }
            if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            if (pending.Count > 0) throw new InvalidOperationException(pending.Count + " dialog(s) never opened");
        }

        static Exception failure;
        /// <summary>The dialogs an answer has taken, in this call or one that it runs.</summary>
        static readonly System.Collections.Generic.HashSet<Form> answered = new System.Collections.Generic.HashSet<Form>();

        /// <summary>Runs work on the form's message loop after this tick.</summary>
        static void Later(Form f, Action work)
        {
            f.BeginInvoke((Action)(() =>
            {
                try { work(); }
                catch (Exception e)
                {
                    failure = failure ?? e;
                    f.DialogResult = DialogResult.Abort;
                }
            }));
        }

        /// <summary>Answers a dialog of type T: fills it, then presses its button named button (none: fill closes it).</summary>
        public static Func<Form, bool> Dialog<T>(Action<T> fill, string button) where T : Form
        {
            return f =>
            {
                if (!(f is T)) return false;
                Later(f, () =>
                {
                    fill((T)f);
                    if (button != null) Press(f, button);
                });
                return true;
            };
        }

        /// <summary>Answers a message box by its button text ("OK", "Yes", "No").</summary>
        public static Func<Form, bool> Message(string button, Action<string> read = null)
        {
            return f =>
            {
                if (f.GetType().Name != "MessageBoxForm") return false;
                read?.Invoke(f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f) as string);
                Later(f, () => Press(f, button));
                return true;
            };
        }

        /// <summary>Answers an open or save file dialog with a path, as if typed and confirmed.</summary>
        public static Func<Form, bool> FileDialog(string path)
        {
            return f =>
            {
                ComboBox name = All(f).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList);
                Button confirm = All(f).OfType<Button>().FirstOrDefault(b => b.Text == "Open" || b.Text == "Save");
                if (name == null || confirm == null) return false;
                Later(f, () =>
                {
                    name.Text = path;
                    confirm.PerformClick();
                    answered.Remove(f);   // the program may show the same file dialog again
                });
                return true;
            };
        }

        /// <summary>A left-button mouse event at x, y, as a picture button's or the map's mouse handlers get it.</summary>
        public static MouseEventArgs At(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        /// <summary>
        /// A press and release on the picture button pictureBox_name of owner, through its handlers
        /// pictureBox_name_MouseDown/Up, or handler_MouseDown/Up where the owner's buttons share one pair.
        /// </summary>
        public static void Tap(Control owner, string name, string handler = null)
        {
            Control picture = Find(owner, "pictureBox_" + name);
            handler = handler ?? "pictureBox_" + name;
            Call(owner, handler + "_MouseDown", picture, At(5, 5));
            Call(owner, handler + "_MouseUp", picture, At(5, 5));
        }

        public static Control Find(Control parent, string name)
        {
            Control c = parent.Controls.Find(name, true).FirstOrDefault()
                ?? All(parent).FirstOrDefault(x => x is Button && x.Text.Replace("&", "") == name);
            if (c == null) throw new ArgumentException("no control " + name + " on " + parent.Text);
            return c;
        }

        static void Press(Form f, string button)
        {
            ((Button)Find(f, button)).PerformClick();
        }

        /// <summary>The controls inside parent, at every depth.</summary>
        public static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }
    }
}
