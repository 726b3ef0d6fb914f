/*
 * Makes the attached Image pulse: Start gives it a random alpha between 0.2 and 1, then Update
 * moves alpha by 0.05 each frame, turning round at 0.2 and at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGoid : MonoBehaviour
{
    private bool isjia;

    private void Start()
    {
        float alpha = Random.Range(0.2f, 1);
        transform.GetComponent<Image>().color = new Color(1, 1, 1,alpha);
        // An image starting above 0.6 fades first; a dimmer one brightens first.
        if(alpha > 0.6f)
        {
            isjia = true;
        }
    }
    private void Update()
    {
        if (isjia)
        {
            if (transform.GetComponent<Image>().color.a > 0.2f)
            {
                transform.GetComponent<Image>().color += new Color(0, 0, 0, -0.05f);
            }
            else
            {
                isjia = false;
            }
        }
        else
        {
            if (transform.GetComponent<Image>().color.a < 1)
            {
                transform.GetComponent<Image>().color += new Color(0, 0, 0, 0.05f);
            }
            else
            {
                isjia = true;
            }
        }
    }
}
