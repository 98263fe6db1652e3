using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;

namespace PhidgetsNET {
//------------------------------------------  Main Class --------------------------
/**
 * This class reperesents a Phidget RFID Reader. All methods to control and operate a Phidget RFID after it has
 * been opened and initialized are in this class.
 * @learnmore PhidgetRFID.htm More about the PhidgetRFID class
 * @usedwith When a RFID Tag is found this class will raise the Tag event.
 */
public class PhidgetRFID : Phidget
{
	public event TagEventHandler Tag;
	/// <summary>
	/// Each handler is called on its own. A handler whose target is an ISynchronizeInvoke that
	/// needs marshalling (a Form, for example) is run through Invoke, which blocks this thread
	/// until the handler returns. Any exception a handler throws is swallowed, so the remaining
	/// handlers still run.
	/// </summary>
	protected virtual void OnTag(TagEventArgs e) {
		if(Tag!=null) 
        {
            foreach(TagEventHandler d in Tag.GetInvocationList()) {
                var syncer = d.Target as ISynchronizeInvoke;
                try {
                    if(syncer!=null && syncer.InvokeRequired)
                        syncer.Invoke(d, new object[]{this, e});
                    else    d(this,e);
                } catch {
                }
            }
        }
	}

    /*
	 * This class represents a Phidget RFID.
	 * All methods to control and operate a Phidget RFID after it has
	 * been obtained from the manager are in this class.
	 */
	private int numOutputs;
	/// <summary>
	/// Sized for four outputs. gotData writes numOutputs entries, so the count read in init must
	/// not exceed four.
	/// </summary>
	private bool[] outputStates			= new bool[4];
	private string lastTag				= "";

	public PhidgetRFID() 
	{
		for(int i = 0; i<4; i++)
			outputStates[i] = false;
	}

	/// <summary>
	/// This function will open the Phidget for access from other machines. 
	/// The Phidget will then behave as if it is connected to this machine.
	/// This must be called before anything else is done with the Phidget.
	/// </summary>
	/// <param name="serverSerial">The serial number of the server with the Phidget attached that we are trying to connect to.</param>
	/// <param name="port">The port of the server we are trying to connect to.  This is a minimum of 5001.</param>
	/// <param name="serialNumber">The serial number of the Phidget we are trying to connect to, or -1 for any Phidget.</param>
	/// <param name="pass">The password for the server</param>
	/// <returns>Returns 0 on success, 1 on failure.</returns>
	public int OpenRemote(int serverSerial, int port, int serialNumber, string pass)
	{
		this.password = pass;
		// The open packet is sent and the reader thread started only when the base connection
		// returned 0. On failure nothing is written, no thread exists, and 1 is returned.
		if(this.OpenRemote(serverSerial, port) == 0)
		{
			// Comma-separated open request of packet kind, device class and serial number. A
			// serial of -1 is passed through unchanged as the "any device" request.
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_RFID + "," + serialNumber);
			Thread t = new Thread(new ThreadStart(run));
			t.Start();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// This function will open the Phidget for access from other machines. 
	/// The Phidget will then behave as if it is connected to this machine.
	/// This must be called before anything else is done with the Phidget.
	/// </summary>
	/// <param name="ip">The IP Address of the server we are trying to connect to.  Can be a hostname or fully qualified domain name.</param>
	/// <param name="port">The port of the server we are trying to connect to.  This is a minimum of 5001.</param>
	/// <param name="serialNumber">The serial number of the Phidget we are trying to connect to, or -1 for any Phidget.</param>
	/// <param name="pass">The password for the server</param>
	/// <returns>Returns 0 on success, 1 on failure.</returns>
	public int OpenRemoteIP(string ip, int port, int serialNumber, string pass)
	{
		this.password = pass;
		if(this.OpenRemoteIP(ip, port) == 0)
		{
			base.sw.WriteLine(Constants.PNET_OPENPACKET + "," + Constants.PHIDDEF_RFID + "," + serialNumber);
			Thread t = new Thread(new ThreadStart(run));
			t.Start();
			return 0;
		}
		return 1;
	}


	/// <summary>
	/// Gets the number of outputs.
	/// </summary>
	/// <returns>The number of outputs.</returns>
	public int GetNumOutputs()
	{
		return numOutputs;
	}

	/// <summary>
	/// Gets the output's state at the given index.
	/// </summary>
	/// <param name="Index">The index of the output to get.</param>
	/// <returns>The value.</returns>
	public bool GetOutputState(int Index)
	{
		return outputStates[Index];
	}

	/// <summary>
	/// Sets the output state at the given index.
	/// </summary>
	/// <param name="Index">The index of the output to set.</param>
	/// <param name="newVal">The boolean new value</param>
	public void SetOutputState(int Index, bool newVal)
	{
		int val = 0;
		if(newVal)
			val = 1;

		// The command is written before the cached state changes, so GetOutputState reports the
		// requested value until the next incoming packet overwrites it.
		base.sw.WriteLine(Constants.PNET_DATAOUT + "," + Index + "," + val);
		outputStates[Index] = newVal;
	}

	/// <summary>
	/// Gets the last tag scanned on this board.  
	/// </summary>
	/// <returns>String containing the tag.</returns>
	public string GetLastTag()
	{
		return lastTag;
	}

	protected override void init(string[] dataArray)
	{
		int devType = Int32.Parse(dataArray[2]);
		// Column 3 of the device definition row selected by the type in field 2 gives the output
		// count.
		numOutputs = Constants.Phid_Device_Def[devType, 3];
	}

	protected override void gotData(string[] dataArray)
	{
		// Field 1 carries one character per output, with character i giving output i.
		for(int i = 0; i<numOutputs; i++) 
			outputStates[i] = getBoolean(dataArray[1].Substring(i, 1));

		// Output states are refreshed on every packet, but a third field, and so a Tag event, only
		// appears when a tag was read. lastTag is set before the event, so handlers calling
		// GetLastTag see the new tag.
		if(dataArray.Length == 3)
		{
			lastTag = dataArray[2];
			OnTag(new TagEventArgs(lastTag));
		}
	}
}

}
