// Stand-in for the till's plug-in API: the exceptions and the attribute that the plug-in uses.
using System;

namespace Resto.Front.Api.Exceptions
{
    // Thrown by a payment system to tell the till that the operation failed, with a message for
    // the cashier.
    public class PaymentActionFailedException : Exception
    {
        public PaymentActionFailedException(string message) : base(message)
        {
        }
    }

    // Thrown by the till when it refuses to register a payment system.
    public class PaymentSystemRegistrationException : Exception
    {
    }
}

namespace Resto.Front.Api.Attributes
{
    // Names the licence module that the till must grant before it creates the plug-in.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}
