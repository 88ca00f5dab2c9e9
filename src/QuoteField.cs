using TMPro;
using UnityEngine;

public class QuoteField : MonoBehaviour
{
    [SerializeField] private string[] quoteArray;
    [SerializeField] private TextMeshProUGUI textField;
    public int curLevel = 1;

    // Start is called before the first frame update
    void Start()
    {
        //change the text to what the first quote in the string is
        textField.text = quoteArray[curLevel - 1];
    }

    public void changeQuote(int level)
    {
        // Levels past the quote array keep the current quote.
        if(level <= quoteArray.Length)
        {
            curLevel = level;
            // The stored quotes mark line breaks as "<br>".
            textField.text = quoteArray[level-1].Replace("<br>", "\n");
        }
    }
}
