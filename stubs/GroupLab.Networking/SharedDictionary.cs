// Stand-in for GroupLab.Networking's SharedDictionary: a client of a shared dictionary server (DictionaryServer)
// over TCP ("tcp://host:port"). It keeps a copy of the server's entries, sends its sets and removes to the server,
// and tells its subscriptions of every change the server reports, its own changes included.
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace GroupLab.Networking
{
	public enum ConnectionStatus
	{
		Closed,
		Opening,
		Connected
	}

	public class SharedDictionary
	{
		#region fields
		public event EventHandler Opened;
		public event EventHandler Closed;
		public string Url;
		internal ArrayList subscriptions = new ArrayList();
		Hashtable entries = new Hashtable();
		TcpClient client;
		StreamWriter writer;
		#endregion

		#region public ConnectionStatus Status
		public ConnectionStatus Status { get; private set; }
		#endregion

		#region public Guid Id
		public Guid Id { get; } = Guid.NewGuid();
		#endregion

		#region public string ConnectionType
		public string ConnectionType { get; private set; }
		#endregion

		#region public void Open()
		public void Open()
		{
			TcpClient c = new TcpClient();
			lock (this)
			{
				Status = ConnectionStatus.Opening;
				client = c;
			}
			Thread thread = new Thread(delegate() { run(c); });
			thread.IsBackground = true;
			thread.Start();
		}
		#endregion

		#region public void Close()
		public void Close()
		{
			TcpClient c;
			lock (this)
			{
				c = client;
				client = null;
				writer = null;
				Status = ConnectionStatus.Closed;
			}
			if (c == null) return;
			c.Close();
			if (Closed != null) Closed(this, EventArgs.Empty);
		}
		#endregion

		#region public object this[string path]
		// a path ending in "/*" gives the matching entries as a Hashtable (path -> value)
		public object this[string path]
		{
			get
			{
				lock (entries)
				{
					if (!path.EndsWith("/*")) return entries[path];
					Hashtable found = new Hashtable();
					foreach (DictionaryEntry entry in entries)
						if (Wire.Matches(path, (string)entry.Key)) found[entry.Key] = entry.Value;
					return found;
				}
			}
			set
			{
				lock (entries) entries[path] = value;
				send(Wire.Line("set", path, value));
			}
		}
		#endregion

		#region public bool Contains(string path)
		public bool Contains(string path)
		{
			lock (entries) return entries.ContainsKey(path);
		}
		#endregion

		#region public void Remove(string pattern)
		public void Remove(string pattern)
		{
			lock (entries)
				foreach (string path in new ArrayList(entries.Keys))
					if (Wire.Matches(pattern, path)) entries.Remove(path);
			send("remove " + Uri.EscapeDataString(pattern));
		}
		#endregion

		#region private void send(string line)
		// not connected: the change stays local; a lost connection is reported by run's Closed
		private void send(string line)
		{
			StreamWriter w = writer;
			if (w == null) return;
			try
			{
				lock (w) w.WriteLine(line);
			}
			catch (Exception) { }
		}
		#endregion

		#region private void run(TcpClient c)
		// connects, takes the server's entries until "ready" (then Connected and Opened), then its changes until the end
		private void run(TcpClient c)
		{
			try
			{
				Uri uri = new Uri(Url);
				c.Connect(uri.Host, uri.Port);
				StreamReader r = new StreamReader(c.GetStream());
				StreamWriter w = new StreamWriter(c.GetStream());
				w.AutoFlush = true;
				w.WriteLine("id " + Id);
				lock (entries) entries.Clear();
				string line;
				while ((line = r.ReadLine()) != null)
				{
					if (line != "ready")
					{
						receive(line);
						continue;
					}
					lock (this)
					{
						if (client != c) break;
						writer = w;
						ConnectionType = uri.Scheme;
						Status = ConnectionStatus.Connected;
					}
					if (Opened != null) Opened(this, EventArgs.Empty);
				}
			}
			catch (Exception) { }
			lock (this)
			{
				if (client != c) return;
				client = null;
				writer = null;
				Status = ConnectionStatus.Closed;
			}
			c.Close();
			if (Closed != null) Closed(this, EventArgs.Empty);
		}
		#endregion

		#region private void receive(string line)
		// "add|change|remove <path> <type> <value>" from the server
		private void receive(string line)
		{
			string[] parts = line.Split(new char[] { ' ' }, 4);
			string path = Uri.UnescapeDataString(parts[1]);
			object value = Wire.Parse(parts[2], parts[3]);
			lock (entries)
			{
				if (parts[0] == "remove") entries.Remove(path);
				else entries[path] = value;
			}
			SubscriptionEventArgs e = new SubscriptionEventArgs((SubscriptionNotification)Enum.Parse(typeof(SubscriptionNotification), parts[0], true), path, value);
			object[] subs;
			lock (subscriptions) subs = subscriptions.ToArray();
			foreach (Subscription s in subs)
				if (Wire.Matches(s.Pattern, path)) s.notify(e);
		}
		#endregion
	}
}
