/*
 * Shows a loading screen while the scene named by nextStage loads in the background, continuing
 * the two circles and character pose carried over from the previous scene through Title's static
 * fields. Each frame until loading finishes, it spins the circles in opposite directions and
 * writes their positions back so the next scene can resume them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : AllSceneCheck {

	public static string nextStage = null;

	void Start ()
	{
		StartCoroutine ("Load");
	}

	IEnumerator Load ()
	{
		circler.transform.position = Title.circleR;
		circleb.transform.position = Title.circleB;

		character.transform.Rotate (0, 0, Title.characterRotate);

		AsyncOperation async = SceneManager.LoadSceneAsync ( nextStage );

		while (!async.isDone)
		{
			// 게임도중 죽었을 때 재시작 했을 경우..
			InGameManager.isGameOver = false;
			TutorialGameManager.isClear = false;

			if ( nextStage.Equals ("Title") )
			{
				// For Title, activation is held back until the high-score download finishes.
				async.allowSceneActivation = false;
				yield return StartCoroutine ( Highscores.GetInstance.DownloadNewHighscoreFromDatabase ( false ) );
				async.allowSceneActivation = true;
			}

			//전면광고
			if (InGameManager.isAd)
			{
				InGameManager.isAd = false;
				UnityAds interstitialAd = new UnityAds ();
				interstitialAd.ShowAd ();

			}
		
			circler.transform.RotateAround (new Vector3(0f, 0f, 0f), Vector3.forward, 100 * Time.deltaTime);
			circleb.transform.RotateAround (new Vector3(0f, 0f, 0f), -Vector3.forward, 100 * Time.deltaTime);

			Title.circleR = circler.transform.position;
			Title.circleB = circleb.transform.position;

			Title.characterRotate = character.transform.rotation.eulerAngles.z;

			yield return null;
		}
	}
}
