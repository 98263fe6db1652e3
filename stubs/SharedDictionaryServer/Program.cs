// Stand-in for the GroupLab shared dictionary server program: serves a shared dictionary on 127.0.0.1:<port>
// (port 0 or none: a free port), prints each change as "add|change|remove <path> = <value> (<type>)" and acts as
// another client for the lines read on standard input, "set <path> <type> <value>" and "remove <path>"; it stops at
// the end of its input.
using System;
using GroupLab.Networking;

namespace SharedDictionaryServer
{
	class Program
	{
		#region static void Main(string[] args)
		static void Main(string[] args)
		{
			DictionaryServer server = new DictionaryServer(args.Length > 0 ? int.Parse(args[0]) : 0, Console.Out);
			Console.WriteLine("listening on tcp://127.0.0.1:" + server.Port);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				try
				{
					server.Execute(line);
				}
				catch (Exception)
				{
					Console.WriteLine("usage: set <path> bool|int|long|float|double|string|datetime|guid <value>, or remove <path>");
				}
			}
			server.Stop();
		}
		#endregion
	}
}
