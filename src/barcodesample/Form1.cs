/*
 * A Windows Forms demo that collects barcode settings from text boxes and combo boxes and applies
 * them to one EaseWinControl. That control's Picture bitmap is then saved to a file, printed,
 * previewed or copied to the clipboard. The create button maps combo indexes to library enums,
 * converts the numeric fields inside a try block, and then sets colours and flags. Every output
 * button reads easeWinControl1.Picture, so it reflects whatever the last create click applied, or
 * the designer values if there was none. Print and preview share printDocument1 and a single
 * PrintPage handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EaseSoftBarcode;
using System.Drawing.Printing;
using System.Drawing.Imaging;

namespace barcodesample
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		#region Components
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Drawing.Printing.PrintDocument printDocument1;    
		private System.Windows.Forms.Button button_save;
		private System.Windows.Forms.Button button_printpreview;
		private System.Windows.Forms.Button button_print;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button button_Createbarcode;
		private System.Windows.Forms.Label label_Symbology;
		private System.Windows.Forms.Label label_Text;
		private System.Windows.Forms.Label label_Imageheight;
		private System.Windows.Forms.Label label_Imagewidth;
		private System.Windows.Forms.Label label_Barheight;
		private System.Windows.Forms.Label label_Narrowbarwidth;
		private System.Windows.Forms.Label label_Forecolor;
		private System.Windows.Forms.Label label_Fontname;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label_Topcommentleftmargin;
		private System.Windows.Forms.Label label_Topcommenttopmargin;
		private System.Windows.Forms.Label label_Barratio;
		private System.Windows.Forms.Label label_Bartopmargin;
		private System.Windows.Forms.Label label_Barleftmargin;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label Label_Showhrtext;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label_Addcheckditittotext;
		private System.Windows.Forms.Label label_Rotation;
		private System.Windows.Forms.ComboBox comboBox_Format;
		private System.Windows.Forms.ComboBox comboBox_Symbology;
		private System.Windows.Forms.TextBox textBox_Text;
		private System.Windows.Forms.TextBox textBox_Height;
		private System.Windows.Forms.TextBox textBox_Barheight;
		private System.Windows.Forms.TextBox textBox_Narrowbarwidth;
		private System.Windows.Forms.TextBox textBox_Width;
		private System.Windows.Forms.ComboBox comboBox_Showtext;
		private System.Windows.Forms.ComboBox comboBox_Addcheckdigit;
		private System.Windows.Forms.ComboBox comboBox_Addcheckdigittotext;
		private System.Windows.Forms.ComboBox comboBox_Rotation;
		private System.Windows.Forms.TextBox textBox_Ratio;
		private System.Windows.Forms.TextBox textBox_Topcomment;
		private System.Windows.Forms.ComboBox comboBox_Forecolor;
		private System.Windows.Forms.ComboBox comboBox_Fontname;
		private System.Windows.Forms.TextBox textBox_Topcommentleftmargin;
		private System.Windows.Forms.TextBox textBox_Topcommenttopmargin;
		private System.Windows.Forms.TextBox textBox_Topmargin;
		private System.Windows.Forms.TextBox textBox_Leftmargin;
		private System.Windows.Forms.TextBox textBox_Textmargin;
		private System.Windows.Forms.TextBox textBox_Fontsize;
		private System.Windows.Forms.Label label_Backcolor;
		private System.Windows.Forms.ComboBox comboBox_Backcolor;
		private System.Windows.Forms.Label label_Resolution;
		private System.Windows.Forms.TextBox textBox_Resolution;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox textBox_Path;
		/// <summary>
		/// The one barcode control on the form: the create button writes its properties, and the
		/// save, print and clipboard handlers all read its Picture.
		/// </summary>
		private EaseWinControl easeWinControl1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region constructor/distructor
		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing is true only on an explicit Dispose, not from the finalizer, so the
			// designer container's components are released only in that case.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.button_save = new System.Windows.Forms.Button();
			this.button_printpreview = new System.Windows.Forms.Button();
			this.button_print = new System.Windows.Forms.Button();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textBox_Resolution = new System.Windows.Forms.TextBox();
			this.label_Resolution = new System.Windows.Forms.Label();
			this.comboBox_Backcolor = new System.Windows.Forms.ComboBox();
			this.label_Backcolor = new System.Windows.Forms.Label();
			this.textBox_Fontsize = new System.Windows.Forms.TextBox();
			this.textBox_Width = new System.Windows.Forms.TextBox();
			this.textBox_Textmargin = new System.Windows.Forms.TextBox();
			this.textBox_Leftmargin = new System.Windows.Forms.TextBox();
			this.textBox_Topmargin = new System.Windows.Forms.TextBox();
			this.textBox_Topcommenttopmargin = new System.Windows.Forms.TextBox();
			this.textBox_Topcommentleftmargin = new System.Windows.Forms.TextBox();
			this.comboBox_Fontname = new System.Windows.Forms.ComboBox();
			this.comboBox_Forecolor = new System.Windows.Forms.ComboBox();
			this.textBox_Topcomment = new System.Windows.Forms.TextBox();
			this.textBox_Ratio = new System.Windows.Forms.TextBox();
			this.textBox_Narrowbarwidth = new System.Windows.Forms.TextBox();
			this.textBox_Barheight = new System.Windows.Forms.TextBox();
			this.textBox_Height = new System.Windows.Forms.TextBox();
			this.textBox_Text = new System.Windows.Forms.TextBox();
			this.comboBox_Rotation = new System.Windows.Forms.ComboBox();
			this.comboBox_Addcheckdigittotext = new System.Windows.Forms.ComboBox();
			this.comboBox_Addcheckdigit = new System.Windows.Forms.ComboBox();
			this.comboBox_Showtext = new System.Windows.Forms.ComboBox();
			this.comboBox_Symbology = new System.Windows.Forms.ComboBox();
			this.label_Rotation = new System.Windows.Forms.Label();
			this.label_Addcheckditittotext = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.Label_Showhrtext = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label_Barleftmargin = new System.Windows.Forms.Label();
			this.label_Bartopmargin = new System.Windows.Forms.Label();
			this.label_Barratio = new System.Windows.Forms.Label();
			this.label_Topcommenttopmargin = new System.Windows.Forms.Label();
			this.label_Topcommentleftmargin = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label_Fontname = new System.Windows.Forms.Label();
			this.label_Forecolor = new System.Windows.Forms.Label();
			this.label_Narrowbarwidth = new System.Windows.Forms.Label();
			this.label_Barheight = new System.Windows.Forms.Label();
			this.label_Imagewidth = new System.Windows.Forms.Label();
			this.label_Imageheight = new System.Windows.Forms.Label();
			this.label_Text = new System.Windows.Forms.Label();
			this.label_Symbology = new System.Windows.Forms.Label();
			this.button_Createbarcode = new System.Windows.Forms.Button();
			this.textBox_Path = new System.Windows.Forms.TextBox();
			this.comboBox_Format = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.easeWinControl1 = new EaseSoftBarcode.EaseWinControl();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// button_save
			// 
			this.button_save.Location = new System.Drawing.Point(278, 203);
			this.button_save.Name = "button_save";
			this.button_save.Size = new System.Drawing.Size(90, 27);
			this.button_save.TabIndex = 1;
			this.button_save.Text = "Save";
			this.button_save.Click += new System.EventHandler(this.button_save_Click);
			// 
			// button_printpreview
			// 
			this.button_printpreview.Location = new System.Drawing.Point(403, 203);
			this.button_printpreview.Name = "button_printpreview";
			this.button_printpreview.Size = new System.Drawing.Size(106, 27);
			this.button_printpreview.TabIndex = 2;
			this.button_printpreview.Text = "PrintPreview";
			this.button_printpreview.Click += new System.EventHandler(this.button_printpreview_Click);
			// 
			// button_print
			// 
			this.button_print.Location = new System.Drawing.Point(547, 203);
			this.button_print.Name = "button_print";
			this.button_print.Size = new System.Drawing.Size(90, 27);
			this.button_print.TabIndex = 3;
			this.button_print.Text = "Print";
			this.button_print.Click += new System.EventHandler(this.button_print_Click);
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Location = new System.Drawing.Point(110, 145);
			this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog1.Visible = false;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(672, 203);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(144, 27);
			this.button1.TabIndex = 5;
			this.button1.Text = "Copy to Clipboard";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.groupBox1.Controls.Add(this.textBox_Resolution);
			this.groupBox1.Controls.Add(this.label_Resolution);
			this.groupBox1.Controls.Add(this.comboBox_Backcolor);
			this.groupBox1.Controls.Add(this.label_Backcolor);
			this.groupBox1.Controls.Add(this.textBox_Fontsize);
			this.groupBox1.Controls.Add(this.textBox_Width);
			this.groupBox1.Controls.Add(this.textBox_Textmargin);
			this.groupBox1.Controls.Add(this.textBox_Leftmargin);
			this.groupBox1.Controls.Add(this.textBox_Topmargin);
			this.groupBox1.Controls.Add(this.textBox_Topcommenttopmargin);
			this.groupBox1.Controls.Add(this.textBox_Topcommentleftmargin);
			this.groupBox1.Controls.Add(this.comboBox_Fontname);
			this.groupBox1.Controls.Add(this.comboBox_Forecolor);
			this.groupBox1.Controls.Add(this.textBox_Topcomment);
			this.groupBox1.Controls.Add(this.textBox_Ratio);
			this.groupBox1.Controls.Add(this.textBox_Narrowbarwidth);
			this.groupBox1.Controls.Add(this.textBox_Barheight);
			this.groupBox1.Controls.Add(this.textBox_Height);
			this.groupBox1.Controls.Add(this.textBox_Text);
			this.groupBox1.Controls.Add(this.comboBox_Rotation);
			this.groupBox1.Controls.Add(this.comboBox_Addcheckdigittotext);
			this.groupBox1.Controls.Add(this.comboBox_Addcheckdigit);
			this.groupBox1.Controls.Add(this.comboBox_Showtext);
			this.groupBox1.Controls.Add(this.comboBox_Symbology);
			this.groupBox1.Controls.Add(this.label_Rotation);
			this.groupBox1.Controls.Add(this.label_Addcheckditittotext);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.Label_Showhrtext);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label_Barleftmargin);
			this.groupBox1.Controls.Add(this.label_Bartopmargin);
			this.groupBox1.Controls.Add(this.label_Barratio);
			this.groupBox1.Controls.Add(this.label_Topcommenttopmargin);
			this.groupBox1.Controls.Add(this.label_Topcommentleftmargin);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.label_Fontname);
			this.groupBox1.Controls.Add(this.label_Forecolor);
			this.groupBox1.Controls.Add(this.label_Narrowbarwidth);
			this.groupBox1.Controls.Add(this.label_Barheight);
			this.groupBox1.Controls.Add(this.label_Imagewidth);
			this.groupBox1.Controls.Add(this.label_Imageheight);
			this.groupBox1.Controls.Add(this.label_Text);
			this.groupBox1.Controls.Add(this.label_Symbology);
			this.groupBox1.Controls.Add(this.button_Createbarcode);
			this.groupBox1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.groupBox1.Location = new System.Drawing.Point(48, 231);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(816, 443);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Barcode    Property ";
			// 
			// textBox_Resolution
			// 
			this.textBox_Resolution.Location = new System.Drawing.Point(624, 369);
			this.textBox_Resolution.Name = "textBox_Resolution";
			this.textBox_Resolution.Size = new System.Drawing.Size(144, 22);
			this.textBox_Resolution.TabIndex = 45;
			this.textBox_Resolution.Text = "300";
			// 
			// label_Resolution
			// 
			this.label_Resolution.Location = new System.Drawing.Point(422, 369);
			this.label_Resolution.Name = "label_Resolution";
			this.label_Resolution.Size = new System.Drawing.Size(135, 19);
			this.label_Resolution.TabIndex = 44;
			this.label_Resolution.Text = "ResolutionDPI";
			// 
			// comboBox_Backcolor
			// 
			this.comboBox_Backcolor.Items.AddRange(new object[] {
																	"White",
																	"Blue",
																	"Yellow",
																	"Red",
																	"Gray",
																	"Green"});
			this.comboBox_Backcolor.Location = new System.Drawing.Point(163, 268);
			this.comboBox_Backcolor.Name = "comboBox_Backcolor";
			this.comboBox_Backcolor.Size = new System.Drawing.Size(144, 24);
			this.comboBox_Backcolor.TabIndex = 43;
			this.comboBox_Backcolor.Text = "White";
			// 
			// label_Backcolor
			// 
			this.label_Backcolor.Location = new System.Drawing.Point(8, 276);
			this.label_Backcolor.Name = "label_Backcolor";
			this.label_Backcolor.Size = new System.Drawing.Size(87, 18);
			this.label_Backcolor.TabIndex = 42;
			this.label_Backcolor.Text = "Back Color";
			// 
			// textBox_Fontsize
			// 
			this.textBox_Fontsize.Location = new System.Drawing.Point(163, 337);
			this.textBox_Fontsize.Name = "textBox_Fontsize";
			this.textBox_Fontsize.Size = new System.Drawing.Size(144, 22);
			this.textBox_Fontsize.TabIndex = 41;
			this.textBox_Fontsize.Text = "10";
			// 
			// textBox_Width
			// 
			this.textBox_Width.Location = new System.Drawing.Point(163, 129);
			this.textBox_Width.Name = "textBox_Width";
			this.textBox_Width.Size = new System.Drawing.Size(144, 22);
			this.textBox_Width.TabIndex = 40;
			this.textBox_Width.Text = "240";
			// 
			// textBox_Textmargin
			// 
			this.textBox_Textmargin.Location = new System.Drawing.Point(624, 185);
			this.textBox_Textmargin.Name = "textBox_Textmargin";
			this.textBox_Textmargin.Size = new System.Drawing.Size(144, 22);
			this.textBox_Textmargin.TabIndex = 39;
			this.textBox_Textmargin.Text = "0";
			// 
			// textBox_Leftmargin
			// 
			this.textBox_Leftmargin.Location = new System.Drawing.Point(624, 155);
			this.textBox_Leftmargin.Name = "textBox_Leftmargin";
			this.textBox_Leftmargin.Size = new System.Drawing.Size(144, 22);
			this.textBox_Leftmargin.TabIndex = 38;
			this.textBox_Leftmargin.Text = "200";
			// 
			// textBox_Topmargin
			// 
			this.textBox_Topmargin.Location = new System.Drawing.Point(624, 126);
			this.textBox_Topmargin.Name = "textBox_Topmargin";
			this.textBox_Topmargin.Size = new System.Drawing.Size(144, 22);
			this.textBox_Topmargin.TabIndex = 37;
			this.textBox_Topmargin.Text = "200";
			// 
			// textBox_Topcommenttopmargin
			// 
			this.textBox_Topcommenttopmargin.Location = new System.Drawing.Point(624, 92);
			this.textBox_Topcommenttopmargin.Name = "textBox_Topcommenttopmargin";
			this.textBox_Topcommenttopmargin.Size = new System.Drawing.Size(144, 22);
			this.textBox_Topcommenttopmargin.TabIndex = 36;
			this.textBox_Topcommenttopmargin.Text = "0";
			// 
			// textBox_Topcommentleftmargin
			// 
			this.textBox_Topcommentleftmargin.Location = new System.Drawing.Point(624, 62);
			this.textBox_Topcommentleftmargin.Name = "textBox_Topcommentleftmargin";
			this.textBox_Topcommentleftmargin.Size = new System.Drawing.Size(144, 22);
			this.textBox_Topcommentleftmargin.TabIndex = 35;
			this.textBox_Topcommentleftmargin.Text = "0";
			// 
			// comboBox_Fontname
			// 
			this.comboBox_Fontname.Items.AddRange(new object[] {
																   "Times New Roman",
																   "Arial, Helvetica, sans-serif",
																   "Arial",
																   "Verdana"});
			this.comboBox_Fontname.Location = new System.Drawing.Point(163, 305);
			this.comboBox_Fontname.Name = "comboBox_Fontname";
			this.comboBox_Fontname.Size = new System.Drawing.Size(144, 24);
			this.comboBox_Fontname.TabIndex = 33;
			this.comboBox_Fontname.Text = "Times New Roman";
			// 
			// comboBox_Forecolor
			// 
			this.comboBox_Forecolor.Items.AddRange(new object[] {
																	"White",
																	"Blue",
																	"Yellow",
																	"Red",
																	"Gray",
																	"Green"});
			this.comboBox_Forecolor.Location = new System.Drawing.Point(163, 237);
			this.comboBox_Forecolor.Name = "comboBox_Forecolor";
			this.comboBox_Forecolor.Size = new System.Drawing.Size(144, 24);
			this.comboBox_Forecolor.TabIndex = 32;
			this.comboBox_Forecolor.Text = "Black";
			// 
			// textBox_Topcomment
			// 
			this.textBox_Topcomment.Location = new System.Drawing.Point(624, 28);
			this.textBox_Topcomment.Name = "textBox_Topcomment";
			this.textBox_Topcomment.Size = new System.Drawing.Size(144, 22);
			this.textBox_Topcomment.TabIndex = 31;
			this.textBox_Topcomment.Text = "ASP.NET Control Demo";
			// 
			// textBox_Ratio
			// 
			this.textBox_Ratio.Location = new System.Drawing.Point(163, 367);
			this.textBox_Ratio.Name = "textBox_Ratio";
			this.textBox_Ratio.Size = new System.Drawing.Size(144, 22);
			this.textBox_Ratio.TabIndex = 30;
			this.textBox_Ratio.Text = "3";
			// 
			// textBox_Narrowbarwidth
			// 
			this.textBox_Narrowbarwidth.Location = new System.Drawing.Point(163, 203);
			this.textBox_Narrowbarwidth.Name = "textBox_Narrowbarwidth";
			this.textBox_Narrowbarwidth.Size = new System.Drawing.Size(144, 22);
			this.textBox_Narrowbarwidth.TabIndex = 29;
			this.textBox_Narrowbarwidth.Text = "13";
			// 
			// textBox_Barheight
			// 
			this.textBox_Barheight.Location = new System.Drawing.Point(163, 166);
			this.textBox_Barheight.Name = "textBox_Barheight";
			this.textBox_Barheight.Size = new System.Drawing.Size(144, 22);
			this.textBox_Barheight.TabIndex = 28;
			this.textBox_Barheight.Text = "1000";
			// 
			// textBox_Height
			// 
			this.textBox_Height.Location = new System.Drawing.Point(163, 92);
			this.textBox_Height.Name = "textBox_Height";
			this.textBox_Height.Size = new System.Drawing.Size(144, 22);
			this.textBox_Height.TabIndex = 27;
			this.textBox_Height.Text = "150";
			// 
			// textBox_Text
			// 
			this.textBox_Text.Location = new System.Drawing.Point(163, 50);
			this.textBox_Text.Name = "textBox_Text";
			this.textBox_Text.Size = new System.Drawing.Size(144, 22);
			this.textBox_Text.TabIndex = 26;
			this.textBox_Text.Text = "123456789";
			// 
			// comboBox_Rotation
			// 
			this.comboBox_Rotation.Items.AddRange(new object[] {
																   "Zero_Degree",
																   "90_Degree",
																   "180_Degree",
																   "270_Degree"});
			this.comboBox_Rotation.Location = new System.Drawing.Point(624, 332);
			this.comboBox_Rotation.Name = "comboBox_Rotation";
			this.comboBox_Rotation.Size = new System.Drawing.Size(145, 24);
			this.comboBox_Rotation.TabIndex = 25;
			this.comboBox_Rotation.Text = "Zero_Degree";
			// 
			// comboBox_Addcheckdigittotext
			// 
			this.comboBox_Addcheckdigittotext.Items.AddRange(new object[] {
																			  "True",
																			  "False"});
			this.comboBox_Addcheckdigittotext.Location = new System.Drawing.Point(624, 295);
			this.comboBox_Addcheckdigittotext.Name = "comboBox_Addcheckdigittotext";
			this.comboBox_Addcheckdigittotext.Size = new System.Drawing.Size(145, 24);
			this.comboBox_Addcheckdigittotext.TabIndex = 24;
			this.comboBox_Addcheckdigittotext.Text = "True";
			// 
			// comboBox_Addcheckdigit
			// 
			this.comboBox_Addcheckdigit.Items.AddRange(new object[] {
																		"True",
																		"False"});
			this.comboBox_Addcheckdigit.Location = new System.Drawing.Point(624, 258);
			this.comboBox_Addcheckdigit.Name = "comboBox_Addcheckdigit";
			this.comboBox_Addcheckdigit.Size = new System.Drawing.Size(145, 24);
			this.comboBox_Addcheckdigit.TabIndex = 23;
			this.comboBox_Addcheckdigit.Text = "True";
			// 
			// comboBox_Showtext
			// 
			this.comboBox_Showtext.Items.AddRange(new object[] {
																   "True",
																   "False"});
			this.comboBox_Showtext.Location = new System.Drawing.Point(624, 222);
			this.comboBox_Showtext.Name = "comboBox_Showtext";
			this.comboBox_Showtext.Size = new System.Drawing.Size(145, 24);
			this.comboBox_Showtext.TabIndex = 22;
			this.comboBox_Showtext.Text = "True";
			// 
			// comboBox_Symbology
			// 
			this.comboBox_Symbology.Items.AddRange(new object[] {
																	"Code 39",
																	"Code 39 FULL ASCII",
																	"Code 93",
																	"UPC-A",
																	"EAN 13",
																	"EAN 8",
																	"UPC-E",
																	"BOOKLAND",
																	"CODE 128",
																	"UCC/EAN 128",
																	"INDUSTRIAL 2 OF 5",
																	"INTERLEAVED 2 OF 5",
																	"CODE  11",
																	"CODABAR",
																	"MSI-PLESSEY",
																	"Postnet",
																	"PDF417",
																	"DataMatrix"});
			this.comboBox_Symbology.Location = new System.Drawing.Point(163, 18);
			this.comboBox_Symbology.Name = "comboBox_Symbology";
			this.comboBox_Symbology.Size = new System.Drawing.Size(145, 24);
			this.comboBox_Symbology.TabIndex = 21;
			this.comboBox_Symbology.Text = "PDF417";
			// 
			// label_Rotation
			// 
			this.label_Rotation.Location = new System.Drawing.Point(422, 342);
			this.label_Rotation.Name = "label_Rotation";
			this.label_Rotation.Size = new System.Drawing.Size(120, 18);
			this.label_Rotation.TabIndex = 20;
			this.label_Rotation.Text = "Rotation";
			// 
			// label_Addcheckditittotext
			// 
			this.label_Addcheckditittotext.Location = new System.Drawing.Point(422, 305);
			this.label_Addcheckditittotext.Name = "label_Addcheckditittotext";
			this.label_Addcheckditittotext.Size = new System.Drawing.Size(192, 18);
			this.label_Addcheckditittotext.TabIndex = 19;
			this.label_Addcheckditittotext.Text = "Add Check Digit To HR Text";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(422, 268);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 18);
			this.label1.TabIndex = 18;
			this.label1.Text = "Add Check Digit";
			// 
			// Label_Showhrtext
			// 
			this.Label_Showhrtext.Location = new System.Drawing.Point(422, 231);
			this.Label_Showhrtext.Name = "Label_Showhrtext";
			this.Label_Showhrtext.Size = new System.Drawing.Size(120, 18);
			this.Label_Showhrtext.TabIndex = 17;
			this.Label_Showhrtext.Text = "Show HR Text";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(422, 194);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(154, 18);
			this.label5.TabIndex = 16;
			this.label5.Text = "HR Text Margin";
			// 
			// label_Barleftmargin
			// 
			this.label_Barleftmargin.Location = new System.Drawing.Point(422, 160);
			this.label_Barleftmargin.Name = "label_Barleftmargin";
			this.label_Barleftmargin.Size = new System.Drawing.Size(164, 15);
			this.label_Barleftmargin.TabIndex = 15;
			this.label_Barleftmargin.Text = "Barcode Left Margin";
			// 
			// label_Bartopmargin
			// 
			this.label_Bartopmargin.Location = new System.Drawing.Point(422, 129);
			this.label_Bartopmargin.Name = "label_Bartopmargin";
			this.label_Bartopmargin.Size = new System.Drawing.Size(164, 19);
			this.label_Bartopmargin.TabIndex = 14;
			this.label_Bartopmargin.Text = "Barcode Top Margin";
			// 
			// label_Barratio
			// 
			this.label_Barratio.Location = new System.Drawing.Point(13, 369);
			this.label_Barratio.Name = "label_Barratio";
			this.label_Barratio.Size = new System.Drawing.Size(120, 16);
			this.label_Barratio.TabIndex = 13;
			this.label_Barratio.Text = "Bar Ratio";
			// 
			// label_Topcommenttopmargin
			// 
			this.label_Topcommenttopmargin.Location = new System.Drawing.Point(422, 96);
			this.label_Topcommenttopmargin.Name = "label_Topcommenttopmargin";
			this.label_Topcommenttopmargin.Size = new System.Drawing.Size(202, 18);
			this.label_Topcommenttopmargin.TabIndex = 12;
			this.label_Topcommenttopmargin.Text = "Topcomment Top Margin";
			// 
			// label_Topcommentleftmargin
			// 
			this.label_Topcommentleftmargin.Location = new System.Drawing.Point(422, 63);
			this.label_Topcommentleftmargin.Name = "label_Topcommentleftmargin";
			this.label_Topcommentleftmargin.Size = new System.Drawing.Size(192, 19);
			this.label_Topcommentleftmargin.TabIndex = 11;
			this.label_Topcommentleftmargin.Text = "Topcomment Left Margin";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(424, 28);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(120, 18);
			this.label10.TabIndex = 10;
			this.label10.Text = "Top Comment";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(10, 336);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(120, 18);
			this.label9.TabIndex = 9;
			this.label9.Text = "Font Size";
			// 
			// label_Fontname
			// 
			this.label_Fontname.Location = new System.Drawing.Point(10, 308);
			this.label_Fontname.Name = "label_Fontname";
			this.label_Fontname.Size = new System.Drawing.Size(120, 17);
			this.label_Fontname.TabIndex = 8;
			this.label_Fontname.Text = "Font Name";
			// 
			// label_Forecolor
			// 
			this.label_Forecolor.Location = new System.Drawing.Point(10, 239);
			this.label_Forecolor.Name = "label_Forecolor";
			this.label_Forecolor.Size = new System.Drawing.Size(120, 18);
			this.label_Forecolor.TabIndex = 7;
			this.label_Forecolor.Text = "Fore Color";
			// 
			// label_Narrowbarwidth
			// 
			this.label_Narrowbarwidth.Location = new System.Drawing.Point(10, 203);
			this.label_Narrowbarwidth.Name = "label_Narrowbarwidth";
			this.label_Narrowbarwidth.Size = new System.Drawing.Size(144, 19);
			this.label_Narrowbarwidth.TabIndex = 6;
			this.label_Narrowbarwidth.Text = "Narrow Bar Width";
			// 
			// label_Barheight
			// 
			this.label_Barheight.Location = new System.Drawing.Point(10, 167);
			this.label_Barheight.Name = "label_Barheight";
			this.label_Barheight.Size = new System.Drawing.Size(134, 19);
			this.label_Barheight.TabIndex = 5;
			this.label_Barheight.Text = "Barcode Height";
			// 
			// label_Imagewidth
			// 
			this.label_Imagewidth.Location = new System.Drawing.Point(10, 129);
			this.label_Imagewidth.Name = "label_Imagewidth";
			this.label_Imagewidth.Size = new System.Drawing.Size(120, 19);
			this.label_Imagewidth.TabIndex = 4;
			this.label_Imagewidth.Text = "Image Width(Pixel)";
			// 
			// label_Imageheight
			// 
			this.label_Imageheight.Location = new System.Drawing.Point(10, 92);
			this.label_Imageheight.Name = "label_Imageheight";
			this.label_Imageheight.Size = new System.Drawing.Size(124, 19);
			this.label_Imageheight.TabIndex = 3;
			this.label_Imageheight.Text = "Image Height(Pixel)";
			// 
			// label_Text
			// 
			this.label_Text.Location = new System.Drawing.Point(10, 53);
			this.label_Text.Name = "label_Text";
			this.label_Text.Size = new System.Drawing.Size(120, 19);
			this.label_Text.TabIndex = 2;
			this.label_Text.Text = "Text";
			// 
			// label_Symbology
			// 
			this.label_Symbology.Location = new System.Drawing.Point(10, 21);
			this.label_Symbology.Name = "label_Symbology";
			this.label_Symbology.Size = new System.Drawing.Size(120, 16);
			this.label_Symbology.TabIndex = 1;
			this.label_Symbology.Text = "Symbology";
			// 
			// button_Createbarcode
			// 
			this.button_Createbarcode.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.button_Createbarcode.Location = new System.Drawing.Point(0, 406);
			this.button_Createbarcode.Name = "button_Createbarcode";
			this.button_Createbarcode.Size = new System.Drawing.Size(816, 27);
			this.button_Createbarcode.TabIndex = 0;
			this.button_Createbarcode.Text = "Click Here To Create New Barcode";
			this.button_Createbarcode.Click += new System.EventHandler(this.button_Createbarcode_Click);
			// 
			// textBox_Path
			// 
			this.textBox_Path.Location = new System.Drawing.Point(48, 203);
			this.textBox_Path.Name = "textBox_Path";
			this.textBox_Path.Size = new System.Drawing.Size(120, 22);
			this.textBox_Path.TabIndex = 8;
			this.textBox_Path.Text = "c:\\test.jpg";
			// 
			// comboBox_Format
			// 
			this.comboBox_Format.Items.AddRange(new object[] {
																 "Bmp ",
																 "Emf ",
																 "Gif ",
																 "Jpeg ",
																 "Png ",
																 "Tiff",
																 "Wmf ",
																 ""});
			this.comboBox_Format.Location = new System.Drawing.Point(173, 203);
			this.comboBox_Format.Name = "comboBox_Format";
			this.comboBox_Format.Size = new System.Drawing.Size(96, 24);
			this.comboBox_Format.TabIndex = 9;
			this.comboBox_Format.Text = "Jpeg ";
			// 
			// groupBox2
			// 
			this.groupBox2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.groupBox2.Controls.Add(this.easeWinControl1);
			this.groupBox2.Location = new System.Drawing.Point(48, 9);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(816, 185);
			this.groupBox2.TabIndex = 10;
			this.groupBox2.TabStop = false;
			// 
			// easeWinControl1
			// 
			this.easeWinControl1.BarHeight = 1000;
			this.easeWinControl1.DataMatrixModuleSize = 23;
			this.easeWinControl1.LeftMargin = 200;
			this.easeWinControl1.Location = new System.Drawing.Point(250, 9);
			this.easeWinControl1.Name = "easeWinControl1";
			this.easeWinControl1.NarrowBarWidth = 10;
			this.easeWinControl1.PDFAspectRatio = 1;
			this.easeWinControl1.PDFModuleHeight = 30;
			this.easeWinControl1.PDFModuleWidth = 10;
			this.easeWinControl1.Size = new System.Drawing.Size(206, 87);
			this.easeWinControl1.SymbologyID = EaseSoftBarcode.Symbology.PDF417;
			this.easeWinControl1.TabIndex = 0;
			this.easeWinControl1.TextAlignment = EaseSoftBarcode.TextAlignment.AlignCenter;
			this.easeWinControl1.TextMargin = 0;
			this.easeWinControl1.TopCommentLeftMargin = 0;
			this.easeWinControl1.TopCommentTopMargin = 0;
			this.easeWinControl1.TopMargin = 200;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.BackColor = System.Drawing.SystemColors.ScrollBar;
			this.ClientSize = new System.Drawing.Size(902, 689);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.comboBox_Format);
			this.Controls.Add(this.textBox_Path);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.button_print);
			this.Controls.Add(this.button_printpreview);
			this.Controls.Add(this.button_save);
			this.Name = "Form1";
			this.Text = "EaseSoft Barcode Control Demo";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Blocks on the message loop until the form closes.
			Application.Run( new Form1() );
		}

		private void button_save_Click(object sender, System.EventArgs e)
		{
			System.Drawing.Imaging.ImageFormat picFormat;

			// The cases follow the item order set in InitializeComponent. Any other index, such as
			// 7 for the empty entry or -1 when nothing is selected, saves as Bmp. The path text is
			// used unchanged, so its extension need not match the chosen format.
			switch(comboBox_Format.SelectedIndex)
			{ 
				case 0:picFormat=System.Drawing.Imaging.ImageFormat.Bmp;
					break;	
				case 1:picFormat=System.Drawing.Imaging.ImageFormat.Emf;
					break;	
				case 2:picFormat=System.Drawing.Imaging.ImageFormat.Gif;
					break;	
				case 3:picFormat=System.Drawing.Imaging.ImageFormat.Jpeg;
					break;	
				case 4:picFormat=System.Drawing.Imaging.ImageFormat.Png;
					break;	
				case 5:picFormat=System.Drawing.Imaging.ImageFormat.Tiff;
					break;	
				case 6:picFormat=System.Drawing.Imaging.ImageFormat.Wmf;
					break;
				default:picFormat=System.Drawing.Imaging.ImageFormat.Bmp;
					break;

			}
			try
			{
				// Errors from an invalid path or a denied write are caught and shown in a message
				// box.
				easeWinControl1.Picture.Save(textBox_Path.Text,picFormat);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message); 
			}
		}

		/// <summary>
		/// Draws the current barcode once at offset 40,100 on the page. HasMorePages is left false,
		/// so the document is always one page.
		/// </summary>
		private void PrintPageEventHandler(object obj,System.Drawing.Printing.PrintPageEventArgs ev)
		{
			Graphics g=ev.Graphics;
			g.DrawImage(easeWinControl1.Picture,40,100);
		}

		private void button_printpreview_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Removing the handler first is a no-op when it isn't attached, and it keeps
				// exactly one subscription. Without it, each click would add another handler and
				// the barcode would be drawn repeatedly on the same page.
				printDocument1.PrintPage -=new PrintPageEventHandler(this.PrintPageEventHandler); 
				printDocument1.PrintPage +=new PrintPageEventHandler(this.PrintPageEventHandler); 
				// The preview renders through the same document, calling PrintPageEventHandler to
				// build its pages while the modal dialog is shown.
				printPreviewDialog1.Document=printDocument1;
				printDocument1.DocumentName=" EaseSoft Barcode Print Test";
				printPreviewDialog1.ShowDialog();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message); 
			}
		}

		private void button_print_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Same single-subscription step as the preview. The document is then printed
				// straight to its printer settings without showing a print dialog.
				printDocument1.PrintPage -=new PrintPageEventHandler(this.PrintPageEventHandler); 
				printDocument1.PrintPage +=new PrintPageEventHandler(this.PrintPageEventHandler); 
				printDocument1.DocumentName=" EaseSoft Barcode Print Test";
				printDocument1.Print();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message); 
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			IDataObject IData=new DataObject();

			Bitmap bitmap1=easeWinControl1.Picture;
			// The autoConvert argument lets readers ask for the bitmap in other compatible
			// clipboard formats.
			IData.SetData(System.Windows.Forms.DataFormats.Bitmap,true,bitmap1);

			// Passing true keeps the data on the clipboard after the application exits.
			Clipboard.SetDataObject(IData,true);
		}	

		private void button_Createbarcode_Click(object sender, System.EventArgs e)
		{
			// Placeholder only: the try block overwrites it before use, and the font is never
			// built from this value if the conversion fails.
			int fontsize=10;
			EaseSoftBarcode.Symbology symbology;
			EaseSoftBarcode.Rotation rotation;

			// Indexes follow the four rotation items in order. No selection (-1) falls back to no
			// rotation.
			switch( comboBox_Rotation.SelectedIndex)
			{
				case 0:rotation=EaseSoftBarcode.Rotation.Zero_Degree;break;
				case 1:rotation=EaseSoftBarcode.Rotation.NinetyDegree;break;
				case 2:rotation=EaseSoftBarcode.Rotation.OneEightyDegree;break;
				case 3:rotation=EaseSoftBarcode.Rotation.TwoSeventyDegree;break;
				default:rotation=EaseSoftBarcode.Rotation.Zero_Degree;break;
			}
			// Indexes follow the 18 symbology entries in InitializeComponent. A typed name that
			// matches no item gives -1 and falls back to Code_39.
			switch( comboBox_Symbology.SelectedIndex)
			{
				case 0:symbology=EaseSoftBarcode.Symbology.Code_39;break;
				case 1:symbology=EaseSoftBarcode.Symbology.Code_39A;break;
				case 2:symbology=EaseSoftBarcode.Symbology.Code_93;break;
				case 3:symbology=EaseSoftBarcode.Symbology.UPC_A;break;
				case 4:symbology=EaseSoftBarcode.Symbology.EAN_13;break;
				case 5:symbology=EaseSoftBarcode.Symbology.EAN_8;break;
				case 6:symbology=EaseSoftBarcode.Symbology.UPC_E;break;
				case 7:symbology=EaseSoftBarcode.Symbology.BOOKLAND;break;
				case 8:symbology=EaseSoftBarcode.Symbology.Code_128;break;
				case 9:symbology=EaseSoftBarcode.Symbology.Code_128EAN;break;
				case 10:symbology=EaseSoftBarcode.Symbology.Industrial_2_of_5;break;
				case 11:symbology=EaseSoftBarcode.Symbology.Interleaved_2_of_5;break;
				case 12:symbology=EaseSoftBarcode.Symbology.Code_11;break;
				case 13:symbology=EaseSoftBarcode.Symbology.CODABAR;break;
				case 14:symbology=EaseSoftBarcode.Symbology.MSI_PLESSEY;break;
				case 15:symbology=EaseSoftBarcode.Symbology.Postnet;break;
				case 16:symbology=EaseSoftBarcode.Symbology.PDF417;break;
				case 17:symbology=EaseSoftBarcode.Symbology.DataMatrix;break;
				default:symbology=EaseSoftBarcode.Symbology.Code_39;break;
			}
			// Set before the try block, so the symbology and text apply even when a numeric field
			// fails to convert.
			easeWinControl1.SymbologyID= symbology;
			easeWinControl1.TextToEncode=textBox_Text.Text;
			// Each conversion can throw, and the first failure ends this block. The settings
			// already made stay applied and every later one keeps its previous value. For example,
			// "abc" in the ratio box keeps the new font but leaves resolution, size, bar sizes and
			// margins unchanged. The catch shows the error to the user.
			try{
				fontsize=System.Convert.ToInt32(textBox_Fontsize.Text);
				// Only the first family of a comma list is used, so "Arial, Helvetica, sans-serif"
				// becomes "Arial". The size is in points.
				easeWinControl1.Font=new Font(comboBox_Fontname.Text.Split(',')[0].Trim(),fontsize);
				easeWinControl1.Ratio=System.Convert.ToInt32(textBox_Ratio.Text);				
				easeWinControl1.ResolutionDPI=System.Convert.ToInt32(textBox_Resolution.Text);	
				// Height is read before width, but Size takes width first: the defaults 150 and
				// 240 give Size(240,150).
				int iheight=System.Convert.ToInt32(textBox_Height.Text);
				int iwidth=System.Convert.ToInt32(textBox_Width.Text);
				easeWinControl1.Size=new System.Drawing.Size(iwidth,iheight);
				easeWinControl1.BarHeight=System.Convert.ToDouble(textBox_Barheight.Text);			
				easeWinControl1.NarrowBarWidth=System.Convert.ToDouble(textBox_Narrowbarwidth.Text);		
				easeWinControl1.TopMargin=System.Convert.ToDouble(textBox_Topmargin.Text);
				easeWinControl1.LeftMargin=System.Convert.ToDouble(textBox_Leftmargin.Text);		
				easeWinControl1.TextMargin=System.Convert.ToDouble(textBox_Textmargin.Text);				
				easeWinControl1.TopCommentTopMargin=System.Convert.ToDouble(textBox_Topcommenttopmargin.Text);
				easeWinControl1.TopCommentLeftMargin=System.Convert.ToDouble(textBox_Topcommentleftmargin.Text);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message); 
			}
			// These lines run whether or not the try block failed. Color.FromName gives a colour
			// with all ARGB components zero for an unknown name, so a mistyped colour does not
			// throw.
			easeWinControl1.ForeColor=Color.FromName(comboBox_Forecolor.Text);
			easeWinControl1.BackColor=Color.FromName(comboBox_Backcolor.Text);
			// Index 0 is the "True" item. Selecting "False", or typing text that matches no item,
			// gives false.
			easeWinControl1.ShowText=(comboBox_Showtext.SelectedIndex==0);
			easeWinControl1.AddCheckDigit=(comboBox_Addcheckdigit.SelectedIndex==0);
			easeWinControl1.AddCheckDigitToText=(comboBox_Addcheckdigittotext.SelectedIndex==0);
			easeWinControl1.Rotation=rotation;
			easeWinControl1.TopComment=textBox_Topcomment.Text;
		}
	}
}
