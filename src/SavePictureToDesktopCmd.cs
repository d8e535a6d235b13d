/*
 * Saves a picture to the desktop and reports the outcome through the PictureInfo callback. Bytes
 * carried in the PictureInfo are written directly; without them a coroutine waits for the end of
 * the frame, reads the full screen into a texture, encodes it as PNG, crops it to the UI camera's
 * viewport and writes the cropped PNG. Any exception on either path becomes callBack(false), and a
 * null callback is skipped.
 */
using UnityEngine;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using GameHall;


public class SavePictureToDesktopCmd : SimpleCommand
{
    /// <summary>
    /// Kept in a field because the capture coroutine reports after Execute has returned.
    /// </summary>
    PictureInfo.SavePictureDelegate callBack;

    public SavePictureToDesktopCmd()
    {
      
    }

    public override void Execute(INotification notification)
    {     
        PictureInfo info = notification.Body as PictureInfo;
        callBack = info.callBack;

        if (info.bts == null)
        {
            Main.instance.StartCoroutine(CaptureScreen());
        }
        else
        {
            SavePicture savePicture = new SavePicture();
            try
            {
                savePicture.SaveToDesktop(info.bts);
				if(info.callBack!=null)
					info.callBack(true);
            }
            catch
            {
				if(info.callBack!=null)
					info.callBack(false);
            }
        }
        
    }

    string lockKey = "SavePictureToDesktopCmd-show";

    IEnumerator CaptureScreen()
    {
		Camera camera = GameCamera.Instance.UICamera.GetComponent<Camera>();
        SavePicture savePicture = new SavePicture();          

        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Reading waits for the end of the frame so the rendered screen is complete.
        yield return new WaitForEndOfFrame();
        try
        {
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            byte[] imagedate = tex.EncodeToPNG();
            UnityEngine.Object.Destroy(tex);

            Bitmap bt = savePicture.BytesToBitmap(imagedate);


            int piexWidth = camera.pixelWidth;
            int piexheight = camera.pixelHeight;
            // sideWidth is half the horizontal gap between screen and camera; with a 1440-wide
            // camera on a 1920 screen it is 240, giving x 243 and width 1434.
            int sideWidth = (Screen.width - piexWidth) / 2;
            int offset = 3;
            int x = sideWidth+offset;
            int y =Screen.height- piexheight-sideWidth ;
            int w = piexWidth - offset * 2;
            // Height loses only the 3-pixel offset, while width loses it on both sides.
            int h = piexheight-offset;
            Bitmap btNew = savePicture.Cut(bt, x, y, w, h);

            MemoryStream ms = new MemoryStream();
            btNew.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            // The desktop gets the cropped PNG, not the full-screen image read above.
            savePicture.SaveToDesktop(ms.GetBuffer());
            if (callBack != null)
                callBack(true);
        }
        catch
        {
            if (callBack != null)
                callBack(false);
        }
        
    }
}
