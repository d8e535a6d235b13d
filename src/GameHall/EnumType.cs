// Loading (written anew from its callers, not the original): kinds of assets that an update fetches.
namespace GameHall
{
    public static class EnumType
    {
        public static class UPDATETYPE
        {
            public const int CONFIG = 1;
            public const int AUDIO = 2;
        }
    }
}
