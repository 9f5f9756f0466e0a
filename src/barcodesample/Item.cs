namespace BarcodeSample
{
    /// <summary>
    /// ‚³‚Ü‚´‚Ìƒf[ƒ^Ží‚ð“ü‚ê‚é
    /// </summary>
    public class Item
    {
        /// <summary>
        /// productID + ‚³‚Ü‚´ID
        /// </summary>
        public string id;
        /// <summary>
        /// Holds the store's own product code, kept apart from id; both are plain strings and no
        /// format is checked here.
        /// </summary>
        public string asin;
        /// <summary>
        /// ‚³‚Ü‚´‚Ì–¼‘O
        /// </summary>
        public string productName;
        /// <summary>
        /// ƒRƒ~ƒbƒNA‚Ìã‚ÉAArtistƒ^ƒO‚ª‚ ‚½‚çArtist// MusicTrack// Title‚Ì—vŠ¦‚Å“ü‚Á‚Ä‚é
        /// ƒRƒ~ƒbƒNCDA‚Ìã‚ÉAArtistƒ^ƒO‚ª‚ ‚½‚çArtist// Title
        /// ƒRƒ~ƒbƒNB‚Ìã‚ÉAAuthorƒ^ƒO‚ª‚ ‚½‚çAuthor–¼ // Title‚Ì—vŠ¦Aˆø—p•”•ª‚as // title‚ÉŽ¯•Ê
        /// </summary>
        public string author;
        /// <summary>ƒsƒNƒg‚ÌŽüˆÍ‚É‚Í“¾‚ç‚ê‚È‚¢‚ð‚µ</summary>
        public string publisher;
        /// <summary>
        /// ‰¿Ši
        /// </summary>
        public string listPrice;
        /// <summary>”­”s”N</summary>
        public string year;
        /// <summary>‰æ‘œURL</summary>
        public string imageURL;

        /// <summary>
        /// ƒRƒ“ƒXƒgƒ‰ƒNƒ^
        /// </summary>
        /// <param name="id">WScriptƒtƒH[ƒ€‚ÌTXTforeachƒsƒNƒg‚Ì£</param>
        /// <param name="asin">Amazon‚Ì—p•iƒRƒ[ƒh</param>
        /// <param name="productName">—p•i‚Ì–¼‘O</param>
        /// <param name="author">Artist</param>
        /// <param name="publisher">ŒfÚŽÒ</param>
        /// <param name="listPrice">‚¨‚»‚ç‚­’˜ŽÒ‚ªŒf‚¹‚½‰¿Ši</param>
        /// <param name="year">Œf‚¹‚½”N“x</param>
        /// <param name="imageURL">—p•i‚Ì“K“–‚ÈƒTƒ€ƒlƒCƒ‹‚ÖƒŠƒ“ƒNURL</param>
        public Item(string id, string asin, string productName, string author, string publisher, string listPrice, string year, string imageURL)
        {
            // Every argument is stored as given, so a null passed in stays null; only the
            // parameterless constructor guarantees non-null fields.
            this.id = id;
            this.asin = asin;
            this.productName = productName;
            this.author = author;
            this.publisher = publisher;
            // Price and year are kept as text, so any arithmetic or sorting on them needs parsing
            // first and must cope with values that are not numbers.
            this.listPrice = listPrice;
            this.year = year;
            this.imageURL = imageURL;
        }

        /// <summary>
        /// ƒfƒtƒHƒ‹ƒgƒRƒ“ƒXƒgƒ‰ƒNƒ^
        /// </summary>
        public Item()
        {
            // Each field starts as empty text rather than null, so callers can read or concatenate
            // any field before a lookup fills it.
            this.id = "";
            this.asin = "";
            this.productName = "";
            this.author = "";
            this.publisher = "";
            this.listPrice = "";
            this.year = "";
            this.imageURL = "";
        }
    }
}
