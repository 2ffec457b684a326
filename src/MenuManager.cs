/*
 * Runs the main menu. It opens on the main menu or on level selection, unlocks level buttons from
 * saved progress and previews one car at a time. It stores the chosen level, control scheme and
 * car in PlayerPrefs and spends saved coins on unlocks. Counter is shared state: Next, Back,
 * SelectLevel and BackToMain change it, and SwitchCars turns it into the active car.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using UnityEngine.SceneManagement;



    public class MenuManager : MonoBehaviour
{
    public Image[] CarStats;
    
    public GameObject[] Cars;
    /// <summary>
    /// Index of the previewed car, 0 to 4. A value of 6 hides every car, and other values leave the
    /// cars as they are.
    /// </summary>
    int Counter;
    public Button[] Levels;
    public Text Dollars;
    public GameObject BuyButton;
    public Text DollarSign;
    public Text Loading;
    public GameObject Mainmenu, LevelSelection, carSelection;
    bool AdhasShown;

    public GameObject CarParent;

    public Text coins;

    private void Start()
    {
        coins.text = PlayerPrefs.GetInt("Coins", 0).ToString() ;
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
        AdhasShown = false;
        Time.timeScale = 1;
        AudioListener.volume = 1;

        

        // A Next value of 0 opens the main menu, and any other value skips straight to level
        // selection.
        if(GameManager.Next==0)
        {
       
          
            Mainmenu.SetActive(true);
            LevelSelection.SetActive(false);
          
        }
        else
        {
            
            Mainmenu.SetActive(false);
            LevelSelection.SetActive(true);
        }



        // Starting at 6 shows no car until a level is chosen.
        Counter = 6;

        
        Time.timeScale = 1;
		AudioListener.volume = 1f;
        Loading.enabled = false;
        

        SwitchCars();

        
        // Passed reads as 0 when absent, so the first level is always unlocked. Passed may
        // exceed Levels.Length, so the loop stops at the last level.
        if (PlayerPrefs.GetInt("Passed")==0)
        {
            PlayerPrefs.SetInt("Passed", 1);
        }
        
        // For example, a Passed value of 3 enables Levels[0], Levels[1] and Levels[2].
        for (int i = 0; i < PlayerPrefs.GetInt("Passed") && i < Levels.Length; i++)
        {

            Levels[i].interactable = true;

        }
               GoogleMobileAdsScript.Instance.RequestInterstitial();



    }

    void Update () {
       
	}

    public void Next()
    {
        // The count stops at 4. From 6 it stays at 6, so every car stays hidden.
        if (Counter < 4)
        {
            Counter++;
        }
        SwitchCars();
    }
    public void Back()
    {
        // From 6 this gives 5, which SwitchCars ignores, so the cars keep their current state.
        if (Counter > 0)
        {
            Counter--;
        }
        SwitchCars();
    }
    public void SwitchCars()
    {
        // At most one car is active at a time.
        switch (Counter)
        {
            // Case 6 deactivates all five cars, while 5 and other unlisted values change nothing.
            case 0:
                Cars[0].SetActive(true);
                Cars[1].SetActive(false);
                Cars[2].SetActive(false);
                Cars[3].SetActive(false);
                  Cars[4].SetActive(false);
                  

                break;

            case 1:
                Cars[0].SetActive(false);
                Cars[1].SetActive(true);
                Cars[2].SetActive(false);
                Cars[3].SetActive(false);
                  Cars[4].SetActive(false);
                break;
            case 2:
                Cars[0].SetActive(false);
                Cars[1].SetActive(false);
                Cars[2].SetActive(true);
                Cars[3].SetActive(false);
                  Cars[4].SetActive(false);
                break;
            case 3:
                Cars[0].SetActive(false);
                Cars[1].SetActive(false);
                Cars[2].SetActive(false);
                Cars[3].SetActive(true);
                  Cars[4].SetActive(false);
                break;
            case 4: Cars[0].SetActive(false);
                Cars[1].SetActive(false);
                Cars[2].SetActive(false);
                Cars[3].SetActive(false);
                  Cars[4].SetActive(true);
                break;
            case 6: Cars[0].SetActive(false);
                Cars[1].SetActive(false);
                Cars[2].SetActive(false);
                Cars[3].SetActive(false);
                  Cars[4].SetActive(false);
                break;
            default:
                break;

        }
    }
    public void Play()
    {
        Mainmenu.SetActive(false);
        LevelSelection.SetActive(true);
        // Shows the current interstitial, then requests the next one so another is loaded for the
        // following call.
        GoogleMobileAdsScript.Instance.ShowInterstitial();
       
       GoogleMobileAdsScript.Instance.RequestInterstitial();

    }
    public void BackToMain()
    {
        Counter = 6;
        SwitchCars();
    }
    public void SelectButton()
    {
        Loading.gameObject.SetActive(true);
        Loading.enabled = true;
        
    }
    public void SelectLevel(int n)
    {
        
        PlayerPrefs.SetInt("Level", n);
        // Choosing a level resets the preview to the first car.
        Counter = 0;
        SwitchCars();
    }
    public void LeftRight()
    {
        // These three methods store the control scheme under Settings as 0, 1 or 2.
        PlayerPrefs.SetInt("Settings", 0);
    }
    public void Steering()
    {
         PlayerPrefs.SetInt("Settings", 1);
    }
    public void Tilt()
    {
         PlayerPrefs.SetInt("Settings", 2);
    }
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void More()

    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000&hl=en");
    
      
    }
    public void QuitAll()
    {
        Application.Quit();
    }

    public void Quit()
    {
        // Shows an interstitial ad but does not exit; QuitAll is the method that closes the
        // application.
        Heyzap.HZInterstitialAd.Show();

    }

    public void BuyWeapon(GameObject buyButton)
    {
        // The price comes from the Text under the object named GunPrice, and Int32.Parse throws if
        // that text is not a whole number.
        int price = Int32.Parse(GameObject.Find("GunPrice").GetComponentInChildren<Text>().text);
            // With too few coins nothing happens, and the coins are left untouched.
            if (PlayerPrefs.GetInt("Coins",0) < price)
        {
        }
        else
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - price);
           


            // The unlock is saved under the parent object's name, so each parent name keeps its
            // own flag.
            PlayerPrefs.SetString(buyButton.transform.parent.gameObject.name, "Unlocked");
            coins.text = PlayerPrefs.GetInt("Coins", 0).ToString();
            buyButton.SetActive(false);
            // Hides the price image and its first two children and shows the Select image instead.
            GameObject.Find("GunPrice").GetComponent<Image>().enabled = false;
            GameObject.Find("GunPrice").transform.GetChild(0).gameObject.SetActive(false);
            GameObject.Find("GunPrice").transform.GetChild(1).gameObject.SetActive(false);
            GameObject.Find("Select").GetComponent<Image>().enabled = true;
        }
    }

    public void PlayLevel(int n)
    {
        carSelection.SetActive(true);

        LevelSelection.SetActive(false);
        PlayerPrefs.SetInt("Level", n);
        
    }
    
    public void NextWeapon(GameObject next)
    {
        // Object names are 1-based car numbers, so a name of "3" maps to Cars[2].
        Cars[Int32.Parse(next.name)-1].SetActive(true);
        next.SetActive(true);
        
    }
    
    public void thisWeapon(GameObject th)
    {
        Cars[Int32.Parse(th.name) - 1].SetActive(false);
        th.SetActive(false);
        
    }
    public void PrevWeapon(GameObject prev)
    {
        Cars[Int32.Parse(prev.name) - 1].SetActive(true);
        prev.SetActive(true);
        
    }

    public void SelectWeapon(GameObject thisButton)
    {
      
        // Saves the parent's name as a 1-based car number, which must parse as an integer.
        PlayerPrefs.SetInt("Car", Int32.Parse(thisButton.transform.parent.gameObject.name));

    }
}
