/*
 * Operates the Facebook sample menus through their on-screen controls. Press and Type act on a
 * control by its label and then let frames pass. The results are read from the drawn GUI lines,
 * from FB.SentEvents and from a private field of the AppEvents menu. Each test begins by pressing
 * Clear Events, which the empty-list assertion depends on.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FacebookTests : SceneTest
    {
        public FacebookTests()
        {
            Press("Clear Events");
        }

        private static void Press(string label)
        {
            // Two frames pass after each press, and one after typing, before any assertion reads
            // GuiLines or SentEvents.
            Host.Press(label);
            Host.Step();
            Host.Step();
        }

        private static void Type(string label, string text)
        {
            Host.Type(label, text);
            Host.Step();
        }

        /// <summary>
        /// Finds the menu component by its type name, AppEvents, and reads one of its private
        /// string fields; First throws if no such component exists.
        /// </summary>
        private static string Menu(string field) => Host.Get<string>(Named("FacebookMenus").GetComponents<MonoBehaviour>()
            .First(c => c.GetType().Name == "AppEvents"), field);

        [Fact]
        public void ALoggedEventAndAPurchaseAreSent()
        {
            Type("Event Name", "level_up");
            Type("Value to Sum", "3");
            Type("Parameters", "{\"level\": 2}");
            Press("Log AppEvent");
            // The typed value becomes the number 3, and the parameters text becomes a nested JSON
            // object in the sent event.
            Assert.Equal("{\"eventName\":\"level_up\",\"valueToSum\":3,\"parameters\":{\"level\":2}}", FB.SentEvents.Last());

            Type("Currency", "EUR");
            Press("Log Purchase");
            Assert.Contains("\"fb_currency\":\"EUR\"", FB.SentEvents.Last());
        }

        [Fact]
        public void AnEmptyNameABadValueOrAMissingCurrencyShowsTheMessageAndLogsNothing()
        {
            Type("Value to Sum", "3");
            Press("Log AppEvent");
            Assert.Contains("Label: Event name can not be empty (red)", Host.GuiLines);

            Type("Event Name", "level_up");
            Type("Value to Sum", "three");
            Press("Log AppEvent");
            Assert.Contains("Label: Value to sum must be a number (red)", Host.GuiLines);

            Type("Value to Sum", "3");
            Press("Log Purchase");
            Assert.Contains("Label: Currency can not be empty (red)", Host.GuiLines);
            // Each invalid input only shows its red label; nothing was sent since Clear Events.
            Assert.Empty(FB.SentEvents);

            // With a name and a numeric value now in place, the next press succeeds and no red
            // label is drawn.
            Press("Log AppEvent");
            Assert.DoesNotContain(Host.GuiLines, l => l.EndsWith("(red)"));
        }

        [Fact]
        public void ParametersThatAreNotAnObjectAreReportedInTheErrorText()
        {
            Type("Parameters", "level 2");
            Assert.Contains("Parameters must be a JSON object", Menu("ErrorText"));
        }

        [Fact]
        public void GetAppLinkHandsItsResultToTheLogViewWhichOpensAndClearsIt()
        {
            // The URL must be set before GetAppLink. Its result is listed as button "1) ", and
            // pressing that button prints the url line; Clear Events removes the button again.
            FB.OpenedUrl = "https://example.com/menu";
            Press("GetAppLink");
            Assert.Contains(Host.GuiLines, l => l == "TextField[Deep Link]: ");
            Assert.Contains("Button: 1) ", Host.GuiLines);
            Assert.Contains("  url: https://example.com/menu", Output(() => Press("1) ")));

            Press("Clear Events");
            Assert.DoesNotContain("Button: 1) ", Host.GuiLines);
        }

        [Fact]
        public void TheAccessTokenMenuDrawsItsHeaderLabelsInRows()
        {
            var lines = Host.GuiLines.ToList();
            // The header labels come in pairs on consecutive lines, Token before App ID and User
            // ID before Expiration Time.
            var token = lines.IndexOf("Label: Token");
            Assert.Equal("Label: App ID", lines[token + 1]);
            Assert.Equal("Label: Expiration Time", lines[lines.IndexOf("Label: User ID") + 1]);
        }
    }
}
