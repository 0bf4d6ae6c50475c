/*
 * Drives the tutorial round picker: fourteen rounds form a year, where slot 13 of each year leads
 * to the next year, slot 0 leads back to the previous one, and the rest are months. Start derives
 * the current round from the saved "clearRound" preference unless a year jump just set it, then
 * TutorialSetting redraws the labels and arrows, and the arrow buttons move the round within 1 to
 * finalRound. The static round and moveYear survive scene reloads, so TutorialMode changes them
 * before loading the next scene and Start consumes them. Leaving saves the circle positions and
 * character rotation to Title so the animation carries over.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialSelect : AllSceneCheck
{
	public AudioClip button;
	public GameObject overlayCanvas, tutorialLeft, tutorialRight;
	/// <summary>
	/// round counts from 1; finalRound 69 gives 69 % 14 = 13, but it is shown as "coming soon"
	/// rather than as a year link.
	/// </summary>
	public static int round = 1, year = 1, finalRound = 69;
	public static bool moveYear = true;
	void Start()
	{
		InGameManager.isGameOver = false;
		TutorialGameManager.isClear = false;
		Time.timeScale = 1;
		// Music.isLink is set only by a year jump in TutorialMode, so the playing music carries on
		// across that reload.
		if (!Music.isLink)
		{
			Music.GetInstance.setBGMClip(tutorialSelect, 0f, false);
			StartCoroutine(Music.GetInstance.FadeIN());
		}

		if (moveYear)
		{
			round = PlayerPrefs.GetInt("clearRound") + 1;
			// Example: clearRound 27 gives 27 % 14 = 13, so round stays at 27 instead of 28.
			if ((PlayerPrefs.GetInt("clearRound") % 14).Equals(13))
			{
				round = PlayerPrefs.GetInt("clearRound");
			}
			if (round > finalRound)
			{
				round = finalRound;
			}
		}
		TutorialSetting();
		// Reset here so that only the reload right after a year jump keeps the round it set.
		moveYear = true;
		Title.bannerView.Show();
		circler.transform.position = Title.circleR;
		circleb.transform.position = Title.circleB;
		character.transform.Rotate(0, 0, Title.characterRotate);
		StartCoroutine("TutorialSelectSetting");
	}

	void Update()
	{
		if (overlayCanvas.GetComponent<CanvasGroup>().interactable && Input.GetKeyDown(KeyCode.Escape))
		{
			// The option panel counts as open when it sits at the origin, so Escape closes that
			// panel first instead of leaving the scene.
			if (!option.GetComponent<RectTransform>().anchoredPosition3D.Equals(new Vector3(0, 0, 0)))
			{
				StartCoroutine("CancelTutorialSelect");
			}
		}

		if (option.GetComponent<RectTransform>().anchoredPosition3D.Equals(new Vector3(0, 0, 0)) && Input.GetKeyDown(KeyCode.Escape))
		{
			OptionCancelButton();
		}
	}

	public void OptionButton()
	{
		Music.GetInstance.setSEClip(button, Option.SEVolume);
		option.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
	}

	public void OptionCancelButton()
	{
		Music.GetInstance.setSEClip(button, Option.SEVolume);
		option.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-1500, 0, 0);
	}

	public void CancelTutorialselect()
	{
		Music.GetInstance.setSEClip(button, Option.SEVolume);
		StartCoroutine("CancelTutorialSelect");
	}

	public IEnumerator CancelTutorialSelect()
	{
		Music.GetInstance.setSEClip(button, Option.SEVolume);
		// Both alphas drop by deltaTime per frame, so the fade lasts about one second before Title
		// is loaded.
		while (background.GetComponent<Image>().color.a > 0)
		{
			background.GetComponent<Image>().color -= new Color(0, 0, 0, Time.deltaTime);
			overlayCanvas.GetComponent<CanvasGroup>().alpha -= Time.deltaTime;
			yield return null;
		}
		Title.circleR = circler.transform.position;
		Title.circleB = circleb.transform.position;
		Title.characterRotate = character.transform.rotation.eulerAngles.z;
		Music.isLink = false;
		LoadingScene.nextStage = "Title";
		SceneManager.LoadScene(SceneNameList.LoadingScene.ToString());
	}

	void TutorialSetting()
	{
		// Example: round 13 shows "1 Year" with "Next Year", round 14 shows "2 Year" with "Last
		// Year", and round 15 shows "2 Year" with "1 Month".
		GameObject.Find("TutorialSelectTitle").GetComponent<Text>().text = round / 14 + 1 + " Year";

		if (round.Equals(finalRound))
		{
			GameObject.Find("TutorialText").GetComponent<Text>().text = "coming\nsoon";
			GameObject.Find("Tutorial").GetComponent<Button>().enabled = false;
		}
		else if ((round % 14).Equals(13))
		{
			GameObject.Find("TutorialText").GetComponent<Text>().text = "Next\nYear";
			GameObject.Find("Tutorial").GetComponent<Button>().enabled = true;
		}
		else if ((round % 14).Equals(0))
		{
			GameObject.Find("TutorialText").GetComponent<Text>().text = "Last\nYear";
			GameObject.Find("Tutorial").GetComponent<Button>().enabled = true;
		}
		else
		{
			GameObject.Find("TutorialText").GetComponent<Text>().text = round % 14 + "\nMonth";
			GameObject.Find("Tutorial").GetComponent<Button>().enabled = true;
		}

		// The red Clear label is fully opaque only for month rounds that are already cleared; year
		// links never show it.
		if ((round <= PlayerPrefs.GetInt("clearRound")) && !(round % 14).Equals(13) && !(round % 14).Equals(0))
		{
			GameObject.Find("Clear").GetComponent<Text>().color = new Color(1, 0, 0, 1);
		}
		else
		{
			GameObject.Find("Clear").GetComponent<Text>().color = new Color(1, 0, 0, 0);
		}

		// The left arrow is hidden on round 1 and on each year's first slot, and the right arrow
		// on its last slot, so the arrows stay inside one year.
		if ((round % 14).Equals(0) || round.Equals(1))
		{
			tutorialLeft.GetComponent<Image>().enabled = false;
		}
		else
		{
			tutorialLeft.GetComponent<Image>().enabled = true;
		}

		if ((round % 14).Equals(13))
		{
			tutorialRight.GetComponent<Image>().enabled = false;
		}
		else
		{
			tutorialRight.GetComponent<Image>().enabled = true;
		}

	}
	public void TutorialLeft()
	{
		Music.GetInstance.setSEClip(button, Option.SEVolume);
		round--;
		if (round < 1)
		{
			round = 1;
		}
		TutorialSetting();
	}
	public void TutorialRight()
	{
		Music.GetInstance.setSEClip(button, Option.SEVolume);
		round++;
		if (round > finalRound)
		{
			round = finalRound;
		}
		TutorialSetting();
	}

	public void TutorialMode()
	{
		Music.GetInstance.setSEClip(button, Option.SEVolume);
		// Rounds up to one past the last cleared round can be played.
		if (round <= PlayerPrefs.GetInt("clearRound") + 1 && !round.Equals(finalRound))
		{
			Title.bannerView.Hide();
			if ((round % 14).Equals(13))
			{
				LoadingScene.nextStage = SceneNameList.TutorialSelect.ToString();
				moveYear = false;
				Music.isLink = true;
				// Example: the first time round 13 is chosen, clearRound becomes 14 and moveYear
				// stays true, so Start then computes 14 + 1 = 15, the first month of year two.
				if (round > PlayerPrefs.GetInt("clearRound"))
				{
					PlayerPrefs.SetInt("clearRound", round + 1);
					moveYear = true;
				}
				round++;
			}
			else if ((round % 14).Equals(0))
			{
				LoadingScene.nextStage = SceneNameList.TutorialSelect.ToString();
				moveYear = false;
				Music.isLink = true;
				// Moves from the current year's first slot to the previous year's last slot, for
				// example from 14 to 13.
				round--;
			}
			else
			{
				LoadingScene.nextStage = SceneNameList.TutorialMode.ToString();
				Music.isLink = false;
			}
			Title.circleR = circler.transform.position;
			Title.circleB = circleb.transform.position;
			Title.characterRotate = character.transform.rotation.eulerAngles.z;
			SceneManager.LoadScene(SceneNameList.LoadingScene.ToString());
		}
	}

	IEnumerator TutorialSelectSetting()
	{
		// The background fades in within about half a second and the overlay within about 1.5
		// seconds, while both circles turn 100 degrees per second around the origin in opposite
		// directions.
		while (background.GetComponent<Image>().color.a < 1)
		{
			background.GetComponent<Image>().color += new Color(0, 0, 0, 2 * Time.deltaTime);
			circler.transform.RotateAround(new Vector3(0, 0, 0), Vector3.forward, 100 * Time.deltaTime);
			circleb.transform.RotateAround(new Vector3(0, 0, 0), -Vector3.forward, 100 * Time.deltaTime);
			yield return null;
		}
		while (overlayCanvas.GetComponent<CanvasGroup>().alpha < 1)
		{
			overlayCanvas.GetComponent<CanvasGroup>().alpha += Time.deltaTime / 1.5f;
			circler.transform.RotateAround(new Vector3(0, 0, 0), Vector3.forward, 100 * Time.deltaTime);
			circleb.transform.RotateAround(new Vector3(0, 0, 0), -Vector3.forward, 100 * Time.deltaTime);
			yield return null;
		}
		// Input is enabled only once the overlay is fully visible; the loop below keeps spinning
		// the circles until the scene is unloaded.
		overlayCanvas.GetComponent<CanvasGroup>().interactable = true;
		while (true)
		{
			circler.transform.RotateAround(new Vector3(0, 0, 0), Vector3.forward, 100 * Time.deltaTime);
			circleb.transform.RotateAround(new Vector3(0, 0, 0), -Vector3.forward, 100 * Time.deltaTime);
			yield return null;
		}
	}
}
