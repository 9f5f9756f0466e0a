/*
 * Drives BarcodeForm the way a user would, by calling its private key handler and setting its
 * private controls through Ui, then checks its text boxes, its list and the files it reads and
 * writes. BarcodeFormTest gives every derived test class a clean folder. Its constructor removes
 * the item and credential files and supplies the placeholder image, and Dispose undoes the same
 * steps. A test can therefore seed items.txt before Open and read it after the form is disposed.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BarcodeSample;
using Xunit;

namespace Tests
{
    /// <summary>
    /// BarcodeForm as the program builds it. Its files live in the program's folder, which for a
    /// form made in the test host is the host's folder: each test starts and ends with them gone.
    /// </summary>
    public abstract class BarcodeFormTest : IDisposable
    {
        /// <summary>
        /// Tab-separated history that the tests expect the form to load when it opens and write
        /// back when it closes, in UTF-16 as they write and read it.
        /// </summary>
        public static readonly string ItemsFile = Path.Combine(Application.StartupPath, "items.txt");
        /// <summary>
        /// Credentials file, which CredentialsAreKeptOrDeletedOnClose expects to hold the ID and
        /// token separated by a tab.
        /// </summary>
        public static readonly string AmazonFile = Path.Combine(Application.StartupPath, "amazon.txt");
        private static readonly string NoImageFile = Path.Combine(Application.StartupPath, "noimage.jpg");
        /// <summary>
        /// Set only when this instance made the copy, so Dispose never removes a placeholder that
        /// was already there.
        /// </summary>
        private bool copiedNoImage = false;

        protected BarcodeFormTest()
        {
            // File.Delete does nothing for a missing file, so a clean start needs no existence
            // check.
            File.Delete(ItemsFile);
            File.Delete(AmazonFile);
            if (!File.Exists(NoImageFile))
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "noimage.jpg"), NoImageFile);
                this.copiedNoImage = true;
            }
        }

        public void Dispose()
        {
            File.Delete(ItemsFile);
            File.Delete(AmazonFile);
            if (this.copiedNoImage) File.Delete(NoImageFile);
        }

        internal static BarcodeForm Open()
        {
            // Show creates the handles and raises Load, and DoEvents runs the queued messages, so
            // the history and credentials are in place before the test looks.
            BarcodeForm form = new BarcodeForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        internal static void Key(BarcodeForm form, Keys key)
        {
            // Calls the private KeyDown handler directly rather than posting a key message, so it
            // runs synchronously and needs no focus; Ui.Call passes on the handler's exceptions
            // unwrapped.
            Ui.Call(form, "BarcodeForm_KeyDown", form, new KeyEventArgs(key));
        }

        internal static void Enter(BarcodeForm form, string digits)
        {
            // A digit character has the same code as its Keys member, for example '3' is 51, which
            // is Keys.D3, so the cast types that digit; Enter then ends the entry.
            foreach (char c in digits) Key(form, (Keys)c);
            Key(form, Keys.Enter);
        }

        /// <summary>
        /// Fills in the associate ID and token, as a lookup needs.
        /// </summary>
        internal static void SignIn(BarcodeForm form)
        {
            // CredentialsAreKeptOrDeletedOnClose expects this exact pair back from the saved file.
            Ui.Get<TextBox>(form, "textBoxAmazonId").Text = "assoc-22";
            Ui.Get<TextBox>(form, "textBoxAmazonToken").Text = "TOKEN1";
        }

        internal static string Text(BarcodeForm form, string box)
        {
            // Read as Control so that any named field with a Text, a text box or a combo box, can
            // be checked.
            return Ui.Get<Control>(form, box).Text;
        }

    }

    public class BarcodeFormTests : BarcodeFormTest
    {
        [Fact]
        public void TypingAppendsDigitsEscClearsAndAnEndedEntryStartsOver()
        {
            using (BarcodeForm form = Open())
            {
                // The letter key is dropped rather than appended, so only the two digits remain.
                Key(form, Keys.D1);
                Key(form, Keys.D2);
                Key(form, Keys.A);
                Assert.Equal("12", Text(form, "textBoxId"));
                Key(form, Keys.Escape);
                Assert.Equal("", Text(form, "textBoxId"));
                // Once Enter has ended the entry 34, the next digit replaces the box instead of
                // appending, giving 5 rather than 345.
                Enter(form, "34");
                Key(form, Keys.D5);
                Assert.Equal("5", Text(form, "textBoxId"));
            }
        }

        [Fact]
        public void PasteTakesDigitsAndSeparatorsAndRefusesLetters()
        {
            using (BarcodeForm form = Open())
            {
                // Spaces inside a pasted number are removed, so this paste becomes 13 digits; a
                // paste that holds a letter is refused as a whole, and the box keeps its previous
                // number.
                Clipboard.SetText("978 4 06 123456 7");
                Key(form, Keys.V | Keys.Control);
                Assert.Equal("9784061234567", Text(form, "textBoxId"));
                Clipboard.SetText("97840612345A7");
                Key(form, Keys.V | Keys.Control);
                Assert.Equal("9784061234567", Text(form, "textBoxId"));
            }
        }

        [Fact]
        public void LookupsThatNeedNoNetworkAreRefused()
        {
            using (BarcodeForm form = Open())
            {
                // Before SignIn even a book number is refused for want of credentials; after it, a
                // 13-digit code beginning 49 is classed EAN and a 5-digit one Other, and both are
                // refused.
                Enter(form, "9784061234567");
                Assert.StartsWith("Error: アマゾンIDとTokenを入力してください．", Text(form, "textBoxMessage"));
                SignIn(form);
                Enter(form, "4901234567894");
                Assert.Equal("EAN", Text(form, "textBoxKind"));
                Assert.StartsWith("Error: EAN/JANコードの検索は扱えません．", Text(form, "textBoxMessage"));
                Enter(form, "12345");
                Assert.Equal("Other", Text(form, "textBoxKind"));
                Assert.StartsWith("Error: バーコードの種類が認識できません．", Text(form, "textBoxMessage"));
            }
        }

        [Fact]
        public void DebugMessagesFollowTheirCheckBox()
        {
            using (BarcodeForm form = Open())
            {
                SignIn(form);
                Enter(form, "4901234567894");
                // With debugging off the message has no kind line; with it on, the kind follows
                // the error on its own line.
                Assert.DoesNotContain("\r\nEAN\r\n", Text(form, "textBoxMessage"));
                Ui.Get<CheckBox>(form, "checkBoxDebug").Checked = true;
                Enter(form, "4901234567894");
                Assert.StartsWith("Error: EAN/JANコードの検索は扱えません．\r\nEAN\r\n", Text(form, "textBoxMessage"));
            }
        }

        [Fact]
        public void HistoryIsReadShownDeletedAndWrittenBack()
        {
            // Each line holds id, ASIN, title, author, publisher, year, cost and cover,
            // tab-separated and here with an empty cover field; the list shows the id.
            File.WriteAllText(ItemsFile, "4061234560\tA1\tTitle One\tAuthor\tPublisher\t2004\t1000\t\r\n"
                + "4062222222\tA2\tTitle Two\tAuthor\tPublisher\t2005\t2000\t\r\n", Encoding.Unicode);
            using (BarcodeForm form = Open())
            {
                ListBox list = Ui.Get<ListBox>(form, "listBoxItems");
                Assert.Equal(2, list.Items.Count);
                // Focus is moved to the list and pumped before each Delete; the first Delete, with
                // nothing selected, must remove nothing.
                list.Focus();
                Application.DoEvents();
                Key(form, Keys.Delete);
                Assert.Equal(2, list.Items.Count);
                // Selecting an id fills the detail boxes from the stored fields and classes a
                // 10-digit id as ISBN.
                list.SelectedItem = "4061234560";
                Assert.Equal("A1", Text(form, "textBoxASIN"));
                Assert.Equal("Title One", Text(form, "textBoxTitle"));
                Assert.Equal("1000", Text(form, "textBoxCost"));
                Assert.Equal("ISBN", Text(form, "textBoxKind"));
                Assert.Equal(100, Ui.Get<PictureBox>(form, "pictureBoxImage").Image.Width);
                list.Focus();
                Application.DoEvents();
                // Deleting the selected item removes it from the list and clears the detail boxes.
                Key(form, Keys.Delete);
                Assert.Single(list.Items);
                Assert.Equal("", Text(form, "textBoxTitle"));
            }
            // Disposing the form wrote back the remaining line, keeping the empty cover field as a
            // trailing tab.
            string[] lines = File.ReadAllLines(ItemsFile, Encoding.Unicode);
            Assert.Equal(new string[] { "4062222222\tA2\tTitle Two\tAuthor\tPublisher\t2005\t2000\t" }, lines);

            using (BarcodeForm form = Open())
            {
                // With the list and itemHolder emptied and saving turned off, closing must leave
                // the file as it was rather than write an empty history.
                Ui.Get<ListBox>(form, "listBoxItems").Items.Clear();
                Ui.Get<System.Collections.Hashtable>(form, "itemHolder").Clear();
                Ui.Get<CheckBox>(form, "checkBoxSave").Checked = false;
            }
            Assert.Equal(lines, File.ReadAllLines(ItemsFile, Encoding.Unicode));
        }

        [Fact]
        public void CredentialsAreKeptOrDeletedOnClose()
        {
            using (BarcodeForm form = Open())
            {
                SignIn(form);
            }
            // Closing the form saved the ID and token; TrimEnd allows a trailing line break.
            Assert.Equal("assoc-22\tTOKEN1", File.ReadAllText(AmazonFile).TrimEnd());
            using (BarcodeForm form = Open())
            {
                Assert.Equal("assoc-22", Text(form, "textBoxAmazonId"));
                Assert.Equal("TOKEN1", Text(form, "textBoxAmazonToken"));
                // Unchecking checkBoxAmazonEnabled makes closing delete the file instead of saving
                // it.
                Ui.Get<CheckBox>(form, "checkBoxAmazonEnabled").Checked = false;
            }
            Assert.False(File.Exists(AmazonFile));
        }
    }
}
