// Stand-in for the barcode control library that the demo (Form1.cs) uses, which no registry
// serves. It holds only the enums, the control and the members that Form1 calls, written from
// those calls: the control draws the barcode itself, and Encoder.cs hands the encoding to
// ZXing.Net where ZXing has the symbology.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EaseSoftBarcode
{
	/// <summary>
	/// The symbologies the control draws.
	/// </summary>
	public enum Symbology
	{
		Code_39,
		Code_39A,
		Code_93,
		UPC_A,
		EAN_13,
		EAN_8,
		UPC_E,
		BOOKLAND,
		Code_128,
		Code_128EAN,
		Industrial_2_of_5,
		Interleaved_2_of_5,
		Code_11,
		CODABAR,
		MSI_PLESSEY,
		Postnet,
		PDF417,
		DataMatrix
	}

	/// <summary>
	/// How far the whole picture is turned, clockwise.
	/// </summary>
	public enum Rotation
	{
		Zero_Degree,
		NinetyDegree,
		OneEightyDegree,
		TwoSeventyDegree
	}

	/// <summary>
	/// Where the text stands under the bars.
	/// </summary>
	public enum TextAlignment
	{
		AlignCenter
	}

	/// <summary>
	/// A control that shows a barcode. Bar sizes and margins are thousandths of an inch, drawn at
	/// ResolutionDPI.
	/// </summary>
	public class EaseWinControl : Control
	{
		private Symbology symbologyID = Symbology.Code_39;
		private string textToEncode = "";
		private double barHeight = 1000;
		private double narrowBarWidth = 10;
		private double ratio = 3;
		private double leftMargin = 200;
		private double topMargin = 200;
		private double textMargin = 0;
		private bool showText = true;
		private bool addCheckDigit = false;
		private bool addCheckDigitToText = false;
		private Rotation rotation = Rotation.Zero_Degree;
		private string topComment = "";
		private double topCommentLeftMargin = 0;
		private double topCommentTopMargin = 0;
		private int resolutionDPI = 300;
		private TextAlignment textAlignment = TextAlignment.AlignCenter;
		private double pdfModuleWidth = 10;
		private double pdfModuleHeight = 30;
		private double pdfAspectRatio = 1;
		private double dataMatrixModuleSize = 23;

		public EaseWinControl()
		{
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			this.Size = new Size(240, 150);
		}

		#region properties
		public Symbology SymbologyID
		{
			get { return this.symbologyID; }
			set { this.symbologyID = value; this.Invalidate(); }
		}

		public string TextToEncode
		{
			get { return this.textToEncode; }
			set { this.textToEncode = value; this.Invalidate(); }
		}

		public double BarHeight
		{
			get { return this.barHeight; }
			set { this.barHeight = value; this.Invalidate(); }
		}

		public double NarrowBarWidth
		{
			get { return this.narrowBarWidth; }
			set { this.narrowBarWidth = value; this.Invalidate(); }
		}

		/// <summary>
		/// How many narrow widths a wide element takes, in the symbologies of two widths.
		/// </summary>
		public double Ratio
		{
			get { return this.ratio; }
			set { this.ratio = value; this.Invalidate(); }
		}

		public double LeftMargin
		{
			get { return this.leftMargin; }
			set { this.leftMargin = value; this.Invalidate(); }
		}

		public double TopMargin
		{
			get { return this.topMargin; }
			set { this.topMargin = value; this.Invalidate(); }
		}

		/// <summary>
		/// The space between the bars and the text under them.
		/// </summary>
		public double TextMargin
		{
			get { return this.textMargin; }
			set { this.textMargin = value; this.Invalidate(); }
		}

		public bool ShowText
		{
			get { return this.showText; }
			set { this.showText = value; this.Invalidate(); }
		}

		public bool AddCheckDigit
		{
			get { return this.addCheckDigit; }
			set { this.addCheckDigit = value; this.Invalidate(); }
		}

		public bool AddCheckDigitToText
		{
			get { return this.addCheckDigitToText; }
			set { this.addCheckDigitToText = value; this.Invalidate(); }
		}

		public Rotation Rotation
		{
			get { return this.rotation; }
			set { this.rotation = value; this.Invalidate(); }
		}

		public string TopComment
		{
			get { return this.topComment; }
			set { this.topComment = value; this.Invalidate(); }
		}

		public double TopCommentLeftMargin
		{
			get { return this.topCommentLeftMargin; }
			set { this.topCommentLeftMargin = value; this.Invalidate(); }
		}

		public double TopCommentTopMargin
		{
			get { return this.topCommentTopMargin; }
			set { this.topCommentTopMargin = value; this.Invalidate(); }
		}

		public int ResolutionDPI
		{
			get { return this.resolutionDPI; }
			set { this.resolutionDPI = value; this.Invalidate(); }
		}

		public TextAlignment TextAlignment
		{
			get { return this.textAlignment; }
			set { this.textAlignment = value; this.Invalidate(); }
		}

		public double PDFModuleWidth
		{
			get { return this.pdfModuleWidth; }
			set { this.pdfModuleWidth = value; this.Invalidate(); }
		}

		public double PDFModuleHeight
		{
			get { return this.pdfModuleHeight; }
			set { this.pdfModuleHeight = value; this.Invalidate(); }
		}

		/// <summary>
		/// The width to height ratio that the PDF417 rows and columns are chosen for.
		/// </summary>
		public double PDFAspectRatio
		{
			get { return this.pdfAspectRatio; }
			set { this.pdfAspectRatio = value; this.Invalidate(); }
		}

		public double DataMatrixModuleSize
		{
			get { return this.dataMatrixModuleSize; }
			set { this.dataMatrixModuleSize = value; this.Invalidate(); }
		}
		#endregion

		/// <summary>
		/// A new picture of the barcode on every call: the control's size taken from the screen's
		/// 96 dpi to ResolutionDPI, turned by Rotation. Text that cannot be encoded gives a picture
		/// that says why.
		/// </summary>
		public Bitmap Picture
		{
			get
			{
				Bitmap picture = new Bitmap(Math.Max(1, this.Width * this.resolutionDPI / 96), Math.Max(1, this.Height * this.resolutionDPI / 96));
				Graphics g = Graphics.FromImage(picture);
				SolidBrush brush = new SolidBrush(this.ForeColor);
				Font font = null;
				g.PageUnit = GraphicsUnit.Pixel;
				g.Clear(this.BackColor);
				try
				{
					picture.SetResolution(this.resolutionDPI, this.resolutionDPI);
					// The font's points are taken at ResolutionDPI, as the bars are.
					font = new Font(this.Font.FontFamily, this.Font.SizeInPoints * this.resolutionDPI / 72, this.Font.Style, GraphicsUnit.Pixel);
					this.Draw(g, brush, font);
				}
				catch (Exception e)
				{
					g.DrawString(e.Message, font == null ? this.Font : font, brush, this.Dots(this.leftMargin), this.Dots(this.topMargin));
				}
				if (font != null) font.Dispose();
				brush.Dispose();
				g.Dispose();

				switch (this.rotation)
				{
					case Rotation.NinetyDegree: picture.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
					case Rotation.OneEightyDegree: picture.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
					case Rotation.TwoSeventyDegree: picture.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
				}
				return picture;
			}
		}

		/// <summary>
		/// Thousandths of an inch in pixels at ResolutionDPI.
		/// </summary>
		private float Dots(double mils)
		{
			return (float)(mils * this.resolutionDPI / 1000);
		}

		private void Draw(Graphics g, Brush brush, Font font)
		{
			if (this.topComment != null && this.topComment != "")
			{
				g.DrawString(this.topComment, font, brush, this.Dots(this.topCommentLeftMargin), this.Dots(this.topCommentTopMargin));
			}

			Symbol symbol = Encoder.Encode(this.symbologyID, this.textToEncode, this.addCheckDigit, this.pdfAspectRatio);
			double left = this.Dots(this.leftMargin);
			double top = this.Dots(this.topMargin);
			double width = 0;
			double height = 0;

			if (symbol.Matrix != null)
			{
				double moduleWidth = this.Dots(this.dataMatrixModuleSize);
				double moduleHeight = moduleWidth;
				if (this.symbologyID == Symbology.PDF417)
				{
					moduleWidth = this.Dots(this.pdfModuleWidth);
					moduleHeight = this.Dots(this.pdfModuleHeight);
				}
				for (int y = 0; y < symbol.Matrix.Height; y++)
				{
					for (int x = 0; x < symbol.Matrix.Width; x++)
					{
						if (symbol.Matrix[x, y]) Fill(g, brush, left + x * moduleWidth, top + y * moduleHeight, left + (x + 1) * moduleWidth, top + (y + 1) * moduleHeight);
					}
				}
				width = symbol.Matrix.Width * moduleWidth;
				height = symbol.Matrix.Height * moduleHeight;
			}
			else
			{
				double narrow = this.Dots(this.narrowBarWidth);
				double x = left;
				height = this.Dots(this.barHeight);
				for (int i = 0; i < symbol.Runs.Length; i++)
				{
					double w = narrow * symbol.Runs[i];
					if (symbol.TwoWidths && symbol.Runs[i] > 1) w = narrow * this.ratio;
					// Runs alternate bar and space; Postnet's short bars stand on the same line.
					if (i % 2 == 0)
					{
						double barTop = top;
						if (symbol.Short != null && symbol.Short[i / 2]) barTop = top + height * 0.6;
						Fill(g, brush, x, barTop, x + w, top + height);
					}
					x = x + w;
				}
				width = x - left;
			}

			if (this.showText)
			{
				string text = symbol.Text;
				if (this.addCheckDigitToText) text = text + symbol.Check;
				SizeF size = g.MeasureString(text, font);
				g.DrawString(text, font, brush, (float)(left + (width - size.Width) / 2), (float)(top + height) + this.Dots(this.textMargin));
			}
		}

		/// <summary>
		/// Fills the rectangle with its edges on whole pixels, so that no bar is blurred.
		/// </summary>
		private static void Fill(Graphics g, Brush brush, double x1, double y1, double x2, double y2)
		{
			g.FillRectangle(brush, (float)Math.Round(x1), (float)Math.Round(y1), (float)(Math.Round(x2) - Math.Round(x1)), (float)(Math.Round(y2) - Math.Round(y1)));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The picture, scaled into the client area.
			Bitmap picture = this.Picture;
			float scale = Math.Min((float)this.ClientSize.Width / picture.Width, (float)this.ClientSize.Height / picture.Height);
			e.Graphics.DrawImage(picture, 0, 0, picture.Width * scale, picture.Height * scale);
			picture.Dispose();
			base.OnPaint(e);
		}
	}
}
