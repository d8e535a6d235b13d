/*
 * Shows a sliding panel of interesting phrases whose text slots are fixed children of the prefab.
 * InitView collects the slots, and InitInterstring writes each "id,text" entry into the slot at
 * the same index. Clicking a slot raises insterstingevent with its id and slides the panel back.
 * PopPage plays the tween forward and shows the close backdrop; BouncePage and Close reverse the
 * tween and hide the backdrop.
 */
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using GameHall;
using PeldaVio.GameHall;
using System.Net.Sockets;

namespace GameHall
{
    public class InterestingView : ViewBase
    {
        public delegate void InterestingSelectEvent(string id);

        public event InterestingSelectEvent insterstingevent;

        Transform InterestingPanel;
        Transform CollectionText;
        Transform InterestingBK;
        Transform CloseBtn;
        Transform Closebk;
        private List<Transform> _interestingist=new List<Transform>(); 


        public InterestingView(UIAsset asset)
            : base(asset) 
        {
            
        }

        protected override void InitView()
        {
            base.InitView();
            _interestingist.Clear();
            InterestingPanel = _view.transform;
            CollectionText = InterestingPanel.Find("InterestingPanel/anchor/InterestingBK/CollectionText");
            InterestingBK = InterestingPanel.Find("InterestingPanel/anchor/InterestingBK");
            InterestingBK.GetComponent<UIPlayTween>().enabled=false;
            CloseBtn = InterestingPanel.Find("InterestingPanel/anchor/InterestingBK/Close");
            Closebk = InterestingPanel.Find("InterestingPanel/anchor/Closebk");

            UIEventListener.Get(Closebk.gameObject).onClick += Close;
            UIEventListener.Get(CloseBtn.gameObject).onClick+=Close;
            Closebk.gameObject.SetActive(false);
            // Slots are found as "InterestingText1" to "InterestingTextN", one per child of
            // CollectionText, so the children must use those names or Find returns null. Removing
            // the handler before adding it keeps a single handler per sprite if InitView runs
            // again.
            for (int i = 0; i < CollectionText.childCount; i++)
            {
                Transform temp = CollectionText.Find("InterestingText" + (i + 1));
                UIEventListener.Get(temp.Find("Sprite").gameObject).onClick -= SelectInterstring;
                UIEventListener.Get(temp.Find("Sprite").gameObject).onClick += SelectInterstring;
                _interestingist.Add(temp);
            }
        }

        public void ShowUI()
        {
            _view.SetActive(true);
            
        }

        public void InitInterstring(List<string> list)
        {
            try
            {
                // Entry i goes into slot i, and an entry without exactly two comma-separated
                // fields leaves its slot unchanged. If there are more entries than slots, indexing
                // past the last slot throws, and the catch stops the filling silently with the
                // earlier slots already written.
                for (int i = 0; i < list.Count; i++)
                {
                    string[] temp = list[i].Split(',');
                    if (temp.Length == 2)
                    {
                        _interestingist[i].GetComponent<UILabel>().text = temp[1];
                        _interestingist[i].Find("id").GetComponent<UILabel>().text = temp[0];
                    }
                    else
                    {


                    }
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// 选择趣味选项
        /// </summary>
        /// <param name="go"></param>
        private void SelectInterstring(GameObject go)
        {
            if (insterstingevent != null)
            {
                // The clicked sprite's parent is the slot, so its "id" child holds the id that
                // InitInterstring wrote.
                string id=go.transform.parent.Find("id").GetComponent<UILabel>().text;
                if(insterstingevent!=null)
                {
                    insterstingevent.Invoke(id);
                }
                BouncePage();
                
            }

        }

        public void PopPage()
        {
            // The forward tween opens the panel, and the backdrop is switched on so a click on it
            // runs Close.
            InterestingBK.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
            InterestingBK.GetComponent<UIPlayTween>().Play(true);
            Closebk.gameObject.SetActive(true);
        }

        public void BouncePage()
        {
            InterestingBK.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
            InterestingBK.GetComponent<UIPlayTween>().Play(true);
            Closebk.gameObject.SetActive(false);
        }



        private void Close(GameObject go)
        {
            InterestingBK.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
            InterestingBK.GetComponent<UIPlayTween>().Play(true);
            Closebk.gameObject.SetActive(false);

        }

        public void SetPanelRender(int renderq)
        {
            try
            {
                // Switches the panel to a fixed starting render queue. If the view has no UIPanel
                // or the call throws, the exception is swallowed and nothing changes.
                UIPanel pnl = _view.GetComponent<UIPanel>();
                pnl.renderQueue = UIPanel.RenderQueue.StartAt;
                pnl.startingRenderQueue = renderq;
            }
            catch
            {
                return;
            }
        }

    }
}
