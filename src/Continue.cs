/*
 * Continue-screen countdown: Init resets the counter to 7 and lays out the ad and stars buttons by
 * availability. Update counts down in real time, lets taps and holds speed it up, updates the
 * label and ticks when the label text changes.
 */
using UnityEngine;

public class Continue : MonoBehaviour 
{

    public GameObject adButton;
    public GameObject starsButton;

    private float continueCounter=7;
    private float delayCounter;

    private string previousCounterText=string.Empty;


    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Each tap removes a whole second; holding for longer than 0.5 seconds drains 10 more
            // per second.
            continueCounter -= 1;
            delayCounter = 0;
        }

        if (Input.GetMouseButton(0))
        {
            delayCounter += Time.deltaTime;
            if (delayCounter > 0.5f)
                continueCounter -= 10*Time.deltaTime/Time.timeScale;
        }

        if (continueCounter <= 0f)
        {
            transform.Find("Counter").GetComponent<UILabel>().text = string.Empty;
            Sound_Manager_Script.instance.FadeSoundToZero(soundsList.onDeath);
        }
        else
        {
            // The label shows the ceiling, e.g. 6.3 reads "7"; at zero or below it goes blank and
            // the death sound fades.
            transform.Find("Counter").GetComponent<UILabel>().text = string.Empty+ Mathf.Ceil(continueCounter);
        }

        // Comparing against the previous frame's text plays one tick per change of displayed
        // second, and one more when the label turns blank.
        if (transform.Find("Counter").GetComponent<UILabel>().text != previousCounterText)
        {
            Sound_Manager_Script.instance.PlaySound(soundsList.single_tik,false);
        }

        previousCounterText = transform.Find("Counter").GetComponent<UILabel>().text;
        // Dividing deltaTime by timeScale gives roughly unscaled seconds, so the countdown keeps
        // pace even when the game is slowed.
        continueCounter -= Time.deltaTime/Time.timeScale ;

        
    }

    public void Init()
    {
        continueCounter = 7f;
        
        bool [] showButtons = new bool[2];

        showButtons[0] = LevelController.VideoAdAvailable();
        showButtons[1] = LevelController.ShouldDisplayContinueWithStars();

        // Counts the true flags, giving 0 to 2.
        int buttonsToDisplay = System.Convert.ToInt32(showButtons[0]) + System.Convert.ToInt32(showButtons[1]);

        starsButton.transform.Find("StarsText").GetComponent<UILabel>().text = string.Empty + LevelController.starsToPay;

        // A single available button is centred at x 0; any other count, including zero, shows both
        // buttons side by side at -20 and 20.
        if(buttonsToDisplay == 1)
        {
            if (showButtons[0])
            {
                adButton.SetActive(true);
                starsButton.SetActive(false);
                adButton.transform.localPosition = new Vector3(0, adButton.transform.localPosition.y, adButton.transform.localPosition.z);
            }
            else if (showButtons[1])
            {
                starsButton.SetActive(true);
                adButton.SetActive(false);
                starsButton.transform.localPosition = new Vector3(0, starsButton.transform.localPosition.y, starsButton.transform.localPosition.z);
            }
        }
        else
        {
            starsButton.SetActive(true);
            adButton.SetActive(true);
            starsButton.transform.localPosition = new Vector3(-20f, starsButton.transform.localPosition.y, starsButton.transform.localPosition.z);
            adButton.transform.localPosition = new Vector3(20f, adButton.transform.localPosition.y,adButton.transform.localPosition.z);
        }
    }
}
