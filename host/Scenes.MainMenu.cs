// The "Main Menu" scene: the menu, its settings and its holiday specials.
using System;
using UnityEngine;
using UnityEngine.UI;
using ZENRIVAN.SaveX;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildMainMenu()
        {
            UnityEngine.Object.DontDestroyOnLoad(Make("SaveOnQuit", null, typeof(SaveAndCloseFileSystemOnDestroy)));
            var canvas = Make("Canvas", null, typeof(Canvas));
            var settings = Make("Settings", canvas.transform);
            Make("ScreenShake", settings.transform, typeof(Toggle), typeof(ScreenShakeSetting));
            Make("TargetIndicators", settings.transform, typeof(Toggle), typeof(TargetIndicatorsSetting));
            Make("ZoomInvert", settings.transform, typeof(Toggle), typeof(ZoomInvert));

            var specials = new HolidaySpec[Holidays.Length];
            for (int i = 0; i < Holidays.Length; i++)
            {
                var decoration = Make(Holidays[i].name + " Decoration", null);
                decoration.SetActive(false);
                specials[i] = new HolidaySpec { holiday = Holidays[i], objectsToActivateOnSpecial = new[] { decoration } };
            }
            Set(Make("Holiday Specials", null, typeof(HolidaySpecialManager)).GetComponent<HolidaySpecialManager>(), "holidaySpecifications", specials);
        }

        static HolidayObject Holiday(string name, int startDay, int startMonth, int durationInDays)
        {
            var holiday = ScriptableObject.CreateInstance<HolidayObject>();
            holiday.name = name;
            Set(holiday, "startDay", startDay);
            Set(holiday, "startMonth", startMonth);
            return Set(holiday, "durationInDays", durationInDays);
        }
    }
}
