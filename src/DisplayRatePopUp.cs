/*
 * Opens the in-app review dialog through RateInsideAppiOS when DisplayRate is called.
 */
using UnityEngine;
using LorriTro;


public class DisplayRatePopUp : MonoBehaviour 
{

    public void DisplayRate() 
    {
        RateInsideAppiOS.DisplayReviewDialog();
    }
}
