using ZENRIVAN.SaveX;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ES3Test : MonoBehaviour
{
    [SerializeField]
    private Text text;

    private void Awake()
    {
        var x = SaveFactory.SaveFile.GetInt("int");
        var y = SaveFactory.SaveFile.GetLong("time");

        text.text = x + " " + y;

        SaveFactory.SaveFile.SetInt("int", UnityEngine.Random.Range(0, 10000));
        SaveFactory.SaveFile.SetLong("time", UnityEngine.Random.Range(-999999, -1));

        SaveFactory.SaveFile.Save();
    }
}
