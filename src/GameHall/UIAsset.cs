// Loading (written anew from its callers, not the original): one row of the UI asset table.
namespace GameHall
{
    public class UIAsset
    {
        public uint ID;
        public string Name;
        public string Url;
        public int Version;

        public UIAsset(uint id, string name, string url, int version)
        {
            ID = id;
            Name = name;
            Url = url;
            Version = version;
        }
    }
}
