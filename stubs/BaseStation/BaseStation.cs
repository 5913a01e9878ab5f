// Stand-in for the host program SquawkBox sits on (SBS-1 BaseStation, or AirNav RadarBox with
// --title): a window with the host's title, and its BaseStation-format feed on TCP port 30003,
// which sends every client the lines of a recorded feed file, one at a time at a steady pace,
// from the top again at the end. Closing the window closes the feed.
//
//   BaseStation.exe FEED_FILE [--title TITLE] [--address 127.0.0.1] [--interval MILLISECONDS]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

static class BaseStationStandIn
{
    [STAThread]
    static void Main(string[] args)
    {
        string title = "BaseStation - stand-in", address = "127.0.0.1";
        int interval = 200;
        string feedFile = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--title") title = args[++i];
            else if (args[i] == "--address") address = args[++i];
            else if (args[i] == "--interval") interval = int.Parse(args[++i]);
            else feedFile = args[i];
        }
        if (feedFile == null)
        {
            Console.Error.WriteLine("usage: BaseStation.exe FEED_FILE [--title TITLE] [--address ADDRESS] [--interval MS]");
            Environment.Exit(2);
        }
        string[] lines = File.ReadAllLines(feedFile);
        TcpListener listener = new TcpListener(IPAddress.Parse(address), 30003);
        listener.Start();
        List<TcpClient> clients = new List<TcpClient>();
        Thread accepter = new Thread(delegate()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                    new Thread(delegate() { Send(client, lines, interval); }) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
        });
        accepter.IsBackground = true;
        accepter.Start();

        Form window = new Form();
        window.Text = title;
        window.Width = 1280;
        window.Height = 200;
        window.StartPosition = FormStartPosition.Manual;
        window.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "Sending " + feedFile + " on " + address + ":30003" });
        window.FormClosed += delegate
        {
            listener.Stop();
            lock (clients) foreach (TcpClient client in clients) client.Close();
        };
        Application.Run(window);
    }

    static void Send(TcpClient client, string[] lines, int interval)
    {
        try
        {
            NetworkStream stream = client.GetStream();
            while (true)
            {
                foreach (string line in lines)
                {
                    if (line.Length == 0) continue;
                    byte[] bytes = Encoding.ASCII.GetBytes(line + "\r\n");
                    stream.Write(bytes, 0, bytes.Length);
                    Thread.Sleep(interval);
                }
            }
        }
        catch (Exception) { }
        client.Close();
    }
}
