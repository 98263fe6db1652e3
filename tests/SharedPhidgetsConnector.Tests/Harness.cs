using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GroupLab.Networking;
using Xstream.Core;

namespace SharedPhidgetsConnector.Tests
{
	/// <summary>
	/// Runs the connector's form as its Main does, on one UI thread that all tests share, in a folder of its own,
	/// against an in-process shared dictionary server; Sim drives the simulated USB bus of the GroupLab.Phidgets stand-in.
	/// </summary>
	public class Harness : IDisposable
	{
		#region fields
		private static Control ui;
		private static int busPort;
		private static StreamReader busReader;
		private static StreamWriter busWriter;
		public DictionaryServer Server;
		public FormSharedPhidgetsGUI Form;
		public string Folder;
		#endregion

		#region private static void StartUI()
		/// <summary>Starts the UI thread once (not in a static constructor: the thread reads the class's fields).</summary>
		private static void StartUI()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			busPort = ((IPEndPoint) free.LocalEndpoint).Port;
			free.Stop();
			Environment.SetEnvironmentVariable("PHIDGETS_SIM_PORT", "" + busPort);
			ManualResetEvent ready = new ManualResetEvent(false);
			Thread thread = new Thread(delegate()
			{
				ui = new Control();
				// Reading Handle creates the window handle on this thread, which Invoke needs
				// before it can marshal calls here.
				IntPtr handle = ui.Handle;
				ready.Set();
				// A message loop with no main form, kept running for every test.
				Application.Run();
			});
			// Background, so the loop does not keep the test process alive.
			thread.IsBackground = true;
			// Windows Forms needs a single-threaded apartment.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			ready.WaitOne();
		}
		#endregion

		#region public Harness()
		/// <summary>A new folder and a dictionary server; no form yet.</summary>
		public Harness()
		{
			// The UI thread and its bus port are shared by all tests and start only once.
			if (ui == null) StartUI();
			Folder = Path.Combine(Path.GetTempPath(), "spc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			// The form reads and writes its files in the current directory, which is process-wide.
			Directory.SetCurrentDirectory(Folder);
			// Port 0 again picks a free port; Url reads back the one chosen.
			Server = new DictionaryServer(0, null);
		}
		#endregion

		#region public string Url
		public string Url
		{
			get { return "tcp://127.0.0.1:" + Server.Port; }
		}
		#endregion

		#region public SharedDictionary Peer()
		/// <summary>A second client of the form's dictionary server, connected.</summary>
		public SharedDictionary Peer()
		{
			SharedDictionary peer = new SharedDictionary();
			peer.Url = Url;
			peer.Open();
			Assert(WaitFor(delegate { return peer.Status == ConnectionStatus.Connected; }), "the peer did not connect");
			return peer;
		}
		#endregion

		#region public void WriteConfig(string url)
		/// <summary>Writes connector-config.xml as the startup dialog does.</summary>
		public void WriteConfig(string url)
		{
			Configuration conf = new Configuration();
			conf.SharedDictionaryURL = url;
			conf.WSDescriptions = new Hashtable();
			File.WriteAllText(Directory.GetCurrentDirectory() + "\\connector-config.xml", new XStream().ToXml(conf));
		}
		#endregion

		#region public FormSharedPhidgetsGUI Start()
		/// <summary>Writes a config naming this server, opens the window and waits until it is connected.</summary>
		public FormSharedPhidgetsGUI Start()
		{
			WriteConfig(Url);
			Open();
			Assert(WaitFor(delegate { return (bool) Get("IsConnected"); }), "the connector did not connect");
			return Form;
		}
		#endregion

		#region public void Open()
		/// <summary>Creates and shows the form on the UI thread.</summary>
		public void Open()
		{
			UI(delegate { Form = new FormSharedPhidgetsGUI(); Form.Show(); });
		}
		#endregion

		#region public static void UI(MethodInvoker action)
		public static void UI(MethodInvoker action)
		{
			ui.Invoke(action);
		}
		#endregion

		#region public object Get(string name) / Set / Call / Control
		/// <summary>A private field of the form, read on the UI thread.</summary>
		public object Get(string name)
		{
			object result = null;
			// GetField gives null for an unknown name, which fails here with a
			// NullReferenceException.
			UI(delegate { result = Field(name).GetValue(Form); });
			return result;
		}

		public void Set(string name, object value)
		{
			UI(delegate { Field(name).SetValue(Form, value); });
		}

		/// <summary>Calls a method of the form (a handler, for example) on the UI thread.</summary>
		public object Call(string name, params object[] args)
		{
			object result = null;
			UI(delegate
			{
				// GetMethod throws if the name is overloaded.
				result = typeof(FormSharedPhidgetsGUI).GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Form, args);
			});
			return result;
		}

		/// <summary>Clicks a button of the form as a user would.</summary>
		public void Click(string button)
		{
			UI(delegate { ((Button) Field(button).GetValue(Form)).PerformClick(); });
		}

		private static FieldInfo Field(string name)
		{
			return typeof(FormSharedPhidgetsGUI).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}
		#endregion

		#region public static string Sim(string line)
		/// <summary>Sends one command to the simulated USB bus and returns its answer.</summary>
		public static string Sim(string line)
		{
			// One connection, opened on first use, serves all tests.
			if (busWriter == null)
			{
				TcpClient client = new TcpClient("127.0.0.1", busPort);
				busReader = new StreamReader(client.GetStream());
				busWriter = new StreamWriter(client.GetStream());
				// Without AutoFlush the command would stay in the buffer while ReadLine waits for
				// its answer.
				busWriter.AutoFlush = true;
			}
			busWriter.WriteLine(line);
			return busReader.ReadLine();
		}
		#endregion

		#region public static bool WaitFor(Func<bool> condition)
		/// <summary>Polls until the condition holds, for ten seconds at most.</summary>
		public static bool WaitFor(Func<bool> condition)
		{
			for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end; Thread.Sleep(50))
				if (condition()) return true;
			// One last check after the deadline, so a condition met during the final sleep still
			// counts.
			return condition();
		}

		private static void Assert(bool condition, string message)
		{
			// Harness does not use xUnit, so it fails with a plain exception.
			if (!condition) throw new Exception(message);
		}
		#endregion

		#region public void Dispose()
		/// <summary>Closes the window as Exit does, then the server.</summary>
		public void Dispose()
		{
			if (Form != null)
				UI(delegate { Field("systemShutdown").SetValue(Form, true); Form.Close(); Form.Dispose(); });
			Server.Stop();
		}
		#endregion
	}
}
