/*
 * In-run HUD that each frame copies distance, HP, power and gold from the assigned
 * CharacterControl into labels and sliders. It opens the pause popup on demand and plays the start
 * countdown, followed by a one-time tutorial. SetCharacterIndex must run before the first Update,
 * because every refresh reads characterControl and characterTransform. The static instance lets
 * other code trigger the gold and power flash effects.
 */
using UnityEngine;
using System.Collections;

public class UIEvent_Run : MonoBehaviour {


	public static UIEvent_Run instance;

	public MyUIButtonMessage pauseButton;
	public UILabel[] distanceLabel;
	public UILabel[] hpLabel;
	public UILabel[] powerLabel;
	public UILabel[] goldLabel;
	public UISlider hpSlider;
	public UISlider powerSlider;

	
	CharacterControl characterControl;
	Transform characterTransform;
	
	UIEvent_PopupPause pauseUI;
	
	
	void Awake()
	{
		// Only the first instance is kept; a later one logs a message and stays unreferenced.
		if (instance == null) {
			instance = this;
		} else {
		
			Debug.Log("UIEvent_Run is already have a Instance!");
		}
	}
	
	void Destory()
	{
		instance = null;
	}
	
	public void SetCharacterIndex(int selectIndex  ,CharacterControl characterControl)
	{
		this.characterControl = characterControl;
		this.characterTransform = characterControl.transform;
	
	}
	
	void Start()
	{
		SoundManager.PlayBGM(SFX.RUN);
		pauseButton.SetValueChangedDelegate (( obj ) => {
			
			// The pauseUI check keeps to a single pause popup; once that popup is destroyed,
			// Unity's null comparison allows a new one.
			if (pauseUI == null) {
				SoundManager.PlaySound(SFX.PAUSE);
				SoundManager.StopBGM();
				pauseUI = UIFactory.CreatePopupPause();
			
			
			}
			
		});
		
		
		StartCoroutine( OnCountDown());
		
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
	
		// Going to the background opens the pause popup without the pause sound.
		if (pauseStatus) {
			if (pauseUI == null) {
				pauseUI = UIFactory.CreatePopupPause();
			}
		}
	}
	
	IEnumerator OnCountDown()
	{
		yield return new WaitForSeconds(1);
		
		Transform tr = GameObject.FindGameObjectWithTag("MainCamera").transform;
		
		// The countdown effect is placed 20 units ahead of the camera on the z axis.
		Vector3 target = new Vector3(tr.position.x, tr.position.y, tr.position.z + 20f);
		
		FXManager.CreateFX(FX.COUNTDOWN , target , 4f , tr);
		
		
		StartCoroutine( StartCountDownSFX() );
	
		// WaitForSeconds counts scaled time; at a time scale of 1 this is two seconds.
		yield return new WaitForSeconds( 2 * Time.timeScale );
		

		StartCoroutine(StartTutorial());
	
		
	}
	
	IEnumerator StartTutorial()
	{
		yield return new WaitForSeconds(1);
		
		// The "tutorial" preference makes the tutorial show only once, until that preference is
		// cleared.
		if (PlayerPrefs.GetInt ("tutorial" ,0) == 0) {
			UIFactory.CreateTutorial();
			PlayerPrefs.SetInt ("tutorial" ,1);
		}
	}
	
	IEnumerator StartCountDownSFX()
	{

		//3
		SoundManager.PlaySound(SFX.COUNT);
		
		yield return new WaitForSeconds(0.8f);
		//2
		SoundManager.PlaySound(SFX.COUNT);
		
		yield return new WaitForSeconds(0.9f);
		//1
		SoundManager.PlaySound(SFX.GO);
	
	}
	
	
	
	
	
	void Update()
	{
		
		CalculateHP();
		
		CalculatePower();
		
		CaculateGold();
	}
	
	void CaculateGold()
	{
		for (int i = 0; i < goldLabel.Length; i++) {
		
			goldLabel[i].text  = string.Format("{0:#,##0}" , characterControl.saveMoney) +" Gold";
		}
	}
	
	public static void ScaleToGoldLabel()
	{
	
		// Scales the grandparent of the first gold label from 1.2 down to 1 over 0.15 seconds; the
		// tween is removed after that time, so repeated calls add fresh ones.
		GameObject target = instance.goldLabel[0].transform.parent.parent.gameObject;
		
		TweenScale tw =	target.AddComponent<TweenScale>();
		tw.to = new Vector3 (1 , 1 ,1);
		tw.from = new Vector3 ( 1.2f , 1.2f, 1f );
		tw.duration = 0.15f;
		
		Destroy(tw, 0.15f);
	}
	
	void CalculateHP ()
	{
		float value = characterTransform.position.x;
		
		for (int i = 0; i < distanceLabel.Length; i++) {
			// Labels are hidden while the character's x is negative; the text is the truncated x,
			// e.g. 1234.7 shows as "1,234m".
			if (value < 0)
				distanceLabel[i].enabled = false;
			else
				distanceLabel[i].enabled = true;
			
				distanceLabel[i].text = string.Format("{0:#,##0}" ,(int)value) +"m";
		}
		
		float hp = characterControl.CurrentHP;
		float maxHP = characterControl.MaxHP;
		
		for (int i = 0; i < hpLabel.Length; i++) {
		
			hpLabel[i].text = characterControl.CurrentHP +" / " + characterControl.MaxHP.ToString();
		
			hpLabel[i].text = string.Format("{0:#,##0}", (int)(characterControl.CurrentHP)) + " / "
			+ string.Format("{0:#,##0}", (int)characterControl.MaxHP);
		}
		
		
		hpSlider.value = hp / maxHP;

	}
	
	void CalculatePower()
	{

		int power = characterControl.curPower;
		int maxPower = characterControl.MaxPower;
		
		// The cast to float makes 30 of 120 power give 0.25 rather than integer 0.
		powerSlider.value = (float)power / maxPower;
		
		// Power-up mode forces a full bar; otherwise an empty bar hides the fill widget.
		if (characterControl.isPowerUpMode) {
		
			powerSlider.value = 1;
		} 

		else if (powerSlider.value == 0) {
		
			powerSlider.foregroundWidget.gameObject.SetActive(false);
		} else {
			powerSlider.foregroundWidget.gameObject.SetActive(true);
		
		}
		
		
		
		if (powerSlider.value == 1 ) {
		
			powerSlider.foregroundWidget.color = Color.white;
		}
		
	}
	
	public static void ScaleToPowerSlider()
	{
		UISlider slider = instance.powerSlider;
		
		TweenColor tc = slider.foregroundWidget.gameObject.AddComponent<TweenColor>();
		tc.from = Color.white;
		tc.to = new Color (0.4f , 0.4f, 1);
		tc.duration = 0.1f;
		
		TweenScale tw =	slider.foregroundWidget.gameObject.AddComponent<TweenScale>();
		tw.to = new Vector3 (1 , 1 ,1);
		tw.from = new Vector3 ( 1.01f , 1, 1 );
		tw.duration = 0.1f;
		
		Destroy(tc, 0.1f);
		Destroy(tw, 0.1f);
	}
	
	

}
