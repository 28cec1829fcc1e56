namespace Facebook.Unity  {

    /// <summary>
    /// The library's name for the game's Md5: the same hash, so ids hashed here match those the
    /// game hashes.
    /// </summary>
    public class Md5CS {

        public static string Md5Sum(string strToEncrypt)
        {
            return Md5.Md5Sum(strToEncrypt);
        }
    }
}
