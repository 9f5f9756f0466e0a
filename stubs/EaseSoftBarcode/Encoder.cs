// Part of the stand-in for the barcode control library (see EaseWinControl.cs): turns the text
// into bars or modules. ZXing.Net encodes the symbologies it has; Code 11, Industrial 2 of 5 and
// Postnet, which it lacks, are encoded here from their published tables.
using System;
using System.Collections.Generic;
using System.Text;
using ZXing;
using ZXing.Common;
using ZXing.OneD;
using ZXing.PDF417.Internal;

namespace EaseSoftBarcode
{
	/// <summary>
	/// An encoded barcode, before it is drawn.
	/// </summary>
	internal class Symbol
	{
		/// <summary>
		/// The widths of the bars and spaces in turn, starting with a bar, in narrow widths.
		/// </summary>
		public int[] Runs;
		/// <summary>
		/// True where any run above 1 is a wide element of Ratio narrow widths.
		/// </summary>
		public bool TwoWidths = false;
		/// <summary>
		/// Postnet: true for each bar drawn short.
		/// </summary>
		public bool[] Short;
		/// <summary>
		/// The modules of a two-dimensional symbol.
		/// </summary>
		public BitMatrix Matrix;
		/// <summary>
		/// The text shown under the symbol, and the check characters that may follow it.
		/// </summary>
		public string Text = "";
		public string Check = "";
	}

	internal class Encoder
	{
		private const string Code39Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
		private const string Code11Chars = "0123456789-";
		// Code 11: bar, space, bar, space, bar of each character, 1 for wide; the last is start/stop.
		private static readonly string[] Code11Patterns = { "00001", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "10000", "00100", "00110" };
		// 2 of 5: the five bars of each digit, 1 for wide.
		private static readonly string[] TwoOfFivePatterns = { "00110", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "01010" };
		// Postnet: the five bars of each digit, 1 for tall.
		private static readonly string[] PostnetPatterns = { "11000", "00011", "00101", "00110", "01001", "01010", "01100", "10001", "10010", "10100" };

		/// <summary>
		/// Encodes the text, or throws with the reason why it cannot.
		/// </summary>
		public static Symbol Encode(Symbology symbology, string text, bool addCheckDigit, double pdfAspectRatio)
		{
			Symbol symbol = new Symbol();
			if (text == null) text = "";
			symbol.Text = text;
			Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
			hints[EncodeHintType.MARGIN] = 0;

			switch (symbology)
			{
				case Symbology.Code_39:
					foreach (char c in text)
					{
						if (Code39Chars.IndexOf(c) < 0) throw new ArgumentException("Code 39 cannot encode '" + c + "'");
					}
					if (addCheckDigit) symbol.Check = Mod43(text);
					symbol.TwoWidths = true;
					return Linear(symbol, text + symbol.Check, BarcodeFormat.CODE_39, hints);
				case Symbology.Code_39A:
					// The check character counts the characters of the symbol, so the shifts are
					// made here and ZXing gets plain Code 39.
					string shifted = FullAscii(text);
					if (addCheckDigit) symbol.Check = Mod43(shifted);
					symbol.TwoWidths = true;
					return Linear(symbol, shifted + symbol.Check, BarcodeFormat.CODE_39, hints);
				case Symbology.Code_93:
					return Linear(symbol, text, BarcodeFormat.CODE_93, hints);
				case Symbology.UPC_A:
					return UpcEan(symbol, text, 12, BarcodeFormat.UPC_A, hints);
				case Symbology.EAN_13:
					return UpcEan(symbol, text, 13, BarcodeFormat.EAN_13, hints);
				case Symbology.EAN_8:
					return UpcEan(symbol, text, 8, BarcodeFormat.EAN_8, hints);
				case Symbology.UPC_E:
					return UpcEan(symbol, text, 8, BarcodeFormat.UPC_E, hints);
				case Symbology.BOOKLAND:
					// The EAN-13 of 978 and the first nine digits of the ISBN.
					StringBuilder isbn = new StringBuilder();
					foreach (char c in text)
					{
						if (c >= '0' && c <= '9' && isbn.Length < 9) isbn.Append(c);
					}
					if (isbn.Length < 9) throw new ArgumentException("BOOKLAND needs the nine digits of an ISBN");
					return UpcEan(symbol, "978" + isbn.ToString(), 13, BarcodeFormat.EAN_13, hints);
				case Symbology.Code_128:
					return Linear(symbol, text, BarcodeFormat.CODE_128, hints);
				case Symbology.Code_128EAN:
					hints[EncodeHintType.GS1_FORMAT] = true;
					return Linear(symbol, text, BarcodeFormat.CODE_128, hints);
				case Symbology.Industrial_2_of_5:
					RequireDigits(text);
					if (addCheckDigit) symbol.Check = Mod10(text, 3, 1);
					return Industrial2of5(symbol, text + symbol.Check);
				case Symbology.Interleaved_2_of_5:
					RequireDigits(text);
					if (addCheckDigit) symbol.Check = Mod10(text, 3, 1);
					symbol.TwoWidths = true;
					return Linear(symbol, text + symbol.Check, BarcodeFormat.ITF, hints);
				case Symbology.Code_11:
					return Code11(symbol, text, addCheckDigit);
				case Symbology.CODABAR:
					symbol.TwoWidths = true;
					return Linear(symbol, text, BarcodeFormat.CODABAR, hints);
				case Symbology.MSI_PLESSEY:
					RequireDigits(text);
					if (addCheckDigit) symbol.Check = MsiCheck(text);
					return Linear(symbol, text + symbol.Check, BarcodeFormat.MSI, hints);
				case Symbology.Postnet:
					// Postnet always carries its check digit.
					RequireDigits(text);
					symbol.Check = Mod10(text, 1, 1);
					return Postnet(symbol, text + symbol.Check);
				case Symbology.PDF417:
					// Aspect ratio A1 gives one matrix row for each row of the symbol.
					hints[EncodeHintType.PDF417_ASPECT_RATIO] = PDF417AspectRatio.A1;
					hints[EncodeHintType.PDF417_IMAGE_ASPECT_RATIO] = (float)pdfAspectRatio;
					symbol.Matrix = new MultiFormatWriter().encode(text, BarcodeFormat.PDF_417, 0, 0, hints);
					return symbol;
				default:
					hints[EncodeHintType.DATA_MATRIX_SHAPE] = ZXing.Datamatrix.Encoder.SymbolShapeHint.FORCE_SQUARE;
					symbol.Matrix = new MultiFormatWriter().encode(text, BarcodeFormat.DATA_MATRIX, 0, 0, hints);
					return symbol;
			}
		}

		/// <summary>
		/// A one-dimensional ZXing symbol, its modules taken as runs of bars and spaces.
		/// </summary>
		private static Symbol Linear(Symbol symbol, string data, BarcodeFormat format, Dictionary<EncodeHintType, object> hints)
		{
			BitMatrix matrix = new MultiFormatWriter().encode(data, format, 0, 0, hints);
			List<int> runs = new List<int>();
			for (int x = 0; x < matrix.Width; x++)
			{
				if (x > 0 && matrix[x, 0] == matrix[x - 1, 0]) runs[runs.Count - 1]++;
				else runs.Add(1);
			}
			symbol.Runs = runs.ToArray();
			return symbol;
		}

		/// <summary>
		/// UPC and EAN take the text with or without its check digit; the text shown keeps the
		/// check digit apart.
		/// </summary>
		private static Symbol UpcEan(Symbol symbol, string data, int length, BarcodeFormat format, Dictionary<EncodeHintType, object> hints)
		{
			Linear(symbol, data, format, hints);
			if (data.Length == length)
			{
				symbol.Text = data.Substring(0, length - 1);
				symbol.Check = data.Substring(length - 1);
			}
			else
			{
				symbol.Text = data;
				// UPC-E's check digit is that of the UPC-A it stands for.
				if (format == BarcodeFormat.UPC_E) data = UPCEReader.convertUPCEtoUPCA(data + "0").Substring(0, 11);
				symbol.Check = Mod10(data, 3, 1);
			}
			return symbol;
		}

		private static Symbol Industrial2of5(Symbol symbol, string data)
		{
			// Only the bars carry the digits; every space is narrow.
			StringBuilder bars = new StringBuilder("110");
			foreach (char c in data) bars.Append(TwoOfFivePatterns[c - '0']);
			bars.Append("101");

			List<int> runs = new List<int>();
			foreach (char c in bars.ToString())
			{
				runs.Add(c == '1' ? 2 : 1);
				runs.Add(1);
			}
			runs.RemoveAt(runs.Count - 1);
			symbol.Runs = runs.ToArray();
			symbol.TwoWidths = true;
			return symbol;
		}

		private static Symbol Code11(Symbol symbol, string text, bool addCheckDigit)
		{
			if (text == "") throw new ArgumentException("Found empty contents");
			foreach (char c in text)
			{
				if (Code11Chars.IndexOf(c) < 0) throw new ArgumentException("Code 11 cannot encode '" + c + "'");
			}
			if (addCheckDigit)
			{
				// C, and K as well for ten characters or more.
				symbol.Check = Code11Check(text, 10);
				if (text.Length >= 10) symbol.Check = symbol.Check + Code11Check(text + symbol.Check, 9);
			}

			List<int> runs = new List<int>();
			string data = text + symbol.Check;
			for (int i = -1; i <= data.Length; i++)
			{
				string pattern = Code11Patterns[11];
				if (i >= 0 && i < data.Length) pattern = Code11Patterns[Code11Chars.IndexOf(data[i])];
				foreach (char c in pattern) runs.Add(c == '1' ? 2 : 1);
				// A narrow space between characters.
				runs.Add(1);
			}
			runs.RemoveAt(runs.Count - 1);
			symbol.Runs = runs.ToArray();
			symbol.TwoWidths = true;
			return symbol;
		}

		private static Symbol Postnet(Symbol symbol, string data)
		{
			// Tall frame bars around five bars a digit; bars and spaces are all narrow.
			string bars = "1";
			foreach (char c in data) bars = bars + PostnetPatterns[c - '0'];
			bars = bars + "1";

			symbol.Runs = new int[bars.Length * 2 - 1];
			symbol.Short = new bool[bars.Length];
			for (int i = 0; i < symbol.Runs.Length; i++) symbol.Runs[i] = 1;
			for (int i = 0; i < bars.Length; i++) symbol.Short[i] = (bars[i] == '0');
			return symbol;
		}

		private static void RequireDigits(string text)
		{
			if (text == "") throw new ArgumentException("Found empty contents");
			foreach (char c in text)
			{
				if (c < '0' || c > '9') throw new ArgumentException("Only digits can be encoded, but got '" + c + "'");
			}
		}

		private static string Mod43(string text)
		{
			int sum = 0;
			foreach (char c in text) sum = sum + Code39Chars.IndexOf(c);
			return Code39Chars[sum % 43].ToString();
		}

		/// <summary>
		/// The mod 10 check digit, the rightmost digit weighted first and the others in turn.
		/// </summary>
		private static string Mod10(string digits, int firstWeight, int secondWeight)
		{
			int sum = 0;
			for (int i = 0; i < digits.Length; i++)
			{
				int digit = digits[digits.Length - 1 - i] - '0';
				sum = sum + digit * (i % 2 == 0 ? firstWeight : secondWeight);
			}
			return ((10 - sum % 10) % 10).ToString();
		}

		/// <summary>
		/// MSI's mod 10: every other digit from the rightmost is doubled, and the digits summed.
		/// </summary>
		private static string MsiCheck(string digits)
		{
			int sum = 0;
			for (int i = 0; i < digits.Length; i++)
			{
				int digit = digits[digits.Length - 1 - i] - '0';
				if (i % 2 == 0) digit = digit * 2 / 10 + digit * 2 % 10;
				sum = sum + digit;
			}
			return ((10 - sum % 10) % 10).ToString();
		}

		private static string Code11Check(string text, int maxWeight)
		{
			int sum = 0;
			for (int i = 0; i < text.Length; i++)
			{
				sum = sum + Code11Chars.IndexOf(text[text.Length - 1 - i]) * (i % maxWeight + 1);
			}
			return Code11Chars[sum % 11].ToString();
		}

		/// <summary>
		/// Code 39 full ASCII: each character outside Code 39's own set as a shift and a letter.
		/// </summary>
		private static string FullAscii(string text)
		{
			StringBuilder result = new StringBuilder();
			foreach (char c in text)
			{
				if (c > 127) throw new ArgumentException("Code 39 full ASCII cannot encode '" + c + "'");
				if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || c == ' ' || c == '-' || c == '.') result.Append(c);
				else if (c == 0) result.Append("%U");
				else if (c <= 26) result.Append('$').Append((char)('A' + c - 1));
				else if (c <= 31) result.Append('%').Append((char)('A' + c - 27));
				else if (c <= ',') result.Append('/').Append((char)('A' + c - '!'));
				else if (c == '/') result.Append("/O");
				else if (c == ':') result.Append("/Z");
				else if (c <= '?') result.Append('%').Append((char)('F' + c - ';'));
				else if (c == '@') result.Append("%V");
				else if (c <= '_') result.Append('%').Append((char)('K' + c - '['));
				else if (c == '`') result.Append("%W");
				else if (c <= 'z') result.Append('+').Append((char)('A' + c - 'a'));
				else result.Append('%').Append((char)('P' + c - '{'));
			}
			return result.ToString();
		}
	}
}
