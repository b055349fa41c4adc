/*
 * Keeps one component alive across scene loads. It saves the shared SaveFactory.SaveFile when the
 * application pauses, and saves and then closes it when the component is destroyed.
 */
using System;
using UnityEngine;

namespace ZENRIVAN.SaveX
{
    public class SaveAndCloseFileSystemOnDestroy : MonoBehaviour
    {
        private static SaveAndCloseFileSystemOnDestroy Instance;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                // DontDestroyOnLoad only applies to root objects, so the object is detached from
                // its parent first.
                transform.parent = null;
                UnityEngine.Object.DontDestroyOnLoad(gameObject);
            }
            else
            {
                // Only this duplicate component is removed, and its GameObject is left in place.
                UnityEngine.Object.Destroy(this);
            }
        }

        void OnDestroy()
        {
            // Only the registered instance saves, so destroyed duplicates trigger no extra save.
            if (Instance != this)
            {
                return;
            }
            var saveFile = SaveFactory.SaveFile;
            saveFile.Save();
            // Close is called only when the save file also implements IClosableSaveFile.
            var closableSaveFile = saveFile as IClosableSaveFile;
            if (closableSaveFile != null)
            {
                closableSaveFile.Close();
            }
        }

        void OnApplicationPause(bool status)
        {
            if (Instance != this)
            {
                return;
            }
            SaveFactory.SaveFile.Save();
        }
    }
}
