/*
 * Fades the logo in, then preloads the Title scene while the high score is synced: a local best
 * above the server's copy is uploaded before the table is downloaded. The scene is activated only
 * after the logo fades back out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Logo : MonoBehaviour {

	public GameObject logo;
	public float readyTime = 0.9f;

	void Awake ()
	{
		logo.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width/5, Screen.height*3/5);
	}

	void Start ()
	{
		StartCoroutine ("Load");
	}

	IEnumerator Load ()
	{
		while (logo.GetComponent<Image>().color.a < 1)
		{
			logo.GetComponent<Image> ().color += new Color (1, 1, 1, Time.deltaTime / 1.5f);
			yield return null;
		}

		yield return new WaitForSeconds (2);

		AsyncOperation async = SceneManager.LoadSceneAsync ( "Title" );
		// With activation disabled, Unity stops progress at 0.9, so the default readyTime of 0.9
		// marks a finished load; a higher value would never be reached.
		async.allowSceneActivation = false;

		// readyTime 까지는 로딩이 진행되지만 그 이후에는 로딩이 중지되게 된다.
		while (async.progress < readyTime)
		{
			yield return null;
		}

		if (Highscores.GetInstance.playerHighscore < PlayerPrefs.GetInt("highscore"))
		{
			yield return StartCoroutine (Highscores.GetInstance.UploadNewHighscore ( PlayerPrefs.GetString("username"), PlayerPrefs.GetInt("highscore") ));
		}

		yield return StartCoroutine (Highscores.GetInstance.DownloadNewHighscoreFromDatabase ( true ));


		// readyTime 일 때 현업데이트 데이터를 받아옴으로써, 네트워크 지연을 최소화 한다. 씬의 로딩이 끝났지만,
		// 네트워크 지연시간을 로고에서 기다리게하여 제공한다.
		while (async.progress >= readyTime)
		{
			while (logo.GetComponent<Image>().color.a > 0)
			{
				logo.GetComponent<Image> ().color -= new Color (1, 1, 1, Time.deltaTime / 1.5f);
				yield return null;
			}
			yield return null;
			async.allowSceneActivation = true;
		}
	}
}
