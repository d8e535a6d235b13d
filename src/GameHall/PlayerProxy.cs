// Project's own (missing from the first commit), written from its callers (MahjongGameBase,
// TwoPeopleGame, HandCardView, HandCardMediator, DeskView, DeskPlayerInfoView, SettlementView and the
// hall screens): the local player (MyInfo) and, at a mahjong table, the players by seat, their table
// models (GamePlayer), the turn, the drawn and claimable tiles, the voice number of each seat and the
// effects on the last discarded tile.
// Card lists that InitCardDate reads, fields split by ';': two fields it does not read, the local hand
// (tile ids joined by ','), then the tile count of each other seat (Right, Opposite, Left; only
// Opposite at a two-player table). A deal message has its phase character in front of the first field.
// Play actions go to the table as "K" + SendPlayActionType code + "," + tile; "Q" cancels auto-play.
using System;
using System.Collections.Generic;
using PeldaVio.Comm;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
	public class PlayerProxy : Proxy
	{
		public new const string NAME = "PlayerProxy";

		private Player _myInfo = new Player();
		private Dictionary<PlayerSite, GameMember> _players = new Dictionary<PlayerSite, GameMember>();
		private Dictionary<PlayerSite, GamePlayer> _playerModels = new Dictionary<PlayerSite, GamePlayer>();
		private List<string> _otherCurCard = new List<string>();
		private List<int> _soundNumberCollect = new List<int>();
		private Dictionary<PlayerSite, int> _soundNumbers = new Dictionary<PlayerSite, int>();
		private System.Random _random = new System.Random();
		private Transform _tintedCard;
		private float _lightningTime;

		/// <summary>
		/// User id kept between the two steps of finding a lost password.
		/// </summary>
		public string tempUserId = string.Empty;

		/// <summary>
		/// The tile last discarded at the table; the red, hu and lightning effects show on it.
		/// </summary>
		public Transform lastCard;

		/// <summary>
		/// The scene's lightning effect that strikes the discard a player wins on.
		/// </summary>
		public Transform DianPao;

		public bool IsMyTurn;

		/// <summary>
		/// Field 2 of the last card event, sent back in the event that passes on a gang.
		/// </summary>
		public string ActionIndex = string.Empty;

		/// <summary>
		/// The tile the local player drew last.
		/// </summary>
		public string CurCard = string.Empty;

		public PlayerProxy()
			: base(NAME)
		{
		}

		public Player MyInfo
		{
			get { return _myInfo; }
		}

		public Dictionary<PlayerSite, GameMember> Players
		{
			get { return _players; }
		}

		public Dictionary<PlayerSite, GamePlayer> PlayerModels
		{
			get { return _playerModels; }
		}

		/// <summary>
		/// Tiles of another player's discard that the local player may claim.
		/// </summary>
		public List<string> OtherCurCard
		{
			get { return _otherCurCard; }
		}

		/// <summary>
		/// Builds one GamePlayer a seat, under the scene's seat node named by the seat number.
		/// Seats 0 and 2 lay rows of nine discards and use the nine-slot clips (01, then 03), seats 1
		/// and 3 lay rows of six and use the six-slot clips (02, 04, then 05).
		/// </summary>
		public void InitModels(GameObject left, GameObject right, GameObject mj, GameObject discard)
		{
			if (_playerModels.Count > 0)
			{
				return;
			}
			MahjongGameProxy gproxy = Facade.RetrieveProxy(MahjongGameProxy.NAME) as MahjongGameProxy;
			foreach (PlayerSite site in Enum.GetValues(typeof(PlayerSite)))
			{
				int[] rows = (site == PlayerSite.MySite || site == PlayerSite.Opposite)
					? new int[] { 0, 2, 2, 2, 2, 2 }
					: new int[] { 1, 3, 4, 4, 4, 4 };
				Transform root = gproxy.GameScene.Find(((int)site).ToString());
				GamePlayer player = new GamePlayer(root, left, right, mj, discard, rows);
				player.HandCards = new string[0];
				_playerModels.Add(site, player);
			}
		}

		/// <summary>
		/// Fills the hands from a deal (dealt with the deal effect) or from a restored table.
		/// </summary>
		public void InitCardDate(string msg, bool restitution)
		{
			string[] parts = msg.Split(';');
			if (parts.Length < 3)
			{
				return;
			}
			SetHand(PlayerSite.MySite, parts[2].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), restitution);
			PlayerSite[] others = parts.Length == 4
				? new PlayerSite[] { PlayerSite.Opposite }
				: new PlayerSite[] { PlayerSite.Right, PlayerSite.Opposite, PlayerSite.Left };
			for (int i = 0; i < others.Length && i + 3 < parts.Length; i++)
			{
				int count;
				int.TryParse(parts[i + 3], out count);
				SetHand(others[i], new string[count], restitution);
			}
			SendNotification(restitution ? HandCardMediator.UPDATE_CARD : HandCardMediator.SHOW);
		}

		private void SetHand(PlayerSite site, string[] cards, bool restitution)
		{
			GamePlayer player;
			if (!_playerModels.TryGetValue(site, out player))
			{
				return;
			}
			player.HandCards = cards;
			if (restitution)
			{
				player.InitCard(cards.Length);
			}
			else
			{
				player.EffectCard(cards.Length);
			}
		}

		/// <summary>
		/// Clears the table: the models' tiles, melds and discards, the drawn and claimable tiles, the
		/// turn and the effects.
		/// </summary>
		public void ResetCardData()
		{
			foreach (GamePlayer player in _playerModels.Values)
			{
				player.ResetCard();
				player.HandCards = new string[0];
			}
			CurCard = string.Empty;
			_otherCurCard.Clear();
			IsMyTurn = false;
			ClearEventEffet();
			lastCard = null;
		}

		/// <summary>
		/// Forgets the table that is left: its players, their voices and what was last played.
		/// </summary>
		public void ResetShowTaifei()
		{
			_players.Clear();
			_soundNumbers.Clear();
			_otherCurCard.Clear();
			CurCard = string.Empty;
			ActionIndex = string.Empty;
			IsMyTurn = false;
			lastCard = null;
			_tintedCard = null;
			_lightningTime = 0f;
		}

		/// <summary>
		/// The local player draws a tile: it joins the hand and shows in the hand's last slot.
		/// </summary>
		public void GetCard(string card)
		{
			CurCard = card;
			GamePlayer player;
			if (_playerModels.TryGetValue(PlayerSite.MySite, out player))
			{
				List<string> hand = new List<string>(player.HandCards ?? new string[0]);
				hand.Add(card);
				player.HandCards = hand.ToArray();
				player.GetCard(card);
				player.GetCard();
			}
			SendNotification(HandCardMediator.GET_CARD);
		}

		public void SendPlayCard(string card)
		{
			IsMyTurn = false;
			SendPlayAction(SendPlayActionType.Play, card);
		}

		public void SendPlayAction(SendPlayActionType type, string card)
		{
			PeldaVio.GameHall.GameClient.sendPlayAction("K" + (int)type + "," + card);
		}

		public void CancelAutoPlay()
		{
			PeldaVio.GameHall.GameClient.sendPlayAction("Q");
		}

		/// <summary>
		/// Gathers the voice numbers that the loaded mahjong voice clips have for both sexes (all
		/// that any sex has if none is shared, 0 if there are none). A voice clip id reads "214",
		/// sex digit, voice number digit, tile, variant.
		/// </summary>
		public void InitSoundNumberCollect()
		{
			_soundNumberCollect.Clear();
			_soundNumbers.Clear();
			Dictionary<char, List<int>> bySex = new Dictionary<char, List<int>>();
			foreach (ResAudioClip clip in AudioClipManager.Instance._curSoundDict.Values)
			{
				string id = clip.id.ToString();
				if (id.Length < 5 || !id.StartsWith("214") || !char.IsDigit(id[4]))
				{
					continue;
				}
				if (!bySex.ContainsKey(id[3]))
				{
					bySex.Add(id[3], new List<int>());
				}
				int number = id[4] - '0';
				if (!bySex[id[3]].Contains(number))
				{
					bySex[id[3]].Add(number);
				}
			}
			foreach (List<int> numbers in bySex.Values)
			{
				foreach (int number in numbers)
				{
					bool shared = true;
					foreach (List<int> other in bySex.Values)
					{
						shared = shared && other.Contains(number);
					}
					if (shared && !_soundNumberCollect.Contains(number))
					{
						_soundNumberCollect.Add(number);
					}
				}
			}
			if (_soundNumberCollect.Count == 0)
			{
				foreach (List<int> numbers in bySex.Values)
				{
					foreach (int number in numbers)
					{
						if (!_soundNumberCollect.Contains(number))
						{
							_soundNumberCollect.Add(number);
						}
					}
				}
			}
			if (_soundNumberCollect.Count == 0)
			{
				_soundNumberCollect.Add(0);
			}
		}

		/// <summary>
		/// Gives the seat a voice not yet taken at the table while any is left.
		/// </summary>
		public void SetSoundNumber(PlayerSite site)
		{
			if (_soundNumberCollect.Count == 0)
			{
				InitSoundNumberCollect();
			}
			List<int> free = new List<int>(_soundNumberCollect);
			foreach (KeyValuePair<PlayerSite, int> taken in _soundNumbers)
			{
				if (taken.Key != site && free.Count > 1)
				{
					free.Remove(taken.Value);
				}
			}
			_soundNumbers[site] = free[_random.Next(free.Count)];
		}

		public int GetSoundNumber(PlayerSite site)
		{
			int number;
			return _soundNumbers.TryGetValue(site, out number) ? number : 0;
		}

		/// <summary>
		/// Marks the last discard red: the local player may claim it.
		/// </summary>
		public void ShowRedEffect()
		{
			TintLastCard(Color.red);
		}

		public void HideRedEffect()
		{
			ClearTint();
		}

		/// <summary>
		/// Marks the last discard yellow: the local player may win on it.
		/// </summary>
		public void ShowHuEffect()
		{
			TintLastCard(Color.yellow);
		}

		public void HideHuEffect()
		{
			ClearTint();
		}

		/// <summary>
		/// Strikes the last discard, the one a player won on, with the DianPao effect; the sound is
		/// the one of the winner's side (isMe: the local player won).
		/// </summary>
		public void ShowLightningEffect(bool isMe)
		{
			_lightningTime = 0f;
			MahjongSoundPlay.Instance.PlayGameEffectSound(isMe ? MahjongSoundPlay.EffectType.HuPaiDianPaoLight : MahjongSoundPlay.EffectType.HuPaiLightnight);
			if (DianPao == null || lastCard == null)
			{
				return;
			}
			DianPao.position = lastCard.position;
			DianPao.gameObject.SetActive(true);
			Animation animation = DianPao.GetComponent<Animation>();
			if (animation != null && animation.clip != null)
			{
				animation.Play();
				_lightningTime = animation.clip.length;
			}
		}

		/// <summary>
		/// How long the lightning of this win lasts, 0 when none was shown.
		/// </summary>
		public float GetLightningTime()
		{
			return _lightningTime;
		}

		public void ClearEventEffet()
		{
			ClearTint();
			_lightningTime = 0f;
			if (DianPao != null)
			{
				DianPao.gameObject.SetActive(false);
			}
		}

		private void TintLastCard(Color color)
		{
			ClearTint();
			if (lastCard == null)
			{
				return;
			}
			Renderer renderer = lastCard.GetComponent<Renderer>();
			if (renderer != null)
			{
				renderer.material.color = color;
				_tintedCard = lastCard;
			}
		}

		private void ClearTint()
		{
			if (_tintedCard != null)
			{
				Renderer renderer = _tintedCard.GetComponent<Renderer>();
				if (renderer != null)
				{
					renderer.material.color = Color.white;
				}
			}
			_tintedCard = null;
		}
	}
}
