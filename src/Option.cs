/*
 * Holds the shared music and sound-effect sources and their volumes, taken from the first two
 * AudioSource components on the Music object, and keeps them in step with two sliders. On first
 * run both stored volumes default to 0.5; the slider handlers save each change to PlayerPrefs and
 * apply it to the matching source.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Option : MonoBehaviour
{
	public static float BGMVolume;
	public static float SEVolume;
	public GameObject BGMOption;
	public GameObject SEOption;

	public static AudioSource BGM;
	public static AudioSource SE;

	void Start ()
	{
		//슬라이더 첫 설정
		if (PlayerPrefs.GetInt ("optionFirst").Equals (0))
		{
			PlayerPrefs.SetFloat ("BGMVolume", .5f);
			PlayerPrefs.SetFloat ("SEVolume", .5f);
			PlayerPrefs.SetInt ("optionFirst", 1);
		}			
			
		AudioSource[] audioSource;
		audioSource = GameObject.Find ("Music").GetComponents<AudioSource>();

		BGM = audioSource [0];
		SE = audioSource [1];

		BGMOption.GetComponent<Slider> ().value = PlayerPrefs.GetFloat ( "BGMVolume" );
		SEOption.GetComponent<Slider> ().value = PlayerPrefs.GetFloat ( "SEVolume" );

		StartCoroutine ("FadeIN");
	}

	void Update ()
	{
	}
		
	//볼륨 체인지
	public void BGMvolume ()
	{
		BGMVolume = BGMOption.GetComponent<Slider> ().value;

		PlayerPrefs.SetFloat ("BGMVolume", BGMVolume);
		PlayerPrefs.Save ();
		BGM.volume = BGMVolume;
	}

	public void SEvolume () 
	{
		SEVolume = SEOption.GetComponent<Slider> ().value;

		PlayerPrefs.SetFloat ("SEVolume", SEVolume);
		PlayerPrefs.Save ();
		SE.volume = SEVolume;
	}
		
	IEnumerator FadeIN ()
	{		
		while (BGM.volume < BGMVolume)
		{
			// Volume rises by about one unit per second until it reaches BGMVolume.
			BGM.volume += Time.deltaTime;
			yield return null;
		}
	}

}
