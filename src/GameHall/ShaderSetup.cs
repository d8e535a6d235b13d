// Project's own (missing from the first commit), written from its caller MahjongGameBase:
// the shader given to the mahjong tile materials, and the suffix Unity adds to the name of a
// material instance (removed to key the materials by their asset name).
namespace GameHall
{
	public static class ShaderSetup
	{
		public const string MAHJONG_ALPHA_BLENDED = "Mahjong/Alpha Blended";
		public const string INSTANCE = "(Instance)";
	}
}
