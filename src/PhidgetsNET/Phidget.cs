using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Net;
namespace PhidgetsNET
{
		/**
		 * This class is a Phidget. It provides implementation of the basic open/attach/event/close Phidget handler
		 * methods. Other Phidget interface classes will call methods in this class to handle
		 * many implementation specific details
		 */
		public class Phidget
		{
			protected int serialNumber = 0;
			protected bool attached = false;
			protected int deviceVersion = 0;

			protected string deviceType;
			protected string password;

			public event AttachEventHandler Attach;
			/// <summary>
			/// Handlers are called one by one on the thread that runs run(). A handler whose target
			/// is an ISynchronizeInvoke that needs it, such as a Windows Forms control, is invoked
			/// synchronously on its own thread. Exceptions are swallowed so that one failing
			/// handler neither skips the rest nor ends the reader thread.
			/// </summary>
			protected virtual void OnAttach(AttachEventArgs e)
			{
				if (Attach != null)
				{
					AttachEventHandler attachHandler;
					foreach (Delegate del in Attach.GetInvocationList())
					{
						attachHandler = (AttachEventHandler)del;
						ISynchronizeInvoke syncer = attachHandler.Target as ISynchronizeInvoke;
						try
						{
							if (null != syncer && syncer.InvokeRequired)
								syncer.Invoke(attachHandler, new object[] {this, e});
							else
								attachHandler(this, e);
						}
						catch {} // user handler code threw an exception;!
					}
				}
			}
			public event DetachEventHandler Detach;
			/// <summary>
			/// Same dispatch rules as OnAttach.
			/// </summary>
			protected virtual void OnDetach(DetachEventArgs e)
			{
				if (Detach != null)
				{
					DetachEventHandler detachHandler;
					foreach (Delegate del in Detach.GetInvocationList())
					{
						detachHandler = (DetachEventHandler)del;
						ISynchronizeInvoke syncer = detachHandler.Target as ISynchronizeInvoke;
						try
						{
							if (null != syncer && syncer.InvokeRequired)
								syncer.Invoke(detachHandler, new object[] {this, e});
							else
								detachHandler(this, e);
						}
						catch {} // user handler code threw an exception;!
					}
				}
			}
			
			public event ErrorEventHandler Error;
			/// <summary>
			/// Same dispatch rules as OnAttach.
			/// </summary>
			protected virtual void OnError(ErrorEventArgs e)
			{
				if (Error != null)
				{
					ErrorEventHandler errorHandler;
					foreach (Delegate del in Error.GetInvocationList())
					{
						errorHandler = (ErrorEventHandler)del;
						ISynchronizeInvoke syncer = errorHandler.Target as ISynchronizeInvoke;
						try
						{
							if (null != syncer && syncer.InvokeRequired)
								syncer.Invoke(errorHandler, new object[] {this, e});
							else
								errorHandler(this, e);
						}
						catch {} // user handler code threw an exception;!
					}
				}
			}
			
			/// <summary>
			/// Set by initNet. sw is null when the last connection attempt failed, and the open
			/// methods test exactly that.
			/// </summary>
			protected TcpClient client;
			protected NetworkStream ns;
			protected System.IO.StreamReader sr;
			protected System.IO.StreamWriter sw;
			protected int ServerID;
			protected int Port;
			protected string IPAddr;
			
			/*
			 * This function tries to find a given serial number on the local network using UDP.
			 * 1 is returned in the event of failure, 0 is returned on success.
			 */
			protected int OpenRemote(int serial, int port)
			{
				// A reply longer than 40 bytes makes ReceiveFrom throw a SocketException, which
				// ends in a return of 1.
				byte[] buffer = new byte[40];
				//Create a UDP socket to look around for our server
				Socket udpSocket = null;
				
				try
				{
					// E.g. serial 12345 gives " ,12345\n", the leading ' ' being
					// PNET_UDPPACKETASCII.
					string request = Constants.PNET_UDPPACKETASCII + "," + serial + "\n";
					byte[] udpMessage = System.Text.Encoding.ASCII.GetBytes(request);
                    
					udpSocket = new Socket(AddressFamily.InterNetwork,SocketType.Dgram, ProtocolType.Udp);
					udpSocket.EnableBroadcast = true;
					udpSocket.ReceiveTimeout = 5000; //ms; no server answering fails the open
					// Sent to the limited broadcast address; only the first datagram that arrives
					// is read.
					System.Net.IPAddress ip = System.Net.IPAddress.Parse("255.255.255.255");
					IPEndPoint iep = new IPEndPoint ( ip,port);
					EndPoint ep = iep;
					
					udpSocket.SendTo(udpMessage,iep);
					udpSocket.ReceiveFrom(buffer, 0, buffer.Length, SocketFlags.None, ref ep); 
					
					if(buffer[0] == Constants.PNET_UDPPACKETREPLY)
					{
						// Substring(2) skips the reply character and the comma, so "!,12345"
						// yields 12345. A reply that int.Parse cannot read throws FormatException,
						// which is not caught here.
						string reply = System.Text.Encoding.ASCII.GetString(buffer, 0, buffer.Length);
						int gotSerial;
						gotSerial = int.Parse(reply.Substring(2).Trim());
						
						// A serial of -1 accepts whichever server answered first.
						if(gotSerial == serial || serial == -1)
						{
							// For an IPv4 endpoint, ToString gives "address:port", so the part
							// before ':' is the address.
							string serverAddress = ep.ToString().Split(':')[0]; //erk freaking string manipulation
							udpSocket.Close();
							initNet(serverAddress, port);
							// initNet reports failure only by leaving sw null.
							return sw != null ? 0 : 1;
						}
						else
						{
							System.Console.WriteLine("Got a UDP packet with the wrong serial number");
							return 1;
						}
					}
					else
					{
						System.Console.WriteLine("Recieved an invalid UDP packet");
						return 1;
					}
				}
				catch (SocketException)
				{
					System.Console.WriteLine("Problem creating UDP socket");
				}
				finally
				{
					if (udpSocket != null) udpSocket.Close();
				}
				return 1;
			}
			
			protected int OpenRemoteIP(string ip, int port)
			{
				initNet(ip, port);
				return sw != null ? 0 : 1;
			}
			
			/// <summary>
			/// Reader and writer share one NetworkStream. AutoFlush sends each line at once, and
			/// lines end in "\n" as in the UDP request, whatever the platform default.
			/// </summary>
			private void initNet(string ip, int port)
			{
				try
				{
					client = new TcpClient(ip, port);
					ns = client.GetStream();
					
					sr = new System.IO.StreamReader(ns);
					sw = new System.IO.StreamWriter(ns);
					sw.AutoFlush = true;
					sw.NewLine = "\n";
					IPAddr = ip;
					Port = port;
				}
				catch (Exception)
				{
					// Any failure, such as an unknown host or a refused connection, leaves sw
					// null.
					sw = null;
					System.Console.WriteLine("Error opening socket");
				}
			}
			
			/*
			 * This function will close the network connection.
			 */
			public void Close()
			{
				// Cleared first so IsAttached is false even if a close below throws. If one
				// throws, the rest are skipped and Detach is not raised; the same happens when
				// nothing was opened, since the fields are then null.
				attached = false;
				try
				{
					ns.Close();
					sw.Close();
					sr.Close();
					client.Close();
					OnDetach(new DetachEventArgs(this));
				}
				catch (Exception)
				{
					System.Console.WriteLine("Error closing socket");
				}
			}
			
			/** 
			 * This function gets called when we first attach, and it is the first
			 * time that we have an initialization string.  We can do things here
			 * like get the input/output/etc. length for a box if the server is too
			 * old, and we don't know those.  Gives us backwards compat with servers
			 * <= v1.0.5
			 *
			 * @param dataArray data split by ','.
			 */
			protected virtual void init(string[] dataArray)
			{
			}
			
			/** This function gets called when ever we get data.  Given the array of 
			 * data we get from the server
			 *
			 * @param dataArray data split by ','.
			 */
			protected virtual void gotData(string[] dataArray)
			{
			}
			
			/// <summary>
			/// Reader loop, run on the thread started by the open methods. Each line is split on
			/// ',' with the message type in field 0. The loop ends on end of stream or a read error
			/// and then calls Close; the return paths skip that final Close.
			/// </summary>
			public void run()
			{
				while (true)
				{
					string fromServer;
					
					try
					{
						fromServer = sr.ReadLine();
					}
					catch (Exception)
					{
						System.Console.WriteLine("IO error reading from socket");
						break;
					}
					if (fromServer == null)
						break;
					string[] dataArray = fromServer.Split(',');
					
					switch (int.Parse(dataArray[0]))
					{
							
						//listen for authentication client request network packet
						case Constants.PNET_AUTHREQUEST: 	//version number, random #, serverid
							long randomNumber = long.Parse(dataArray[1]);
							ServerID = int.Parse(dataArray[2]);
							
							// The reply is "8," plus the lowercase hex MD5 of the random number
							// followed by the password; e.g. random 42 and password "pw" hash
							// "42pw". A null password adds nothing, so only the number is hashed.
							string toCrypt = randomNumber + "" + password;
							string cryptedPass = "";
							try
							{
								System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
								byte[] md5buff = md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(toCrypt));
								cryptedPass = byteArrayToHexString(md5buff);
							}
							catch (System.Exception)
							{
								System.Console.WriteLine("Problem doing md5");
								return;
							}
							
							sw.WriteLine(Constants.PNET_AUTHREPLY + "," + cryptedPass);
							break;
							
						//listen for phidget state change events 
						case Constants.PNET_DEVICESTATE:
							switch (int.Parse(dataArray[1]))
							{
								case Constants.PNET_OPEN:
									
									// Field 2 is a PHIDSPEC row whose column 0 picks the name;
									// e.g. 30 gives "PhidgetEncoder". Fields 3 and 4 are version
									// and serial.
									deviceType = Constants.Phid_DeviceName[Constants.Phid_Device_Def[int.Parse(dataArray[2]), 0]];
									deviceVersion = int.Parse(dataArray[3]);
									serialNumber = int.Parse(dataArray[4]);
									attached = true;
									// init runs before OnAttach so handlers already see the
									// channel counts.
									init(dataArray);
									OnAttach(new AttachEventArgs(this));
									break;
								case Constants.PNET_CLOSED:
									// Close raises Detach; returning avoids a second Close after
									// the loop.
									Close();
									return;
								case Constants.PNET_DATAOUT:
									gotData(dataArray);
									break;
								case Constants.PNET_DETACH:
									gotData(dataArray);
									break;
								case Constants.PNET_PMOPEN: 
									init(dataArray);
									break;
								default: 
									System.Console.WriteLine("Got bad device state");
									break;
							}
							break;
							
								// Despite the indentation, these cases belong to the outer switch
								// on field 0.
								case Constants.PNET_DATAIN:
									gotData(dataArray);
									break;
								case Constants.PNET_ERROR: 
									switch (int.Parse(dataArray[1]))
									{
										
										case Constants.PNET_NODEVICE: 
											OnError(new ErrorEventArgs(Constants.Phid_ErrorDescriptions[Constants.EPHIDGET_NOTFOUND], Constants.EPHIDGET_NOTFOUND));
											// Only the TCP client is closed here; no Detach is
											// raised, and the final Close after the loop is
											// skipped.
											client.Close();
											return;
										case Constants.PNET_AUTHFAILED: 
											OnError(new ErrorEventArgs(Constants.Phid_ErrorDescriptions[Constants.EPHIDGET_BADPASSWORD], Constants.EPHIDGET_BADPASSWORD));
											client.Close();
											return;
										default: 
											System.Console.WriteLine("Got bad error");
											break;
									}
									break;
								default: 
									System.Console.WriteLine("Got bad data");
									break;
							}
						}
						Close();
					}
		
		public void setDeviceType(string type)
		{
			deviceType = type;
		}
		//sets the device version
		public void setDeviceVersion(int version)
		{
			deviceVersion = version;
		}
		//sets the serial number
		public void setSerialNumber(int serial)
		{
			serialNumber = serial;
		}
		public void setServerAddress(string address)
		{
			IPAddr = address;
		}
		public void setServerPort(int port)
		{
			Port = port;
		}
		public void setServerID(int id)
		{
			ServerID = id;
		}
		
		//returns the serial number
		public int GetSerialNumber()
		{
			return serialNumber;
		}
		
		/**
		 * Returns the device version
		 * @return device version
		 */
		public int GetDeviceVersion()
		{
			return deviceVersion;
		}
		
		/**
		 * Determines if the system thinks we are attached to a
		 * phidget of the time.
		 * @return if the system thinks it's connected
		 */
		public bool IsAttached()
		{
			return attached;
		}
		
		/**
		 * Returns the server port.
		 * @return server port or 0 on error
		 */
		public int GetServerPort()
		{
			return Port;
		}
		
		/**
		 * returns the serverID
		 * @return this phidget's connected server's serverID
		 */
		public int GetServerID()
		{
			return ServerID;
		}
		
		/**
		 * Returns the server IP address.
		 * @return IP address or NULL on error
		 */
		public string GetServerAddress()
		{
			return IPAddr;
		}

		public void SetAttached(bool set)
		{
			this.attached = set;
		}

		public string GetDeviceType()
		{
			return deviceType;
		}
	/**
	 * Determines if two Phidget objects represent the same device type
	 * and version.
	 *
	 * @return true if the Phidgets represent the same device
	 */
		public override bool Equals(Object comp)
		{
			Phidget p = comp as Phidget;
			if ((p != null) && (p.GetSerialNumber() == serialNumber) &&
				(p.GetDeviceType().Equals(deviceType)))
				return (p.GetDeviceVersion() == deviceVersion);
			else
				return false;
		}
		
		/// <summary>
		/// Only "1" is true; "?" and any other text read as false.
		/// </summary>
		protected bool getBoolean(string data)
		{
			if (data.Equals("?"))
			{
				return false;
			}
			else if (data.Equals("1"))
			{
				return true;
			}
			else if (data.Equals("0"))
			{
				return false;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Returns null for a null or empty array. Otherwise it gives two lowercase hex digits per
		/// byte, high nibble first; e.g. 0x3A gives "3a", so an MD5 hash becomes 32 characters.
		/// </summary>
		private static string byteArrayToHexString(byte[] bytes)
		{
			byte ch = 0x00;
			int i = 0;

			if (bytes == null || bytes.Length <= 0)
				return null;

			string[] pseudo = new string[]
				{"0", "1", "2",
				 "3", "4", "5", "6", "7", "8", "9", "a", "b",
				 "c", "d", "e", "f"};
			string outString = "";

			for(; i < bytes.Length; i++)
			{
				ch = (byte) (bytes[i] & 0xF0);
				ch >>= 4;
				ch = (byte) (ch & 0x0F);
				outString += pseudo[ch];
				ch = (byte) (bytes[i] & 0x0F);
				outString += pseudo[ch];
			}

			return outString;	
		}
	}
}
