/*
 * Shows the match result screens: a rolling-digit award panel, a four-player rank panel and a
 * settlement panel with exit, share, next and back buttons. Clicks and the end of the award effect
 * are reported through public Action fields. The award sequence is a chain of callbacks wired in
 * InitView. ShowAwardValue prepares five digit reels and starts a countdown, and the countdown's
 * finish shows the reels. Timed delays then flash an effect and play the Panel_jl animation, whose
 * finish launches a fire ball tween, and the tween's end hides everything and raises effectFinish.
 * Match data is read fresh from GameClient in the public methods and cached in _info.
 */
using System;

namespace GameHall
{	
	using Common;
	using PeldaVio.Comm;
	using System.Collections.Generic;
	using UnityEngine;

	// 游戏结算界面
	public class ZLSView : ViewBase
	{
		#region 成员变量
		
		/// <summary>
		/// Owner callbacks; exit, share, next and effectFinish are null-checked before being
		/// invoked, so unset ones are skipped.
		/// </summary>
		public Action exit;
		public Action share;
		public Action next;//继续比赛

		public Action updateInfo;
		public Action effectFinish;

		Transform _jiangli;
		Transform _rank;
		Transform _settlement;
		Transform _time;
		Transform _fireBall;
		Transform _fireExplosion;
		MatchInfo _info;
		/// <summary>
		/// Score label colours for seat 0: _myColor as text colour and _myEffectColor as bottom
		/// gradient; other seats get white and gray.
		/// </summary>
		readonly Color _myColor = new Color(1f,1f,0.2f);
		readonly Color _myEffectColor = new Color(1f,0.5f,0f);

		#endregion
		
		public ZLSView( UIAsset asset ) : base( asset )
		{
		}
		
		#region 继承自ViewBase的
		protected override void InitView()
		{
			base.InitView();

			//奖励界面
			_jiangli = _view.transform.Find("Panel_jl");
			_time = _view.transform.Find("Panel_time");
			_fireBall = _view.transform.Find("fireBall");
			_fireExplosion = _view.transform.Find("fireExplosion");

			// Wires the award chain: the countdown effect's finish starts the reels, the award
			// panel's animation finish launches the fire ball, and the fire ball tween's end
			// closes the sequence.
			var rollFinishEvent = AnimationEventListener.Get(_time.Find("effect_countDown").gameObject);
			rollFinishEvent.finish += CanPlayRollEffect;

			var jiangFinishEvent = AnimationEventListener.Get(_jiangli.gameObject);
			jiangFinishEvent.finish += SmallEffectFinish;

			var fireBall = _fireBall.GetComponent<TweenPosition>();
			fireBall.AddOnFinished(FireBallFinish);

			//排名界面
			_rank = _view.transform.Find("Panel_rank");
			var appearRank = _rank.GetComponent<AppearEffect>();
			if(appearRank == null)
			{
				appearRank = _rank.gameObject.AddComponent<AppearEffect>();
			}
			_rank.GetComponent<DelayHideTip>().enabled = false;

			// Both panels start hidden; ShowRank and the award chain turn them on.
			_jiangli.gameObject.SetActive(false);
			_rank.gameObject.SetActive(false);

			//结算界面
			_settlement = _view.transform.Find("Panel_settlement");
			var item = _settlement.Find("btn_exit").gameObject;
			var exitButton = ButtonEvent.Get(item);
			// The exit button reports through ExitView with its press sound off; the other buttons
			// share ClickAction, which tells them apart by GameObject name.
			exitButton.SetPlayTweenFinishCallBackWithObj( ExitView );
			exitButton.IsPressTruePlaySound = false;
			item = _settlement.Find("Container_normal/btn_share").gameObject;
			var button = EffectButtonEvent.Get( item );
			button.SetTarget( item, item );
			button.SetPlayTweenFinishCallBackWithObj( ClickAction );

			item = _settlement.Find("Container_normal/btn_next").gameObject;
			button = EffectButtonEvent.Get( item );
			button.SetTarget( item, item );
			button.SetPlayTweenFinishCallBackWithObj( ClickAction );

			// This btn_next sits in Container_center, which Settlement shows for a non-winner, and
			// shares its name with the one in Container_normal, so both raise next.
			item = _settlement.Find("Container_center/btn_next").gameObject;
			button = EffectButtonEvent.Get( item );
			button.SetTarget( item, item );
			button.SetPlayTweenFinishCallBackWithObj( ClickAction );

			item = _settlement.Find("Container_normal/btn_back").gameObject;
			button = EffectButtonEvent.Get( item );
			button.SetTarget( item, item );
			button.SetPlayTweenFinishCallBackWithObj( ClickAction );
		}

		#endregion
		
		#region 从这里开始写UI的代码

		private void ClickAction( GameObject go )
		{
			// Dispatches on the clicked object's name, so a renamed button falls into default and
			// raises nothing.
			switch(go.name)
			{
				case "btn_exit":
				{
					if ( null != exit )
						exit();
				}
					break;
				case "btn_share":
				{
					if ( null != share )
						share();
				}
					break;
				case "btn_next":
				{
					if ( null != next )
						next();					
				}
					break;
				case "btn_back":
				{
					// btn_back raises exit, the same as btn_exit.
					if ( null != exit )
						exit();	
				}
					break;
				default:
					break;
			}
		}

		private void ExitView(GameObject go)
		{
			if ( null != exit )
				exit();
		}
						

		public void ShowAwardValue()
		{
			// Reads the current match and room; room_grade, award_value, award_mult and
			// award_mult_base drive everything below.
			_info = GameClient.GetCurMatchInfo();
			var grade = GameClient.GetCurGameRoom();

			//跑马灯
			var bg = _jiangli.Find("bg");
			var bg2 = _jiangli.Find("bg2");
			// A grade above 2 shows the "3" child of both backgrounds, grade 2 shows "2" and
			// anything lower shows "1"; the other two are hidden in each case.
			if( grade.room_grade > 2 )
			{
				bg.Find("3").gameObject.SetActive(true);
				bg2.Find("3").gameObject.SetActive(true);

				bg.Find("2").gameObject.SetActive(false);
				bg2.Find("2").gameObject.SetActive(false);
				
				bg.Find("1").gameObject.SetActive(false);
				bg2.Find("1").gameObject.SetActive(false);
			}
			else if(grade.room_grade == 2)
			{
				bg.Find("2").gameObject.SetActive(true);
				bg2.Find("2").gameObject.SetActive(true);

				bg.Find("1").gameObject.SetActive(false);
				bg2.Find("1").gameObject.SetActive(false);
				
				bg.Find("3").gameObject.SetActive(false);
				bg2.Find("3").gameObject.SetActive(false);	
			}
			else
			{
				bg.Find("1").gameObject.SetActive(true);
				bg2.Find("1").gameObject.SetActive(true);

				bg.Find("3").gameObject.SetActive(false);
				bg2.Find("3").gameObject.SetActive(false);
				
				bg.Find("2").gameObject.SetActive(false);
				bg2.Find("2").gameObject.SetActive(false);
			}

			//矩阵
			int mult = _info.award_mult;
			int value = _info.award_value;//大厅表配置

			// dict holds the final symbol for reels "1" to "5": the i-th character of the
			// formatted award, or "sz" when the string is shorter. For 1234567, GetString gives
			// "123w4q", so the reels end on 1, 2, 3, w and 4, and the trailing q has no reel.
			var dict = new Dictionary<string, string>();
			var values = GetString(value);

			for(int i = 1; i < 6; i++)
			{
				if(values.Length >= i)
				{
					dict.Add(i.ToString(), values[i-1].ToString());
				}
				else
				{
					dict.Add(i.ToString(), "sz");
				}
			}

			// Integer division, so award_mult must be nonzero. For value 120000 and mult 4 the
			// base is 30000, and each award_mult_base entry times this base becomes a candidate
			// string.
			int baseValue = value/mult;//基础倍率
			var randomDict = new Dictionary<string, List<string> >();

			for(int i = 1; i < 6; i++)
			{
				randomDict.Add(i.ToString(), new List<string>());
			}

			var list = new List<string>();

			foreach (int mults in _info.award_mult_base)
			{
				int tepValue = mults * baseValue;
				var str = GetString(tepValue);

				list.Add(str);
			}

			// Every candidate adds its characters with a "2" suffix to each reel strip; this pass
			// and the next are identical, so each candidate appears twice.
			foreach(var val in list)
			{
				for(int i = 1; i < 6; i++)
				{
					if(val.Length >= i)
					{
						randomDict[i.ToString()].Add(val[i-1].ToString() + "2");
					}
					else
					{
						randomDict[i.ToString()].Add("sz2");
					}
				}
			}

			foreach(var val in list)
			{
				for(int i = 1; i < 6; i++)
				{
					if(val.Length >= i)
					{
						randomDict[i.ToString()].Add(val[i-1].ToString() + "2");
					}
					else
					{
						randomDict[i.ToString()].Add("sz2");
					}
				}
			}

			//去掉显示的数据
			list.RemoveAt(UnityEngine.Random.Range(0, list.Count));

			// After one random candidate is dropped, at most the first two remaining ones add
			// their characters with a "1" suffix.
			int count = 0;
			foreach(var val in list)
			{
				count++;
				for(int i = 1; i < 6; i++)
				{
					if(val.Length >= i)
					{
						randomDict[i.ToString()].Add(val[i-1].ToString() + "1");
					}
					else
					{
						randomDict[i.ToString()].Add("sz1");
					}
				}

				if(count >= 2)
				{
					break;
				}
			}

			// A second random removal follows. The real award string is then either moved to the
			// end or replaces another random candidate, so the list keeps award_mult_base.Count
			// minus 2 entries. list[2] below needs at least three, so award_mult_base must hold
			// five or more entries.
			list.RemoveAt(UnityEngine.Random.Range(0, list.Count));

			if(list.Contains(values))
			{
				list.Remove(values);
				list.Add(values);
			}
			else
			{
				//去掉本该show的值
				list.RemoveAt(UnityEngine.Random.Range(0, list.Count));
				list.Add(values);
			}

			// Each strip ends with the unsuffixed characters of list[2] followed by the real
			// award's characters, the same symbols held in dict.
			for(int i = 1; i < 6; i++)
			{
				if(list[2].Length >= i)
				{
					randomDict[i.ToString()].Add(list[2][i-1].ToString());
				}
				else
				{
					randomDict[i.ToString()].Add("sz");
				}
			}

			for(int i = 1; i < 6; i++)
			{
				if(values.Length >= i)
				{
					randomDict[i.ToString()].Add(values[i-1].ToString());
				}
				else
				{
					randomDict[i.ToString()].Add("sz");
				}
			}

			var roll = _jiangli.Find("roll");

			// Reel objects must be named "1" to "5", because their names key both dictionaries; a
			// SpriteRollEffect is added when missing and given a 2.5 s roll.
			for(int i = 1; i < 6; i++)
			{
				var sprite = roll.Find(i.ToString());
				var spriteRollEffect = sprite.GetComponent<SpriteRollEffect>();
				if(spriteRollEffect == null)
				{
					spriteRollEffect = sprite.gameObject.AddComponent<SpriteRollEffect>();
				}

				spriteRollEffect.rollTime = 2.5f;
				spriteRollEffect.cycleTime = 1f;
				spriteRollEffect.offset = 50f;

				spriteRollEffect.InitRoll(randomDict[sprite.name].ToArray(), true, dict[sprite.name]);
			}

			//开始倒计时
			_time.gameObject.SetActive(true);
			// Plays the timer sound for the countdown just shown; the award panel appears only
			// when the countdown effect reports its finish.
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.zlsTimer);
		}

		private void CanPlayRollEffect()
		{
			_time.gameObject.SetActive(false);
			
			// Stops any leftover animation and resets the scale, so the award panel starts at
			// normal size.
			_jiangli.GetComponent<Animation>().Stop();
			_jiangli.localScale = Vector3.one;
			_jiangli.gameObject.SetActive(true);
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.Runner);

			// The 2.5 s delay matches the rollTime given to each reel in ShowAwardValue.
			CoroutineManager.Instance.Play(2.5f, RollEffectFinish);
		}

		private void RollEffectFinish()
		{
			// A delayed call does nothing when _view is null; WaitForLightEffect uses the same
			// guard.
			if(_view == null)
				return;
			
			_jiangli.Find("effect").gameObject.SetActive(true);
			CoroutineManager.Instance.Play(2f,WaitForLightEffect);
		}

		private void WaitForLightEffect()
		{
			if(_view == null)
				return;
			
			_jiangli.Find("effect").gameObject.SetActive(false);
			// Playing Panel_jl leads to its finish event, which calls SmallEffectFinish.
			_jiangli.GetComponent<Animation>().Play("Panel_jl");
		}

		private void SmallEffectFinish()
		{
			var fireBall = _fireBall.GetComponent<TweenPosition>();
			// Clears earlier particles so a repeated run starts without leftover stars.
			_fireBall.Find("root/littleStars").GetComponent<ParticleSystem> ().Clear ();
			// The target is half the screen left and half up with integer halving of the width:
			// 1920x1080 gives (-960, 540), and a width of 1921 still gives -960.
			fireBall.to = new Vector3(Screen.width/2*-1f ,Screen.height/2f, 0);
			fireBall.ResetToBeginning();
			_fireBall.gameObject.SetActive(true);
			fireBall.Play();

			var anim = _fireBall.Find("root").GetComponent<TweenPosition>();
			anim.ResetToBeginning();
			anim.Play();

			_fireExplosion.gameObject.SetActive(true);
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.Fire);
		}

		private void FireBallFinish()
		{
			// Ends the chain by hiding the effect objects and the award panel before telling the
			// owner through effectFinish.
			_fireBall.gameObject.SetActive(false);
			_fireExplosion.gameObject.SetActive(false);
			_jiangli.gameObject.SetActive(false);
	
			if(effectFinish != null)
			{
				effectFinish();
			}
		}

		private string GetString(int val)
		{
			string str = string.Empty;

			// Below 100000 the plain digits are returned. Otherwise W counts whole 10000s and Q
			// the next 1000s digit: 125000 gives W 12 and Q 5, so "12w5q", while 120000 gives
			// "12w".
			if(val >= 100000)
			{
				int W = val / 10000;
				int Q = val % 10000 / 1000;

				// From 100000000 up, the e branch applies: 230000000 gives W 23000, E 2 and EW 3,
				// so "2e3qw"; a zero EW leaves just "2e".
				if(W >= 10000)
				{
					int E = W / 10000;
					int EW = W % 10000 / 1000;

					str = E.ToString() + "e";
					if(EW != 0)
					{
						str = str + EW.ToString() + "qw";
					}
				}
				else
				{
					str = W.ToString() + "w";
					if(Q != 0)
					{
						str = str + Q.ToString() + "q";
					}
				}
			}
			else
			{
				str = val.ToString();
			}

			return str;
		}

		public void ShowUI(bool flag)
		{
			// Activates the root view whatever flag is passed.
			_view.SetActive(true);
		}

		public void ShowRank(bool flag)
		{
			// false only hides the panel without reading match data.
			if(!flag)
			{
				_rank.gameObject.SetActive(flag);
				return;
			}

			_info = GameClient.GetCurMatchInfo();

			PlayerProxy pp = GameFacade.Instance.RetrieveProxy( "PlayerProxy" ) as PlayerProxy;

			// Seats 0 to 3 map to PlayerSite by index. A nonzero last_paiming[i] picks row
			// item<rank>, so rankings {3,1,4,2} put seat 0 in item3; a zero falls back to
			// item<i+1>.
			for(int i =0; i < 4; i++)
			{
				Transform item = null;

				if(_info.last_paiming[i] != 0)
				{
					item = _rank.Find("item" + _info.last_paiming[i]);
				}
				else
				{
					item = _rank.Find("item" + (i + 1));
				}

				var bg = item.Find("bg_my");
				var rank = item.Find("rank");
				var rankMy = item.Find("rank_my");

				var site = (PlayerSite)i;
				// The bg_my highlight and the rank_my icon show only for PlayerSite.MySite; other
				// seats show the plain rank icon.
				bg.gameObject.SetActive(site == PlayerSite.MySite);
				rankMy.gameObject.SetActive(site == PlayerSite.MySite);
				rank.gameObject.SetActive(site != PlayerSite.MySite);

				if(item != null)
				{
					UILabel labelLv = item.Find("Label_lv").GetComponent<UILabel>();
					labelLv.text = pp.Players[site].game_info[0].ToString();
					// The level text is set and then cleared, so the label ends empty.
					labelLv.text = string.Empty;

					UILabel labelName = item.Find("Label_name").GetComponent<UILabel>();
					labelName.text = pp.Players[site].username;

					UILabel labelMoney = item.Find("Label_score").GetComponent<UILabel>();
					// Seat index 0 gets the highlight colours; every other seat gets white text
					// with a gray gradient.
					labelMoney.color = (int)site == 0 ? _myColor : Color.white;
					labelMoney.gradientBottom = (int)site == 0 ? _myEffectColor : Color.gray;
					labelMoney.text = "得分 : " + pp.Players[site].getCurMoney().ToString( "N0" );

					var headId = pp.Players[site].head_img.ToString();
					// A head_img of 0 uses a config icon chosen by sex. Either way the id is
					// left-padded with zeros to nine characters before the texture lookup, so 12
					// becomes 000000012.
					if(headId.Equals("0"))
					{
						var headS = SetHeadIcon(pp.Players[site].userSex == 1 ? 1 : 0);
						headS = headS.PadLeft(9, '0');

						Texture2D texture = HeadPortraitView.FindHeadIconToID(headS);
						UITexture texture2 = item.Find("bg_role/head").GetComponent<UITexture>();
						texture2.mainTexture = texture;
					}
					else
					{
						headId = headId.PadLeft(9, '0');

						Texture2D texture = HeadPortraitView.FindHeadIconToID(headId);
						UITexture texture2 = item.Find("bg_role/head").GetComponent<UITexture>();
						texture2.mainTexture = texture;
					}
				}
			}

			//显示
			_rank.gameObject.SetActive(flag);
		}

		public void Settlement( bool flag )
		{
			// The root is shown before the data check, so an early return leaves the view visible
			// with the settlement panel unchanged.
			if( _view != null )
			{
				_view.gameObject.SetActive(true);
			}
			
			_info = GameClient.GetCurMatchInfo();

			if(_info == null || _info.last_paiming == null)
			{
				return;
			}
			
			// Only the first entry of last_paiming drives this screen, and rank 1 counts as a win.
			var paiming = _info.last_paiming[0];

			UILabel jldLabel = _settlement.Find("bg_kld/Label").GetComponent< UILabel >();
			UILabel pxLabel = _settlement.Find("bg_px/Label").GetComponent< UILabel >();
			UILabel hfLabel = _settlement.Find("bg_hf/Label").GetComponent< UILabel >();
			var gl = _settlement.Find("Label_gl").gameObject;
			gl.SetActive(false);

			// Only the rank_number child named after the rank stays active, so rank 2 keeps child
			// "2".
			foreach( Transform item in _settlement.Find("rank_number") )
			{
				item.gameObject.SetActive( paiming.ToString().Equals(item.name) );
			}
			
			_settlement.Find("icon_win").gameObject.SetActive( 1 == paiming );//胜利
			_settlement.Find("icon_lose").gameObject.SetActive( !(1 == paiming) ); //失败
			var peropleWin = _settlement.Find("Container_normal").gameObject;
			var peopleLose = _settlement.Find("Container_center").gameObject;
			peropleWin.gameObject.SetActive(1 == paiming);
			peopleLose.gameObject.SetActive(!(1 == paiming));

			GameProxy gp = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;

			//凯撒和落地赛
			if(gp.GameType == (int)GameRoomType.KD)
			{
				// In KD games bg_hf shows the room's award text for a winner; a non-winner has
				// bg_hf hidden and Label_gl shown instead.
				_settlement.Find("bg_kld").gameObject.SetActive(false);
				_settlement.Find("bg_px").gameObject.SetActive(false);
				_settlement.Find("bg_hf").gameObject.SetActive(true);
				var win = _info.last_win_money[0].ToString("N0");
				jldLabel.text = win.Length > 0 ? "+" + win : win;

				if(paiming == 1)
				{
					var winStr = _info.cur_game_room.match_award_desc;
					hfLabel.text = winStr;
					Common.Console.LogNotice(winStr);
				}
				else
				{
					_settlement.Find("bg_hf").gameObject.SetActive(false);
					gl.SetActive(true);
				}
			}
			else
			{
				_settlement.Find("bg_kld").gameObject.SetActive(true);
				_settlement.Find("bg_px").gameObject.SetActive(false);
				_settlement.Find("bg_hf").gameObject.SetActive(false);

				// Other games show bg_kld; only Bean awards fill its label with the win amount,
				// and otherwise the label keeps its previous text.
				AwardType awardType = (AwardType)_info.cur_game_room.match_award_type;
				if(awardType == AwardType.Bean)
				{
					var val = _info.last_win_money[0].ToString("N0");
					jldLabel.text = "+" + val;
					pxLabel.text = string.Empty;

					_settlement.Find("bg_kld").gameObject.SetActive(true);
				}
			}

			UILabel alertLabel = _settlement.Find( "Label_alert" ).GetComponent< UILabel >() ;
			alertLabel.color = Color.white;
			// The alert text comes from one of two text ids, chosen by whether the rank is 1.
			alertLabel.text = paiming == 1 ? TextManager.Instance.GetByID("2301115") : TextManager.Instance.GetByID("2301116");

			// The panel's visibility follows flag, so Settlement(false) updates the labels but
			// hides the panel.
			_settlement.gameObject.SetActive(flag);
		}

		public void HideMatchInfo()
		{
			if(_view != null)
			{
				// When _rank is unset, Panel_rank is looked up under the view before it is hidden.
				if(_rank != null)
				{
					_rank.gameObject.SetActive(false);

				}	
				else
				{
					_rank = _view.transform.Find("Panel_rank");

					_rank.gameObject.SetActive(false);
				}
			}
		}

		public void HideAward()
		{
			if(_view != null)
			{
				// Hides both the countdown and the award panel.
				_time.gameObject.SetActive(false);
				_jiangli.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Returns the first configured head id that matches the sex filter, or an empty string
		/// when none match.
		/// </summary>
		private string SetHeadIcon(int sex)	//随机设置对应的性别图标
		{
			string headIcon = string.Empty;

			HeadPortraitProxy tt = GameFacade.Instance.RetrieveProxy( "HeadPortraitProxy" ) as HeadPortraitProxy;		
			List< string > idList = tt.GetConfig();
			List< string > newIdList = new List<string>();

			//********以下为筛选男生，女生，未知性别的检测条件

			for( int i = 0; i < idList.Count; i++ )
			{
				//过滤掉文质兵粗的图标
				string tmepStr = idList[i].Replace("\r", string.Empty);
				// Each id has "\r" removed first, so ids read from lines ending in "\r\n" still
				// compare by their final digit.
				int headType = 0;
				if(sex == 1)
				{
					headType = tmepStr.LastIndexOf("0");	
				}
				else
				{
					headType = tmepStr.LastIndexOf("1");
				}

				// LastIndexOf equals the last index exactly when the id ends with that digit, so
				// sex 1 keeps ids ending in 0 and any other value keeps ids ending in 1; "10231"
				// is kept for sex 0.
				if(headType == tmepStr.Length - 1)
				{					
					newIdList.Add(tmepStr);		
				}//过滤掉文质兵粗的图标				
			}

			if(newIdList.Count > 0)
			{
				headIcon = newIdList[0];
			}

			return headIcon;
		}
		#endregion
	}
}
