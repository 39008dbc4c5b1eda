/*
 * Drives the page through a Browser against the shared Site and checks the grid's names and the
 * popup after each postback. Each test starts a new Browser, so it has its own cookies, and chains
 * Click calls in the order a user would press the buttons.
 */
using Xunit;

namespace TestModalPopup.Tests
{
    [Collection("site")]
    public class PageTests
    {
        /// <summary>
        /// The grid's rows as first and last names in page order, with no condition applied.
        /// </summary>
        private static readonly string[] Everyone = { "Mario Rossi", "Marco Verdi", "Gianni Bianchi" };
        private readonly Site site;

        public PageTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void PageShowsThePeople()
        {
            var page = new Browser(site);
            Assert.Equal(Everyone, page.Names);
            Assert.False(page.PopupShown);
        }

        [Fact]
        public void CercaOpensThePopupWithAnInputPerColumn()
        {
            var page = new Browser(site).Click("cmdFind");
            Assert.True(page.PopupShown);
            Assert.Equal("", page.Input("txtId"));
            Assert.Equal("", page.Input("txtNome"));
            Assert.Equal("", page.Input("txtCognome"));
        }

        [Fact]
        public void ConfermaFiltersTheGridAndRemembersTheInputs()
        {
            var page = new Browser(site).Click("cmdFind").Click("cmdConfirm", ("txtNome", "ar"));
            Assert.False(page.PopupShown);
            Assert.Equal(new[] { "Mario Rossi", "Marco Verdi" }, page.Names);
            Assert.Equal("ar", page.Click("cmdFind").Input("txtNome"));
        }

        /// <summary>
        /// Each row types an id and a surname: a non-integer id such as abc filters nothing, id 1
        /// with rd matches no row because both terms must hold, and the asterisk is matched as a
        /// literal character, not a wildcard.
        /// </summary>
        [Theory]
        [InlineData("3", "", "Gianni Bianchi")]
        [InlineData("abc", "", "Mario Rossi,Marco Verdi,Gianni Bianchi")]
        [InlineData("1", "rd", "")]
        [InlineData("", "Ros*i", "")]
        public void ConditionTakesIntegersTextAsTypedAndJoinsTermsWithAnd(string id, string cognome, string names)
        {
            var page = new Browser(site).Click("cmdFind").Click("cmdConfirm", ("txtId", id), ("txtCognome", cognome));
            Assert.Equal(names, string.Join(",", page.Names));
        }

        [Fact]
        public void PulisciShowsEveryoneAndEmptiesTheInputs()
        {
            var page = new Browser(site).Click("cmdFind").Click("cmdConfirm", ("txtNome", "ar"))
                .Click("cmdFind").Click("cmdClear");
            Assert.False(page.PopupShown);
            Assert.Equal(Everyone, page.Names);
            Assert.Equal("", page.Click("cmdFind").Input("txtNome"));
        }

        [Fact]
        public void AnnullaClosesThePopupAndLeavesTheGridAndTheCondition()
        {
            var page = new Browser(site).Click("cmdFind").Click("cmdConfirm", ("txtNome", "ar"))
                .Click("cmdFind").Click("cmdCancel", ("txtNome", "Gianni"));
            Assert.False(page.PopupShown);
            Assert.Equal(new[] { "Mario Rossi", "Marco Verdi" }, page.Names);
            // The text typed before cmdCancel is dropped: the grid keeps the earlier filter, and
            // refilling it with Button1 still applies ar, not the discarded text.
            Assert.Equal(new[] { "Mario Rossi", "Marco Verdi" }, page.Click("cmdFind").Click("Button1").Names);
        }

        [Fact]
        public void TestClosesThePopupAndRefillsTheGrid()
        {
            var page = new Browser(site).Click("cmdFind").Click("Button1");
            Assert.False(page.PopupShown);
            // Null means the popup's inputs are no longer in the page at all, not merely empty.
            Assert.Null(page.Input("txtNome"));
            Assert.Equal(Everyone, page.Names);
        }
    }
}
