using System;
using System.Globalization;
using BitStrap;
using ZENRIVAN.SaveX;
using UnityEngine;

public class DailyPartBoost : MonoBehaviour
{
    public static bool BoostActivated = false;

    void Start()
    {
        BoostActivated = false;
    }

    public static void MakeBoostAvailable()
    {
        BoostActivated = true;
        var now = Convert.ToString(DateTime.UtcNow, CultureInfo.InvariantCulture);//Store time, day is enough here
        SaveFactory.CryptedSaveFile.SetString("PlayDate"//Key, everyday will override this value saves date of latest playing
            , now);
    }

    public static bool CheckBoostAvailability()
    {
        var dateS = SaveFactory.CryptedSaveFile.GetString("PlayDate" 
                                                                            , "");


        if (dateS == string.Empty)
        {
            return true;//Prioritize an empty string
        }
        
        var savedDate = Convert.ToDateTime(dateS,CultureInfo.InvariantCulture);
        var thisDate = DateTime.UtcNow;

        return savedDate.Date != thisDate.Date;//Daily restart
        
    }
}
