/*
 * Builds numeric audio clip IDs by concatenating digit strings and passes them to
 * GameHall.AudioClipManager to play or stop background music, effects and voices. PlayCardSound is
 * the main sequence: it plays an effect, then uses coroutines on Main.instance to play a voice
 * once the effect ends, then a card-count warning once the voice ends. Each play method returns
 * the clip length from GetAudioTimes, and that length becomes the next wait. The voice ID depends
 * on the seat's player sex, read from the shared game table, and on a random variant from the one
 * shared Random.
 */
using UnityEngine;
using System.Collections;

namespace DdzBar
{
	//GAMETYPE + DTYPE ＋ SITE ＋ RESOURCEID ＋ RESOURCETYPEID
	public class DdzSoundHelper
	{
		private const string GAMETYPE = "023";
		private const string INSTERTING = "1";
		private const string BACKGROUNDSOUND = "2";
		private const string BGSOUNDINDEX = "0";
		private const string ENVIRONMENTALSOUND = "3";
		private const string ENVIRONMENTALSOUNDINDEX = "0";
		private const string EFFECTSOUND = "4";
		private const string PERSONSOUNDSINGLE = "5";
		private const string PERSONSOUNDPAIR = "6";
		private const string PERSONSOUNDPLAYCARD = "7";

		/// <summary>
		/// Shared by every voice method to pick among numbered clip variants; the single instance
		/// means one sequence serves all callers.
		/// </summary>
		System.Random random = new System.Random ();

		private DdzSoundHelper ()
		{
		}

		static DdzSoundHelper _singleton = null;

		/// <summary>
		/// Created lazily on first access, with no locking.
		/// </summary>
		public static DdzSoundHelper instance {
			get { 
				if (_singleton == null) {
					_singleton = new DdzSoundHelper ();
				}
				return _singleton;
			}
		}

		/// <summary>
		/// play background sound music! !!!!!
		/// </summary>
		public void PlayBgMusic ()
		{
			// "023"+"0"+"2"+"0"+"000" parses to 23020000.
			string str = GAMETYPE + "0" + BACKGROUNDSOUND + BGSOUNDINDEX + "000";
			// Restarts nothing if background audio is already playing, so repeated calls keep the
			// current track going.
			bool b = GameHall.AudioClipManager.Instance.BkSoundIsPlay ();
			if (!b) {
				GameHall.AudioClipManager.Instance.PlayBKSoundStart (uint.Parse (str));
			}
		}

		public void StopDdzBkMusic ()
		{
			GameHall.AudioClipManager.Instance.StopBKSound ();
		}

		/// <summary>
		/// play effect sound !
		/// </summary>
		/// <param name="index">Index.</param>
		public float PlayEffectSound (string index)
		{
			float time = 0;
			// For example, index "14" gives "023414000". uint.Parse drops the leading zero, giving
			// 23414000. A non-digit index makes the parse throw.
			var str = GAMETYPE + EFFECTSOUND + index + "000";
			GameHall.AudioClipManager.Instance.PlaySoundStart (uint.Parse (str));
			// The returned length lets callers wait for this clip to finish before starting the
			// next one.
			time = GameHall.AudioClipManager.Instance.GetAudioTimes (uint.Parse (str));
			return time;
		}

		/// <param name="index">Index.</param>
		public void StopEffectSound (string index)
		{
			string str = GAMETYPE + EFFECTSOUND + index + "000";
			GameHall.AudioClipManager.Instance.StopSound (uint.Parse (str));
		}

		/// <summary>
		/// play hero sound effect for octpus's or other people's
		/// </summary>
		/// <param name="site">Site.</param>
		/// <param name="index">Index.</param>
		public float PlayHeroSoundEffect (int site, string index, HeroAction haction)
		{
			float time = 0;
			int num = 0;
			int maxnum = 0;
			// maxnum is the exclusive upper bound of the variant digit. Baopai leaves it at 0, and
			// random.Next(0, 0) returns 0, so Baopai always uses variant 0.
			switch (haction) {
			case HeroAction.Deauflt:
			case HeroAction.Baojing:
			case HeroAction.Fanchuai:
				maxnum = 1;
				break;
			case HeroAction.Jiaofen:
			case HeroAction.Chuai:
			case HeroAction.Meishi:
				maxnum = 2;
				break;
			case HeroAction.Zhadan:
				maxnum = 3;
				break;
			case HeroAction.Wangzha:
				maxnum = 4;
				break;
			case HeroAction.Shunzi:
			case HeroAction.GuanPai:
				maxnum = 5;
				break;
			case HeroAction.Baopai:
				break;
			case HeroAction.Buyao:
				maxnum = 6;
				break;
			default:
				maxnum = 1;
				break;
			}
			num = random.Next (0, maxnum);
			int sex = 0;
			sex = GetUserSexBySite (site);
			// For site 1, sex 0, index "19" and num 2, this yields "023701192", which parses to
			// 23701192.
			var str = GAMETYPE + PERSONSOUNDPLAYCARD + sex + site + index + num;
			GameHall.AudioClipManager.Instance.PlaySoundStart (uint.Parse (str));
			time = GameHall.AudioClipManager.Instance.GetAudioTimes (uint.Parse (str));
			return time;
		}

		/// <returns>The play card sound first by card type.</returns>
		/// <param name="hvalue">Hvalue.</param>
		string GetPlayCardSoundFirstByCardType (int hvalue)
		{
			string index = string.Empty;
			// The ranges overlap. hvalue 2 matches here first, so the "11" branch in practice
			// covers 3, 4, 9 and 10. Values 13 and above, and negatives, all give an empty string.
			if (hvalue >= 0 && hvalue < 3) {
				index = "03";
			} else if ((hvalue > 1 && hvalue < 5) || (hvalue > 8 && hvalue < 11)) {
				index = "11";
			} else if (hvalue > 4 && hvalue < 7) {
				index = "12";
			} else if (hvalue > 6 && hvalue < 9) {
				index = "08";
			} else if (hvalue == 11) {
				index = "15";
			} else if (hvalue == 12) {
				index = "13";
			} else if (hvalue == 13) {
				index = string.Empty;	
			}
			return index;
		}

		/// <param name="hvalue">Hvalue.</param>
		/// <param name="nFirstCardid">N first cardid.</param>
		/// <param name="usite">Usite.</param>
		public void PlayCardSound (int hvalue, int nFirstCardid, int usite, bool isfristsite)
		{
			float firsttimes = 0;
			string index = GetPlayCardSoundFirstByCardType (hvalue);
			// When there is no lead effect, the wait is zero and the voice starts on the next
			// coroutine step.
			if (!string.IsNullOrEmpty (index)) {
				firsttimes = PlayEffectSound (index);
			} else {
				firsttimes = 0;
			}
			// Needs a MonoBehaviour to run coroutines, since this class is not one.
			Main.instance.StartCoroutine (PlayCardSoudSecond (hvalue, usite, nFirstCardid, isfristsite, firsttimes));
		}

		IEnumerator PlayCardSoudSecond (int hvalue, int usite, int nFirstCardid, bool isfristsite, float length)
		{
			float waitlength = 0;
			// Waits for the lead effect to finish so the voice does not overlap it.
			yield return new WaitForSeconds (length);
			int sex = 0;
			sex = GetUserSexBySite (usite);
			bool isguanpai = false;
			// Types 2 to 10 played by a non-first seat get the generic follow-up voice instead of
			// a type-specific one. This branch schedules no card-count warning.
			if (hvalue > 1 && hvalue < 11 && !isfristsite) {
				isguanpai = true; 
			} 
			if (isguanpai) {
				PlayHeroSoundEffect (usite, "19",HeroAction.GuanPai);
			} else {
				if (hvalue == 0) {//单牌
					waitlength = PlaySingleCardSound (usite, nFirstCardid);
				} else if (hvalue == 1) {//对牌
					waitlength = PlayPairCardSound (usite, nFirstCardid);
				} else if (hvalue == 2) {//三张
					// Three-of-a-kind plays no voice here, so the warning follows at once.
					waitlength = 0;
				} else if (hvalue == 3) {//三带一
					waitlength = PlayHeroSoundEffect (usite, "12",HeroAction.Deauflt);
				} else if (hvalue == 4) {//三带二
					waitlength = PlayHeroSoundEffect (usite, "13",HeroAction.Deauflt);
				} else if (hvalue == 5) {//顺子 
					waitlength = PlayHeroSoundEffect (usite, "09",HeroAction.Shunzi);
				} else if (hvalue == 6) {//3连对
					waitlength = PlayHeroSoundEffect (usite, "23",HeroAction.Deauflt);
				} else if (hvalue == 7) {//4带2 1对
					waitlength = PlayHeroSoundEffect (usite, "10",HeroAction.Deauflt);
				} else if (hvalue == 8) {//4带2 2对
					waitlength = PlayHeroSoundEffect (usite, "10",HeroAction.Deauflt);
				} else if (hvalue == 9) {//2飞机
					waitlength = PlayHeroSoundEffect (usite, "14",HeroAction.Deauflt);
				} else if (hvalue == 10) {//3飞机
					waitlength = PlayHeroSoundEffect (usite, "15",HeroAction.Deauflt);
				} else if (hvalue == 11) {//炸弹
					waitlength = PlayHeroSoundEffect (usite, "17",HeroAction.Zhadan);
				} else if (hvalue == 12) {//王炸
					waitlength = PlayHeroSoundEffect (usite, "16",HeroAction.Wangzha);
				} else if (hvalue == 13) {
					//不要
					waitlength = PlayHeroSoundEffect (usite, "18",HeroAction.Buyao);
				} else {
					waitlength = 0;
				}
				// A pass (13) leaves the hand size unchanged, so no warning is scheduled.
				if (hvalue != 13) {
					Main.instance.StartCoroutine (PlayCardSoundWarning (waitlength, usite));
				}
			}
		}

		IEnumerator PlayCardSoundWarning (float len, int site)
		{
			yield return new WaitForSeconds (len);
			// Reads the hand size only after the wait, so it sees the count as of when the voice
			// ends.
			DdzDeskProxy deskproxy = GameHall.GameFacade.Instance.RetrieveProxy ("DdzDeskProxy") as DdzDeskProxy;
			GetBaojingSound (deskproxy.cardNum [site], site);
		}

		/// <param name="site">Site.</param>
		/// <param name="cardid">Cardid.</param>
		float PlaySingleCardSound (int site, int cardid)
		{
			float time = 0;
			int sex = 0;
			sex = GetUserSexBySite (site);
			// Picks one of three variants, 0 to 2.
			int index = random.Next (0, 3);
			var str = GAMETYPE + PERSONSOUNDSINGLE + sex + site + GetCardSoundIndex (cardid,false) + index;
			GameHall.AudioClipManager.Instance.PlaySoundStart (uint.Parse (str));
			time = GameHall.AudioClipManager.Instance.GetAudioTimes (uint.Parse (str));
			return time;
		}

		/// <returns>The card sound index.</returns>
		/// <param name="id">Identifier.</param>
		string GetCardSoundIndex (int id,bool ispair)
		{
			// For pairs, an id above 15 yields an empty segment, which shortens the resulting clip
			// ID by two digits.
			if (ispair && id > 15) {
				return string.Empty;
			} 
			string index = string.Empty;
			// Pads to two digits, so 7 becomes "07" and 12 stays "12".
			index = id < 10 ? "0" + id : id.ToString ();
			return index;
		}

		/// <param name="site">Site.</param>
		/// <param name="cardid">Cardid.</param>
		float PlayPairCardSound (int site, int cardid)
		{
			float time = 0;
			int sex = 0;
			sex = GetUserSexBySite (site);
			// Pairs have a single variant, so the last digit is fixed at "0".
			var str = GAMETYPE + PERSONSOUNDPAIR + sex + site + GetCardSoundIndex (cardid,true) + "0";
			GameHall.AudioClipManager.Instance.PlaySoundStart (uint.Parse (str));
			time = GameHall.AudioClipManager.Instance.GetAudioTimes (uint.Parse (str));
			return time;

		}

		/// <returns>The user sex by site.</returns>
		/// <param name="site">Site.</param>
		int GetUserSexBySite (int site)
		{
			int sex = 0;
			// With no table present, sex stays 0.
			var tabel = PeldaVio.GameHall.TableMessageEvent.m_gameTable;
			if (tabel != null) {
				var table = tabel.GetTableSiteByDSite (site);
				// Maps userSex 1 to 0 and 2 to 1. Any other value is passed through as is and
				// concatenated into the ID unchanged.
				sex = table.m_player.userSex;
				if (table.m_player.userSex == 1) {
					sex = 0;
				} else if (table.m_player.userSex == 2) {
					sex = 1;
				}
			}
			return sex;
		}

		/// <param name="csize">Csize.</param>
		/// <param name="usite">Usite.</param>
		void GetBaojingSound (int csize, int usite)
		{
			int index = 0;
			// Only hands of 1 to 3 cards trigger a warning, using voice indices 20, 21 and 22. Any
			// other count, including 0, sends the notification that hides the warning light.
			if (csize > 0 && csize < 4) {
				if (csize == 3) {
					index = 22;
				} else if (csize == 2) {
					index = 21;
				} else if (csize == 1) {
					index = 20;
				}
				string _str = "就剩" + csize + "张了";
				PlayHeroSoundEffect (usite, index.ToString (), HeroAction.Baojing);
				// Shows the warning light for the seat and a label with the remaining card count.
				GameHall.GameFacade.Instance.SendNotification ("DdzDeskMediatorshowbaojingdeng", new DeskInfo (usite, true));
				GameHall.GameFacade.Instance.SendNotification ("DdzMenuMediatorshowintertinglabel", new HeroInfo (usite, _str));
			} else {
				GameHall.GameFacade.Instance.SendNotification ("DdzDeskMediatorshowbaojingdeng", new DeskInfo(usite,false));
			}
		}

		/// <param name="index">Index.</param>
		/// <param name="site">Site.</param>
		public void PlayInsterTingSound (string index, int site)
		{
			int sex = GetUserSexBySite (site);
			// Keeps the first three characters, drops characters 3 and 4, and puts sex and site in
			// their place. For example, "023100050" with sex 0 and site 2 becomes "023020050". An
			// index shorter than five characters makes Substring throw.
			string _str1 = index.Substring (0, 3);
			string _str2 = index.Substring (5);
			var str = _str1 + sex + site + _str2;
			GameHall.AudioClipManager.Instance.PlaySoundStart (uint.Parse (str));
		}

		public void PlayeClockSound (bool isPlay)
		{
			// This is the same ID that PlayEffectSound("14") builds, so either method can stop the
			// other's clip.
			string index = "023414000";
			if (isPlay) {
				GameHall.AudioClipManager.Instance.PlaySoundStart (uint.Parse (index));
			} else {
				GameHall.AudioClipManager.Instance.StopSound (uint.Parse (index));
			}

		}
	}
}
