/*
 * Loading-screen view built on NGUI. InitView locates the background texture, the label group and
 * the "Sprite" progress bar, resets progress to zero, attaches UpdateProgress to Main.updateEvent
 * and raises initFinish. Progress either jumps straight to a value or, while _smooth is set, is
 * eased toward _curTarget each frame with Mathf.SmoothDamp. SetProgress writes a count into every
 * label except one named "des" and detaches the per-frame update. Nothing shows the loading text
 * and reattaches it. All of these share the _progress, _list and _labelTrans fields set up by
 * InitView.
 */
using UnityEngine;
using System.Collections.Generic;
using GameHall;

namespace GameHall
{
    public class LoadingView : ViewBase
    {
        public delegate void VoidDelegate();
        /// <summary>
        /// Raised at the end of InitView, after the view has been activated and the update hook has
        /// been attached.
        /// </summary>
        public event VoidDelegate initFinish;
       

        private UIProgressBar _progress;
        private List<UILabel> _list;
        
        private Transform _labelTrans;

		public LoadingView(string url, string name, int version):base(url,name,version)
        {
		}


        protected override void InitView()
        {
            base.InitView();

            Transform background = _view.transform.Find("background");

            UITexture background01 = background.GetComponent<UITexture>();
            // Zero offsets on all four sides stretch the background over the whole _view.
            background01.SetAnchor(_view, 0, 0, 0, 0);

            _nguiDownloader.Unload(false);

            _labelTrans = _view.transform.FindChild("Label");

            // Passing true includes inactive labels, so labels hidden at this point are still
            // updated later.
            _list = new List<UILabel>(_view.GetComponentsInChildren<UILabel>(true));

            _progress = _view.transform.Find("Sprite").GetComponent<UIProgressBar>();

            _progress.value = 0;
            // SetProgress detaches UpdateProgress, which is why the hook below must be attached
            // afterwards. SetProgressValue(0) takes the 0/1 path and sets the bar directly.
            SetProgress(0, 0);
            SetProgressValue(0);

            

            _view.SetActive(true);
            _labelTrans.gameObject.SetActive(false);

            

            // Removing before adding keeps the handler from being subscribed twice when InitView
            // or Nothing runs again.
            Main.updateEvent -= UpdateProgress;
            Main.updateEvent += UpdateProgress;

            if (initFinish != null)
            {
                initFinish();
            }


        }

        /// <summary>
        /// Target that UpdateProgress eases toward. The velocity carries over between frames as
        /// SmoothDamp's ref state, and a smooth time of 1 takes roughly a second to approach the
        /// target.
        /// </summary>
        public float _curTarget = 0;
        private float _velocity = 0;
        private float _smoothTime = 1;
        private bool _smooth = false;
        void UpdateProgress()
        {
            if (_smooth)
            {
                _progress.value = Mathf.SmoothDamp(_progress.value, _curTarget, ref _velocity, _smoothTime);
            }
        }

        public void Nothing()
        {
            

            NothingStr();

            // The guard allows a call before InitView has built the view; the label step above has
            // its own guard.
            if (_view != null && _progress != null)
            {
                Main.updateEvent -= UpdateProgress;
                Main.updateEvent += UpdateProgress;

                _progress.gameObject.SetActive(true);
                _progress.value = 0;
            }
        }

        public void NothingStr()
        {
            string str = "正在载入";

            if (_labelTrans != null && _list != null)
            {
                _labelTrans.gameObject.SetActive(true);


                foreach (UILabel label in _list)
                {
                    if (label != null)
                    {
                        // The label named "des" keeps its own text; every other label gets the
                        // loading string.
                        if (!label.gameObject.name.Equals("des"))
                        {
                            label.text = str;
                        }
                    }
                }
            }
        }

        public void SetProgress(int cur, int max)
        {
            // Only _view is checked, so _labelTrans, _list and _progress must already have been
            // set by InitView.
            if (_view != null)
            {
                _progress.value = 0;
                Main.updateEvent -= UpdateProgress;

                string str = "正在更新";

                _labelTrans.gameObject.SetActive(true);

                foreach (UILabel label in _list)
                {
                    if (!label.gameObject.name.Equals("des"))
                    {
                        // For example, cur 3 and max 10 give the update text followed by "(3/10)".
                        label.text = str + "(" + cur + "/" + max + ")";
                    }
                }




            }
        }

        public void SetProgressValue(float cur)
        {
            SetProgressValue(cur, true);
        }

        public void SetProgressValue(float cur, bool smooth)
        {

            if (_view != null)
            {
                // A non-smooth call stops easing and sets the bar at once.
                if (!smooth)
                {
                    _smooth = false;
                    _progress.value = cur;
                    return;
                }

                // 0 and 1 are set directly, and the per-frame hook is removed, so no easing runs
                // until Nothing or InitView attaches it again.
                if (cur == 1 || cur == 0)
                {
                    Main.updateEvent -= UpdateProgress;

                    _progress.value = cur;
                    return;
                }

                // Only forward moves start easing. With the bar at 0.4, a value of 0.3 is ignored,
                // while 0.7 becomes the new target.
                if (cur > _progress.value)
                {
                    _smooth = true;
                    this._curTarget = cur;
                }

            }
        }
    }
}
