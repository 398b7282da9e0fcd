// Stand-in for the till: the part of its start that decides whether the plug-in is created. The
// till creates a plug-in only when its licence server grants the plug-in's licence module.
using System;
using System.Linq;
using System.Reflection;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;

namespace FrontHost
{
    internal static class Program
    {
        private static int Main()
        {
            var pluginType = Assembly.Load("Resto.Front.Api.ArcusPlugin").GetTypes()
                .Single(type => typeof(IFrontPlugin).IsAssignableFrom(type));
            var moduleId = pluginType.GetCustomAttribute<PluginLicenseModuleIdAttribute>().ModuleId;

            if (!LicenseServer.IsModuleGranted(moduleId))
            {
                Console.WriteLine($"Licence module {moduleId} is not licensed: plug-in {pluginType.FullName} is not started.");
                return 1;
            }

            // A granted licence is where the till would fill PluginContext and create the plug-in.
            return 0;
        }
    }
}
