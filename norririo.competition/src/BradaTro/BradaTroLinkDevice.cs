/*
 * Declares the callback type signalled when a download finishes, carrying an Exception for its
 * outcome.
 */
using System;
using System.Net.Http;
using System.Windows.Controls;
using System.Xml.Serialization;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.BradaTro
{
    public delegate void AtlVerDownloadFinished(Exception error);
}
