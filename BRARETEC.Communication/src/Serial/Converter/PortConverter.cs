/*
 * Gives property grids a drop-down of the serial port names found on this machine. The list is not
 * exclusive, so a port that is not present can still be typed in.
 */
using System;
using System.ComponentModel;

namespace BRARETEC.Communication.Serial.Converter {
    public class PortConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(SerialPort.AvailablePorts);
        }

        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            return false;
        }
    }
}
