// Stand-in for the Phidget web service, the server that PhidgetsNET's OpenRemoteIP/OpenRemote connect to: serves the
// devices that the operator attaches on standard input over the line protocol that PhidgetsNET reads (password check,
// manager, open, device data), prints the lines that clients write ("3,...") and answers discovery over UDP on the same
// port. Usage: PhidgetWebService <port (0: a free one)> <password> [address, 127.0.0.1] [server serial, 1]; it stops
// at the end of its input.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace PhidgetWebService
{
	/** A device that the operator attached. */
	class Device
	{
		public string Name;
		public int Type, Row, Serial, Version;

		#region public override string ToString()
		/** The fields of the manager's 10,3 and 10,4 lines. */
		public override string ToString()
		{
			return Name + "," + Row + "," + Version + "," + Serial;
		}
		#endregion
	}

	/** A connected client: a manager, or a client that opened one device. */
	class Client
	{
		public TcpClient Tcp;
		public StreamWriter Writer;
		public bool Manager;
		public Device Opened;
	}

	/** The service: a TCP listener and a UDP socket on one port, the attached devices and the connected clients. */
	public class Server
	{
		public const string Help = "commands on standard input:\n"
			+ "  attach <name> <device type> <row> <serial> <version>  e.g. attach PhidgetInterfaceKit 3 2 1234 825\n"
			+ "    (type row: InterfaceKit 8/8/8 3 2, Servo 4 0, RFID 7 26, MotorControl 11 14, LED 13 12,\n"
			+ "     Encoder 14 17, TemperatureSensor 16 15, Accelerometer 17 7, PHSensor 19 23)\n"
			+ "  detach <serial>\n"
			+ "  send <serial> <fields>  sends 16,<fields> to the clients that opened the device; fields:\n"
			+ "    InterfaceKit <outputs 0/1><inputs 0/1><sensors, 3 digits each> as one field, e.g. 8/8/8:\n"
			+ "      0000000010000000500000000000000000000000 (input 0 on, sensor 0 = 500)\n"
			+ "    MotorControl <inputs 0/1>,<speed 0>,<speed 1>   RFID <outputs 0/1>[,<tag>]   PHSensor <pH>\n"
			+ "    TemperatureSensor <t0>,<t1>   Accelerometer <axis 0>,<axis 1>   Encoder <input 0/1>,<time>,<position>\n"
			+ "lines that clients write are printed as <serial>: 3,...";

		public int Port;
		private TcpListener listener;
		private UdpClient udp;
		private string password;
		private int serverSerial;
		private TextWriter output;
		private ArrayList devices = new ArrayList();
		private ArrayList clients = new ArrayList();
		private Random random = new Random();

		#region public Server(IPAddress address, int port, string password, int serverSerial, TextWriter output)
		public Server(IPAddress address, int port, string password, int serverSerial, TextWriter output)
		{
			this.password = password;
			this.serverSerial = serverSerial;
			this.output = output;
			listener = new TcpListener(address, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			udp = new UdpClient(new IPEndPoint(address, Port));
			Run(AcceptClients);
			Run(AnswerDiscovery);
		}
		#endregion

		#region public void Command(string line)
		/** Carries out one operator command (see Help); throws FormatException on a malformed one. */
		public void Command(string line)
		{
			string[] w = line.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			lock (this)
			{
				if (w.Length == 6 && w[0] == "attach")
				{
					Device d = new Device();
					d.Name = w[1];
					d.Type = int.Parse(w[2]);
					d.Row = int.Parse(w[3]);
					d.Serial = int.Parse(w[4]);
					d.Version = int.Parse(w[5]);
					devices.Add(d);
					foreach (Client c in clients)
						if (c.Manager)
							Send(c, "10,3," + d);
				}
				else if (w.Length == 2 && w[0] == "detach")
				{
					foreach (Device d in devices.ToArray())
					{
						if (d.Serial != int.Parse(w[1]))
							continue;
						devices.Remove(d);
						foreach (Client c in clients)
						{
							if (c.Manager)
								Send(c, "10,4," + d);
							else if (c.Opened == d)
								Send(c, "10,2");
						}
					}
				}
				else if (w.Length == 3 && w[0] == "send")
				{
					foreach (Client c in clients)
						if (c.Opened != null && c.Opened.Serial == int.Parse(w[1]))
							Send(c, "16," + w[2]);
				}
				else
					throw new FormatException(line);
			}
		}
		#endregion

		#region public void Stop()
		public void Stop()
		{
			listener.Stop();
			udp.Close();
			lock (this)
				foreach (Client c in clients)
					c.Tcp.Close();
		}
		#endregion

		#region private static void Run(ThreadStart work)
		private static void Run(ThreadStart work)
		{
			Thread t = new Thread(work);
			t.IsBackground = true;
			t.Start();
		}
		#endregion

		#region private void AcceptClients()
		private void AcceptClients()
		{
			try
			{
				while (true)
				{
					TcpClient tcp = listener.AcceptTcpClient();
					Run(delegate { Serve(tcp); });
				}
			}
			catch (Exception) {} // stopped
		}
		#endregion

		#region private void AnswerDiscovery()
		/** Answers OpenRemote's broadcast " ,<serial>" with "!,<server serial>" padded to 40 bytes. */
		private void AnswerDiscovery()
		{
			try
			{
				while (true)
				{
					IPEndPoint from = null;
					byte[] request = udp.Receive(ref from);
					if (request.Length > 0 && request[0] == ' ')
					{
						byte[] reply = Encoding.ASCII.GetBytes(("!," + serverSerial).PadRight(40));
						udp.Send(reply, reply.Length, from);
					}
				}
			}
			catch (Exception) {} // stopped
		}
		#endregion

		#region private void Serve(TcpClient tcp)
		/** Asks the client for the password, then answers its lines; the lines it sends before the password wait. */
		private void Serve(TcpClient tcp)
		{
			Client c = new Client();
			c.Tcp = tcp;
			c.Writer = new StreamWriter(tcp.GetStream());
			c.Writer.AutoFlush = true;
			c.Writer.NewLine = "\n";
			StreamReader reader = new StreamReader(tcp.GetStream());
			ArrayList waiting = new ArrayList();
			bool authorised = false;
			long number;
			lock (this)
			{
				number = random.Next();
				clients.Add(c);
				Send(c, "14," + number + "," + serverSerial);
			}
			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.StartsWith("8,"))
					{
						if (line.Substring(2) != Md5Hex(number + password))
						{
							Send(c, "15,2");
							break;
						}
						authorised = true;
						foreach (string l in waiting)
							Answer(c, l);
					}
					else if (authorised)
						Answer(c, line);
					else
						waiting.Add(line);
				}
			}
			catch (Exception) {} // connection closed
			lock (this)
				clients.Remove(c);
			tcp.Close();
		}
		#endregion

		#region private void Answer(Client c, string line)
		/** 5 opens the manager, 1,<type>,<serial or -1> opens a device, 3,... is printed. */
		private void Answer(Client c, string line)
		{
			string[] f = line.Split(',');
			lock (this)
			{
				if (f[0] == "5")
				{
					c.Manager = true;
					Send(c, "10,5");
					foreach (Device d in devices)
						Send(c, "10,3," + d);
				}
				else if (f[0] == "1")
				{
					foreach (Device d in devices)
						if (c.Opened == null && d.Type == int.Parse(f[1]) && (f[2] == "-1" || d.Serial == int.Parse(f[2])))
							c.Opened = d;
					Send(c, c.Opened == null ? "15,1" : "10,1," + c.Opened.Row + "," + c.Opened.Version + "," + c.Opened.Serial);
				}
				else if (f[0] == "3" && c.Opened != null)
					output.WriteLine(c.Opened.Serial + ": " + line);
			}
		}
		#endregion

		#region private static void Send(Client c, string line)
		private static void Send(Client c, string line)
		{
			try
			{
				c.Writer.WriteLine(line);
			}
			catch (Exception) {} // the client has gone; its reader removes it
		}
		#endregion

		#region private static string Md5Hex(string text)
		private static string Md5Hex(string text)
		{
			byte[] hash = MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(text));
			return BitConverter.ToString(hash).Replace("-", "").ToLower();
		}
		#endregion
	}

	class Program
	{
		#region static void Main(string[] args)
		static void Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.WriteLine("usage: PhidgetWebService <port (0: a free one)> <password> [address, 127.0.0.1] [server serial, 1]");
				return;
			}
			string address = args.Length > 2 ? args[2] : "127.0.0.1";
			Server server = new Server(IPAddress.Parse(address), int.Parse(args[0]), args[1], args.Length > 3 ? int.Parse(args[3]) : 1, Console.Out);
			Console.WriteLine("Phidget web service stand-in on " + address + ":" + server.Port + " (tcp and udp)");
			Console.WriteLine(Server.Help);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				try
				{
					server.Command(line);
				}
				catch (FormatException)
				{
					Console.WriteLine(Server.Help);
				}
			}
			server.Stop();
		}
		#endregion
	}
}
