// Stand-in for I2.Loc.Localize: the component that shows a term's translation in its object's text component
// (TextMeshPro, UI.Text, TextMesh: whichever component on the object has a writable string "text" property),
// when it is enabled and whenever the language changes.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        static readonly List<Localize> active = new List<Localize>();

        public string mTerm = string.Empty;

        string lastLocalizedLanguage;

        public string Term
        {
            get => mTerm;
            set => SetTerm(value);
        }

        public void SetTerm(string primary)
        {
            if (primary == mTerm) return;
            mTerm = primary;
            OnLocalize(true);
        }

        /// <summary>Writes the term's translation into the text component, unless it is already in the current language.</summary>
        public void OnLocalize(bool Force = false)
        {
            if (!enabled || gameObject == null || !gameObject.activeInHierarchy || string.IsNullOrEmpty(mTerm)) return;
            string language = LocalizationManager.CurrentLanguage;
            if (!Force && language == lastLocalizedLanguage) return;
            lastLocalizedLanguage = language;
            SetText(LocalizationManager.GetTranslation(mTerm));
        }

        void SetText(string text)
        {
            foreach (var component in GetComponents<Component>())
            {
                if (component == this) continue;
                var property = component.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.PropertyType == typeof(string) && property.CanWrite)
                {
                    property.SetValue(component, text);
                    return;
                }
            }
        }

        void OnEnable()
        {
            if (!active.Contains(this)) active.Add(this);
            OnLocalize();
        }

        void OnDisable() => active.Remove(this);

        void OnDestroy() => active.Remove(this);

        internal static List<Localize> ActiveComponents() => new List<Localize>(active);
    }
}
