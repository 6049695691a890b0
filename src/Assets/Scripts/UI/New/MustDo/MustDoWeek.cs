/*
 * Exposes one label's text through content. While a 2D collider overlaps it, the label turns black
 * at size 35; on exit it turns grey at size 30.
 */
using UnityEngine;
using UnityEngine.UI;


public class MustDoWeek : MonoBehaviour
{
    public Text text;

   

    public string content
    {
        get
        {
            return text.text;
        }
        set
        {
            text.text = value;
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        text.color = Color.black;
        text.fontSize = 35;
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        text.color = new Color32(153, 153, 153, 255);
        text.fontSize = 30;
    }

}
