// Project's own (missing from the first commit), written from its caller JzdDeskProxy:
// DUI_HONG4 is the play type of a pair of red fours (JzdSoundHelper voices type 9 as HeroAction.DuiHong4);
// YAOBUQI is the "cannot beat" flag added to the turn digit (DdzDeskProxy subtracts the same 5).
namespace JzdBar
{
    public enum CardType
    {
        YAOBUQI = 5,
        DUI_HONG4 = 9,
    }
}
