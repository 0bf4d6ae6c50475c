using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InfiniteGameManager : InGameManager {

	void Start ()
	{
		//이전 설정을 유지하는 조건으로 음악 설정
		if (!Music.isLink)            {
			Music.GetInstance.setBGMClip( infiniteMode, 0f, false );
			StartCoroutine( Music.GetInstance.FadeIN() );

			//AD BRIX - 인피니트 시작에대한 분석

			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("appInfi_Start");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("appInfi_Start");




		}

		StartCoroutine ("InfiniteDefaultScore");
	}

	void Update()
	{
		if (isGamePause)
		{
			Time.timeScale = 0;
			canMove = false;

			GameObject.Find("GamePause").GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

			// Both Escape checks run in the same frame; the first unpauses when the option panel
			// is off-screen, the second closes it when on-screen at the origin, so only one branch
			// fires per press.
			if (Input.GetKeyDown(KeyCode.Escape))
			{   //일시정지 상태에서 백키(ESC키)로  options가 false 이고 (타이틀로 나가기)를 선택했을 때
				if (!option.GetComponent<RectTransform>().anchoredPosition3D.Equals(Vector3.zero))        {
					UnPauseButton ();
				}
			}

			if (Input.GetKeyDown(KeyCode.Escape))
			{  //타이틀로 나가기 canvas에 있를 때 백키(ESC키)로 돌아가기 선택 했을 때
				if (option.GetComponent<RectTransform>().anchoredPosition3D.Equals(Vector3.zero))        {
					OptionCancelButton ();
				}
			}
		}
		else if (!isGameOver && Input.GetKeyDown(KeyCode.Escape))
		{   //백키(ESC키)로 일시정지
			PauseButton ();
		}

		if (!isGameOver)
		{
			// Time keeps advancing even while paused because only the score text and time counter
			// live here; timeScale of zero makes deltaTime zero, so time does not actually grow
			// during pause.
			time += Time.deltaTime;
			GameObject.Find ("Score").GetComponent<Text> ().text = score.ToString ("0");
		}

		// This block runs every frame after game over, so the texts are written again until the
		// scene changes.
		if (isGameOver)
		{
			canMove = false;

			// A new high score is saved and uploaded once: highscore takes it, so later frames show
			// it through the else branch.
			if (score > highscore)
			{
				PlayerPrefs.SetInt ("highscore", score); //gameOver 상태에서 최고점갱신
				GameObject.Find ("NewScore").GetComponent<Text> ().color = new Color32 (255, 0, 0, 255); 

				GameObject.Find ("GameOverScore").GetComponent<Text> ().text = score.ToString ("0"); //game over 상태에서는 score 텍스트 문구를 놓고
				GameObject.Find ("GameOverHighScore").GetComponent<Text> ().text = score.ToString ("0"); //최고점수 텍스트 메세지를 다른걸로
					
				StartCoroutine (Highscores.GetInstance.UploadNewHighscore (PlayerPrefs.GetString ("username"), PlayerPrefs.GetInt ("highscore")));
				highscore = score;

			} else {

				GameObject.Find ("GameOverScore").GetComponent<Text>().text = score.ToString("0"); //game over 상태에서는 score 텍스트 문구를 놓고
				GameObject.Find ("GameOverHighScore").GetComponent<Text> ().text = highscore.ToString ("0"); //최고점수 텍스트 메세지를 다른걸로

			}
		}

		// isMusic is cleared first so the game-over music, sound and result fade start only once.
		if (isGameOver == true && isMusic == true)
		{
			isMusic = false;
			StartCoroutine ("GameOverShow");

			Music.GetInstance.setBGMClip( gameOver, Option.BGM.volume, true );
			Music.GetInstance.setSEClip( worried, Option.SEVolume );
			// Setting isLink keeps the game-over track playing into the next scene instead of
			// Start restarting the mode music.
			Music.isLink = true;

		}

		if(GameObject.Find("Result").GetComponent<CanvasGroup>().interactable)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				ExitButton ();
			}
		}
	}

	public override void PauseButton ()
	{
		Music.GetInstance.setSEClip( button, Option.SEVolume );

		if (score > highscore)
		{
			GameObject.Find ("HighScore").GetComponent<Text> ().text = score.ToString ("0");
		} 
		else 
		{
			GameObject.Find("HighScore").GetComponent<Text>().text = highscore.ToString("0");
		}

		isGamePause = true;
	}	

	public override void AgainButton ()
	{
		Music.GetInstance.setSEClip( button, Option.SEVolume );

		SceneManager.LoadScene ("InfiniteMode");
	}

	public override void ExitButton ()
	{
		Music.GetInstance.setSEClip( button, Option.SEVolume );
		Music.isLink = false;

		// The interstitial is shown only after more than five plays; the stored counter is reset
		// to zero.
		if (adPlay > 5)
		{
			PlayerPrefs.SetInt ("adPlay", 0);
			isAd = true;
		}

		//배너 보여주기
		Title.bannerView.Show();

		// Circle positions are handed to the loading screen so its spinning visuals continue from
		// where they were.
		Title.circleR = circler.transform.position;
		Title.circleB = GameObject.Find("CircleB").transform.position;
		LoadingScene.nextStage = "Title";

		SceneManager.LoadScene( "LoadingScene" );
	}

	/// <summary>
	/// Scoring starts only after GameStartSetting finishes, then adds one point every three
	/// seconds; WaitForSeconds uses scaled time, so pausing stops scoring.
	/// </summary>
	IEnumerator InfiniteDefaultScore ()
	{
		yield return StartCoroutine ( "GameStartSetting" );

		while (!isGameOver)
		{
			score++;
			yield return new WaitForSeconds ( 3f );
		}
	}
}
