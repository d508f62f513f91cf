using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PrologueText : MonoBehaviour
{
    /// <summary>
    /// Types textToWrite into uiText one character every timePerCharacter seconds; writers on
    /// different Texts run side by side.
    /// </summary>
    public void AddWriter(Text uiText, string textToWrite, float timePerCharacter)
    {
        StartCoroutine(Write(uiText, textToWrite, timePerCharacter));
    }

    IEnumerator Write(Text uiText, string textToWrite, float timePerCharacter)
    {
        for(int i = 1; i <= textToWrite.Length; i++)
        {
            uiText.text = textToWrite.Substring(0, i);
            yield return new WaitForSeconds(timePerCharacter);
        }
    }
}
