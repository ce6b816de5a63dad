/*
 * Drives the lobby. Start fills the labels and the friends' rank rows, shows the daily and
 * level-up bonus popups, and wires every button. A locked character, an upgrade or a shop opens a
 * popup, and successful answers reload the labels through ReloadMoney. The selected character is
 * static, so it survives the lobby being destroyed for a run and rebuilt. A screen opened here
 * hides the model, and Update shows it again once that screen is gone.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lobby: the account's labels, the friends' ranks, the characters and their upgrades, and the
/// buttons to the run, the shops, the invite screen and the settings.
/// </summary>
public class UIEvent_Lobby : MonoBehaviour {

	static UIEvent_Lobby Instance;
	/// <summary>
	/// An index into characterModel and the CharacterManager tables; it starts at 0.
	/// </summary>
	static int selectIndex;

	public UILabel moneyLabel;
	public UILabel coinLabel;
	public UILabel levelLabel;
	public UILabel[] statLabel;

	public UIGrid rankGrid;
	public UIEvent_RankItem rankItem;

	public GameObject[] characterModel;
	public MyUIButtonMessage[] characterButton;
	public MyUIButtonMessage[] upgradeButton;

	public MyUIButtonMessage runButton;
	public MyUIButtonMessage coinShopButton;
	public MyUIButtonMessage rubyShopButton;
	public MyUIButtonMessage inviteButton;
	public MyUIButtonMessage settingButton;

	/// <summary>
	/// The last screen Open made; Unity's == null turns true once that screen is destroyed.
	/// </summary>
	GameObject openScreen;

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		if(Instance == this)
			Instance = null;
	}

	void Start () {
		SoundManager.PlayBGM();
		SelectCharacter(selectIndex);
		SetRankItems();

		AccountInfo info = CharacterManager.GetAccountInfo();
		if(info.givedTodayBonus)
			UIFactory.CreatePopupDailyBonus();

		if(info.levelUpReward > 0) {
			UIFactory.CreateLevelUpBonus((int)info.levelUpReward);
			// The labels reload only when the server reports success.
			gameObject.AddComponent<Protocol_Reload>().ViewLevelUpReward(delegate(bool callback) {
				if(callback)
					ReloadMoney();
			});
		}

		AndroidManager.RequestInappInit();

		for(int i = 0; i < characterModel.Length; i++) {
			// A copy per pass, so each delegate keeps its own index rather than the loop's last
			// value. characterButton and upgradeButton need at least as many entries as
			// characterModel.
			int index = i;
			characterButton[i].SetValueChangedDelegate(delegate(System.Object obj) {
				ClickCharacter(index);
			});
			upgradeButton[i].SetValueChangedDelegate(delegate(System.Object obj) {
				ClickUpgrade(index);
			});
		}

		runButton.SetValueChangedDelegate(delegate(System.Object obj) {
			SoundManager.PlaySound(SFX.BUTTON);
			// The lobby is destroyed before the run starts; selectIndex is static, so StartGame
			// still reads it.
			Destroy(gameObject);
			GameManager.StartGame(selectIndex);
		});
		coinShopButton.SetValueChangedDelegate(delegate(System.Object obj) {
			Open(UIFactory.CreateCoinShop().gameObject);
		});
		rubyShopButton.SetValueChangedDelegate(delegate(System.Object obj) {
			Open(UIFactory.CreateRubyShop().gameObject);
		});
		inviteButton.SetValueChangedDelegate(delegate(System.Object obj) {
			Open(UIFactory.CreateInviteUI().gameObject);
		});
		settingButton.SetValueChangedDelegate(delegate(System.Object obj) {
			Open(UIFactory.CreatePopupSetting().gameObject);
		});
	}

	/// <summary>
	/// A screen opened from the lobby hides the character's model until it is gone.
	/// </summary>
	void Update() {
		// Once no opened screen remains and the model is hidden, SelectCharacter shows it again
		// and reloads the labels.
		if(openScreen == null && !characterModel[selectIndex].activeSelf)
			SetTurnOnCharacter();
	}

	void Open(GameObject screen) {
		SoundManager.PlaySound(SFX.BUTTON);
		openScreen = screen;
		characterModel[selectIndex].SetActive(false);
	}

	public static void SetTurnOnCharacter() {
		if(Instance != null)
			Instance.SelectCharacter(selectIndex);
	}

	public static void CallbackReloadMoney() {
		if(Instance != null)
			Instance.ReloadMoney();
	}

	void SelectCharacter(int index) {
		selectIndex = index;
		for(int i = 0; i < characterModel.Length; i++)
			characterModel[i].SetActive(i == index);
		ReloadMoney();
	}

	void ReloadMoney() {
		AccountInfo info = CharacterManager.GetAccountInfo();
		moneyLabel.text = string.Format("{0:#,##0}", info.money);
		coinLabel.text = string.Format("{0:#,##0}", info.coin);
		levelLabel.text = "Lv." + CharacterManager.GetLevel();

		int[] levels = StatLevels();
		for(int i = 0; i < statLabel.Length; i++)
			statLabel[i].text = "Lv." + levels[i];
	}

	int[] StatLevels() {
		CharacterAttribute attribute = CharacterManager.GetCharacterAttribute(selectIndex);
		// This order matches statLabel and the upgrade buttons: 0 energy, 1 magnetic, 2 shield, 3
		// speed. statLabel may have at most four entries.
		return new int[] { attribute.energy, attribute.magnetic, attribute.shield, attribute.speed };
	}

	void SetRankItems() {
		List<FaceBookUser> friends = FaceBookManager.getInstance().friends.data;
		// Friends are ranked 1, 2 and so on in the list's order; nothing here sorts them by
		// record.
		for(int i = 0; i < friends.Count; i++) {
			UIEvent_RankItem item = Instantiate(rankItem) as UIEvent_RankItem;
			item.transform.parent = rankGrid.transform;
			item.transform.localScale = Vector3.one;
			item.SetInformation(i + 1, friends[i]);
		}
		rankGrid.Reposition();
	}

	void ClickCharacter(int index) {
		SoundManager.PlaySound(SFX.BUTTON);
		// An unlocked character is selected at once. A locked one asks first and is selected only
		// if the purchase call succeeds.
		if(!CharacterManager.GetCharacterAttribute(index).locked) {
			SelectCharacter(index);
			return;
		}
		UIFactory.CreatePopupBuy(delegate(bool ok) {
			if(ok) {
				gameObject.AddComponent<Protocol_BuyProduct>().BuyCharacter(delegate(bool callback) {
					if(callback)
						SelectCharacter(index);
				}, index);
			}
		});
	}

	/// <summary>
	/// Stat 0 to 3 is energy, magnetic, shield, speed. The price is the upgrade table's coin for the
	/// stat's current level; with too little coin nothing is sent.
	/// </summary>
	void ClickUpgrade(int stat) {
		SoundManager.PlaySound(SFX.BUTTON);
		UIFactory.CreatePopupBuy(delegate(bool ok) {
			// The price is read when the popup answers, from the row for the stat's current level.
			// For example, with 299 coin and a price of 300, the popup closes and nothing is sent.
			CharacterUpgradeStatus status = CharacterManager.GetCharacterUpgradeStatus(StatLevels()[stat]);
			int[] prices = { status.energy_coin, status.magnet_coin, status.defence_coin, status.speed_coin };
			if(!ok || CharacterManager.GetAccountInfo().coin < prices[stat])
				return;
			gameObject.AddComponent<Protocol_BuyProduct>().BuyItem(delegate(bool callback) {
				if(callback) {
					SoundManager.PlaySound(SFX.UPGRADE);
					ReloadMoney();
				}
			}, selectIndex, stat);
		});
	}
}
