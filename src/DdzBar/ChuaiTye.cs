// Project's own (missing from the first commit), written from its caller DdzDeskView.SetChuaiIconActive:
// the DeskInfo.ChuaiType value of a kick; DdzDeskProxy sends 0 for a kick and 1 for a counter-kick.
namespace DdzBar
{
    public static class ChuaiTye
    {
        public const int Chuai = 0;
    }
}
