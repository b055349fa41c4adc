/*
 * Holds a character's name and skin. The constructor loads the skin, then takes a random viewer
 * name when both Twitch settings are active, falling back to names generated by the skin. Only
 * skinId and the names are serialized. Skin is a plain property, so after loading from save data
 * it stays null until LoadSkin is called.
 */
using UnityEngine;

[System.Serializable]
public class CharacterRepresentation {
  [SerializeField] private string firstName;
  [SerializeField] private string lastName;

  [SerializeField] private string skinId;

  public string FirstName => firstName;
  public string LastName => lastName;
  public string SkinId => skinId;
  public CharacterSkinDefinition Skin { get; private set; }

  public CharacterRepresentation() {
  }

  public CharacterRepresentation(CharacterSkinDefinition skinDefinition) {
    LoadSkin(skinDefinition);

    if (TwitchSetting.Active && TwitchUseViewerNamesSetting.Active) {
      pickViewerName(skinDefinition);
    } else {
      pickRandomName(skinDefinition);
    }
  }

  private void pickViewerName(CharacterSkinDefinition skinDefinition) {
    var randomViewerName = GameObjectSingleton<ViewerNamePuller>.Instance.GetRandomViewerName();
    // No viewer name available falls back to the skin's generated names.
    if (randomViewerName == null) {
      pickRandomName(skinDefinition);
      return;
    }

    firstName = randomViewerName;
    // With an empty last name, Fullname and Name end in a trailing space.
    lastName = "";
  }

  private void pickRandomName(CharacterSkinDefinition skinDefinition) {
    firstName = skinDefinition.GenerateFirstName();
    lastName = skinDefinition.GenerateLastName();
  }

  public void LoadSkin(CharacterSkinDefinition skin) {
    Skin = skin;
    skinId = skin.Id;
  }

  public string Fullname => FirstName + " " + LastName;
  /// <summary>
  /// Builds exactly the same string as Fullname.
  /// </summary>
  public string Name => FirstName + " " + LastName;
}
