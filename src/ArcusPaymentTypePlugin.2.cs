/*
 * Registers the terminal payment system and its service menu when the host creates the plugin, but
 * only after checking that the terminal's COM classes can be created. If creation or registration
 * fails, it logs and stops, keeping only what succeeded before that point. Dispose releases every
 * subscription collected.
 */
using System;
using System.Runtime.Remoting.Activation;
using System.Collections.Generic;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Exceptions;
using ARCCOMLib;
using System.Runtime.InteropServices;

namespace Resto.Front.Api.ArcusPlugin {
    [PluginLicenseModuleId(21007308)]
    public class ArcusPaymentTypePlugin : IFrontPlugin {
        readonly List<IDisposable> subscriptions = new List<IDisposable>();

        public ArcusPaymentTypePlugin() {
            try {
                // сначала проверяем установлен ли COM объект
                SAPacketObj req = (SAPacketObj)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("69ABA4AF-536D-497D-A0D7-6956AEA24CF5")));
                SAPacketObj resp = (SAPacketObj)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("69ABA4AF-536D-497D-A0D7-6956AEA24CF5")));
                PCPOSTConnectorObj connector = (PCPOSTConnectorObj)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("B69550A7-8488-4AFB-8A58-19A293920EAB")));
            }
            catch (Exception e) {
                PluginContext.Log.Error(e.Message);
                return;
            }

            PluginContext.Log.Info("Arcus2 COM object Installed");

            var paymentSystem = new ArcusPaymentProcessor();
            try {
                subscriptions.Add(PluginContext.Operations.RegisterPaymentSystem(paymentSystem, false));
            }
            catch (PaymentSystemRegistrationException ex) {
                PluginContext.Log.WarnFormat("Payment system '{0}': '{1}' wasn't registered. Reason: {2}",
                    paymentSystem.PaymentSystemKey, paymentSystem.PaymentSystemName, ex.Message);
                return;
            }

            PluginContext.Log.InfoFormat("Payment system '{0}': '{1}' was successfully registered on server.",
                paymentSystem.PaymentSystemKey, paymentSystem.PaymentSystemName);

            // Menu buttons are added only after the payment system registered successfully.
            subscriptions.Add(new VerifyButtonReport());
        }

        public void Dispose() {
            subscriptions.ForEach(subscription => subscription.Dispose());
        }
    }
}
