/*
 * Looks up scanned or typed barcodes on Amazon's XML web service and shows the product details in
 * a Windows Forms window. Keystrokes reach BarcodeForm_KeyDown before any control and build an ID
 * in textBoxId; Enter hands it to Search, which corrects and classifies the code, queries the
 * service and fills the form through ParseXML or, for an ID already looked up, ParseHash. Found
 * items are kept in itemHolder and listed by ID in listBoxItems, and selecting a row shows the
 * stored item again. The constructor loads items.txt and amazon.txt from the startup folder, and
 * Dispose writes them back.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Text;
using System.Xml;

namespace BarcodeSample
{
  /// <summary>
  /// BarcodeForm の概要の説明です。
  /// </summary>
  public class BarcodeForm : System.Windows.Forms.Form
  {
    private System.Windows.Forms.TextBox textBoxId;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox textBoxKind;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TextBox textBoxTitle;
    private System.Windows.Forms.TextBox textBoxAuthor;
    private System.Windows.Forms.TextBox textBoxPublisher;
    private System.Windows.Forms.TextBox textBoxYear;
    private System.Windows.Forms.TextBox textBoxCost;
    private System.Windows.Forms.PictureBox pictureBoxImage;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.CheckBox checkBoxAmazonEnabled;
    private System.Windows.Forms.CheckBox checkBoxSave;
    private System.Windows.Forms.TextBox textBoxAmazonId;
    private System.Windows.Forms.TextBox textBoxAmazonToken;
    private System.Windows.Forms.TextBox textBoxMessage;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.TextBox textBoxASIN;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.ListBox listBoxItems;
    private System.Windows.Forms.Label label13;

    /// <summary>
    /// Copy of checkBoxDebug; PrintDebug writes to the message box only while it is true.
    /// </summary>
    private bool Debug = false;
    /// <summary>
    /// Copy of checkBoxSave; while false, SaveItems leaves items.txt as it is.
    /// </summary>
    private bool SaveEnabled = true;
    /// <summary>
    /// Copy of checkBoxAmazonEnabled; while false, SaveAmazonSetting deletes amazon.txt instead of
    /// writing it.
    /// </summary>
    private bool AmazonSaveEnabled =  true;
    /// <summary>
    /// SaveItems writes and LoadItems reads items.txt with this one encoding, so the two always
    /// agree.
    /// </summary>
    private System.Text.Encoding itemFileCode = System.Text.Encoding.Unicode;
    private string itemFileName = Path.Combine(Application.StartupPath, "items.txt");
    private string amazonFileName = Path.Combine(Application.StartupPath, "amazon.txt");
    private string noImageFileName = Path.Combine(Application.StartupPath, "noimage.jpg");
    /// <summary>
    /// ID to Item cache. ParseXML, LoadItems and the Delete key add or remove the same ID here and
    /// in listBoxItems, keeping both in step.
    /// </summary>
    private Hashtable itemHolder = new Hashtable();
    /// <summary>
    /// Set while SelectedIndexChanged is running so that the handler does not run again inside
    /// itself.
    /// </summary>
    private bool listBoxChanging = false;
    /// <summary>
    /// Set while the Delete key removes a row, so that the selection change caused by the removal
    /// loads no item.
    /// </summary>
    private bool listBoxDeleting = false;
    /// <summary>
    /// True from the first digit typed or pasted until Enter or Esc. While it is true, list
    /// selections, including the one ParseXML makes after a search, do not reload the form.
    /// </summary>
    private bool textBoxIdUpdating = false;
    /// <summary>
    /// True once textBoxId holds a finished ID, after a search, a paste or UpdateComponents; the
    /// next digit or paste then clears the box first.
    /// </summary>
    private bool inputEndFlag = false;
    private CheckBox checkBoxDebug;
    private System.ComponentModel.Container components = null;

    public BarcodeForm()
    {
      //
      // Windows フォーム デザイナ サポートに必要です。
      //
      InitializeComponent();

      // InitializeComponent sets Checked before it attaches the CheckedChanged handlers, so the
      // handlers never ran and the flags are copied here.
      Debug = checkBoxDebug.Checked;
      AmazonSaveEnabled = checkBoxAmazonEnabled.Checked;
      SaveEnabled = checkBoxSave.Checked;

      // Both loads fill controls, so they must run after InitializeComponent.
      LoadItems();
      LoadAmazonSetting();
    }

    /// <summary>
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Saving happens here because the form's text boxes can still be read before components are
      // disposed.
      SaveItems();
      SaveAmazonSetting();

      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows フォーム デザイナで生成されたコード 
    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      this.textBoxId = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.textBoxKind = new System.Windows.Forms.TextBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label11 = new System.Windows.Forms.Label();
      this.textBoxASIN = new System.Windows.Forms.TextBox();
      this.pictureBoxImage = new System.Windows.Forms.PictureBox();
      this.label8 = new System.Windows.Forms.Label();
      this.textBoxCost = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.textBoxYear = new System.Windows.Forms.TextBox();
      this.textBoxPublisher = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.textBoxAuthor = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.textBoxTitle = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.checkBoxAmazonEnabled = new System.Windows.Forms.CheckBox();
      this.textBoxAmazonToken = new System.Windows.Forms.TextBox();
      this.label10 = new System.Windows.Forms.Label();
      this.textBoxAmazonId = new System.Windows.Forms.TextBox();
      this.label9 = new System.Windows.Forms.Label();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.checkBoxDebug = new System.Windows.Forms.CheckBox();
      this.checkBoxSave = new System.Windows.Forms.CheckBox();
      this.textBoxMessage = new System.Windows.Forms.TextBox();
      this.label12 = new System.Windows.Forms.Label();
      this.listBoxItems = new System.Windows.Forms.ListBox();
      this.label13 = new System.Windows.Forms.Label();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.SuspendLayout();
      // 
      // textBoxId
      // 
      this.textBoxId.Location = new System.Drawing.Point(112, 16);
      this.textBoxId.Name = "textBoxId";
      this.textBoxId.ReadOnly = true;
      this.textBoxId.Size = new System.Drawing.Size(128, 19);
      this.textBoxId.TabIndex = 0;
      this.textBoxId.Text = "";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(72, 16);
      this.label1.TabIndex = 1;
      this.label1.Text = "バーコードID";
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 48);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(88, 16);
      this.label2.TabIndex = 3;
      this.label2.Text = "バーコードの種類";
      // 
      // textBoxKind
      // 
      this.textBoxKind.Location = new System.Drawing.Point(112, 48);
      this.textBoxKind.Name = "textBoxKind";
      this.textBoxKind.ReadOnly = true;
      this.textBoxKind.Size = new System.Drawing.Size(128, 19);
      this.textBoxKind.TabIndex = 1;
      this.textBoxKind.Text = "";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this.label11,
																			this.textBoxASIN,
																			this.pictureBoxImage,
																			this.label8,
																			this.textBoxCost,
																			this.label7,
																			this.textBoxYear,
																			this.textBoxPublisher,
																			this.label5,
																			this.textBoxAuthor,
																			this.label4,
																			this.label3,
																			this.textBoxTitle,
																			this.label6});
      this.groupBox1.Location = new System.Drawing.Point(256, 8);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(216, 296);
      this.groupBox1.TabIndex = 5;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "詳細情報";
      // 
      // label11
      // 
      this.label11.Location = new System.Drawing.Point(18, 16);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(48, 16);
      this.label11.TabIndex = 13;
      this.label11.Text = "ASIN";
      // 
      // textBoxASIN
      // 
      this.textBoxASIN.Location = new System.Drawing.Point(96, 16);
      this.textBoxASIN.Name = "textBoxASIN";
      this.textBoxASIN.ReadOnly = true;
      this.textBoxASIN.TabIndex = 7;
      this.textBoxASIN.Text = "";
      // 
      // pictureBoxImage
      // 
      this.pictureBoxImage.Location = new System.Drawing.Point(96, 168);
      this.pictureBoxImage.Name = "pictureBoxImage";
      this.pictureBoxImage.Size = new System.Drawing.Size(112, 120);
      this.pictureBoxImage.TabIndex = 11;
      this.pictureBoxImage.TabStop = false;
      // 
      // label8
      // 
      this.label8.Location = new System.Drawing.Point(16, 160);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(64, 16);
      this.label8.TabIndex = 10;
      this.label8.Text = "画像";
      // 
      // textBoxCost
      // 
      this.textBoxCost.Location = new System.Drawing.Point(96, 136);
      this.textBoxCost.Name = "textBoxCost";
      this.textBoxCost.ReadOnly = true;
      this.textBoxCost.TabIndex = 12;
      this.textBoxCost.Text = "";
      // 
      // label7
      // 
      this.label7.Location = new System.Drawing.Point(16, 136);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(40, 16);
      this.label7.TabIndex = 8;
      this.label7.Text = "価格";
      // 
      // textBoxYear
      // 
      this.textBoxYear.Location = new System.Drawing.Point(96, 112);
      this.textBoxYear.Name = "textBoxYear";
      this.textBoxYear.ReadOnly = true;
      this.textBoxYear.TabIndex = 11;
      this.textBoxYear.Text = "";
      // 
      // textBoxPublisher
      // 
      this.textBoxPublisher.Location = new System.Drawing.Point(96, 88);
      this.textBoxPublisher.Name = "textBoxPublisher";
      this.textBoxPublisher.ReadOnly = true;
      this.textBoxPublisher.TabIndex = 10;
      this.textBoxPublisher.Text = "";
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(16, 88);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(56, 16);
      this.label5.TabIndex = 4;
      this.label5.Text = "出版社";
      //
      // textBoxAuthor
      // 
      this.textBoxAuthor.Location = new System.Drawing.Point(96, 64);
      this.textBoxAuthor.Name = "textBoxAuthor";
      this.textBoxAuthor.ReadOnly = true;
      this.textBoxAuthor.TabIndex = 9;
      this.textBoxAuthor.Text = "";
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(16, 64);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(56, 16);
      this.label4.TabIndex = 2;
      this.label4.Text = "作者";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(16, 40);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(48, 16);
      this.label3.TabIndex = 1;
      this.label3.Text = "タイトル";
      // 
      // textBoxTitle
      // 
      this.textBoxTitle.Location = new System.Drawing.Point(96, 40);
      this.textBoxTitle.Name = "textBoxTitle";
      this.textBoxTitle.ReadOnly = true;
      this.textBoxTitle.TabIndex = 8;
      this.textBoxTitle.Text = "";
      // 
      // label6
      // 
      this.label6.Location = new System.Drawing.Point(16, 112);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(72, 16);
      this.label6.TabIndex = 6;
      this.label6.Text = "発行年月日";
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this.checkBoxAmazonEnabled,
																			this.textBoxAmazonToken,
																			this.label10,
																			this.textBoxAmazonId,
																			this.label9});
      this.groupBox2.Location = new System.Drawing.Point(8, 96);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(232, 120);
      this.groupBox2.TabIndex = 3;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Amazon関連の設定";
      // 
      // checkBoxAmazonEnabled
      // 
      this.checkBoxAmazonEnabled.Checked = true;
      this.checkBoxAmazonEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxAmazonEnabled.Location = new System.Drawing.Point(8, 88);
      this.checkBoxAmazonEnabled.Name = "checkBoxAmazonEnabled";
      this.checkBoxAmazonEnabled.Size = new System.Drawing.Size(168, 24);
      this.checkBoxAmazonEnabled.TabIndex = 4;
      this.checkBoxAmazonEnabled.Text = "アマゾンIDとTokenを保存する";
      this.checkBoxAmazonEnabled.CheckedChanged += new System.EventHandler(this.checkBoxAmazonEnabled_CheckedChanged);
      // 
      // textBoxAmazonToken
      // 
      this.textBoxAmazonToken.Location = new System.Drawing.Point(112, 64);
      this.textBoxAmazonToken.Name = "textBoxAmazonToken";
      this.textBoxAmazonToken.Size = new System.Drawing.Size(112, 19);
      this.textBoxAmazonToken.TabIndex = 3;
      this.textBoxAmazonToken.Text = "";
      // 
      // label10
      // 
      this.label10.Location = new System.Drawing.Point(8, 64);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(104, 16);
      this.label10.TabIndex = 2;
      this.label10.Text = "Developer Token";
      // 
      // textBoxAmazonId
      // 
      this.textBoxAmazonId.Location = new System.Drawing.Point(112, 32);
      this.textBoxAmazonId.Name = "textBoxAmazonId";
      this.textBoxAmazonId.Size = new System.Drawing.Size(112, 19);
      this.textBoxAmazonId.TabIndex = 2;
      this.textBoxAmazonId.Text = "";
      // 
      // label9
      // 
      this.label9.Location = new System.Drawing.Point(8, 32);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(80, 16);
      this.label9.TabIndex = 0;
      this.label9.Text = "アソシエイトID";
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this.checkBoxDebug,
																			this.checkBoxSave});
      this.groupBox3.Location = new System.Drawing.Point(8, 232);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(232, 72);
      this.groupBox3.TabIndex = 4;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "その他の設定";
      // 
      // checkBoxDebug
      // 
      this.checkBoxDebug.Location = new System.Drawing.Point(8, 40);
      this.checkBoxDebug.Name = "checkBoxDebug";
      this.checkBoxDebug.Size = new System.Drawing.Size(168, 24);
      this.checkBoxDebug.TabIndex = 6;
      this.checkBoxDebug.Text = "デバッグメッセージを表示する";
      this.checkBoxDebug.CheckedChanged += new System.EventHandler(this.checkBoxDebug_CheckedChanged);
      // 
      // checkBoxSave
      // 
      this.checkBoxSave.Checked = true;
      this.checkBoxSave.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxSave.Location = new System.Drawing.Point(8, 16);
      this.checkBoxSave.Name = "checkBoxSave";
      this.checkBoxSave.Size = new System.Drawing.Size(160, 24);
      this.checkBoxSave.TabIndex = 5;
      this.checkBoxSave.Text = "検索したデータを保存する";
      this.checkBoxSave.CheckedChanged += new System.EventHandler(this.checkBoxSave_CheckedChanged);
      // 
      // textBoxMessage
      // 
      this.textBoxMessage.Location = new System.Drawing.Point(480, 168);
      this.textBoxMessage.Multiline = true;
      this.textBoxMessage.Name = "textBoxMessage";
      this.textBoxMessage.ReadOnly = true;
      this.textBoxMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBoxMessage.Size = new System.Drawing.Size(216, 136);
      this.textBoxMessage.TabIndex = 14;
      this.textBoxMessage.Text = "";
      // 
      // label12
      // 
      this.label12.Location = new System.Drawing.Point(488, 144);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(64, 16);
      this.label12.TabIndex = 9;
      this.label12.Text = "メッセージ";
      // 
      // listBoxItems
      // 
      this.listBoxItems.ItemHeight = 12;
      this.listBoxItems.Location = new System.Drawing.Point(480, 40);
      this.listBoxItems.Name = "listBoxItems";
      this.listBoxItems.Size = new System.Drawing.Size(216, 88);
      this.listBoxItems.TabIndex = 13;
      this.listBoxItems.SelectedIndexChanged += new System.EventHandler(this.listBoxItems_SelectedIndexChanged);
      // 
      // label13
      // 
      this.label13.Location = new System.Drawing.Point(488, 16);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(104, 16);
      this.label13.TabIndex = 11;
      this.label13.Text = "登録済みのID情報";
      // 
      // BarcodeForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
      this.ClientSize = new System.Drawing.Size(704, 310);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
																  this.label13,
																  this.listBoxItems,
																  this.label12,
																  this.textBoxMessage,
																  this.groupBox3,
																  this.groupBox2,
																  this.groupBox1,
																  this.textBoxKind,
																  this.label2,
																  this.label1,
																  this.textBoxId});
      this.KeyPreview = true;
      this.Name = "BarcodeForm";
      this.Text = "BarcodeForm";
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BarcodeForm_KeyDown);
      this.groupBox1.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox3.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Validates the credentials, then corrects and classifies the barcode and shows its kind.
    /// ISBNs are tried on each endpoint in turn and UPCs under six product modes on the first
    /// endpoint; the first response without ErrorMsg is shown and the method returns true. Network
    /// failures from XmlDocument.Load come out as WebException, which the Enter handler catches.
    /// </summary>
    private bool Search(string barcode, ref string result, string amazonId, string amazonToken)
    {
      // Either value empty stops the search before any request is made.
      if (amazonId == "" || amazonToken == "")
      {
        PrintError("アマゾンIDとTokenを入力してください．");
        return false;
      }

      //バーコード前処理 and 種類判定
      BarcodePreCorrect(ref barcode);
      // The type is decided on the corrected code, so a 14-digit "0978…" scan is classified by its
      // 13 remaining digits.
      BarcodeType type = BarcodeCheckType(barcode);
      SetBarcodeType(type);

      //サーチオプション
      string[] spaces = new string[]{
      "http://xml.amazon.com/onca/xml3?t="+amazonId+"&dev-t="+amazonToken+"&f=xml", 
      "http://xml.amazon.co.jp/onca/xml3?t="+amazonId+"&dev-t="+amazonToken+"&f=xml&locale=jp", 
      };

      // The one document is reused for every attempt; each Load replaces its contents.
      XmlDocument xmlDoc = new XmlDocument();

      //ISBNの場合
      if (type == BarcodeType.ISBN)
      {
        //ISBNへ変換
        BarCodeDecodeISBN(ref barcode);
        PrintDebug("ISBN");

        //ISBN検索キー
        string isbnKey = @"&type=lite&mode=books&AsinSearch=";

        //指定空間で実行
        for (int i = 0; i<spaces.Length; i++) 
        {
          // At this point barcode holds the ISBN-10 that BarCodeDecodeISBN built, and it is sent
          // as the AsinSearch value.
          xmlDoc.Load( spaces[i] + isbnKey + barcode);

          //Error Process
          if (xmlDoc.SelectSingleNode("/ProductInfo/ErrorMsg") != null) 
          {
            // Only the last endpoint's error is shown: if both endpoints answer with ErrorMsg,
            // only the second message appears.
            if (i == spaces.Length-1) PrintError(xmlDoc.SelectSingleNode("/ProductInfo/ErrorMsg").InnerText);
          } else {
            // The cache check comes after a successful request. Cached items are shown from
            // itemHolder, so a found item is parsed and stored only once.
            if (!this.itemHolder.Contains(barcode))  {
              ParseXML(xmlDoc, type);
              this.PrintDebug(":"+xmlDoc.InnerXml);
            } else {
              ParseHash(barcode);
            }
            return true;
          }
        }
        // Every endpoint answered with an error.
        return false;
      }

      //UPCの場合
      else if (type == BarcodeType.UPC) 
      {
        //UPC検索キー
        string[] upcKeys = new string[] {
                                          @"&type=lite&mode=music&UpcSearch=",
                                          @"&type=heavy&mode=dvd&UpcSearch=",
                                          @"&type=lite&mode=electronics&UpcSearch=",
                                          @"&type=lite&mode=classical&UpcSearch=",
                                          @"&type=lite&mode=software&UpcSearch=",
                                          @"&type=lite&mode=videogames&UpcSearch="
                                        };
        
        PrintDebug("UPC");
        
        for (int i = 0; i<upcKeys.Length; i++) 
        {
          // UPC lookups use only the first endpoint in spaces.
          xmlDoc.Load( spaces[0] + upcKeys[i] + barcode);

          if (xmlDoc.SelectSingleNode("/ProductInfo/ErrorMsg") != null) {
            // The final UPC error goes through PrintDebug, so it is visible only in debug mode.
            if (i == upcKeys.Length-1) PrintDebug(xmlDoc.SelectSingleNode("/ProductInfo/ErrorMsg").InnerText);
          } else {
            if (!this.itemHolder.Contains(barcode))  {
              ParseXML(xmlDoc, type);
              this.PrintDebug(":"+xmlDoc.InnerXml);
            } else {
              ParseHash(barcode);
            }
            return true;
          }
        }
        return false;
      
      }
      //EAN/JANの場合
      else if (type == BarcodeType.EAN)
      {
        PrintDebug("EAN");
        // Thirteen-digit codes that do not start with 978 end here without any request.
        PrintError("EAN/JANコードの検索は扱えません．");
        return false;
      }
      else if (type == BarcodeType.OTHER)
      {
        PrintDebug("Other");
        PrintError("バーコードの種類が認識できません．");
        return false;
      }

      return false;
    }

    /// <summary>
    /// Shows the cached item for id and returns true, or returns false without touching the form
    /// when the ID is not cached.
    /// </summary>
    private bool ParseHash(string id)
    {
      if (this.itemHolder.Contains(id))
      {
        Item item = (Item)this.itemHolder[id];
        this.UpdateComponents(item);
        return true; 
      }

      return false;
    }

    /// <summary>
    /// Builds an Item from a service response, shows it, caches it, and selects its row. The ID is
    /// the search value that the service echoes back in Request/Args. Other fields are set only
    /// when their node exists. Any exception, including one from the image download in
    /// UpdateComponents, is reported instead of thrown, and the form may then be only partly
    /// updated.
    /// </summary>
    private void ParseXML(XmlDocument xmlDoc, BarcodeType type)
    {
      Item item = new Item();

      try
      {
        //ID検索
        item.id = "";
        // For other types the key stays empty, no Arg matches and item.id is left as "".
        string searchKey = "";

        //ISBN
        if (type == BarcodeType.ISBN)
        {
          searchKey = "AsinSearch";
        }
        //UPC
        else if (type == BarcodeType.UPC)
        {
          searchKey = "UpcSearch";
        }

        //XML読み込み
        XmlNodeList requestArgsNodes = xmlDoc.SelectNodes("/ProductInfo/Request/Args/Arg");

        for (int i=0;i<requestArgsNodes.Count;i++)
        {
          XmlNode requestArgNode = requestArgsNodes[i];
          XmlAttribute requestNameAttribute = requestArgNode.Attributes["name"];
          if (requestNameAttribute.InnerText == searchKey)
          {
            item.id = requestArgNode.Attributes["value"].InnerText;
            break;
          }
        }

        //ASIN
        if (xmlDoc.SelectSingleNode("/ProductInfo/Details/Asin") != null)
          item.asin = xmlDoc.SelectSingleNode("/ProductInfo/Details/Asin").InnerText;

        //製品名
        if (xmlDoc.SelectSingleNode("/ProductInfo/Details/ProductName") != null)
          item.productName = xmlDoc.SelectSingleNode("/ProductInfo/Details/ProductName").InnerText;

        //著者
        string catalogKey =""; 
        XmlNodeList authors = null;
        if (xmlDoc.SelectSingleNode("/ProductInfo/Details/Catalog") != null)
          catalogKey = xmlDoc.SelectSingleNode("/ProductInfo/Details/Catalog").InnerText;
        
        // The catalog decides which list is read as the author, for example Artists for Music and
        // Directors for DVD; any other catalog falls back to Authors.
        if (catalogKey == "Book")
        {
          //Book
          authors = xmlDoc.SelectNodes("/ProductInfo/Details/Authors/Author");
        }
        else if (catalogKey == "Music")
        {
          //Music
          authors = xmlDoc.SelectNodes("/ProductInfo/Details/Artists/Artist");

        }
        else if (catalogKey == "DVD")
        {
          //DVD
          authors = xmlDoc.SelectNodes("/ProductInfo/Details/Directors/Director");

        }
        else
        {
          //OtherBook?
          authors = xmlDoc.SelectNodes("/ProductInfo/Details/Authors/Author");
        }

        for (int i=0;i<authors.Count;i++)
        {
          XmlNode author = authors.Item(i);
          item.author = item.author + "," + author.InnerText;
        }

        if (item.author != "") item.author = item.author.Substring(1);

        //出版社
        if (xmlDoc.SelectSingleNode("/ProductInfo/Details/Manufacturer") != null)
          item.publisher = xmlDoc.SelectSingleNode("/ProductInfo/Details/Manufacturer").InnerText;

        //画像
        if (xmlDoc.SelectSingleNode("/ProductInfo/Details/ImageUrlLarge") != null)
          item.imageURL = xmlDoc.SelectSingleNode("/ProductInfo/Details/ImageUrlLarge").InnerText;

        //価格
        if (xmlDoc.SelectSingleNode("/ProductInfo/Details/ListPrice") != null)
          item.listPrice = xmlDoc.SelectSingleNode("/ProductInfo/Details/ListPrice").InnerText;

        //発行年月日
        if (xmlDoc.SelectSingleNode("/ProductInfo/Details/ReleaseDate") != null)
          item.year = xmlDoc.SelectSingleNode("/ProductInfo/Details/ReleaseDate").InnerText;


        //
        // Componentの更新 
        //
        this.UpdateComponents(item);

        //
        // ListBoxとHashの更新
        //

        if (item.asin != null && item.asin != "")
        {

          // Holderに急いで保存
          if (!this.itemHolder.Contains(item.id)) this.itemHolder.Add(item.id, item);

          // リストに急いで格納し作成
          if (!this.listBoxItems.Items.Contains(item.id)) this.listBoxItems.Items.Add(item.id);
        }

        // listBoxのなかで指定したIDにフォーカスを
        for (int i=0; i<listBoxItems.Items.Count; i++)
        {
          // Only items with a non-empty ASIN were stored above. Selecting the row raises
          // SelectedIndexChanged, which returns early while textBoxIdUpdating is still set by the
          // key handler.
          if ((string)this.listBoxItems.Items[i] == item.id) 
          {
            listBoxItems.SetSelected(i, true);
            break;
          }
        }

      }
      catch(Exception e)
      {
        // Parse errors and image-download errors both land here.
        PrintError(e.ToString());
      }
    }

    /// <summary>
    /// Drops one leading zero from codes longer than 12 characters. For example, a 14-character
    /// "0978…" becomes 13 characters, and "0" followed by 12 digits becomes a 12-digit code that is
    /// treated as a UPC. Returns whether the code changed.
    /// </summary>
    private bool BarcodePreCorrect(ref string barcode)
    {
      // ISBNコードが先頭ゼロのバージョンで返ったり，
      // OCR読み込みがエッジを読みこむ事がる．
      // プリコレクト部分
      if (barcode.StartsWith("0") && barcode.Length > 12)
      {
        barcode = barcode.Substring(1);
        return true;
      }


      return false;
    }

    /// <summary>
    /// The order of the tests matters: the 978 prefix is checked first, so a 13-digit 978 code is
    /// an ISBN rather than an EAN. Apart from a 978 prefix, a length of 10 means ISBN, 12 means UPC
    /// and 13 means EAN; anything else, including "", is OTHER.
    /// </summary>
    private BarcodeType BarcodeCheckType(string barcode)
    {
      // バーコードの種類の判定
      if (barcode.StartsWith("978"))
      {
        return BarcodeType.ISBN;
      }
      if (barcode.Length == 12)
      {
        return BarcodeType.UPC;
      } 
      if (barcode.Length == 13)
      {
        return BarcodeType.EAN;
      }
      if (barcode.Length == 10)
      {
        return BarcodeType.ISBN;
      }

      return BarcodeType.OTHER;
    }

    private void SetBarcodeType(BarcodeType type)
    {
      switch (type)
      {
        case BarcodeType.ISBN:
          this.textBoxKind.Text = "ISBN"; break;
        case BarcodeType.UPC:
          this.textBoxKind.Text = "UPC"; break;
        case BarcodeType.EAN:
          this.textBoxKind.Text = "EAN"; break;
        default:
          this.textBoxKind.Text = "Other"; break;
      }

      // Update repaints the box now, because the request that follows blocks the UI thread.
      this.textBoxKind.Update();
    }

    /// <summary>
    /// Converts a 978-prefixed code of 12 or more characters into an ISBN-10 with a fresh check
    /// digit. Other codes, such as a 10-digit ISBN, are left unchanged and false is returned.
    /// </summary>
    private bool BarCodeDecodeISBN(ref string barcode)
    {
      // バーコードをISBNに変換する
      if (barcode .StartsWith("978") && barcode.Length >= 12)
      {
        // Drops the 978 prefix and the EAN check digit, keeping the nine ISBN body digits. A code
        // shorter than 12 characters is searched as it is.
        barcode = barcode.Substring(3, 9);

        int weightedSum = 0;
        int checkDigit = 0;
        for (int i=0; i<9; i++)
        {
          // Digit i is weighted i+1. For 9780306406157 the body is 030640615, the sum is
          // 0+6+0+24+20+0+42+8+45 = 145, and 145 % 11 = 2, so the result is 0306406152.
          weightedSum = weightedSum + int.Parse(new String(barcode[i], 1)) * (i+1);
        }
        checkDigit = weightedSum % 11;

        // A remainder of 10 cannot be one digit and is written as X.
        if (checkDigit == 10)
        {
          barcode = barcode + "X"; 
        }
        else
        {
          barcode = barcode + checkDigit.ToString();
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// Shows item in every detail box and marks the ID as finished. It recomputes the kind from
    /// item.id and replaces the picture, downloading the image synchronously on the UI thread.
    /// </summary>
    private void UpdateComponents(Item item)
    {
      // フォーム情報の更新
      this.textBoxId.Text = item.id;
      this.inputEndFlag = true;

      this.textBoxASIN.Text = item.asin;
      this.textBoxTitle.Text = item.productName;
      this.textBoxAuthor.Text = item.author;
      this.textBoxPublisher.Text = item.publisher;
      this.textBoxCost.Text = item.listPrice;
      this.textBoxYear.Text = item.year;

      // バーコードの種類
      BarcodeType type = this.BarcodeCheckType(item.id); 
      this.SetBarcodeType(type);

      if (item.imageURL != "")
      {
        // 画像の更新
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(item.imageURL);
        HttpWebResponse res = (HttpWebResponse) req.GetResponse();
        System.IO.Stream stream = res.GetResponseStream();
        // A copy, so that the response can be closed and its connection freed for the next lookup.
        System.Drawing.Image downloaded = System.Drawing.Image.FromStream(stream);
        System.Drawing.Image img = new Bitmap(downloaded);
        downloaded.Dispose();
        res.Close();
        // A 1×1 image counts as no image, so the local noimage.jpg is shown instead.
        if (img.Width == 1 && img.Height == 1) 
          img = System.Drawing.Image.FromFile(this.noImageFileName);
        this.ResizeImageSize(pictureBoxImage, ref img);
        this.pictureBoxImage.Image = img;
      }
      else
      {
        System.Drawing.Image img = System.Drawing.Image.FromFile(this.noImageFileName);
        this.ResizeImageSize(pictureBoxImage, ref img);
        this.pictureBoxImage.Image = img;
      }


    }

    /// <summary>
    /// Shrinks an image to fit box without changing its proportions, and never enlarges it. The
    /// width is fitted first, then the height of the result. For a 112×120 box, 500×400 becomes
    /// 112×89, and 300×600 becomes 112×224 and then 60×120. Returns whether a new bitmap replaced
    /// image.
    /// </summary>
    private bool ResizeImageSize(PictureBox box, ref System.Drawing.Image image)
    {
      bool changed = false;
      int changedHeight = image.Height;
      int changedWidth = image.Width;

      // リサイズ
      if (image.Width > box.Width)
      {
        changedHeight = (int)(image.Height * ((float)box.Width / (float)image.Width));
        changedWidth = box.Width;
        changed = true;
      }
      if (changedHeight > box.Height)
      {
        changedWidth = (int)(changedWidth * ((float)box.Height / (float)changedHeight));
        changedHeight = box.Height;
        changed = true;
      }

      if (changed)
      {
        image = new Bitmap(image, changedWidth, changedHeight);
      }

      return changed;
    }

        /// <summary>
        /// KeyPreview is on, so this handler sees every key before the focused control. Enter
        /// searches, Esc clears the ID, Delete removes the selected list row, Ctrl+V pastes digits
        /// and a digit key appends itself.
        /// </summary>
        private void BarcodeForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Keys typed into the credential boxes are left to those boxes and are not taken as barcode
      // input.
      if (this.textBoxAmazonId.Focused || this.textBoxAmazonToken.Focused) return;

      //
      // キー入力
      //

      // Enterキー
      if (e.KeyCode == System.Windows.Forms.Keys.Enter)
      {
        string result = "";
        try
        {
          // Only WebException is caught; ParseXML reports its own exceptions.
          this.Search(this.textBoxId.Text, ref result, this.textBoxAmazonId.Text, this.textBoxAmazonToken.Text);
        }
        catch(WebException ex)
        {
          PrintError(ex.Message);
        }

        // Marking the ID finished means the next digit starts a new one. Clearing
        // textBoxIdUpdating lets list selections load items again.
        inputEndFlag = true;
        textBoxIdUpdating = false;

        return;
      }

      // Escキー
      if (e.KeyCode == Keys.Escape)
      {
        // Esc empties the ID and ends editing without searching.
        this.textBoxId.Text = "";
        this.inputEndFlag = false;
        this.textBoxIdUpdating = false;
        return;
      }

      // 削除キー
      if (e.KeyCode == Keys.Delete) 
      {
        // Ignores a repeated Delete while a removal is still in progress.
        if (listBoxDeleting) return;

        // 履歴リストボックスの選択中アイテムを削除
        if (this.listBoxItems.Focused && this.listBoxItems.SelectedItem != null)
        {
          this.listBoxDeleting = true;

          string id = (string)this.listBoxItems.SelectedItem;
          // Removing the row changes the selection, and listBoxDeleting makes SelectedIndexChanged
          // ignore that change.
          this.listBoxItems.Items.Remove(id);

          // Hashteの中にあれば削除
          if (this.itemHolder.Contains(id)) this.itemHolder.Remove(id);

          // フォーム初期化
          Item item = new Item();
          // A new Item clears the detail boxes through the usual display path.
          this.UpdateComponents(item);

          listBoxDeleting = false;
          return;
        }

      }
      else if (e.KeyCode == Keys.V && e.Control)
      {
        // 編集を開始する
        textBoxIdUpdating = true;
        
        // クリップボードから文字列の貼り付け
        string buff = (string)System.Windows.Forms.Clipboard.GetDataObject().GetData("UnicodeText");
        // A paste is taken only if every character is a digit, whitespace or a separator; "978 4"
        // is accepted and "ISBN978" is rejected.
        if (buff != null && buff != "")
        {
          bool accepted = true;
          for (int i=0; i<buff.Length; i++) 
          {
            if (!Char.IsNumber(buff,i))
              if (!Char.IsWhiteSpace(buff, i)) 
                if (!Char.IsSeparator(buff, i)) 
                  accepted = false;

            if (accepted == false) break;
          }

          if (accepted == true)
          {
            // A paste after a finished ID replaces that ID instead of extending it.
            if (this.inputEndFlag == true)
            {
              this.textBoxId.Text = "";
              this.inputEndFlag = false;
            }
            // Only the digits are appended, so pasting "978 4" adds "9784".
            for (int i=0; i<buff.Length; i++)
              if (!Char.IsWhiteSpace(buff, i) && !Char.IsSeparator(buff, i)) 
                this.textBoxId.Text = this.textBoxId.Text + buff[i];


            // 入力が終っていることの確認
            this.inputEndFlag = true;
          }

        // Any paste that is not empty ends key handling here, whether it was accepted or not.
        return;
        }
      }
      else if (Char.IsNumber((char)e.KeyValue))
      {
        // 編集を開始する
        textBoxIdUpdating = true;

        // The first digit after a finished ID starts a new one.
        if (this.inputEndFlag == true)
        {
          this.textBoxId.Text = "";
          this.inputEndFlag = false;
        }

        // データの入力
        this.textBoxId.Text = this.textBoxId.Text + (char)e.KeyValue;

        // Main-row digit keys have KeyValue 48–57, which equals the character code of '0'–'9', so
        // the cast gives the digit itself.
        return;
      }
    }

    private void checkBoxAmazonEnabled_CheckedChanged(object sender, System.EventArgs e)
    {
      this.AmazonSaveEnabled = checkBoxAmazonEnabled.Checked;
    }

    private void checkBoxSave_CheckedChanged(object sender, System.EventArgs e)
    {
      this.SaveEnabled = checkBoxSave.Checked;
    }

    private void checkBoxDebug_CheckedChanged(object sender, System.EventArgs e)
    {
      this.Debug = checkBoxDebug.Checked;
    }

    private void listBoxItems_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Skips selections made in code, during a removal, or while an ID is being typed.
      if (this.listBoxChanging || this.listBoxDeleting || this.textBoxIdUpdating) return;

      this.listBoxChanging = true;

      string id = (string)this.listBoxItems.SelectedItem;
      if (this.itemHolder.Contains(id))
      {
        Item item = (Item)this.itemHolder[id];
        try
        {
          // Only a failed image download is caught here. Other errors from UpdateComponents go to
          // the caller.
          this.UpdateComponents(item);
        }
        catch(WebException ex)
        {
          PrintError(ex.Message);
        }
      }
      else
      {
        PrintError("IDが見つかりません．");
      }

      this.listBoxChanging = false;
    }

    /// <summary>
    /// Puts the newest message at the top. string.Format runs only when args are given, so text
    /// with braces, such as XML or exception text, is printed as it is.
    /// </summary>
    private void PrintMessage(string m, params object[] args)
    {      
      string message = args.Length > 0 ? string.Format(m, args) : m;

      this.textBoxMessage.Text = message + "\r\n" + this.textBoxMessage.Text;
    }

    private void PrintDebug(string m, params object[] args)
    {
      if (this.Debug) this.PrintMessage(m, args);
    }

    private void PrintError(string m, params object[] args)
    {
      this.PrintMessage("Error: " + m, args);
    }

    /// <summary>
    /// Overwrites items.txt with one tab-separated line per cached item: id, asin, name, author,
    /// publisher, year, price, image URL. Lines follow Hashtable enumeration order.
    /// </summary>
    private void SaveItems()
    {
      if (!this.SaveEnabled) return;
      StreamWriter writer = new StreamWriter(itemFileName, false, itemFileCode);

      try
      {
        foreach (Item item in this.itemHolder.Values)
        {
          if (item == null) break;
          string m = String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}",
            item.id,
            item.asin,
            item.productName,
            item.author,
            item.publisher,
            item.year,
            item.listPrice,
            item.imageURL
            );

          writer.WriteLine(m);
        }
      }
      catch(Exception e)
      {
        this.PrintError (e.ToString());
      }

      // The writer is closed after the catch, so lines written before a failure still reach the
      // file.
      writer.Close();
    }

    private void LoadItems()
    {
      // ファイルが存在するか
      if (! File.Exists(itemFileName)) return;

      StreamReader reader = new StreamReader(itemFileName, itemFileCode);

      try
      {
        while (true)
        {
          // １行ずつ空チェックして読み込む
          string line = reader.ReadLine();
          // ReadLine returns null at end of file.
          if (line == null) break;
          string[] datas = line.Split('\t');

          if (datas.Length >= 3)
          {
            // The columns are read in the order SaveItems writes them. When an ID appears twice,
            // its first line wins.
            string id = datas[0];
            string asin = datas[1];
            string name = datas[2];
            string author = datas[3];
            string publisher = datas[4];
            string year = datas[5];
            string cost = datas[6];
            string imageURL = datas[7];

            //ハッシュを作成
            if (! this.itemHolder.Contains(id)) 
              this.itemHolder.Add(id,
                new Item(id, asin, name, author, publisher, cost, year, imageURL
                ));
            //リストボックスを作成
            if (! this.listBoxItems.Items.Contains(id)) 
              this.listBoxItems.Items.Add(id);
          }

        }
      }
      catch(Exception e)
      {
        // A failure stops loading, but rows already read stay in the list and the cache.
        this.PrintError(e.ToString());
      }

      reader.Close();
    }

    /// <summary>
    /// Does nothing while either credential box is empty, so an existing amazon.txt is then neither
    /// rewritten nor deleted. Otherwise it deletes the file or overwrites it with one
    /// "id&lt;TAB&gt;token" line.
    /// </summary>
    private void SaveAmazonSetting()
    {
      if (this.textBoxAmazonId.Text == "" || this.textBoxAmazonToken.Text == "") return;

      if (!this.AmazonSaveEnabled) 
      {
        if (File.Exists(this.amazonFileName))
          File.Delete(this.amazonFileName);
        return;
      }

      // 上書き保存のライター，ファイルの取得
      StreamWriter writer = new StreamWriter(this.amazonFileName, false);

      try
      {
        // データの書き込み
        string id = this.textBoxAmazonId.Text;
        string token = this.textBoxAmazonToken.Text;

        string m = String.Format("{0}\t{1}", id, token);

        writer.WriteLine(m);
      }
      catch(Exception e)
      {
        PrintError(e.ToString());
      }

      // ライターを閉じる
      writer.Close();
		
    }

    /// <summary>
    /// Reads only the first line of amazon.txt. Each credential box is filled only when its field
    /// is non-empty, and fields after the second are ignored.
    /// </summary>
    private void LoadAmazonSetting()
    {
      // ファイルが存在するかチェック
      if (! File.Exists(amazonFileName)) return;

      // ロードのストリーム，ファイルの取得
      StreamReader reader = new StreamReader(amazonFileName);

      try
      {
        // 行毎の読み込み
        string line = reader.ReadLine();
        if (line != null )
        {
          // フォーマットの確認
          string[] datas = line.Split('\t');

          if (datas.Length >= 2)
          {
            //属性値の格納
            string id = datas[0];
            string token = datas[1];

            if (id != "") this.textBoxAmazonId.Text = id;
            if (token != "") this.textBoxAmazonToken.Text = token;

          }
        }
      }
      catch(Exception e)
      {
        PrintError(e.ToString());
      }

      // リーダーを閉じる
      reader.Close();
    }

    /// <summary>
    /// アプリケーションのメイン エントリ ポイントです。
    /// </summary>
    [STAThread]		
    static void Main(string[] args) 
    {
      // Closing the form disposes it, and Dispose saves the items and settings.
      Application.Run(new BarcodeForm());
    }

   
    /// <summary>
    /// バーコードの種類を表します．
    /// </summary>
    private enum BarcodeType
    {
      /// <summary>
      /// ISBNコード
      /// </summary>
      ISBN,
      /// <summary>
      /// UPCコード
      /// </summary>
      UPC,
      /// <summary>
      /// EAN/JANコード
      /// </summary>
      EAN,
      /// <summary>
      /// その他のコード
      /// </summary>
      OTHER
    };
  }
}
