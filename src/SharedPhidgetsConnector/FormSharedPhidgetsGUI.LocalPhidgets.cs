/*
 * Mirrors a local phidget device's attach and detach state into the local list view and the shared
 * dictionary. The method first records the device in the metadata list, then looks for a list row
 * with the same name and serial. A matching row is flipped to attached or detached, and a device
 * with no row gets a new one. When a device turns up attached, either a known row reattaching or a
 * new row created attached, the method wraps the raw device in a typed object and hooks its change
 * events. It then publishes the device's starting values, stores the wrapper in
 * localPhidgetDeviceHashtable and writes the attached key last. Each value written under base key
 * plus name/serial is paired with a ".transient" key holding sharedDictionary.Id.
 */
using System;
using System.Windows.Forms;
using System.Timers;
using GroupLab.Networking;
using GroupLab.Phidgets;
using GroupLab.Phidgets.Interop;

namespace SharedPhidgetsConnector
{
	public partial class FormSharedPhidgetsGUI : System.Windows.Forms.Form
	{
		/// <summary>
		/// Updates the status of a local phidget.
		/// </summary>
		private void updateLocalPhidgetStatus(GroupLab.Phidgets.Interop.PhidgetDevice phidgetDevice)
		{
			// Any exception thrown anywhere below is caught and only logged, so a failure midway
			// leaves whatever dictionary keys and list changes were already made in place.
			try
			{
				// While disconnected nothing is recorded: no metadata, no list row and no
				// dictionary keys. The device gets a row only when it is reported again after
				// connecting.
				if (!IsConnected)
					return;

				// The lowercase name goes into the list row, the hashtable key and every
				// dictionary key path, so all lookups below compare against the lowercase form.
				string phidgetDeviceName = phidgetDevice.Name.ToLower();
				// The properties are read once, so the whole method works on one consistent
				// snapshot of the device.
				int phidgetDeviceSerialNumber = phidgetDevice.SerialNumber;
				bool phidgetDeviceAttached = phidgetDevice.Attached;
				float phidgetDeviceVersion = phidgetDevice.Version;

				// make sure the phidget device is valid
				if ((phidgetDeviceSerialNumber == -1) || (phidgetDeviceSerialNumber == 0))
					return;

				// search for this phidget in our local list, and create the one ourselves

				bool addedToList = false; // whether the local phidget exists or not
				// This flag gates the whole setup block further down. It becomes true when a known
				// row reattaches or when a new row is created for an attached device.
				bool addedNewPhidget = false; // whether we added this new phidget
				
				// update the metadata dictionary
				UpdateMetadataDeviceList(phidgetDeviceName, phidgetDeviceSerialNumber, phidgetDeviceAttached);

				// An empty list skips the search, so addedToList stays false and a new row is
				// created.
				if (listViewLocalPhidgets.Items.Count > 0)
				{
					// The loop has no break, so if two rows carry the same name and serial, each
					// one is updated and the detach writes run once per match.
					foreach (ListViewItem lvi in listViewLocalPhidgets.Items)
					{
						// Row layout is name in column 0, serial in 1, attached text in 2 and
						// version in 3, the same order used when rows are built below. A device
						// with serial 12345 matches a row whose serial text is "12345".
						string serialNumber = lvi.SubItems[1].Text;
						if (serialNumber == ""+phidgetDeviceSerialNumber && lvi.SubItems[0].Text == phidgetDeviceName)
						{
							// The incoming attached state decides the branch, not the row's
							// current text, so a repeated report with the same state simply
							// rewrites the same values.
							if (phidgetDeviceAttached)
							{
								message("Finding item in list, set to attached "+phidgetDeviceSerialNumber);
								// Image index 1 marks attached and 0 marks detached, the same
								// convention used when new rows are created.
								lvi.ImageIndex = 1;
								lvi.SubItems[2].Text = "True";
								listViewLocalPhidgets.ChangeItemAttach(lvi);
								// A reattaching known device goes through full setup again, with a
								// fresh wrapper and fresh keys. Its hashtable entry was removed on
								// the earlier detach, so the new wrapper can be stored.
								addedNewPhidget = true;
							}
							else
							{
								// Detach keeps the row in the list and only changes its icon and
								// attached text, so a later attach finds the row again.
								message("Finding item in list, set to detached "+phidgetDeviceSerialNumber);
								lvi.ImageIndex = 0;
								lvi.SubItems[2].Text = "False";
								listViewLocalPhidgets.ChangeItemDetach(lvi);

								// if option remove phidget on detach is checked, then remove entries as well
								if (checkBoxRemoveEntries.Checked == true)
								{
									// The removal runs before the attached keys are written, so
									// the two attached keys below are written after it whatever it
									// removes.
									sharedDictionary.Remove(SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/*");
								}
								
								// Other readers see attached become false for this name and serial
								// even when the option to remove entries is off.
								sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/attached.transient"] = sharedDictionary.Id;
								sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/attached"] = false;
								
								// The hashtable key is the name and serial joined with no
								// separator. For example, "rfid" and 1234 give "rfid1234".
								if (localPhidgetDeviceHashtable.ContainsKey(phidgetDeviceName+phidgetDeviceSerialNumber) == true)
								{
									message("Remove device from local hashtable "+phidgetDeviceName+"-"+phidgetDeviceSerialNumber);
									localPhidgetDeviceHashtable.Remove(phidgetDeviceName+phidgetDeviceSerialNumber);
								}
							}
							// This is set in both the attach and detach branches, so a row that
							// was found is never added a second time.
							addedToList = true;
						}
					}
				}

				// can't find it, create a new item
				if (addedToList == false)
				{
					// A new row's icon and attached text follow the reported state.
					ListViewItem lvi = new ListViewItem(phidgetDeviceName, phidgetDeviceAttached ? 1 : 0);
					lvi.SubItems.Add(""+phidgetDeviceSerialNumber);
					lvi.SubItems.Add(""+phidgetDeviceAttached);
					// The version column exists only on rows created here. Updates to existing
					// rows touch columns 0 to 2.
					lvi.SubItems.Add(""+phidgetDeviceVersion);
					
					listViewLocalPhidgets.AddItem(lvi);
					// A never-seen device reported as detached gets only a list row and metadata
					// entry, with no wrapper and no dictionary keys, until it is reported
					// attached.
					addedNewPhidget = phidgetDeviceAttached;
				}

				// if its new, create the C# version of the phidget, and then data to the hashtable
				if (addedNewPhidget == true)
				{
					// If the name matches none of the branches below, no wrapper is made, but the
					// attacheddate, version, optional metadata and attached keys are still
					// written.
					message("Create new local phidget "+phidgetDeviceSerialNumber);
					if (phidgetDeviceName == Constants.PHIDGET_IF)
					{
						message("Add Local InterfaceKit:");

						// create local interfacekit
						InterfaceKit localInterfaceKit = new InterfaceKit();
						// The wrapper is bound to the same device object that was passed in,
						// rather than opening a new one.
						localInterfaceKit.PhidgetDevice = phidgetDevice;
						// Every wrapper type hooks this same attach handler.
						localInterfaceKit.Attach +=new EventHandler(localPhidget_Attach);

						// add event handlers
						localInterfaceKit.InputChange +=new GroupLab.Phidgets.BitStateChangeEventHandler(localInterfaceKit_InputChange);
						// Output changes are hooked as well as input changes, so changes on either
						// side reach this class.
						localInterfaceKit.OutputChange +=new GroupLab.Phidgets.BitStateChangeEventHandler(localInterfaceKit_OutputChange);
						// The sensor change event uses the indexed handler type, which carries
						// which sensor changed.
						localInterfaceKit.SensorChange +=new GroupLab.Phidgets.IndexSensorChangeEventHandler(localInterfaceKit_SensorChange);

						// add keys for the dictionary as well
						// pay attention to the names of these values, there are changed from the original names.
						for (int i=0;i<localInterfaceKit.Inputs.Count;i++)
						{
							// transient keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/input/"+i+".transient"] = sharedDictionary.Id;
							// collection keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/input/"+i] = localInterfaceKit.Inputs[i].State;
						}
						// Outputs use the same index scheme under "output/".
						for (int i=0;i<localInterfaceKit.Outputs.Count;i++)
						{
							// transient keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/output/"+i+".transient"] = sharedDictionary.Id;
							// collection keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/output/"+i] = localInterfaceKit.Outputs[i].State;
						}
						// Sensors publish their current Value rather than a State flag.
						for (int i=0;i<localInterfaceKit.Sensors.Count;i++)
						{
							// transient keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/sensor/"+i+".transient"] = sharedDictionary.Id;
							// collection keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/sensor/"+i] = localInterfaceKit.Sensors[i].Value;
						}

						// number of inputs, outputs, and sensors
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/inputcount.transient"] = sharedDictionary.Id;
						// The count keys let readers know how many indexed keys exist without
						// probing for them.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/inputcount"] = localInterfaceKit.Inputs.Count;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/outputcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/outputcount"] = localInterfaceKit.Outputs.Count;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/sensorcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/sensorcount"] = localInterfaceKit.Sensors.Count;

						// add it to our list
						lock(localPhidgetDeviceHashtable)
						{
							// Hashtable.Add throws on a duplicate key, so the check keeps an
							// existing wrapper. In that case the freshly built wrapper is not
							// stored, but its event handlers remain attached.
							if (localPhidgetDeviceHashtable.ContainsKey(phidgetDeviceName+phidgetDeviceSerialNumber) == false)
								localPhidgetDeviceHashtable.Add(phidgetDeviceName+phidgetDeviceSerialNumber, localInterfaceKit);
						}
						message("Local InterfaceKit ready initialized.");
					}
					else if (phidgetDeviceName == Constants.PHIDGET_RFID)
					{
						// The RFID branch publishes outputs and a tag value, but no inputs or
						// sensors.
						message("Add Local RFID:");
						//create local rfid
						RFID localRfid = new RFID();
						localRfid.PhidgetDevice = phidgetDevice;
						localRfid.Attach +=new EventHandler(localPhidget_Attach);

						// add event handlers
						localRfid.Tag +=new GroupLab.Phidgets.RFIDTagEventHandler(localRFID_Tag);
						// RFID outputs report through their own handler, separate from the
						// interface kit's output handler.
						localRfid.OutputChange +=new GroupLab.Phidgets.BitStateChangeEventHandler(localRFID_OutputChange);

						// add keys for the dictionary as well
						// pay attention to the names of these values, there are changed from the original names.
						for (int i=0;i<localRfid.Outputs.Count;i++)
						{
							// transient keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/output/"+i+".transient"] = sharedDictionary.Id;
							// collection keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/output/"+i] = localRfid.Outputs[i].State;
						}
						// number of outputs
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/outputcount.transient"] = sharedDictionary.Id;
						// The output count is published after the per-index output keys.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/outputcount"] = localRfid.Outputs.Count;

						// tag
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/tag.transient"] = sharedDictionary.Id;
						// The tag starts as an empty string until a tag event supplies a value.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/tag"] = "";
						
						// add it to our list
						lock(localPhidgetDeviceHashtable)
						{
							if (localPhidgetDeviceHashtable.ContainsKey(phidgetDeviceName+phidgetDeviceSerialNumber) == false)
								localPhidgetDeviceHashtable.Add(phidgetDeviceName+phidgetDeviceSerialNumber, localRfid);
						}
						message("Local RFID ready initialized.");
					}
					else if (phidgetDeviceName == Constants.PHIDGET_SERVO)
					{
						// The servo branch publishes per-motor keys and a motor count.
						message("Add Local Servo:");
						//create local servo
						Servo localServo = new Servo();
						localServo.PhidgetDevice = phidgetDevice;
						localServo.Attach +=new EventHandler(localPhidget_Attach);

						// add event handlers
						localServo.PositionChange +=new GroupLab.Phidgets.ServoEventHandler(localServo_PositionChange);

						// add keys for the dictionary as well
						// pay attention to the names of these values, there are changed from the original names.
						for (int i=0;i<localServo.Motors.Count;i++)
						{
							// transient keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/servoposition/"+i+".transient"] = sharedDictionary.Id;
							// collection keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/servoposition/"+i] = localServo.Motors[i].Position;
						
							// transient keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/setservoposition/"+i+".transient"] = sharedDictionary.Id;
							// collection keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/setservoposition/"+i] = localServo.Motors[i].Position;
						}

						// number of motors
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/motorscount.transient"] = sharedDictionary.Id;
						// The motor count key name "motorscount" is shared with the motor control
						// branch.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/motorscount"] = localServo.Motors.Count;

						// add it to our list
						lock(localPhidgetDeviceHashtable)
						{
							if (localPhidgetDeviceHashtable.ContainsKey(phidgetDeviceName+phidgetDeviceSerialNumber) == false)
								localPhidgetDeviceHashtable.Add(phidgetDeviceName+phidgetDeviceSerialNumber, localServo);
						}
						message("Local Servo ready initialized.");
					}
					else if (phidgetDeviceName == Constants.PHIDGET_TEXTLCD)
					{
						// The text LCD branch hooks only the attach event and publishes its
						// settings once here.
						message("Add Local TextLCD:");

						// create local text lcd
						TextLCD localTextLCD = new TextLCD();
						localTextLCD.PhidgetDevice = phidgetDevice;
						localTextLCD.Attach += new EventHandler(localPhidget_Attach);

						// add keys for the dictionary as well
						// pay attention to the names of these values, there are changed from the original names.
						// display
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/display.transient"] = sharedDictionary.Id;
						// The display and display/set keys both start from the device's current
						// Display text.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/display"] = localTextLCD.Display;
						
						// display set
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/display/set.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/display/set"] = localTextLCD.Display;

						// scrolling
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/scrolling.transient"] = sharedDictionary.Id;
						// Scrolling is published as false regardless of the device's state.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/scrolling"] = false;
						
						// backlight
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/backlight.transient"] = sharedDictionary.Id;
						// The backlight and cursor blink keys are taken from the device's current
						// settings.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/backlight"] = localTextLCD.Backlight;

						// cursor
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/cursorblink.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/cursorblink"] = localTextLCD.CursorBlink;

						//column and row
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/columncount.transient"] = sharedDictionary.Id;
						// The column and row counts give the size of the display.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/columncount"] = localTextLCD.NumColumns;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/rowcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/rowcount"] = localTextLCD.NumRows;

						// add it to our list
						lock(localPhidgetDeviceHashtable)
						{
							if (localPhidgetDeviceHashtable.ContainsKey(phidgetDeviceName+phidgetDeviceSerialNumber) == false)
								localPhidgetDeviceHashtable.Add(phidgetDeviceName+phidgetDeviceSerialNumber, localTextLCD);
						}
						message("Local TextLCD ready initialized.");
					}
					else if (phidgetDeviceName == Constants.PHIDGET_ENCODER)
					{
						// The encoder branch publishes encoder and input counts before the
						// per-index keys.
						message("Add Local Encoder:");

						// create local encoder kit
						Encoder localEncoder = new Encoder();
						localEncoder.PhidgetDevice = phidgetDevice;
						localEncoder.Attach +=new EventHandler(localPhidget_Attach);

						// add event handlers
						localEncoder.InputChange +=new GroupLab.Phidgets.BitStateChangeEventHandler(localEncoder_InputChange);
						// The position change event has its own handler type for encoder
						// positions.
						localEncoder.PositionChange +=new GroupLab.Phidgets.EncoderPositionChangeEventHandler(localEncoder_PositionChange);

						//number of encoders
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/encoderscount.transient"] = sharedDictionary.Id;
						// The encoder count is published before any per-encoder keys are written.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/encoderscount"] = localEncoder.Encoders.Count;

						//inputs
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/inputcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/inputcount"] = localEncoder.Inputs.Count;

						// add keys for the dictionary as well
						// pay attention to the names of these values, there are changed from the original names.
						for (int i=0;i<localEncoder.Inputs.Count;i++)
						{
							// transient keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/input/"+i+".transient"] = sharedDictionary.Id;
							// collection keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/input/"+i] = localEncoder.Inputs[i].State;
						}

						// encoders
						for(int i=0; i < localEncoder.Encoders.Count; i++)
						{
							// displacement
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/encoder/"+i+"/displacement.transient"] = sharedDictionary.Id;
							// Each encoder's displacement is seeded from its current Position.
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/encoder/"+i+"/displacement"] = localEncoder.Encoders[i].Position;

							// time
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/encoder/"+i+"/time.transient"] = sharedDictionary.Id;
							// Each encoder's time starts at 0.
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/encoder/"+i+"/time"] = 0;
						}

						// add it to our list
						lock(localPhidgetDeviceHashtable)
						{
							if (localPhidgetDeviceHashtable.ContainsKey(phidgetDeviceName+phidgetDeviceSerialNumber) == false)
								localPhidgetDeviceHashtable.Add(phidgetDeviceName+phidgetDeviceSerialNumber, localEncoder);
						}
						message("Local Encoder ready initialized.");
					}
					else if (phidgetDeviceName == Constants.PHIDGET_MOTORCONTROL)
					{
						// The motor control branch publishes input and motor counts, per-input
						// states and per-motor speed and acceleration.
						message("Add Local Motorcontrol:");

						// create local motorlcontrol kit
						MotorControl localMotorcontrol = new MotorControl();
						localMotorcontrol.PhidgetDevice = phidgetDevice;
						localMotorcontrol.Attach +=new EventHandler(localPhidget_Attach);

						// add event handlers
						localMotorcontrol.InputChange +=new GroupLab.Phidgets.BitStateChangeEventHandler(localMotor_InputChange);
						// Motor and torque changes both use the indexed handler type, each with
						// its own handler method.
						localMotorcontrol.MotorChange +=new GroupLab.Phidgets.IndexSensorChangeEventHandler(localMotor_MotorChange);
						localMotorcontrol.TorqueChange +=new GroupLab.Phidgets.IndexSensorChangeEventHandler(localMotor_TorqueChange);

						// add keys for the dictionary as well
						// pay attention to the names of these values, there are changed from the original names.

						//motors
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/motorscount.transient"] = sharedDictionary.Id;
						// The motor count is written before the per-motor loop.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/motorscount"] = localMotorcontrol.Motors.Count;

						//inputs
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/inputcount.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/inputcount"] = localMotorcontrol.Inputs.Count;

						// The input keys use the same layout as the interface kit and encoder
						// branches.
						for (int i=0;i<localMotorcontrol.Inputs.Count;i++)
						{
							// transient keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/input/"+i+".transient"] = sharedDictionary.Id;
							// collection keys
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/input/"+i] = localMotorcontrol.Inputs[i].State;
						}

						// motors speed and acceleration
						for(int i=0; i < localMotorcontrol.Motors.Count; i++)
						{
							// speed
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/motor/"+i+"/speed.transient"] = sharedDictionary.Id;
							// Speed and acceleration are published as separate keys under
							// motor/index. For example, motor 0 yields motor/0/speed and
							// motor/0/acceleration.
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/motor/"+i+"/speed"] = localMotorcontrol.Motors[i].Speed;

							// acceleration
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/motor/"+i+"/acceleration.transient"] = sharedDictionary.Id;
							sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/motor/"+i+"/acceleration"] = localMotorcontrol.Motors[i].Acceleration;
						}

						// add it to our list
						lock(localPhidgetDeviceHashtable)
						{
							if (localPhidgetDeviceHashtable.ContainsKey(phidgetDeviceName+phidgetDeviceSerialNumber) == false)
								localPhidgetDeviceHashtable.Add(phidgetDeviceName+phidgetDeviceSerialNumber, localMotorcontrol);
						}
						message("Local motor control ready initialized.");
					}
					// additional attached info. for all
					sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/attacheddate.transient"] = sharedDictionary.Id;
					// The attach date is the local time of this setup, so it is rewritten each
					// time the device reattaches.
					sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/attacheddate"] = DateTime.Now;
					sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/version.transient"] = sharedDictionary.Id;
					// The version is the value read at the top of the method and matches the list
					// row's version column.
					sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/version"] = phidgetDeviceVersion;
					// if the metadata checkbox is checked, then add it
					if (checkBoxAddMetadata.Checked == true)
					{
						// The metadata values are copied from the text boxes at the moment of
						// attach. Later edits to the boxes do not reach these keys through this
						// method.
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/location.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/location"] = textBoxLocalLocation.Text;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/owner.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/owner"] = textBoxLocalOwner.Text;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/keywords.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/keywords"] = textBoxLocalKeywords.Text;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/ip.transient"] = sharedDictionary.Id;
						sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/ip"] = textBoxLocalIP.Text;
						// The serial is passed as a string, and the metadata keys above are
						// already written when TransmitMetadata runs.
						TransmitMetadata(phidgetDeviceName, ""+phidgetDeviceSerialNumber);
					}
					// set the attached flag, after all of the metadata and configuration for this phidget has been done
					// note that we may do update metadata, attached_date or version (instead of recreating the phidget)
					sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/attached.transient"] = sharedDictionary.Id;
					// The detach branch writes the same key as false, so this key and its
					// transient companion track the current state for other readers.
					sharedDictionary[SHAREDDICTIONARY_BASEKEY+phidgetDeviceName+"/"+phidgetDeviceSerialNumber+"/attached"] = true;
				}
			}
			catch (Exception e)
			{
				// The full exception text is logged and the method returns normally, so callers
				// never see the failure.
				message(e.ToString());
			}
		}
	}
}
