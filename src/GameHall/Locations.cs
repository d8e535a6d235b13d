/*
 * Plain data holder for a place: latitude and longitude plus province, city, district, street and
 * a display name. All are kept as strings with no parsing or checks, and any of them can be
 * replaced later through its property.
 */
namespace GameHall
{
    public class Locations
    {
        private string _locationName = string.Empty;
        private string _province = string.Empty;
        private string _city = string.Empty;
        private string _district = string.Empty;
        /// <summary>
        /// Stored as text. Nothing here converts the coordinates to numbers, so callers must parse
        /// them themselves.
        /// </summary>
        private string _latitude = string.Empty;
        private string _longitude = string.Empty;
        private string _street = string.Empty;

        /// <summary>
        /// The argument order differs from the field order: coordinates first, then province, city,
        /// district, street, and the location name last. Because every argument is a string,
        /// passing them out of order compiles and just stores text in the wrong property.
        /// </summary>
        public Locations(string latitude,string longitude,
        string pro, string city, string distiude, string street, string lname
        )
        {
            _latitude = latitude;
            _longitude = longitude;
            _province = pro;
            _city = city;
            _district = distiude;
            _street = street;

            _locationName = lname;
        }

        public string LocationName
        {
            get 
            {
                return _locationName;
            }
            set
            {
                _locationName = value;
            }
        }

        public string Province 
        {
            get 
            {
                return _province;
            }
            set
            {
                _province = value;
            }
        }
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                _city = value;
            }
        }
        public string District
        {
            get
            {
                return _district;
            }
            set
            {
                _district = value;
            }
        }

        public string Latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                _latitude = value;
            }
        }
        public string Longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                _longitude = value;
            }
        }

        public string Street
        {
            get
            {
                return _street;
            }
            set
            {
                _street = value;
            }
        }
    }
}
