/*
 * Registers an empty runtime class for BrareRaPlugin with a fixed COM Guid and a dual class
 * interface, inheriting all behaviour from AmRuntime.
 */
namespace AutoMate.Plugins.BrareRa.Runtime
{
    using AutoMate.Plugins.Runtime;
    using System;
    using System.Runtime.InteropServices;

    [Guid("66048FCC-FA0D-4B10-BA59-0E2721628640"), ClassInterface(ClassInterfaceType.AutoDual), PluginAttribute(DefinedBy=typeof(BrareRaPlugin))]
    public class BrareRaPluginRuntime : AmRuntime
    {
    }
}
