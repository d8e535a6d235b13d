// Project's own (missing from the first commit), written from its caller DelayRefreshBetMoney:
// the seat state whose bet badge is left as it is. As in ShowhandDelayRefreshBetMoney (state 6 there),
// that is the folded seat, which JinHuaBarDeskMediator.SetFlodState stores as 2.
namespace JinHuaBar
{
    public static class XT_Protocol
    {
        public static class JINHUA
        {
            public enum JINHUA_PlayerState
            {
                READYST = 2,
            }
        }
    }
}
