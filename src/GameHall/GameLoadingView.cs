/*
 * Plays a two-stage door animation: a legacy Animation on men/men_effect, then an Animator on
 * men/men_effect_1. InitView finds and disables both components. A Play request made before the
 * view exists is held in needPlay and run at the end of InitView. WaitFor runs as a coroutine on
 * Main.instance. It plays the first stage for 0.66 s, swaps to the second stage and raises
 * playFinish, turns the second stage off after 0.083 s, and after another 0.5 s raises
 * effectFinish and hides, so Play to Hide takes 1.243 s.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GameHall
{
    public class GameLoadingView : ViewBase
    {
        public Action playFinish;

        public Action effectFinish;

        private Animation first;

        private Animator second;

        /// <summary>
        /// Holds a Play request made before the view is built; InitView consumes it only after both
        /// animation components are found, because Play needs them.
        /// </summary>
        private bool needPlay;

        public GameLoadingView(UIAsset asset) : base(asset)
        {

        }

        protected override void InitView()
        {
            base.InitView();
            this.first = this._view.transform.Find("men/men_effect").GetComponent<Animation>();
            this.first.enabled = false;
            this.second = this._view.transform.Find("men/men_effect_1").GetComponent<Animator>();
            this.second.enabled = false;
            if (this.needPlay)
            {
                this.needPlay = false;
                this.Play();
            }
        }

        public void ShowUI()
        {
            if (this._view != null)
            {
                this._view.SetActive(true);
            }
        }

        public void Play()
        {
            if (this._view == null)
            {
                this.needPlay = true;
                return;
            }
            this.first.gameObject.SetActive(true);
            Main.instance.StartCoroutine(this.WaitFor());
        }
        private IEnumerator WaitFor()
        {
            this.first.gameObject.SetActive(true);
            this.first.enabled = true;
            this.first.Play();
            yield return new WaitForSeconds(0.66f);
            // If the view or first component is gone after the wait, playFinish is still raised,
            // but the second stage, effectFinish and Hide are skipped.
            if (this._view == null || this.first == null)
            {
                if (this.playFinish != null)
                {
                    this.playFinish();
                }
                yield break;
            }
            this.first.enabled = false;
            this.second.gameObject.SetActive(true);
            this.second.enabled = true;
            this.second.Play(0);
            this.first.gameObject.SetActive(false);
            if (this.playFinish != null)
            {
                this.playFinish();
            }
            yield return new WaitForSeconds(0.083f);
            // An exit here skips effectFinish and Hide, though playFinish has already been raised.
            if (this._view == null || this.second == null)
            {
                yield break;
            }
            this.second.enabled = false;
            this.second.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            if (this.effectFinish != null)
            {
                this.effectFinish();
            }
            this.Hide();
            yield break;
        }
    }
}
