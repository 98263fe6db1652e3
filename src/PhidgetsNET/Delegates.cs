namespace PhidgetsNET {
//------------------------------------------  Event delegates --------------------------

/**
 * Handles the Attach event of a Phidget.
 */
public delegate void AttachEventHandler(object sender, AttachEventArgs e);

/**
 * Handles the Detach event of a Phidget.
 */
public delegate void DetachEventHandler(object sender, DetachEventArgs e);

/**
 * Handles the Error event of a Phidget.
 */
public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

/**
 * Handles the InputChange event of a Phidget InterfaceKit, MotorControl or Encoder.
 */
public delegate void InputChangeEventHandler(object sender, InputChangeEventArgs e);

/**
 * Handles the SensorChange event of a Phidget InterfaceKit.
 */
public delegate void SensorChangeEventHandler(object sender, SensorChangeEventArgs e);

/**
 * Handles the PositionChange event of a Phidget Encoder.
 */
public delegate void PositionChangeEventHandler(object sender, PositionChangeEventArgs e);

/**
 * Handles the AccelerationChange event of a Phidget Accelerometer.
 */
public delegate void AccelerationChangeEventHandler(object sender, AccelerationChangeEventArgs e);

/**
 * Handles the MotorChange event of a Phidget MotorControl.
 */
public delegate void MotorChangeEventHandler(object sender, MotorChangeEventArgs e);

/**
 * Handles the PHChange event of a Phidget PHSensor.
 */
public delegate void PHChangeEventHandler(object sender, PHChangeEventArgs e);

/**
 * Handles the Tag event of a Phidget RFID.
 */
public delegate void TagEventHandler(object sender, TagEventArgs e);

/**
 * Handles the TemperatureChange event of a Phidget TemperatureSensor.
 */
public delegate void TemperatureChangeEventHandler(object sender, TemperatureChangeEventArgs e);

}
