// Project's own (missing from the first commit), written from its callers (the mediators that send
// "save picture to desktop"/"save picture to clipboard", and the two commands that handle them):
// the picture bytes to save (null: capture the screen) and the callback told whether it worked.
namespace GameHall
{
	public class PictureInfo
	{
		public delegate void SavePictureDelegate(bool state);

		public SavePictureDelegate callBack;
		public byte[] bts;

		public PictureInfo(SavePictureDelegate callBack, byte[] bts)
		{
			this.callBack = callBack;
			this.bts = bts;
		}
	}
}
