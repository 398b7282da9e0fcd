/*
 * Runs ArcusPaymentProcessor's entry points against the fake Till. Every terminal operation must
 * log its operation code and sum, then end in PaymentActionFailedException when the Arcus folder
 * is empty or missing. Pay must clear an earlier slip file before the exchange, and the two yes/no
 * questions must answer true.
 */
using System;
using System.IO;
using Resto.Front.Api.Exceptions;
using Xunit;

namespace Resto.Front.Api.ArcusPlugin.Tests
{
    public class PaymentSystemTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EveryTerminalEntryPoint_RunsItsOperationAndFails_WithoutArcusFolder(bool folderSet)
        {
            using (var till = new Till())
            {
                // In the true case the path is a fresh name under the temp folder that is never
                // created, so both an empty setting and a missing folder are covered.
                till.Set("ArcusFolder", folderSet ? Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) : "");
                var processor = new ArcusPaymentProcessor();
                var order = new Order { Id = Guid.NewGuid(), Number = 15 };
                // Each call is paired with the code it must log: 1 for both payments, 3 for
                // returns and both emergency cancels. Printer, cashier and view manager are null,
                // so these paths must reach the failure without using them.
                // ReturnPaymentWithoutOrder also gets a null order id.
                var entryPoints = new (Action Call, int OperationCode)[]
                {
                    (() => processor.Pay(10.5m, order, null, Guid.Empty, null, null, null, null, null, null), 1),
                    (() => processor.PaySilently(10.5m, order, null, Guid.Empty, null, null, null, null), 1),
                    (() => processor.ReturnPayment(10.5m, order.Id, Guid.Empty, Guid.Empty, null, null, null, null, null), 3),
                    (() => processor.ReturnPaymentSilently(10.5m, order.Id, Guid.Empty, Guid.Empty, null, null, null, null), 3),
                    (() => processor.EmergencyCancelPayment(10.5m, order.Id, Guid.Empty, Guid.Empty, null, null, null, null, null), 3),
                    (() => processor.EmergencyCancelPaymentSilently(10.5m, order.Id, Guid.Empty, Guid.Empty, null, null, null, null), 3),
                    (() => processor.ReturnPaymentWithoutOrder(10.5m, null, Guid.Empty, null, null, null, null), 3),
                };

                foreach (var (call, operationCode) in entryPoints)
                {
                    till.Lines.Clear();
                    // Assert.Throws requires exactly this exception type, and its message must
                    // match the text the menu buttons report.
                    var failure = Assert.Throws<PaymentActionFailedException>(call);
                    Assert.Equal("Операция завершилась с ошибкой", failure.Message);
                    // Lines are cleared before each call, so a match here was logged by this entry
                    // point, with the sum written as 10.5.
                    Assert.Contains(till.Lines, line => line.Contains($"] Executing operation with code {operationCode} on sum 10.5"));
                }
            }
        }

        [Fact]
        public void Pay_RemovesTheSlipOfAnEarlierOperation_BeforeTheExchange()
        {
            using (var till = new Till())
            {
                var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
                // A file named cheq.out is planted in the folder as the slip of an earlier
                // operation.
                var slip = Path.Combine(folder, "cheq.out");
                File.WriteAllText(slip, "slip of an earlier operation");
                till.Set("ArcusFolder", folder);
                var order = new Order { Id = Guid.NewGuid(), Number = 15 };

                // Without the terminal's COM objects the exchange fails here, after the folder is prepared.
                Assert.ThrowsAny<Exception>(() => new ArcusPaymentProcessor().Pay(10.5m, order, null, Guid.Empty, null, null, null, null, null, null));

                // The file is gone even though Pay threw, so the deletion happens before the
                // failing exchange.
                Assert.False(File.Exists(slip));
                // Removes the temp folder created above.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CanPaySilentlyAndPreliminaryEditing_AnswerTrue()
        {
            var processor = new ArcusPaymentProcessor();

            // A null context and empty ids still give true, so neither answer depends on its
            // arguments.
            Assert.True(processor.CanPaySilently(1m, null, Guid.Empty, null));
            Assert.True(processor.OnPreliminaryPaymentEditing(null, null, null, null, null, null, null));
        }
    }
}
