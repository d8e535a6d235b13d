/*
 * Deserializes a nearby-landmark XML string into a Nearby object and finds cities in it by ID.
 * ShopLandMarkInfo has the same id/name/short-name/element shape as AddressInfo.
 */
using PeldaVio.Comm;
using PureMVC.Patterns;
using System.Xml.Linq;

namespace GameHall
{
    public class ShopLandMarkInfo
    {
        XElement _element;
        string _id = string.Empty;
        string _name = string.Empty;
        string _smallName = string.Empty;
        public ShopLandMarkInfo()
        {
        }
        public ShopLandMarkInfo(string id, string name, string smallName, XElement element)
        {
            _id = id;
            _name = name;
            _smallName = smallName;
            _element = element;
        }

        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string SmallName
        {
            get
            {
                return _smallName;
            }
            set
            {
                _smallName = value;
            }
        }

        public XElement XML
        {
            get
            {
                return _element;
            }
            set
            {
                _element = value;
            }
        }
    }

    /// <summary>
    /// Init must run before GetCity. Until then nearby is null, GetNearBy returns null and GetCity
    /// throws.
    /// </summary>
    public class ShopLandMarkProxy : Proxy
    {
        public const string NAME = "ShopLandMarkProxy";
        Nearby nearby;

        public ShopLandMarkProxy()
            : base(NAME)
        {

        }

        /// <summary>
        /// Replaces any previously loaded data with the result of deserializing this XML string.
        /// </summary>
        public void Init(string txt)
        {
            this.nearby = SerializeObject<Nearby>.XmlDesrializeByString(txt);
        }

        public Nearby GetNearBy()
        {
            return this.nearby;
        }
        /// <summary>
        /// Linear search over listcity, which returns the first city whose ID equals the argument,
        /// or null when none does.
        /// </summary>
        public city GetCity(string cityid)
        {
            for (int i = 0; i < nearby.listcity.Count; i++)
            {
                if (nearby.listcity[i].ID == cityid)
                {
                    return nearby.listcity[i];
                }
            }

            return null;
        }

    }

}
