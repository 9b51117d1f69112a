/*
 * Drives one level-select button. Init caches its child objects and sets its number. LockLevel
 * then shows only the lock, while UnlockAndSetStars shows the number and up to three stars. Init
 * must run before either of the others, since they use its cached fields.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{

    GameObject label;
    GameObject starBg;
    GameObject star;
    GameObject star1;
    GameObject star2;
    GameObject star3;
    GameObject lockIcon;

    public void Init()
    {
        label = transform.Find("Label").gameObject;
        starBg = transform.Find("StarBG").gameObject;
        star = transform.Find("Star").gameObject;
        star1 = transform.Find("Star/StarOne").gameObject;
        star2 = transform.Find("Star/StarTwo").gameObject;
        star3 = transform.Find("Star/StarThree").gameObject;
        lockIcon = transform.Find("Lock").gameObject;
        // The object's name must be a zero-based level index, so "0" shows "1"; a non-numeric name
        // makes int.Parse throw.
        label.GetComponent<UILabel>().text = (int.Parse(gameObject.name) + 1).ToString();
    }

    public void LockLevel()
    {
        label.SetActive(false);
        starBg.SetActive(false);
        star.SetActive(false);
        lockIcon.SetActive(true);
    }

    public void UnlockAndSetStars(int stars)
    {
        label.SetActive(true);
        starBg.SetActive(true);
        star.SetActive(true);
        lockIcon.SetActive(false);

        // All stars are cleared first, so any count other than 1, 2 or 3 shows none.
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);

        if (stars == 1)
        {
            star1.SetActive(true);
        }
        if (stars == 2)
        {
            star1.SetActive(true);
            star2.SetActive(true);
        }
        if (stars == 3)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
        }
    }
}
