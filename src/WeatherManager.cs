/*
 * At the start of each wave, uses MapGeneratorRandomInstance to decide whether to start or stop
 * weather. With no weather running, a roll at or below chanceForWeather activates one random
 * weather object. While weather runs, a roll at or below chanceForWeatherStop turns it all off.
 * Maps that don't allow weather effects always have it cleared. HasWeather mirrors whether any
 * weather object is active.
 */
using MapGeneration;
using System;
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
    private RAGameManager gameManager;
    private bool weatherActive = false;
    [SerializeField]
    private WeatherObject[] weatherObjects;
    [SerializeField]
    private float chanceForWeather = 0f, chanceForWeatherStop = 0f;

    [HideInInspector] public bool HasWeather = false;

    private void Start()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += checkWeather;
    }

    private TileMapGenerator mapGen = null;
    private void checkWeather(int obj)
    {
        // Looked up again every wave, and a TileMapGenerator must exist in the scene.
        mapGen = FindObjectOfType<TileMapGenerator>();

        if (mapGen.Settings.CanHaveWeatherEffects)
        {
            if(weatherActive)
            {
                if (MapGeneratorRandomInstance.Next(0f, 1f) <= chanceForWeatherStop)
                {
                    stopAllWeather();
                    weatherActive = false;
                }
            }
            else
            {
                if(MapGeneratorRandomInstance.Next(0f, 1f) <= chanceForWeather)
                {
                    activateRandomWeather();
                    weatherActive = true;
                }
            }
        }
        else
        {
            stopAllWeather();
            weatherActive = false;
        }
    }

    private void activateRandomWeather()
    {
        // Clears earlier weather so only one weather object is active at a time.
        stopAllWeather();

        // weatherObjects must not be empty.
        weatherObjects[MapGeneratorRandomInstance.Next(0, weatherObjects.Length)].setWeather(true);
        HasWeather = true;
    }

    private void stopAllWeather()
    {
        foreach(WeatherObject w in weatherObjects)
            w.setWeather(false);
        HasWeather = false;
    }

    [Serializable]
    public class WeatherObject
    {
        public GameObject[] WeatherGOs;

        public void setWeather(bool active)
        {
            // All GameObjects in one weather group are switched together.
            foreach(GameObject go in WeatherGOs)
            {
                go.SetActive(active);
            }
        }
    }
}
