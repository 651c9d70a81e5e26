/*
 * Shares opened serial ports among several users through one process-wide manager. RequestPort
 * either returns the port already open under that name or creates, configures and opens a new one.
 * Each request adds one reference to the internal list, and DetachPort removes one reference. The
 * serial port is shut down, closed and disposed only after the last reference to its name is gone,
 * so each RequestPort call should be matched by exactly one DetachPort call.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace norririo.competition.ExternalDevices.SerialAdapter {
    public class SerialConnectionManager {

        static SerialConnectionManager instance { get; set; }
        private SerialConnectionManager() {
            internalPorts = new List<SerialNorririoPort>();
        }

        /// <summary>
        /// The single instance is created on first access and then reused.
        /// </summary>
        public static SerialConnectionManager Instance {
            get {
                if (instance == null) {
                    instance = new SerialConnectionManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Lists the port names the system reports; it does not show which ones this manager has
        /// open.
        /// </summary>
        public static String[] GetAvailablePorts() {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// May hold the same port object several times, once per request; the number of entries
        /// acts as its reference count.
        /// </summary>
        readonly List<SerialNorririoPort> internalPorts;
         
        /// <summary>
        /// Returns false when the port was never requested or all its references are already
        /// released; otherwise it drops one reference and returns true.
        /// </summary>
        public Boolean DetachPort(SerialNorririoPort port) {
            var internalPort = internalPorts.FirstOrDefault(p => p == port);
            if (internalPort != null) {
                try {
                    internalPorts.Remove(internalPort);
                    // Example: after two requests for "COM3", the first detach leaves one entry
                    // and the port stays open; the second detach finds none and closes it.
                    if (internalPorts.Count(ip => ip.PortName == internalPort.PortName) == 0) {
                        internalPort.Shutdown();
                        internalPort.Port.Close();
                        internalPort.Port.Dispose();
                    }
                    
                } catch (Exception) {
                    throw;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Serial settings apply only when a port is first created; a later request for an open
        /// port name gets the existing port and its original settings.
        /// </summary>
        public SerialNorririoPort RequestPort(String portName, Byte separator, Int32 baudRate = 9600, Parity parity = Parity.None, Int32 dataBits = 8, StopBits stopBits = StopBits.One) {
            
            //Find already attached port
            var attachedPort = internalPorts.FirstOrDefault(p => p.PortName == portName);
            if (attachedPort != null) {
                // Every user of a shared port receives the same framed messages, so every request
                // for it must use the same frame separator.
                if (attachedPort.Separator != separator) { throw new Exception("Separators do not match!"); }
                // Adds another reference to the same object, to be released by a matching
                // DetachPort.
                internalPorts.Add(attachedPort);
                return attachedPort;
            }

            //Create new port
            SerialNorririoPort port = new SerialNorririoPort();
            // OpenPort starts the reader thread and opens the port; if opening fails it rethrows,
            // and the port is never added to the list.
            port.Port = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
            port.Separator = separator;
            port.OpenPort();

            internalPorts.Add(port);

            return port;
        }

    }
}
