namespace BaseLib.ViewModel
{
    /// <summary>
    /// Three integer channels, with no range enforced here.
    /// </summary>
    public struct ColoreRifiuto
    {
        public int r;
        public int g;
        public int b;
    }


    public struct sRifiutoInfo
    {
        public string descrizione;
        public string icoName;
        public string imgName;
        /// <summary>
        /// Held by value, so each copy carries its own colour.
        /// </summary>
        public ColoreRifiuto colore;

    }

    
}
