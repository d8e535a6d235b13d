/*
 * Turns one comma-separated keyframe record into times in seconds for a named clip of a Unity
 * Animation. Frame numbers are scaled by the clip's length divided by the record's fps value.
 */
using PeldaVio.Comm;
using UnityEngine;
using PureMVC.Patterns;

namespace GameHall
{
    /// <summary>
    /// Timing of one segment of an animation clip. Start, End and Down are absolute times in the
    /// clip, During is End minus Start, and DownLength is the time from Start to Down.
    /// </summary>
    public class ActionScript
    {
        string _name = string.Empty;
        string _id = string.Empty;
        float _start;
        float _during;
        float _end;
        float _down;

        /// <summary>
        /// Expects at least six fields: id, clip name, start frame, end frame, down frame, fps.
        /// Fewer fields throw IndexOutOfRangeException, and non-numeric frame fields throw
        /// FormatException. The animation must contain a clip named by field 1 for its length to be
        /// read.
        /// </summary>
        public ActionScript(string msg, Animation ani)
        {
            string[] temps = msg.Split(',');
            this._id = temps[0];
            this._name = temps[1];
            int endframe = System.Convert.ToInt32(temps[3]);
            int startFrame = System.Convert.ToInt32(temps[2]);
            float len = ani[_name].length;
            int down = System.Convert.ToInt32(temps[4]);
            int fps = System.Convert.ToInt32(temps[5]);

            // Worked example: clip length 2.0, fps 40 gives 0.05 per frame. Then frames 10/30/20
            // give Start 0.5, End 1.5, Down 1.0, During 1.0 and DownLength 0.5. An fps of 0 makes
            // every time infinite.
            float onepeiod = len / fps;
            _start = onepeiod * startFrame;
            _end = onepeiod * endframe;
            _down = onepeiod * down;
            _during = (endframe - startFrame) * onepeiod;
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string ID
        {
            get
            {
                return _id;
            }
        }

        public float Start
        {
            get
            {
                return _start;
            }
        }

        public float End
        {
            get
            {
                return _end;
            }
        }

        public float Down
        {
            get
            {
                return _down;
            }
        }

        public float During
        {
            get
            {
                return _during;
            }
        }

        public float DownLength
        {
            get
            {
                return Down - Start;
            }
        }
    }
}
