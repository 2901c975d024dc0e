using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using briteLix;
using Xunit;

// A real FTP server on this machine: Debian's pyftpdlib, started and stopped by the test.
public sealed class FtpServer : IDisposable
{
    public readonly string Root = BriteLixTests.NewFolder("ftproot-");
    public readonly int Port;
    readonly Process _process;

    public FtpServer()
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        Port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        _process = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -w -d " + Root + " -u styler -P secret")
        { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
        _process.ErrorDataReceived += (s, e) => { };
        _process.BeginErrorReadLine();
        for (DateTime until = DateTime.Now.AddSeconds(20); ; System.Threading.Thread.Sleep(100))
        {
            try
            {
                using (new TcpClient("127.0.0.1", Port))
                    break;
            }
            catch (SocketException)
            {
                if (DateTime.Now > until)
                    throw;
            }
        }
    }

    public void Dispose()
    {
        _process.Kill();
        _process.WaitForExit();
    }
}

public class ManageDeploymentsTests
{
    static void WaitFor(Func<bool> done)
    {
        for (DateTime until = DateTime.Now.AddSeconds(60); !done() && DateTime.Now < until; )
            Application.DoEvents();
    }

    [Fact]
    public void PublishListsRefusesAgainAndDeletesRemoteDeployments()
    {
        using (FtpServer server = new FtpServer())
        {
            Directory.CreateDirectory(Path.Combine(server.Root, "styler"));
            string deployments = BriteLixTests.NewFolder("deployments-");
            string show = Path.Combine(deployments, "show");
            Directory.CreateDirectory(Path.Combine(show, "mrfdata/1/0"));
            Directory.CreateDirectory(Path.Combine(deployments, "not a deployment"));
            foreach (string file in new[] { "mrf.css", "mrf.html", "mrf.js", "mrfdata/layers.json", "mrfdata/1/0/perm_0.png" })
                File.WriteAllText(Path.Combine(show, file), "content of " + file);
            MRFData data = new MRFData { m_deploymentsPath = deployments, m_servername = "127.0.0.1", m_username = "styler", m_password = "secret",
                m_portnumber = server.Port.ToString(), m_initdirectory = "/styler", m_wwwrootdirectory = "rooms.example.invalid" };

            using (Dialogs dialogs = new Dialogs())
            {
                ManageDeployments manage = new ManageDeployments(data);
                manage.Show();
                Application.DoEvents();
                DataGridView local = Private.Get<DataGridView>(manage, "localDataGridView");
                DataGridView remote = Private.Get<DataGridView>(manage, "remoteDataGridView");
                Assert.Equal(new[] { "show" }, local.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
                Assert.Equal(0, remote.Rows.Count);

                local.Rows[0].Selected = true;
                Private.Click(manage, "publishButton_Click");
                WaitFor(() => remote.Rows.Count == 1);
                Assert.Equal("show", remote.Rows[0].Cells[1].Value);
                Assert.Equal("content of mrfdata/1/0/perm_0.png", File.ReadAllText(Path.Combine(server.Root, "styler/show/mrfdata/1/0/perm_0.png")));
                Assert.Equal(5, Directory.GetFiles(Path.Combine(server.Root, "styler/show"), "*", SearchOption.AllDirectories).Length);

                remote.ClearSelection();
                remote.Rows[0].Selected = true;
                Assert.Equal("http://rooms.example.invalid/show/mrf.html", Private.Get<ToolStripTextBox>(manage, "copyurlTextBox").Text);

                local.ClearSelection();
                local.Rows[0].Selected = true;
                Private.Click(manage, "publishButton_Click");
                WaitFor(() => dialogs.Messages.Count > 0);
                Assert.StartsWith("The folder already exists on the server", dialogs.Messages.Single());

                remote.ClearSelection();
                remote.Rows[0].Selected = true;
                dialogs.Answer = DialogResult.No;
                Private.Call(remote, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Equal(1, remote.Rows.Count);
                Assert.True(Directory.Exists(Path.Combine(server.Root, "styler/show")));
                dialogs.Answer = DialogResult.Yes;
                Private.Call(remote, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Equal(0, remote.Rows.Count);
                Assert.False(Directory.Exists(Path.Combine(server.Root, "styler/show")));
                Assert.Contains(dialogs.Messages, m => m.StartsWith("Are you sure you want to delete this deployment"));
                manage.Close();
            }
        }
    }
}
