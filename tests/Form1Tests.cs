/*
 * Exercises the barcode demo Form1 from start to finish. Each test sets its text and combo boxes,
 * clicks a handler through Ui, and then inspects the EaseWinControl, a saved file, the clipboard,
 * a printed PDF or the preview. Saved and rendered images are decoded with ZXing, so a test proves
 * that the output is a readable barcode and not only a file of the right type. xUnit builds a new
 * instance for each test, giving each one a fresh form, zeroed counters and its own temporary
 * path, which Dispose removes. Dialogs the form opens are closed by a timer on the UI thread while
 * the click is still waiting on them.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using barcodesample;
using EaseSoftBarcode;
using Xunit;
using ZXing;

namespace Tests
{
    /// <summary>
    /// The barcode control demo, driven through its own handlers.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        private Form1 form = new Form1();
        private int pages = 0;
        private int ticks = 0;
        private bool previewShown = false;
        private int messages = 0;
        /// <summary>
        /// A unique file name in the temp folder; the save tests write to it, and the print test
        /// uses it as the prefix of the rendered PNG.
        /// </summary>
        private string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public Form1Tests()
        {
            // Shown and pumped once, so the form's handles and its Load work exist before any
            // handler is called.
            this.form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            this.form.Dispose();
            File.Delete(this.path);
        }

        private void Set(string box, string text)
        {
            Ui.Get<Control>(this.form, box).Text = text;
        }

        private void Select(string comboBox, int index)
        {
            Ui.Get<ComboBox>(this.form, comboBox).SelectedIndex = index;
        }

        private EaseWinControl Barcode()
        {
            return Ui.Get<EaseWinControl>(this.form, "easeWinControl1");
        }

        /// <summary>
        /// Code 39 of HELLO-39, with its check character, wide enough to leave a quiet zone.
        /// </summary>
        private void CreateCode39()
        {
            this.Select("comboBox_Symbology", 0);
            this.Set("textBox_Text", "HELLO-39");
            this.Set("textBox_Width", "400");
            Ui.Click(this.form, "button_Createbarcode_Click");
        }

        /// <summary>
        /// Chooses the format by combo index, saves to the temp path and returns the bytes; the
        /// tests identify the format by its leading bytes, so index 4 must give a PNG and index 3 a
        /// JPEG.
        /// </summary>
        private byte[] Save(int format)
        {
            this.Select("comboBox_Format", format);
            this.Set("textBox_Path", this.path);
            Ui.Click(this.form, "button_save_Click");
            return File.ReadAllBytes(this.path);
        }

        /// <summary>
        /// Clicks a button while a timer runs tick, which closes the dialogs the click shows.
        /// </summary>
        private void ClickWithTimer(string handler, EventHandler tick)
        {
            // A Windows Forms timer ticks on the UI thread, so its ticks still run inside the
            // modal loop of a dialog that the click opens; Ui.Click returns only after a tick has
            // closed that dialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += tick;
            timer.Start();
            Ui.Click(this.form, handler);
            // Disposing the timer stops further ticks once the click has returned.
            timer.Dispose();
        }

        private void CloseMessage(object sender, EventArgs e)
        {
            // Closes at most one modal form per tick and counts it, so messages tells how many
            // dialogs the click raised.
            foreach (Form open in Application.OpenForms)
            {
                if (open.Modal)
                {
                    this.messages++;
                    open.Close();
                    return;
                }
            }
        }

        private static string Read(Bitmap bitmap)
        {
            BarcodeReader reader = new BarcodeReader();
            reader.Options.TryHarder = true;
            // AssumeCode39CheckDigit makes ZXing verify and strip the trailing check character, so
            // a Code 39 symbol that carries one decodes to HELLO-39 itself.
            reader.Options.AssumeCode39CheckDigit = true;
            Result result = reader.Decode(bitmap);
            // The bitmap is disposed here, so callers pass in a new one and keep no reference to
            // it.
            bitmap.Dispose();
            // Null means nothing was decoded, which fails the equality assertions that use this
            // result.
            return result == null ? null : result.Text;
        }

        [Fact]
        public void CreatedBarcodeIsSavedAsPngThatReadsBack()
        {
            this.CreateCode39();
            byte[] png = this.Save(4);
            // Every PNG file starts with 0x89 followed by the letters PNG.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new byte[] { png[0], png[1], png[2], png[3] });
            Assert.Equal("HELLO-39", Read(new Bitmap(new MemoryStream(png))));
        }

        [Fact]
        public void SaveFormatsFollowTheComboBoxAndATypedOneIsBmp()
        {
            this.CreateCode39();
            // JPEG files start with FF D8; a typed format name with no selection, index -1, is
            // expected to give BMP, whose files start with BM.
            byte[] jpeg = this.Save(3);
            Assert.Equal(0xFF, jpeg[0]);
            Assert.Equal(0xD8, jpeg[1]);
            this.Set("comboBox_Format", "Pcx");
            byte[] bmp = this.Save(-1);
            Assert.Equal("BM", "" + (char)bmp[0] + (char)bmp[1]);
            // this.path is now a file, so no path beneath it can be written; the save reports this
            // in one message box, which the timer closes and counts.
            this.Set("textBox_Path", Path.Combine(this.path, "missing.png"));
            this.ClickWithTimer("button_save_Click", new EventHandler(this.CloseMessage));
            Assert.Equal(1, this.messages);
        }

        [Fact]
        public void CopiedBarcodeIsHandedToAnotherProgramThatAsksForIt()
        {
            this.CreateCode39();
            // button1 puts the barcode on the clipboard; xclip then asks for it as a bitmap, and
            // the form must answer from its own message loop, so the test pumps messages until
            // xclip exits or 20 seconds pass.
            Ui.Click(this.form, "button1_Click");
            Application.DoEvents();
            ProcessStartInfo info = new ProcessStartInfo("xclip", "-selection clipboard -t BITMAP -o");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process xclip = Process.Start(info);
            Exception pumped = null;
            DateTime end = DateTime.Now.AddSeconds(20);
            try
            {
                while (!xclip.HasExited && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }
            catch (Exception e)
            {
                // An exception raised by a handler during pumping is kept and asserted only after
                // xclip has stopped, so the process is never left running.
                pumped = e;
            }
            if (!xclip.HasExited)
            {
                // A killed xclip does not exit with 0, so an unanswered request fails the
                // exit-code assertion instead of hanging the test.
                xclip.Kill();
            }
            xclip.WaitForExit();
            MemoryStream output = new MemoryStream();
            xclip.StandardOutput.BaseStream.CopyTo(output);
            Assert.Null(pumped);
            Assert.Equal(0, xclip.ExitCode);
            Assert.NotEmpty(output.ToArray());
        }

        [Fact]
        public void SymbologyAndRotationFollowTheirIndexAndTypedEntriesFallBack()
        {
            // Every index from 0 to 17 must map to the Symbology value with the same number, while
            // the rotation index cycles from 0 to 3; for i = 6 that is Symbology 6 with rotation
            // 2.
            for (int i = 0; i < 18; i++)
            {
                this.Select("comboBox_Symbology", i);
                this.Select("comboBox_Rotation", i % 4);
                Ui.Click(this.form, "button_Createbarcode_Click");
                Assert.Equal((Symbology)i, this.Barcode().SymbologyID);
                Assert.Equal((Rotation)(i % 4), this.Barcode().Rotation);
            }
            // With no selection and typed text that names no list entry, creation falls back to
            // Code_39 and Zero_Degree.
            this.Select("comboBox_Symbology", -1);
            this.Set("comboBox_Symbology", "Code 49");
            this.Select("comboBox_Rotation", -1);
            this.Set("comboBox_Rotation", "45_Degree");
            Ui.Click(this.form, "button_Createbarcode_Click");
            Assert.Equal(Symbology.Code_39, this.Barcode().SymbologyID);
            Assert.Equal(Rotation.Zero_Degree, this.Barcode().Rotation);
        }

        [Fact]
        public void AFailedConversionKeepsTheLaterNumbersButAppliesTheRest()
        {
            // A first click sets the values that the failed attempt is later compared against, and
            // the control's size is recorded.
            Ui.Click(this.form, "button_Createbarcode_Click");
            EaseWinControl barcode = this.Barcode();
            Size size = barcode.Size;
            this.Set("textBox_Fontsize", "14");
            // The ratio is not a number, so its conversion fails; the font size set before it must
            // be applied, the numbers after it must keep their earlier values, and the colors,
            // combo boxes and comment must be applied anyway.
            this.Set("textBox_Ratio", "abc");
            this.Set("textBox_Resolution", "600");
            this.Set("textBox_Width", "300");
            this.Set("textBox_Barheight", "500");
            this.Set("textBox_Narrowbarwidth", "20");
            this.Set("textBox_Leftmargin", "50");
            this.Set("comboBox_Forecolor", "Blue");
            this.Set("comboBox_Backcolor", "Yellow");
            this.Select("comboBox_Showtext", 1);
            this.Select("comboBox_Addcheckdigit", 1);
            this.Select("comboBox_Addcheckdigittotext", 1);
            this.Select("comboBox_Rotation", 2);
            this.Set("textBox_Topcomment", "Note");
            // Any message box the failure raises is closed by the timer, so the click can return.
            this.ClickWithTimer("button_Createbarcode_Click", new EventHandler(this.CloseMessage));

            Assert.Equal(14, barcode.Font.SizeInPoints);
            // Resolution, size, bar height, narrow bar width and left margin must be the values
            // left by the first click, not the typed 600, 300, 500, 20 and 50.
            Assert.Equal(300, barcode.ResolutionDPI);
            Assert.Equal(size, barcode.Size);
            Assert.Equal(1000, barcode.BarHeight);
            Assert.Equal(13, barcode.NarrowBarWidth);
            Assert.Equal(200, barcode.LeftMargin);
            Assert.Equal(Color.Blue.ToArgb(), barcode.ForeColor.ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), barcode.BackColor.ToArgb());
            // Index 1 of each of these combo boxes must turn its option off.
            Assert.False(barcode.ShowText || barcode.AddCheckDigit || barcode.AddCheckDigitToText);
            Assert.Equal(Rotation.OneEightyDegree, barcode.Rotation);
            Assert.Equal("Note", barcode.TopComment);
        }

        [Fact]
        public void PrintWritesAPageThatHoldsTheBarcode()
        {
            // The stand-in printer writes each job to a PDF file in $HOME/PDF.
            DirectoryInfo folder = new DirectoryInfo(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF"));
            folder.Create();
            // Existing PDFs are counted first, so that only a new file proves this print job.
            int before = folder.GetFiles("*.pdf").Length;
            this.CreateCode39();
            Ui.Click(this.form, "button_print_Click");
            // Polls up to 300 times at 100 ms each, about 30 seconds, for a file count above the
            // earlier one.
            for (int i = 0; i < 300 && folder.GetFiles("*.pdf").Length == before; i++) Thread.Sleep(100);
            FileInfo[] files = folder.GetFiles("*.pdf");
            Assert.True(files.Length > before, "no PDF was written");
            // Sorting by write time puts the newest file last, and that file is the one rendered
            // below.
            Array.Sort(files, new Comparison<FileInfo>(ByTime));
            // The pause gives the newest file time to be written in full before pdftoppm reads it.
            Thread.Sleep(1000);

            // pdftoppm renders only the first page, at 150 dpi, to one PNG named path plus .png,
            // which is then decoded like a saved image.
            Process.Start("pdftoppm", "-r 150 -png -singlefile \"" + files[files.Length - 1].FullName + "\" \"" + this.path + "\"").WaitForExit();
            Assert.Equal("HELLO-39", Read(new Bitmap(new MemoryStream(File.ReadAllBytes(this.path + ".png")))));
            File.Delete(this.path + ".png");
        }

        private static int ByTime(FileInfo a, FileInfo b)
        {
            // Ascending UTC write times put the oldest file first.
            return a.LastWriteTimeUtc.CompareTo(b.LastWriteTimeUtc);
        }

        [Fact]
        public void PreviewShowsOnePage()
        {
            this.CreateCode39();
            // This extra PrintPage handler counts the pages that the preview renders.
            Ui.Get<PrintDocument>(this.form, "printDocument1").PrintPage += new PrintPageEventHandler(this.CountPage);
            // The preview dialog holds the click until ClosePreview closes it from the timer.
            this.ClickWithTimer("button_printpreview_Click", new EventHandler(this.ClosePreview));
            Assert.True(this.previewShown);
            Assert.Equal(1, this.pages);
        }

        private void CountPage(object sender, PrintPageEventArgs e)
        {
            // Each PrintPage call is one page, so a count of one means the preview rendered a
            // single page.
            this.pages++;
        }

        private void ClosePreview(object sender, EventArgs e)
        {
            PrintPreviewDialog dialog = Ui.Get<PrintPreviewDialog>(this.form, "printPreviewDialog1");
            this.ticks++;
            // Visible is checked on every tick, so the flag proves the dialog appeared even if the
            // first tick already closes it.
            if (dialog.Visible) this.previewShown = true;
            // The page is waited for up to ten seconds.
            if (this.pages == 0 && this.ticks < 50) return;
            ((System.Windows.Forms.Timer)sender).Stop();
            // With the timer stopped just before, no later tick reaches a closed dialog; closing
            // ends the modal loop and lets the click return.
            dialog.Close();
        }
    }
}
