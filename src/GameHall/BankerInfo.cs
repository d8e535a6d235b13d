/*
 * Holds a seat and four string values for the banker, set once in the constructor.
 */
namespace GameHall
{
    public class BankerInfo
    {
        public PlayerSite _site;

        /// <summary>
        /// The parameter order is zuo, pao, ti, la, which differs from the property order, so
        /// callers must pass values in parameter order.
        /// </summary>
        public BankerInfo(PlayerSite site, string zuo, string pao, string ti, string la)
        {
            this._site = site;
            this._zuo = zuo;
            this._la = la;
            this._pao = pao;
            this._ti = ti;
        }

        string _zuo = string.Empty;
        public string Zuo
        {
            get { return _zuo; }
        }

        string _la = string.Empty;
        public string La
        {
            get { return _la; }
        }

        string _pao = string.Empty;
        public string Pao
        {
            get { return _pao; }
        }

        string _ti = string.Empty;
        public string Ti
        {
            get { return _ti; }
        }
    }
}
