// Stand-in for the GroupLab shared dictionary server: holds the path -> value entries on 127.0.0.1, sends a new client
// every entry then "ready", applies the clients' "set" and "remove" lines and sends each change to every client
// ("add|change|remove <path> <type> <value>"). When a client goes, X and X.transient go where X.transient holds its Id.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GroupLab.Networking
{
	public class DictionaryServer
	{
		#region fields
		TcpListener listener;
		TextWriter log;
		Hashtable entries = new Hashtable();
		Hashtable connections = new Hashtable();
		#endregion

		#region public DictionaryServer(int port, TextWriter log)
		// port 0 takes a free port; log (may be null) gets a line per change
		public DictionaryServer(int port, TextWriter log)
		{
			this.log = log;
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			start(accept);
		}
		#endregion

		#region public int Port
		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}
		#endregion

		#region public void Execute(string line)
		// "set <path> <type> <value>" or "remove <path or pattern>"
		public void Execute(string line)
		{
			string[] parts = line.Split(new char[] { ' ' }, 4);
			if (parts[0] == "set") Set(Uri.UnescapeDataString(parts[1]), Wire.Parse(parts[2], parts[3]));
			else if (parts[0] == "remove") Remove(Uri.UnescapeDataString(parts[1]));
			else throw new FormatException("unknown command: " + line);
		}
		#endregion

		#region public void Set(string path, object value)
		public void Set(string path, object value)
		{
			lock (this)
			{
				string verb = entries.ContainsKey(path) ? "change" : "add";
				entries[path] = value;
				broadcast(verb, path, value);
			}
		}
		#endregion

		#region public void Remove(string pattern)
		public void Remove(string pattern)
		{
			lock (this)
				foreach (string path in new ArrayList(entries.Keys))
					if (Wire.Matches(pattern, path))
					{
						object value = entries[path];
						entries.Remove(path);
						broadcast("remove", path, value);
					}
		}
		#endregion

		#region public void Stop()
		public void Stop()
		{
			listener.Stop();
			lock (this)
				foreach (TcpClient c in connections.Values) c.Close();
		}
		#endregion

		#region private void broadcast(string verb, string path, object value)
		private void broadcast(string verb, string path, object value)
		{
			string line = Wire.Line(verb, path, value);
			foreach (StreamWriter w in connections.Keys)
			{
				try
				{
					w.WriteLine(line);
				}
				catch (Exception) { }
			}
			if (log != null) log.WriteLine(verb + " " + path + " = " + Wire.Text(value) + " (" + Wire.TypeName(value) + ")");
		}
		#endregion

		#region private void accept()
		private void accept()
		{
			try
			{
				while (true)
				{
					TcpClient c = listener.AcceptTcpClient();
					start(delegate() { serve(c); });
				}
			}
			catch (Exception) { }
		}
		#endregion

		#region private void serve(TcpClient c)
		private void serve(TcpClient c)
		{
			StreamReader r = new StreamReader(c.GetStream());
			StreamWriter w = new StreamWriter(c.GetStream());
			w.AutoFlush = true;
			Guid id = Guid.Empty;
			try
			{
				id = new Guid(r.ReadLine().Substring("id ".Length));
				lock (this)
				{
					foreach (DictionaryEntry entry in entries) w.WriteLine(Wire.Line("add", (string)entry.Key, entry.Value));
					w.WriteLine("ready");
					connections[w] = c;
				}
				string line;
				while ((line = r.ReadLine()) != null) Execute(line);
			}
			catch (Exception) { }
			lock (this)
			{
				connections.Remove(w);
				foreach (string path in new ArrayList(entries.Keys))
					if (path.EndsWith(".transient") && id.Equals(entries[path]))
					{
						Remove(path.Substring(0, path.Length - ".transient".Length));
						Remove(path);
					}
			}
			c.Close();
		}
		#endregion

		#region private static void start(ThreadStart run)
		private static void start(ThreadStart run)
		{
			Thread thread = new Thread(run);
			thread.IsBackground = true;
			thread.Start();
		}
		#endregion
	}
}
