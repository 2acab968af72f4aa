/*
 * Restores audio and graphics options from PlayerPrefs on Awake and keeps them in sync as UI
 * callbacks change them. Music and sound flags are pushed to GameSoundsScript when an instance
 * exists, and saved only when they differ from the cached value. One index picks the quality
 * level, graphics tier and highlighted button together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using System.Collections.Generic;

public class optionsScript : MonoBehaviour 
{
	public Image pelota;

	public Sprite senabled, sdisabled;

	private bool musicOn, soundOn;
	private int graficos;
	public List<Button> botones;
	private List<GraphicsTier> tierGraficos;

	public Toggle tsonidos, tmusica;

	private void Awake()
	{
		// Index 0 is Tier1, so the stored "graficos" index must be 0 to 2 to index this list.
		tierGraficos = new List<GraphicsTier>();
		tierGraficos.Add(UnityEngine.Rendering.GraphicsTier.Tier1);
		tierGraficos.Add(UnityEngine.Rendering.GraphicsTier.Tier2);
		tierGraficos.Add(UnityEngine.Rendering.GraphicsTier.Tier3);

		musicOn = PlayerPrefs.GetInt("musicOn", 1) == 1;
		tmusica.isOn = musicOn;

		soundOn = PlayerPrefs.GetInt("soundOn", 1) == 1;
		tsonidos.isOn = soundOn;

		// Defaults to 2, the third entry of both this tier list and botones.
		graficos = PlayerPrefs.GetInt("graficos", 2);
		QualitySettings.SetQualityLevel(graficos);
		Graphics.activeTier = tierGraficos[graficos];
		botones[graficos].image.sprite = senabled;
	}

	public void updateVolumen(float value)
	{
		// Turns the image clockwise in proportion to value; for example, 0.25 gives -90 degrees
		// about z.
		pelota.transform.rotation = Quaternion.Euler(0f, 0f, 360 * -value);
	}

	public void activeMusic(bool value)
	{
		if(GameSoundsScript.instance != null)
		{
			GameSoundsScript.instance.musicaActiva = value;
		}

		if(musicOn != value)
		{
			musicOn = value;
			PlayerPrefs.SetInt("musicOn", value? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public void activeSound(bool value)
	{
		if(GameSoundsScript.instance != null)
		{
			GameSoundsScript.instance.sonidosActivos = value;
		}

		if(soundOn != value)
		{
			soundOn = value;
			PlayerPrefs.SetInt("soundOn", value? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public void updateGraficos(int value)
	{
		Debug.Log("calidad="+QualitySettings.GetQualityLevel());

		if(value != graficos)
		{
			// The highlight is swapped before graficos is overwritten, while it still names the
			// old button.
			botones[graficos].image.sprite = sdisabled;
			botones[value].image.sprite = senabled;
			graficos = value;
			Graphics.activeTier = tierGraficos[value];
			QualitySettings.SetQualityLevel(value);
			PlayerPrefs.SetInt("graficos", value);
			PlayerPrefs.Save();
		}
	}
}
