/*
 * Runs BarcodeForm lookups against a local product service loaded from catalog.xml. The tests
 * check how EAN, UPC and book codes turn into item details, list entries and cover images.
 * ServiceFixture starts the service once for the whole class and points the process-wide default
 * web proxy at it, so the form's requests reach it with no change to the form. Because the tests
 * derive from BarcodeFormTest, each one starts with no history or credential file, and one test
 * seeds the history to show that stored items are used instead of the service.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using BarcodeSample;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the product service stand-in on a free loopback port and sends the program's
    /// requests to it, as http_proxy does for the program itself.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        /// <summary>
        /// Kept so that Dispose can stop the service after the last test of the class.
        /// </summary>
        private ProductService.ProductService service;

        public static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port; the probe is stopped at once so
            // that the caller can bind that port again.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public ServiceFixture()
        {
            int port = FreePort();
            this.service = new ProductService.ProductService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalog.xml"));
            this.service.Start(port);
            // WebRequest.DefaultWebProxy is process-wide, so every request the form makes through
            // WebRequest goes to the service on this port.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        public void Dispose()
        {
            this.service.Stop();
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit build one ServiceFixture before the first test of this class and
    /// dispose it after the last.
    /// </summary>
    public class ProductServiceTests : BarcodeFormTest, IClassFixture<ServiceFixture>
    {
        private static BarcodeForm OpenSignedIn()
        {
            BarcodeForm form = Open();
            SignIn(form);
            return form;
        }

        /// <summary>
        /// Both forms must give the same result, so a leading zero before the 13 digits is
        /// accepted.
        /// </summary>
        [Theory]
        [InlineData("9780306406157")]
        [InlineData("09780306406157")]
        public void BookIsFoundByItsEanWithItsCover(string ean)
        {
            using (BarcodeForm form = OpenSignedIn())
            {
                Enter(form, ean);
                // A 978 book number is replaced by its ISBN-10: the digits 030640615 weighted 10
                // down to 2 sum to 130, 130 mod 11 is 9, and 11 - 9 gives the check digit 2.
                Assert.Equal("0306406152", Text(form, "textBoxId"));
                Assert.Equal("ISBN", Text(form, "textBoxKind"));
                Assert.Equal("0306406152", Text(form, "textBoxASIN"));
                Assert.Equal("A Field Guide to Sample Patterns", Text(form, "textBoxTitle"));
                // Several authors are joined with a comma and no space.
                Assert.Equal("Ann Example,Ben Sample", Text(form, "textBoxAuthor"));
                Assert.Equal("Sample House", Text(form, "textBoxPublisher"));
                Assert.Equal("12 March, 2001", Text(form, "textBoxYear"));
                Assert.Equal("$24.95", Text(form, "textBoxCost"));
                Assert.Equal("0306406152", Ui.Get<ListBox>(form, "listBoxItems").SelectedItem);
                PictureBox box = Ui.Get<PictureBox>(form, "pictureBoxImage");
                // The cover is scaled to fit inside the box while keeping its shape, so it touches
                // the box on at least one side.
                Assert.True(box.Image.Width <= box.Width && box.Image.Height <= box.Height);
                Assert.True(box.Image.Width == box.Width || box.Image.Height == box.Height);
            }
        }

        [Fact]
        public void JapaneseBookDvdAndBookWithCoversAreFoundInARow()
        {
            using (BarcodeForm form = OpenSignedIn())
            {
                Enter(form, "9784061234567");
                Assert.Equal("バーコード入門", Text(form, "textBoxTitle"));
                // A 12-digit code is classed UPC, and its credited person is expected in the
                // author box.
                Enter(form, "025192704154");
                Assert.Equal("UPC", Text(form, "textBoxKind"));
                Assert.Equal("The Long Scan", Text(form, "textBoxTitle"));
                Assert.Equal("Dana Frame", Text(form, "textBoxAuthor"));
                Enter(form, "9780306406157");
                Assert.Equal("A Field Guide to Sample Patterns", Text(form, "textBoxTitle"));
                // Three different lookups leave three entries in the list, and no message from any
                // of them reports an error.
                Assert.Equal(3, Ui.Get<ListBox>(form, "listBoxItems").Items.Count);
                Assert.DoesNotContain("Error", Text(form, "textBoxMessage"));
            }
        }

        [Fact]
        public void MissesBlankCoversAndStoredItems()
        {
            // The stored item shares its id with the catalog book, so the later lookup of
            // 9780306406157 must show this line instead of the service's details.
            File.WriteAllText(ItemsFile, "0306406152\tA1\tStored Title\t\t\t\t\thttp://images.amazon.com/images/P/0306406152.01.LZZZZZZZ.jpg\r\n", Encoding.Unicode);
            using (BarcodeForm form = OpenSignedIn())
            {
                // A book missing from the catalog gives the service's no-match error.
                Enter(form, "9780939860418");
                Assert.StartsWith("Error: There are no exact matches for the search.", Text(form, "textBoxMessage"));
                Enter(form, "9781234567897");
                // Here the weighted sum is 210, 210 mod 11 is 1, and 11 - 1 gives 10, written X;
                // with no cover from the service, the picture is expected to be 100 by 100.
                Assert.Equal("123456789X", Text(form, "textBoxId"));
                Assert.Equal(new Size(100, 100), Ui.Get<PictureBox>(form, "pictureBoxImage").Image.Size);
                Enter(form, "9780306406157");
                Assert.Equal("Stored Title", Text(form, "textBoxTitle"));
                // Neither the miss nor the repeated stored id adds an entry, leaving the stored
                // item and 123456789X.
                Assert.Equal(2, Ui.Get<ListBox>(form, "listBoxItems").Items.Count);
                Enter(form, "978030640");
                // A 9-digit entry is still looked up and reported as a miss.
                Assert.StartsWith("Error: There are no exact matches for the search.", Text(form, "textBoxMessage"));

                // With the service unreachable, a lookup and a stored item's cover are reported.
                IWebProxy proxy = WebRequest.DefaultWebProxy;
                // Nothing listens on a newly probed free port, so every connection through this
                // proxy is refused.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ServiceFixture.FreePort());
                try
                {
                    TextBox message = Ui.Get<TextBox>(form, "textBoxMessage");
                    message.Text = "";
                    Enter(form, "025192704154");
                    Assert.StartsWith("Error: ", message.Text);
                    message.Text = "";
                    // Selecting the stored item tries to fetch its cover link, which now fails
                    // too.
                    Ui.Get<ListBox>(form, "listBoxItems").SelectedItem = "0306406152";
                    Assert.StartsWith("Error: ", message.Text);
                }
                finally
                {
                    // The proxy is restored because the fixture's setting is shared by every later
                    // test in the class.
                    WebRequest.DefaultWebProxy = proxy;
                }
            }
        }
    }
}
