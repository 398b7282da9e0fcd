/*
 * Sets up the plugin. The constructor logs the settings, checks that the Arcus2 COM classes can be
 * created, registers an ArcusPaymentProcessor as an electronic payment system, and then creates
 * the VerifyButtonReport. Each step runs only if the one before it succeeded. A COM or
 * registration failure is logged and ends setup early. Everything created goes into subscriptions,
 * so Dispose can release it all together.
 */
using System;
using System.Collections.Generic;
using Resto.Front.Api.ArcusPlugin.Logger;
using Resto.Front.Api.ArcusPlugin.Properties;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Exceptions;

namespace Resto.Front.Api.ArcusPlugin
{
    [PluginLicenseModuleId(21007308)]
    public class ArcusPaymentTypePlugin : IFrontPlugin
    {

        private static readonly PluginLogger _logger =
            new PluginLogger("ArcusPaymentTypePlugin");

        /// <summary>
        /// Holds the payment-system registration and then the VerifyButtonReport, in that order, so
        /// Dispose can release both. It stays empty or partly filled when setup stops early.
        /// </summary>
        private readonly List<IDisposable> subscriptions =
            new List<IDisposable>();


        public ArcusPaymentTypePlugin()
        {
            LogSettings();

            // Creating two packet objects and one connector object from their class IDs shows that
            // the COM library can be instantiated before anything is registered with the front.
            try
            {
                Type type;

                type = Type.GetTypeFromCLSID(new Guid("69ABA4AF-536D-497D-A0D7-6956AEA24CF5"));
                var requestPacket = (ARCCOMLib.SAPacketObj)Activator.CreateInstance(type);

                type = Type.GetTypeFromCLSID(new Guid("69ABA4AF-536D-497D-A0D7-6956AEA24CF5"));
                var responsePacket = (ARCCOMLib.SAPacketObj)Activator.CreateInstance(type);

                type = Type.GetTypeFromCLSID(new Guid("B69550A7-8488-4AFB-8A58-19A293920EAB"));
                var connectorObject = (ARCCOMLib.PCPOSTConnectorObj)Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to create Arcus2 COM objects", ex);
                // Returning here skips both the payment registration and the menu buttons, so a
                // machine where these COM objects can't be created gets neither.
                return;
            }

            _logger.Info("Arcus2 COM object Installed");

            var paymentSystem = new ArcusPaymentProcessor();

            try
            {
                // The IDisposable returned by the registration is kept so that Dispose releases
                // it.
                subscriptions.Add(PluginContext.Operations.RegisterPaymentSystem(
                    paymentSystem,
                    true,
                    FiscalPaymentTypeGroup.Electronic
                ));
            }
            catch (PaymentSystemRegistrationException ex)
                        {
                            _logger.Warn(
                                $@"Payment system '{paymentSystem.PaymentSystemKey}': '{paymentSystem.PaymentSystemName
                                    }' wasn't registered", ex);
                            // Only PaymentSystemRegistrationException is handled here, and after
                            // it the menu buttons are not added. Other exceptions leave the
                            // constructor.
                            return;
                        }

            _logger.Info(
                $@"Payment system '{paymentSystem.PaymentSystemKey}': '{paymentSystem.PaymentSystemName
                    }' was successfully registered on server.");


            // Creating the report adds its buttons and its session-closing subscription at once,
            // so it is stored right away for Dispose.
            var report = new VerifyButtonReport();
            subscriptions.Add(report);
        }

        void LogSettings()
        {
            try
            {
                // Operation codes are passed through MaskSecret, so the log only shows whether
                // each one is set. Paths, currency, counts and flags are logged as they are.
                _logger.Info($"Current settings: SlipPath: {Settings.Default.SlipPath
                    }, VerificationCode: {MaskSecret(Settings.Default.VerificationCode)
                    }, CurrencyCode: {Settings.Default.CurrencyCode
                    }, ArcusFolder: {Settings.Default.ArcusFolder
                    }, ShowMenuCode: {MaskSecret(Settings.Default.ShowMenuCode)
                    }, ShowAdminMenuCode: {MaskSecret(Settings.Default.ShowAdminMenuCode)
                    }, ShowStCaherMenuCode: {MaskSecret(Settings.Default.ShowStCaherMenuCode)
                    }, PrintLastSlip: {MaskSecret(Settings.Default.PrintLastSlip)
                    }, {nameof(Settings.Default.ChequeCount)}: {Settings.Default.ChequeCount
                    }, {nameof(Settings.Default.UseUTF8)}: {Settings.Default.UseUTF8
                    }, {nameof(Settings.Default.Timeout)}: {Settings.Default.Timeout
                    }, {nameof(Settings.Default.CheckRRN)}: {Settings.Default.CheckRRN}");
            }
            catch (Exception ex)
            {
                // A failure here is logged and startup continues.
                _logger.Error("Failed to log current plugin settings", ex);
            }
        }

        /// <summary>
        /// Returns "&lt;set&gt;" for any non-empty value and "&lt;empty&gt;" for null or "", so the
        /// value itself never reaches the log.
        /// </summary>
        private static string MaskSecret(string value)
        {
            return string.IsNullOrEmpty(value) ? "<empty>" : "<set>";
        }


        public void Dispose()
        {
            subscriptions.ForEach(subscription => subscription.Dispose());
        }
    }
}
