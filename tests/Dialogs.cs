using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// Closes the message boxes (and other modal dialogs) that the code under test opens, keeping their texts.
public sealed class Dialogs : System.IDisposable
{
    public readonly List<string> Messages = new List<string>();
    public DialogResult Answer = DialogResult.Yes;
    readonly Timer _timer = new Timer { Interval = 50 };

    public Dialogs(System.Action<Form> handle = null)
    {
        _timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add((string)text.GetValue(form));
                    form.DialogResult = Answer;
                }
                else if (handle != null && form.Modal)
                {
                    handle(form);
                }
            }
        };
        _timer.Start();
    }

    public void Dispose()
    {
        _timer.Dispose();
    }
}

// The forms' private members, reached as their event handlers and designer fields are.
public static class Private
{
    const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

    public static T Get<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, Flags).GetValue(target);
    }

    public static object Call(object target, string name, params object[] args)
    {
        return target.GetType().GetMethod(name, Flags).Invoke(target, args);
    }

    public static void Click(object target, string handler)
    {
        Call(target, handler, null, System.EventArgs.Empty);
    }
}
