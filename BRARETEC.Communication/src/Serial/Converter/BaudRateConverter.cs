/*
 * Gives property grids a drop-down of the common baud rates from SerialPort.ValidBaudRates. The
 * list is not exclusive, so any other integer can still be typed in.
 */
using System;
using System.ComponentModel;

namespace BRARETEC.Communication.Serial.Converter {
    public class BaudRateConverter: Int32Converter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(SerialPort.ValidBaudRates);
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }
    }
}
