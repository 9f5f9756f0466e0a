// Stand-in for the XML product service that BarcodeSample asks (xml.amazon.com and
// xml.amazon.co.jp, /onca/xml3) and for the host of its cover images. Both are gone and these
// machines have no network, so this small server answers the same requests from catalog.xml
// beside it. BarcodeSample reaches it unchanged: with http_proxy pointing at this server, every
// request arrives here with its original absolute URL.
//
//   mono ProductService.exe PORT
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace ProductService
{
  /// <summary>
  /// Answers product searches and cover images from the catalog.
  /// </summary>
  public class ProductService
  {
    private XmlDocument catalog = new XmlDocument();
    private HttpListener listener = new HttpListener();

    public ProductService(string catalogFileName)
    {
      this.catalog.Load(catalogFileName);
    }

    public void Start(int port)
    {
      // A proxied request names the original host, so the prefix takes any host on this port.
      this.listener.Prefixes.Add("http://*:" + port + "/");
      this.listener.Start();

      Thread thread = new Thread(new ThreadStart(this.Serve));
      thread.IsBackground = true;
      thread.Start();
    }

    public void Stop()
    {
      this.listener.Close();
    }

    private void Serve()
    {
      while (true)
      {
        HttpListenerContext context;
        try
        {
          context = this.listener.GetContext();
        }
        catch (Exception)
        {
          // The listener was closed.
          return;
        }

        try
        {
          this.Answer(context.Request, context.Response);
        }
        catch (Exception e)
        {
          Console.Error.WriteLine(e.ToString());
          context.Response.StatusCode = 500;
        }
        context.Response.Close();
      }
    }

    private void Answer(HttpListenerRequest request, HttpListenerResponse response)
    {
      byte[] body;

      if (request.Url.AbsolutePath == "/onca/xml3")
      {
        body = Encoding.UTF8.GetBytes(this.Search(request));
        response.ContentType = "text/xml; charset=utf-8";
      }
      else
      {
        // Url carries this server's port; RawUrl is the address as the program asked for it.
        XmlElement product = this.Find("Details/ImageUrlLarge", request.RawUrl, null, null);
        if (product == null)
        {
          response.StatusCode = 404;
          return;
        }
        body = this.DrawCover(product);
        response.ContentType = "image/jpeg";
      }

      response.ContentLength64 = body.Length;
      response.OutputStream.Write(body, 0, body.Length);
    }

    private string Search(HttpListenerRequest request)
    {
      XmlElement product = null;

      // AsinSearch looks in the request's locale, UpcSearch in the request's mode.
      if (request.QueryString["AsinSearch"] != null)
      {
        string locale = request.QueryString["locale"];
        if (locale == null) locale = "us";
        product = this.Find("Details/Asin", request.QueryString["AsinSearch"], "locale", locale);
      }
      else if (request.QueryString["UpcSearch"] != null)
      {
        product = this.Find("@upc", request.QueryString["UpcSearch"], "mode", request.QueryString["mode"]);
      }

      if (product == null)
      {
        return "<ProductInfo><ErrorMsg>There are no exact matches for the search.</ErrorMsg></ProductInfo>";
      }

      // The request's arguments are echoed back, followed by the product's details.
      XmlDocument answer = new XmlDocument();
      XmlElement info = answer.CreateElement("ProductInfo");
      XmlElement args = answer.CreateElement("Args");
      answer.AppendChild(info);
      info.AppendChild(answer.CreateElement("Request")).AppendChild(args);
      foreach (string name in request.QueryString.AllKeys)
      {
        XmlElement arg = answer.CreateElement("Arg");
        arg.SetAttribute("name", name);
        arg.SetAttribute("value", request.QueryString[name]);
        args.AppendChild(arg);
      }
      info.AppendChild(answer.ImportNode(product.SelectSingleNode("Details"), true));

      return answer.OuterXml;
    }

    /// <summary>
    /// The first product whose node at path holds value and, when attribute is given, whose
    /// attribute has attributeValue.
    /// </summary>
    private XmlElement Find(string path, string value, string attribute, string attributeValue)
    {
      foreach (XmlElement product in this.catalog.SelectNodes("/Catalog/Product"))
      {
        XmlNode node = product.SelectSingleNode(path);
        if (node == null || node.InnerText != value) continue;
        if (attribute != null && product.GetAttribute(attribute) != attributeValue) continue;
        return product;
      }
      return null;
    }

    /// <summary>
    /// A JPEG cover of the size the catalog gives, with the product's name on it.
    /// </summary>
    private byte[] DrawCover(XmlElement product)
    {
      string[] size = product.GetAttribute("cover").Split('x');
      Bitmap cover = new Bitmap(int.Parse(size[0]), int.Parse(size[1]));
      Graphics g = Graphics.FromImage(cover);
      Font font = new Font(FontFamily.GenericSansSerif, 16);
      g.Clear(Color.SteelBlue);
      g.DrawString(product.SelectSingleNode("Details/ProductName").InnerText, font, Brushes.White,
        new RectangleF(8, 8, cover.Width - 16, cover.Height - 16));
      font.Dispose();
      g.Dispose();

      MemoryStream stream = new MemoryStream();
      cover.Save(stream, ImageFormat.Jpeg);
      cover.Dispose();
      return stream.ToArray();
    }

    static void Main(string[] args)
    {
      ProductService service = new ProductService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalog.xml"));
      service.Start(int.Parse(args[0]));
      Console.WriteLine("Product service stand-in listening on port " + args[0]);
      Thread.Sleep(Timeout.Infinite);
    }
  }
}
