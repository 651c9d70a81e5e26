/*
 * Declares only a parameterless void delegate for signalling that initialization has finished.
 */
using System.Deployment.Application;
using System.Windows;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources;


namespace Statistica
{
    public delegate void InitializationFinishedDelegate();
}
