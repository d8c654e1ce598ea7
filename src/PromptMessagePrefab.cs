/*
 * Shows a floating prompt, red for errors and green otherwise, that rises one unit from a start
 * position and then destroys its own object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PromptMessagePrefab : MonoBehaviour
{
    public Text thisText;
    private Coroutine promptCoroutine;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ShowPromptMessage(string text, bool isError, Vector3 startPos)
    {
        thisText.text = text;
        if (isError)
        {
            thisText.color = new Color(1, 0, 0);
        }
        else
        {
            thisText.color = new Color(0, 1, 0);
        }
        this.gameObject.SetActive(true);
        StartCoroutine(ShowPrompt(startPos));
    }

    IEnumerator ShowPrompt(Vector3 startPos)
    {
        this.gameObject.SetActive(true);
        this.transform.position = startPos;
        float moveSpeed = 1;

        // MoveTowards moves at most moveSpeed * deltaTime per frame and never overshoots, so the
        // one-unit rise takes about one second.
        Vector3 targetPosition = new Vector3(startPos.x, startPos.y + 1, startPos.z);

        while (thisText.transform.position != targetPosition)
        {
            this.transform.position = Vector3.MoveTowards(this.transform.position, targetPosition, moveSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        // Each prompt is single use: its object is destroyed once the rise ends.
        Destroy(this.gameObject);
    }
}
