/*
 * Shows a TextMeshPro text one page at a time. StartTextReveal stops any running reveal, loads the
 * string, rebuilds the mesh so page data exists, and starts PageWithDelay. That coroutine moves to
 * the next page every DelayPerPage seconds and sets IsDone after the last one. TutorialOrb polls
 * IsDone to know when the text has been shown, and ClearTextField stops the coroutine, empties the
 * field and also sets IsDone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;


public class TextReveal : MonoBehaviour
{
    TMP_Text m_textMeshPro;
    public float TimePerCharacter = 0.03f;
    public float DelayPerPage = 2f;
    public bool IsDone;
    public bool IsWriting = true; 

    WaitForSeconds wait;
    WaitForSeconds wait_t = new WaitForSeconds(1f);
    Coroutine reveal;
    public int CurrentPage;

    int totalVisibleCharacters; // Total number of characters in the text.
    int counter;
    int visibleCount;

    void Awake()
    {
        m_textMeshPro = GetComponent<TMP_Text>();
        m_textMeshPro.enableWordWrapping = true;
        // The delay is cached once, so changing DelayPerPage after Awake does not change the page
        // wait.
        wait = new WaitForSeconds(DelayPerPage);

    }


    void Start()
    {

    }


    TMP_TextInfo _info;




    string textToDisplay = string.Empty;

    public void StartTextReveal(string txt)
    {
        if (reveal != null)
        {
            StopCoroutine(reveal);
        }

        ClearTextField();
        textToDisplay = txt;
        // ClearTextField sets IsDone to true, so it is set back to false after that call.
        IsDone = false;
        IsWriting = true;

        counter = 0;
        visibleCount = 0;

        m_textMeshPro.SetText(textToDisplay);
        // Fills textInfo now so pageCount is known before paging starts.
        m_textMeshPro.ForceMeshUpdate();

        CurrentPage = 0;
        m_textMeshPro.pageToDisplay = CurrentPage;
        _info = m_textMeshPro.textInfo;
        reveal = StartCoroutine(PageWithDelay());

    }

    IEnumerator SingleReveal()
    {
        int totalVisibleCharacters = m_textMeshPro.textInfo.characterCount;
        int counter = 0;
        int visibleCount = 0;

        while (true)
        {
            // Counts from 0 up to the character total, one step per cached wait: with 5 characters
            // the steps show 0 to 5 and then IsDone is set.
            visibleCount = counter % (totalVisibleCharacters + 1);

            m_textMeshPro.maxVisibleCharacters = visibleCount;

            if (visibleCount >= totalVisibleCharacters)
            {
                IsDone = true;
                break;
            }

            counter += 1;

            yield return wait;
        }
    }

    IEnumerator RevealPages()
    {
        m_textMeshPro.ForceMeshUpdate();

        totalVisibleCharacters = m_textMeshPro.textInfo.characterCount;
        counter = 0;
        visibleCount = 0;
        int pageCharacterCount = 0;


        while (IsDone == false)
        {
            pageCharacterCount = m_textMeshPro.textInfo.pageInfo[CurrentPage].lastCharacterIndex - m_textMeshPro.textInfo.pageInfo[CurrentPage].firstCharacterIndex;

            if(pageCharacterCount >= counter)
            { 
                IsWriting = true;
                counter++;
                visibleCount = counter % (totalVisibleCharacters + 1);

                m_textMeshPro.maxVisibleCharacters = visibleCount;
                
            }
            else
            {
                IsWriting = false;
            }
            yield return wait;

        }


    }

    IEnumerator PageWithDelay()
    {
        // With pageCount 2, page 1 shows for one wait, then page 2, then CurrentPage equals 2 and
        // IsDone is set; a pageCount of 0 goes straight to IsDone.
        while(HasNextPage())
        {
            NextPage();
            yield return wait;
        }

        IsDone = true;

    }    


    public bool HasNextPage()
    {
        if (CurrentPage < m_textMeshPro.textInfo.pageCount)
        {
            return true;
        }
        return false;


    }

    public void NextPage()
    {
        CurrentPage++;
        m_textMeshPro.pageToDisplay = CurrentPage;
        counter = 0;
    }

    public void ClearTextField()
    {
        if(reveal != null)
            StopCoroutine(reveal);

        IsDone = true;
        m_textMeshPro.text = string.Empty;
        m_textMeshPro.ForceMeshUpdate();
    }




}
