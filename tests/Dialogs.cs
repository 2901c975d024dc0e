using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// Closes the message boxes that the code under test opens, keeping their texts, and hands other modal
// dialogs to a handler. Two timers: a timer does not tick again while its own handler runs a modal loop.
public sealed class Dialogs : System.IDisposable
{
    public readonly List<string> Messages = new List<string>();
    public DialogResult Answer = DialogResult.Yes;
    readonly Timer _messageBoxes = new Timer { Interval = 50 };
    readonly Timer _dialogs = new Timer { Interval = 50 };

    public Dialogs(System.Action<Form> handle = null)
    {
        _messageBoxes.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Messages.Add((string)text.GetValue(form));
                form.DialogResult = Answer;
            }
        };
        _dialogs.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.GetType().Name != "MessageBoxForm").ToList())
            {
                if (handle != null)
                    handle(form);
            }
        };
        _messageBoxes.Start();
        _dialogs.Start();
    }

    public void Dispose()
    {
        _messageBoxes.Dispose();
        _dialogs.Dispose();
    }
}

public static class FileDialogs
{
    static IEnumerable<Control> Descendants(Control control)
    {
        foreach (Control child in control.Controls)
        {
            yield return child;
            foreach (Control grandChild in Descendants(child))
                yield return grandChild;
        }
    }

    // Answers Mono's open/save file dialog form with a path: its second combo box holds the file name.
    public static void Choose(Form dialog, string path)
    {
        Descendants(dialog).OfType<ComboBox>().ElementAt(1).Text = path;
        Descendants(dialog).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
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
