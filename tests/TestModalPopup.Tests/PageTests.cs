using Xunit;

namespace TestModalPopup.Tests
{
    [Collection("site")]
    public class PageTests
    {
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
        public void AnnullaClosesThePopupAndLeavesTheGrid()
        {
            var page = new Browser(site).Click("cmdFind").Click("cmdCancel");
            Assert.False(page.PopupShown);
            Assert.Null(page.Input("txtNome"));
            Assert.Equal(Everyone, page.Names);
        }

        [Fact]
        public void TestClosesThePopup()
        {
            var page = new Browser(site).Click("cmdFind").Click("Button1");
            Assert.False(page.PopupShown);
            Assert.Null(page.Input("txtNome"));
        }
    }
}
