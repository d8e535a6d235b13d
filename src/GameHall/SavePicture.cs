// Project's own (missing from the first commit), written from its callers SavePictureToDesktopCmd and
// SavePictureToClipboardCmd: image bytes to a Bitmap, cropping, and saving to the desktop folder or the
// clipboard. Failures throw; the commands report them through the PictureInfo callback.
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace GameHall
{
	public class SavePicture
	{
		public Bitmap BytesToBitmap(byte[] bytes)
		{
			using (MemoryStream ms = new MemoryStream(bytes))
			using (Image image = Image.FromStream(ms))
			{
				return new Bitmap(image);
			}
		}

		/// <summary>
		/// The part of the bitmap inside the rectangle; the rectangle is clipped to the bitmap.
		/// </summary>
		public Bitmap Cut(Bitmap source, int x, int y, int width, int height)
		{
			Rectangle rect = Rectangle.Intersect(new Rectangle(x, y, width, height), new Rectangle(0, 0, source.Width, source.Height));
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				throw new ArgumentException("The area lies outside the picture.");
			}
			return source.Clone(rect, source.PixelFormat);
		}

		/// <summary>
		/// Writes the bytes to a new file named by the time in the desktop folder, or in the home
		/// folder when there is no desktop folder.
		/// </summary>
		public void SaveToDesktop(byte[] bytes)
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
			{
				folder = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			}
			string ext = bytes.Length > 1 && bytes[0] == 0xFF && bytes[1] == 0xD8 ? ".jpg" : ".png";
			string path = Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ext);
			File.WriteAllBytes(path, bytes);
		}

		/// <summary>
		/// Puts the picture on the clipboard. The clipboard needs a single-threaded apartment, so the
		/// work runs on a thread of its own and any failure is thrown here.
		/// </summary>
		public void SaveToClipboard(byte[] bytes)
		{
			Bitmap bitmap = BytesToBitmap(bytes);
			Exception error = null;
			Thread thread = new Thread(() =>
			{
				try
				{
					Clipboard.SetImage(bitmap);
				}
				catch (Exception e)
				{
					error = e;
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (error != null)
			{
				throw error;
			}
		}
	}
}
