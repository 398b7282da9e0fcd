/*
 * Pins down three helpers with worked cases: MaskCardTrack, Guid.ToTrimString and the line format
 * of PluginLogger.
 */
using System;
using Resto.Front.Api.ArcusPlugin.Extensions;
using Resto.Front.Api.ArcusPlugin.Logger;
using Xunit;

namespace Resto.Front.Api.ArcusPlugin.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Its first and last four characters differ from the zeros in between, so the trimmed
        /// output shows which ends were kept.
        /// </summary>
        private static readonly Guid OrderId = new Guid("1a2b3c4d-0000-0000-0000-000000009f0e");

        [Fact]
        public void MaskCardTrack_ShowsBothEndsAndStarsTheMiddle()
        {
            // A 16-character track keeps 4 characters at each end with 8 stars between. A
            // 5-character track keeps 1 at each end with 3 stars. Three characters come back
            // unchanged, and empty and null pass through.
            Assert.Equal("1234********3456", ArcusOperationDriver.MaskCardTrack("1234567890123456"));
            Assert.Equal("1***5", ArcusOperationDriver.MaskCardTrack("12345"));
            Assert.Equal("123", ArcusOperationDriver.MaskCardTrack("123"));
            Assert.Equal("", ArcusOperationDriver.MaskCardTrack(""));
            Assert.Null(ArcusOperationDriver.MaskCardTrack(null));
        }

        [Fact]
        public void ToTrimString_KeepsBothEnds_OrTheWholeIdOutsideItsRange()
        {
            // By default 4 characters are kept from each end of the 36-character id, joined by
            // "..". With 17 from each end, 2 characters stay hidden. Both 0 and 18 give the whole
            // id, since 18 from each end already covers all 36.
            Assert.Equal("1a2b..9f0e", OrderId.ToTrimString());
            Assert.Equal("1a2b3c4d-0000-000..0000-000000009f0e", OrderId.ToTrimString(17));
            Assert.Equal(OrderId.ToString(), OrderId.ToTrimString(0));
            Assert.Equal(OrderId.ToString(), OrderId.ToTrimString(18));
        }

        [Fact]
        public void PluginLogger_PrefixesClassAndCaller_MarksOrders_AndHandsOnOnlyAGivenException()
        {
            using (var till = new Till())
            {
                // "Probe" becomes the class part of each prefix. The caller part is the name
                // passed in or, when none is passed, the calling method's name, as the last two
                // expected lines show.
                var logger = new PluginLogger("Probe");
                var failure = new InvalidOperationException();

                // An order adds " (O #number-trimmed id)" to the line, while a null order id adds
                // nothing.
                logger.InfoOrder("Paid", new Order { Id = OrderId, Number = 15 }, "Pay");
                logger.InfoOrder("Refunded", (Guid?)null, "Refund");
                logger.Error("Plain");
                logger.Error("With exception", failure);

                Assert.Equal(
                    new[]
                    {
                        "[Probe:Pay] Paid (O #15-1a2b..9f0e)",
                        "[Probe:Refund] Refunded",
                        $"[Probe:{nameof(PluginLogger_PrefixesClassAndCaller_MarksOrders_AndHandsOnOnlyAGivenException)}] Plain",
                        $"[Probe:{nameof(PluginLogger_PrefixesClassAndCaller_MarksOrders_AndHandsOnOnlyAGivenException)}] With exception",
                    },
                    till.Lines);
                // Only the Error call that carries an exception passes one on to the log.
                Assert.Equal(new Exception[] { failure }, till.Exceptions);
            }
        }
    }
}
