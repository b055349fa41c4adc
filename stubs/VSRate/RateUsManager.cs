// Stand-in for TalroDor.VSRATE.RateUsManager, the rate-us plug-in's controller: it keeps whether the rating window is
// shown (and shows or hides the window the scene holds), and opens the store page or a mail to the developers through
// Application.OpenURL.
using System;
using UnityEngine;

namespace TalroDor.VSRATE
{
    public static class RateUsManager
    {
        /// <summary>The store page that "rate us" opens.</summary>
        public static string RateUsURL = "https://store.example/app";
        /// <summary>The address, subject and body of the feedback mail.</summary>
        public static string Email = "support@example.com";
        public static string EmailSubject = "Feedback";
        public static string EmailBody = "";

        static bool visible;

        public static bool RateUsIsVisible() => visible;

        /// <summary>The plug-in's window that the scene holds (the host sets it): shown and hidden with the flag.</summary>
        public static GameObject Window;

        public static void ShowRateUs(bool show)
        {
            visible = show;
            if (Window != null) Window.SetActive(show);
        }

        public static void ShowRateUsWindows() => ShowRateUs(true);

        public static void HideRateUsWindows() => ShowRateUs(false);

        /// <summary>Opens the store page and closes the window.</summary>
        public static void OpenRateUsURL()
        {
            Application.OpenURL(RateUsURL);
            HideRateUsWindows();
        }

        /// <summary>Opens a feedback mail to the developers and closes the window.</summary>
        public static void SendEmail()
        {
            Application.OpenURL("mailto:" + Email + "?subject=" + Uri.EscapeDataString(EmailSubject) + "&body=" + Uri.EscapeDataString(EmailBody));
            HideRateUsWindows();
        }
    }
}
