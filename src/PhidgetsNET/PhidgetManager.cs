using System.Collections;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;

namespace PhidgetsNET {
//------------------------------------------  Main Class --------------------------

/**
 * This class reperesents the Phidget Manager. All methods to control and operate the Phidget Manager are in this class.
 * @learnmore PhidgetManager.htm More about the PhidgetManager class
 * @usedwith When a new Phidget is attatched to the system this class will raise the Attach event.
 * @usedwith When a Phidget is removed from the system this class will raise the Detach event.
 */
public class PhidgetManager : Phidget
{
	/// <summary>
	/// The list is created in init, so getPhidgets returns null until then.
	/// </summary>
	private ArrayList phidgets;
	
	/// <summary>
	/// This function will open the Phidget Manager for access from other machines. 
	/// This must be called before anything else is done with the Phidget Manager.
	/// </summary>
	/// <param name="serverSerial">The serial number of the server with the Phidget attached that we are trying to connect to.</param>
	/// <param name="port">The port of the server we are trying to connect to.  This is a minimum of 5001.</param>
	/// <param name="pass">The password for the server</param>
	/// <returns>Returns 0 on success, 1 on failure.</returns>
	public int OpenRemote(int serverSerial, int port, string pass)
	{
		this.password = pass;
		if(this.OpenRemote(serverSerial, port) == 0)
		{
			base.sw.WriteLine(Constants.PNET_OPENPM);
			Thread t = new Thread(new ThreadStart(run));
			t.Start();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// This function will open the Phidget Manager for access from other machines. 
	/// This must be called before anything else is done with the Phidget Manager.
	/// </summary>
	/// <param name="ip">The IP Address of the server we are trying to connect to.  Can be a hostname or fully qualified domain name.</param>
	/// <param name="port">The port of the server we are trying to connect to.  This is a minimum of 5001.</param>
	/// <param name="pass">The password for the server</param>
	/// <returns>Returns 0 on success, 1 on failure.</returns>
	public int OpenRemoteIP(string ip, int port, string pass)
	{
		this.password = pass;
		if(this.OpenRemoteIP(ip, port) == 0)
		{
			base.sw.WriteLine(Constants.PNET_OPENPM);
			Thread t = new Thread(new ThreadStart(run));
			t.Start();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Allows the user to get the entire list of currently attached Phidgets.
	/// </summary>
	/// <returns>An ArrayList of Phidgets.</returns>
	public ArrayList getPhidgets()
	{
		// Returns the live list, not a copy, so it changes as attach and detach messages arrive.
		return phidgets;
	}

	protected override void init(string[] dataArray)
	{
		this.phidgets = new ArrayList();
	}

	/// <summary>
	/// Each message describes one device: field 1 is the attach/detach code, 2 the type, 4 the
	/// version and 5 the serial. Server details are copied from this manager's own connection.
	/// Codes other than attach and detach are ignored.
	/// </summary>
	protected override void gotData(string[] dataArray)
	{
		Phidget p = new Phidget();
		p.setSerialNumber(int.Parse(dataArray[5]));
		p.setDeviceVersion(int.Parse(dataArray[4]));
		p.setDeviceType(dataArray[2]);
		p.setServerAddress(base.GetServerAddress());
		p.setServerID(base.GetServerID());
		p.setServerPort(base.GetServerPort());
		switch(int.Parse(dataArray[1])) 
		{
			case Constants.PNET_ATTACH:
				// The device is listed before the event fires, so handlers already see it in
				// getPhidgets.
				this.phidgets.Add(p);
				p.SetAttached(true);
				base.OnAttach(new AttachEventArgs(p));
				break;
			case Constants.PNET_DETACH:
				this.phidgets.Remove(p);
				p.SetAttached(false);
				base.OnDetach(new DetachEventArgs(p));
				break;
		}
	}

	/// <summary>
	/// Produces one "type - version" line per listed device. An empty list yields an empty string.
	/// </summary>
	public override string ToString()
	{
		string s = "";
		foreach(object o in phidgets)
		{
			Phidget p = (Phidget)o;
			s += p.GetDeviceType() + " - " + p.GetDeviceVersion() + "\n";
		}
		return s;
	}
}

}
