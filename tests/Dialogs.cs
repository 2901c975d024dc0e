using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// Closes the message boxes (and other modal dialogs) that the code under test opens, keeping their texts.
public sealed class Dialogs : System.IDisposable
{
    public readonly List<string> Messages = new List<string>();
    readonly Timer _timer = new Timer { Interval = 50 };

    public Dialogs(System.Func<Form, bool> handle = null)
    {
        _timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add((string)text.GetValue(form));
                    form.Close();
                }
                else if (handle != null && form.Modal && handle(form))
                {
                    form.Close();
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
