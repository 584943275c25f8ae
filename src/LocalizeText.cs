/*
 * On Awake, a Russian system language sets the attached Text to text_ru with each [enter] turned
 * into a newline.
 */
using UnityEngine;
using UnityEngine.UI;
public class LocalizeText : MonoBehaviour {
    public string text_ru;

    private void Awake() {
        if (Application.systemLanguage == SystemLanguage.Russian) {
            GetComponent<Text>().text = text_ru.Replace("[enter]", "\n");
        }
    }
}
