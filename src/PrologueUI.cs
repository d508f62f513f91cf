/*
 * Plays a five-line prologue by passing each line's text to the serialized PrologueText writer
 * after a fixed delay. Awake caches the five child Text fields by name, Start launches the first
 * coroutine, and each coroutine waits, hands its line to AddWriter with the same 0.05 argument,
 * then starts the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PrologueUI : MonoBehaviour
{
    [SerializeField]
    PrologueText PT;

    Text First;
    Text Second;
    Text Third;
    Text Fourth;
    Text Fifth;
    
    void Awake()
    {
        // Each child must exist under this object with exactly these names; otherwise Find returns
        // null and the GetComponent call throws.
        First = transform.Find("First").GetComponent<Text>();
        Second = transform.Find("Second").GetComponent<Text>();
        Third = transform.Find("Third").GetComponent<Text>();
        Fourth = transform.Find("Fourth").GetComponent<Text>();
        Fifth = transform.Find("Fifth").GetComponent<Text>();
    }


    void Start()
    {
        StartCoroutine(FirstT());
    }
    void Update()
    {

    }
    public IEnumerator FirstT()
    {
        yield return new WaitForSeconds(1);
        PT.AddWriter(this.First, "\nI, Zacron, a wandering shooter in the desert,", 0.05f);
        // The next coroutine starts as soon as this line is handed to the writer, so its wait
        // counts from here. The lines therefore begin at 1, 6, 12, 18 and 21 seconds after Start.
        StartCoroutine(SecondT());
    }
    public IEnumerator SecondT()
    {
        yield return new WaitForSeconds(5);
        PT.AddWriter(this.Second, "\n\njust received information to say that there was a mystery treasure hidden in a desert temple.", 0.05f);
        StartCoroutine(ThirdT());
    }
    public IEnumerator ThirdT()
    {
        yield return new WaitForSeconds(6);
        PT.AddWriter(this.Third, "\n\n\nBut, people could not enter because there were many undead guarding there.", 0.05f);
        StartCoroutine(FourthT());
    }
    public IEnumerator FourthT()
    {
        yield return new WaitForSeconds(6);
        PT.AddWriter(this.Fourth, "\n\n\n\nI will go to the desert temple,", 0.05f);
        StartCoroutine(FifthT());
    }
    public IEnumerator FifthT()
    {
        yield return new WaitForSeconds(3);
        // This is the last link in the chain, so it starts no further coroutine.
        PT.AddWriter(this.Fifth, "\n\n\n\n\nkill all the monsters and get the treasure.", 0.05f);
    }
}
