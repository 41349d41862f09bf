/*
 * Flips a button between a gray, pressed look and its normal white look on each click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    private int ButtonType;
    /// <summary>
    /// Gray at 160 of 255 on each colour channel, fully opaque.
    /// </summary>
    private Color Dark = new Color(160.0f / 255.0f, 160.0f / 255.0f, 160.0f / 255.0f, 1.0f);
    private bool ButtonOn;
    private Button MyButton;

    // Start is called before the first frame update
    void Start()
    {
        MyButton = this.gameObject.GetComponent<Button>();
    }

    public void ClickToggle()
    {
        ButtonOn = (!ButtonOn);

        // The button is fetched again here in case a click arrives before Start has run.
        if (MyButton == null)
        {
            MyButton = this.gameObject.GetComponent<Button>();
        }

        if (ButtonOn)
        {
            var ColorChanger = MyButton.colors;
            ColorChanger.normalColor = Dark;
            this.gameObject.GetComponent<Image>().color = Dark;
        }
        else
        {
            var ColorChanger = MyButton.colors;
            ColorChanger.normalColor = Color.white;
            this.gameObject.GetComponent<Image>().color = Color.white;
        }

    }

}
