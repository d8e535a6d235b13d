/*
 * Loads a province/city/area tree from XML and lets the UI drill down through it. InitData fills
 * the provinces, and each AddressInfo keeps its XElement so that its children can be read later.
 * GetCitys then reads the chosen province's cities, and GetAreas reads the chosen city's areas.
 * The Cur* selection fields plus the three dictionaries build the Address text. The same proxy
 * also turns a comma-separated GPS reading into MyTableInfo.user_position, and it has a static
 * helper that shortens display strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PeldaVio.Comm;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// One node of the address tree: its code, its full name, its short name and the XML element it
    /// came from, whose descendants hold the next level.
    /// </summary>
    public class AddressInfo
    {
        XElement _element;
        string _id = string.Empty;
        string _name = string.Empty;
        string _smallName = string.Empty;
        public AddressInfo()
        {
        }
        public AddressInfo(string id, string name, string smallName, XElement element)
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

    public class AddressProxy : Proxy
    {
        public const string NAME = "AddressProxy";

        public string CurProvince = string.Empty;
        public string CurCity = string.Empty;
        public string CurArea = string.Empty;
        Dictionary<string, AddressInfo> _provinces;
        /// <summary>
        /// Holds only the cities of the province last passed to GetCitys.
        /// </summary>
        Dictionary<string, AddressInfo> _citys;
        /// <summary>
        /// Holds only the areas of the city last passed to GetAreas.
        /// </summary>
        Dictionary<string, AddressInfo> _areas;
        public Locations locations;

        public AddressProxy()
            : base(NAME)
        {
            _provinces = new Dictionary<string, AddressInfo>();
            _citys = new Dictionary<string, AddressInfo>();
            _areas = new Dictionary<string, AddressInfo>();
        }

        public Dictionary<string, AddressInfo> Provinces
        {
            get
            {
                return _provinces;
            }
        }
        public Dictionary<string, AddressInfo> Citys
        {
            get
            {
                return _citys;
            }
        }
        public Dictionary<string, AddressInfo> Area
        {
            get
            {
                return _areas;
            }
        }

        /// <summary>
        /// The input has an outer element whose listCountry child's first child node is re-parsed
        /// as its own element, and its listProvince element holds the Province entries. Provinces
        /// are keyed by pAreaCode. A duplicate code makes Add throw, and a missing child element
        /// makes .Value throw.
        /// </summary>
        public void InitData(string str)
        {
            _provinces.Clear();
            XElement text = XElement.Parse(str);
            XElement element = XElement.Parse(text.Element("listCountry").FirstNode.ToString()).Element("listProvince");

            IEnumerable<XElement> res =
            from target in element.Descendants("Province")
            select target;
            foreach (XElement temple in res)
            {
                string id = temple.Element("pAreaCode").Value;
                string name = temple.Element("pName").Value;
                string smallname = temple.Element("pSmallName").Value;
                AddressInfo proinfo = new AddressInfo(id, name, smallname, temple);
                _provinces.Add(id, proinfo);
            }
        }

        /// <summary>
        /// Replaces the city dictionary with the cities under the given province code. An unknown
        /// code throws KeyNotFoundException. An empty cSmallName falls back to cName.
        /// </summary>
        public Dictionary<string, AddressInfo> GetCitys(string id)
        {
            _citys.Clear();
            Debug.Log("_provinces.count====" + _provinces.Count);
            Debug.Log("_provinces.[id]====" + id);
            XElement element = _provinces[id].XML;

            IEnumerable<XElement> res =
            from target in element.Descendants("City")
            select target;
            foreach (XElement temple in res)
            {
                string cid = temple.Element("cAreaCode").Value;
                string name = temple.Element("cName").Value;
                string smallname = temple.Element("cSmallName").Value;
                if (string.IsNullOrEmpty(smallname))
                {
                    smallname = name;
                }
                AddressInfo cityinfo = new AddressInfo(cid, name, smallname, temple);
                _citys.Add(cid, cityinfo);
            }
            return _citys;
        }

        /// <summary>
        /// Looks the city up in _citys, so GetCitys must have been called for that city's province
        /// first. Otherwise this throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, AddressInfo> GetAreas(string id)
        {
            _areas.Clear();
            Debug.Log("_provinces.count====" + _provinces.Count);
            Debug.Log("_citys.[id]====" + id);
            XElement element = _citys[id].XML;

            IEnumerable<XElement> res =
            from target in element.Descendants("Area")
            select target;
            foreach (XElement temple in res)
            {
                string aid = temple.Element("aAreaCode").Value;
                string name = temple.Element("aName").Value;
                string smallname = temple.Element("aSmallName").Value;
                if (string.IsNullOrEmpty(smallname))
                {
                    smallname = name;
                }
                AddressInfo areainfo = new AddressInfo(aid, name, smallname, temple);
                _areas.Add(aid, areainfo);
            }
            return _areas;
        }


        /// <summary>
        /// Joins the province short name with the city and area full names, separated by spaces. A
        /// selection that is not in its current dictionary is skipped. For example, province short
        /// name "X", city "Y" and no area give "X Y", and no province with city "Y" gives " Y".
        /// </summary>
        public string Address
        {
            get
            {
                string address = string.Empty;

                AddressInfo pro = null;
                if (!string.IsNullOrEmpty(CurProvince) && _provinces.ContainsKey(CurProvince))
                {
                    pro = _provinces[CurProvince];
                }
                if (pro != null)
                {
                    address += pro.SmallName;
                }

                AddressInfo city = null;
                if (!string.IsNullOrEmpty(CurCity) && _citys.ContainsKey(CurCity))
                {
                    city = _citys[CurCity];
                }

                if (city != null)
                {
                    address += " " + city.Name;
                }

                AddressInfo area = null;
                if (!string.IsNullOrEmpty(CurArea) && _areas.ContainsKey(CurArea))
                {
                    area = _areas[CurArea];
                }

                if (area != null)
                {
                    address += " " + area.Name;
                }
                return address;
            }
        }

        /// <summary>
        /// Clears only the selections; the loaded dictionaries are kept.
        /// </summary>
        public void ReSetData()
        {
            CurCity = string.Empty;
            CurArea = string.Empty;
            CurProvince = string.Empty;
        }

        /// <summary>
        /// Null or empty input leaves the previous locations unchanged and saves nothing. Fewer
        /// than seven fields throws IndexOutOfRangeException.
        /// </summary>
        public void GetGpsLocation(string msgLocations)
        {
            if (!string.IsNullOrEmpty(msgLocations)) 
            {
                string[] templacations = msgLocations.Split(',');
                //经度,纬度,国家,省,市,区,街道
                locations = new Locations(templacations[0], templacations[1],
                    templacations[2], templacations[3], templacations[4], templacations[5], templacations[6]);
				// The array is a reference, so these writes change MyTableInfo.user_position
				// itself. Its order differs from the input: latitude comes before longitude,
				// country is not stored and slot 5 is blanked.
				string[] tempPos = MyTableInfo.user_position;
				tempPos[0] = locations.Latitude;
				tempPos[1] = locations.Longitude;
				tempPos[2] = locations.Province;
				tempPos[3] = locations.City;
				tempPos[4] = locations.District;
				tempPos[5] = string.Empty;

                SupportClient.SaveUserPosition();
            }
        }

        /// <summary>
        /// Shortens a display name to a weighted width of 16. Characters that take one UTF-8 byte
        /// count 1 and all others count 2. For example, 20 ASCII characters become the first 16
        /// plus "...", and 10 CJK characters become the first 8 plus "...".
        /// </summary>
        public static string DealString(string msg)
        {
            string str = msg;
            //首先转换非数字，字母的所有字符为aa
            string tem = string.Empty;
            tem = System.Text.RegularExpressions.Regex.Replace(str, @"[^-x00-xff ~!@#$%&*()_+|\={};:'""/?.,<>]", "aa");

            string tmep = string.Empty;
            // The regex result is used only as a length gate; the returned text is built from the
            // original string.
            if (tem.Length > 16 && str.Length > 8)
            {
                int num = 0;
                for (int i = 0; i < str.Length; i++)
                {
                    byte[] tmepByte = System.Text.Encoding.UTF8.GetBytes(str.Substring(i, 1));
                    if (tmepByte.Length == 1)
                    {
                        num += 1;
                    }
                    else
                    {
                        num += 2;
                    }

                    if (num > 16)
                    {
                        str = str.Substring(0, i) + "...";
                        return str;
                    }
                }
            }
            return str;
        }
    }
}
