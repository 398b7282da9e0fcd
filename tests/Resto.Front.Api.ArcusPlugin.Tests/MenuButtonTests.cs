/*
 * Drives VerifyButtonReport through the fake Till. Creating it must add five menu buttons and a
 * session-closing subscription, and Dispose must undo every one of them. Pressing a button or
 * closing the session runs the operation code held in the matching setting, and any failure ends
 * as one error message captioned with the plug-in name.
 */
using Xunit;

namespace Resto.Front.Api.ArcusPlugin.Tests
{
    public class MenuButtonTests
    {
        /// <summary>
        /// Message and caption are compared exactly, so any change to either text in the plug-in
        /// breaks these tests.
        /// </summary>
        private const string OperationFailed = "Операция завершилась с ошибкой";
        private const string PluginName = "Платежный терминал ARCUS (2.0.7)";

        [Fact]
        public void Creation_AddsFiveButtonsAndSessionClosingSubscription_DisposeRemovesThemAll()
        {
            using (var till = new Till())
            {
                var report = new VerifyButtonReport();

                Assert.Equal(
                    new[]
                    {
                        "Введите код операции (Главное меню)", "Сверочный отчет", "Введите код операции (админ.меню)",
                        "Введите код операции (Тест)", "Печать последнего слипа терминала",
                    },
                    till.Buttons.ConvertAll(button => button.Caption));
                // HasObservers is true only while something is subscribed, so this proves the
                // report listens for session closing.
                Assert.True(till.SessionClosing.HasObservers);

                report.Dispose();

                // Five button registrations exist at this point, so this checks all of them and
                // does not pass on an empty list.
                Assert.All(till.Registrations, registration => Assert.True(registration.Disposed));
                Assert.False(till.SessionClosing.HasObservers);
            }
        }

        [Fact]
        public void EachButton_RunsItsOwnCode_AndACodeThatIsNotANumberNeverReachesTheTerminal()
        {
            using (var till = new Till())
            {
                var codes = new[] { "98a", "12a", "99a", "97a", "95a" };
                // Each code ends in a letter, so parsing to int fails before any terminal is
                // reached. The settings are listed in the same order as the buttons, so Buttons[i]
                // must run codes[i].
                till.Set("ShowMenuCode", codes[0]);
                till.Set("VerificationCode", codes[1]);
                till.Set("ShowAdminMenuCode", codes[2]);
                till.Set("ShowStCaherMenuCode", codes[3]);
                till.Set("PrintLastSlip", codes[4]);
                new VerifyButtonReport();

                for (var i = 0; i < codes.Length; i++)
                {
                    // Cleared before each press so the two expected lines come from this button
                    // alone.
                    till.Lines.Clear();
                    till.Buttons[i].Press((null, null));

                    Assert.Equal(
                        new[]
                        {
                            $"[VerifyButtonReport:DoAction] Do action code {codes[i]}.",
                            $"[VerifyButtonReport:DoAction] Can't parse operation code '{codes[i]}' to int.",
                        },
                        till.Lines);
                }
                // One error message per press: a parse failure is reported to the cashier, not
                // thrown.
                Assert.Equal(5, till.ErrorMessages.Count);
                Assert.All(till.ErrorMessages, error => Assert.Equal((OperationFailed, PluginName), error));
            }
        }

        [Fact]
        public void ReconciliationButtonAndSessionClosing_RunVerificationCode_AndShowTheDriversFailure()
        {
            using (var till = new Till())
            {
                // Only ArcusFolder changes here. VerificationCode keeps its default, which these
                // asserts expect to be 12.
                till.Set("ArcusFolder", "");
                new VerifyButtonReport();

                // Buttons[1] is the reconciliation report, and OnNext plays the till closing the
                // session. Both must run code 12 through the driver, which then fails without a
                // folder.
                till.Buttons[1].Press((null, null));
                till.SessionClosing.OnNext((null, null));

                Assert.Equal(2, till.Lines.FindAll(line => line.EndsWith("Do action code 12.")).Count);
                Assert.Equal(2, till.Lines.FindAll(line => line.Contains("Executing operation with code 12 ")).Count);
                Assert.Equal(new[] { (OperationFailed, PluginName), (OperationFailed, PluginName) }, till.ErrorMessages);
            }
        }
    }
}
