/*
 * Starts ArcusPaymentTypePlugin where the Arcus2 COM objects cannot be created. It must still log
 * its settings, log that failure with exactly one exception and register nothing, and Dispose must
 * still work on the half-started plug-in.
 */
using System.Linq;
using Xunit;

namespace Resto.Front.Api.ArcusPlugin.Tests
{
    public class PluginStartTests
    {
        [Fact]
        public void WithoutArcus2ComObjects_LogsMaskedSettingsAndRegistersNothing()
        {
            using (var till = new Till())
            {
                till.Set("ShowMenuCode", "");

                var plugin = new ArcusPaymentTypePlugin();

                var settings = till.Lines.Single(line => line.Contains("] Current settings: "));
                // Code settings are logged only as <set> or <empty>, as the emptied ShowMenuCode
                // shows, while CurrencyCode is logged as its value 643.
                Assert.Contains("VerificationCode: <set>, CurrencyCode: 643", settings);
                Assert.Contains("ShowMenuCode: <empty>, ShowAdminMenuCode: <set>, ShowStCaherMenuCode: <set>, PrintLastSlip: <set>", settings);
                Assert.Contains(till.Lines, line => line.EndsWith("] Failed to create Arcus2 COM objects"));
                Assert.Single(till.Exceptions);
                Assert.Empty(till.PaymentSystems);
                Assert.Empty(till.Buttons);
                Assert.False(till.SessionClosing.HasObservers);

                plugin.Dispose();
            }
        }
    }
}
